namespace MELTETIX.Common.Infrastructure
{
    public enum AttachmentType
    {
        /// <summary>
        /// The values are not in order: JurisOffline is 8 while NfTrainer through ZendeRel fill 5
        /// to 7. New members need a value checked against all existing ones.
        /// </summary>
        None = 0,
        FileSystem = 1,      // File system and FTP etc.
        Http = 2,            // HTTP (without SSL)
        Mapi = 3,            // Outlook:
        JurisOnline = 4,     // Juris-online
        JurisOffline = 8,    // Juris-offline
        NfTrainer = 5,
        WebDav = 6,
        ZendeRel = 7,       // ZendeRel
        ElvobexFileStore = 9,
        Elvobex = 10,       // File in Elvobex (8)

        Https = 11,
        Ftp = 12,

        HttpAndPdf = 15,     // HTTP used by Elvobex 7 plugins: not UI-switchable, only used internally
        Cmis = 17,
        E2A = 18,
        LegalViewer = 19,
        ExternalFileOnline = 20,
        ExternalFileOffline = 21,
        EFile = 25,
        ExternalEFileOnline = 26,
        ExternalEFileOffline = 27,
        Unknown = 32,
        Eip = 40,
        YouTubeOnline = 50,
        YouTubeOffline = 51,

        // MAPI-Types
        MapiActivity = 129,
        MapiAppointment = 130,
        MapiContact = 131,
        MapiDistList = 132,
        MapiNote = 133,
        MapiPost = 134,
        MapiMeetingRequest = 135,
        MapiStickyNote = 136,
        MapiTask = 137,
        MapiTaskRequest = 138,
        MapiReport = 139
    }
}
