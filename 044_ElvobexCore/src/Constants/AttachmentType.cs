namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents  type of attachment to a Elvobex TargetDocument.
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>
        /// N/A.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// local file system.
        /// </summary>
        FileSystem = 0x01,

        /// <summary>
        /// HTTP or Sharepoint.
        /// </summary>
        Http = 0x02,

        /// <summary>
        /// E-Mail.
        /// </summary>
        Mapi = 0x03,

        /// <summary>
        /// juris online.
        /// </summary>
        JurisOnline = 0x04,

        /// <summary>
        /// juris ("NfTrainer") offline.
        /// </summary>
        JurisOffline = 0x08,

        /// <summary>
        /// NfTrainer module.
        /// </summary>
        NfTrainer = 0x05,

        /// <summary>
        /// WebDav.
        /// </summary>
        WebDav = 0x06,

        /// <summary>
        /// ZendeRel.
        /// </summary>
        ZendeRel = 0x07,

        /// <summary>
        /// Elvobex File Store.
        /// </summary>
        ElvobexFileStore = 0x09,

        /// <summary>
        /// Other Elvobex projects.
        /// </summary>
        Elvobex = 0x0A,
        
        /// <summary>
        /// Secure HTTP.
        /// </summary>
        Https = 0x0B,
        
        /// <summary>
        /// FTP.
        /// </summary>
        Ftp = 0x0C,

        /// <summary>
        /// Source HTTP including linked PDF documents.
        /// </summary>
        HttpAndPdf = 0x0F,

        /// <summary>
        /// Content Management Interoperability Services (CMIS).
        /// </summary>
        Cmis = 0x11,

        /// <summary>
        /// E2A action.
        /// </summary>
        E2A = 0x12,

        /// <summary>
        /// LegalViewer.
        /// </summary>
        LegalViewer = 0x13,

        /// <summary>
        /// External folder online.
        /// </summary>
        ExternalFileOnline = 0x14,

        /// <summary>
        /// External folder offline.
        /// </summary>
        ExternalFileOffline = 0x15,

        /// <summary>
        /// Elvobex eFile (NF4 eFile).
        /// </summary>
        EFile = 0x19,

        /// <summary>
        /// External Elvobex eFile online.
        /// </summary>
        ExternalEFileOnline = 0x1A,

        /// <summary>
        /// External Elvobex eFile offline.
        /// </summary>
        ExternalEFileOffline = 0x1B,

        /// <summary>
        /// N/A.
        /// </summary>
        Unknown = 0x20,

        /// <summary>
        /// EIP.
        /// </summary>
        Eip = 0x28,

        /// <summary>
        /// YouTube.
        /// </summary>
        YouTubeOnline = 0x32,

        /// <summary>
        /// YouTube.
        /// </summary>
        YouTubeOffline = 0x33,

        /// <summary>
        /// All MAPI types (separately queried in the backend).
        /// </summary>
        MapiActivity = 0x80 + 0x01,

        /// <summary>
        /// An appointment or meeting in MAPI.
        /// </summary>
        MapiAppointment = 0x80 + 0x02,

        /// <summary>
        /// Contacts/Cards.
        /// </summary>
        MapiContact = 0x80 + 0x03,

        /// <summary>
        /// A group of Contacts/Cards.
        /// </summary>
        MapiDistList = 0x80 + 0x04,

        /// <summary>
        /// A short note in MAPI.
        /// </summary>
        MapiNote = 0x80 + 0x05,

        /// <summary>
        /// A post (discussion).
        /// </summary>
        MapiPost = 0x80 + 0x06,

        /// <summary>
        /// An outgoing meeting cancellation or meeting request in MAPI.
        /// </summary>
        MapiMeetingRequest = 0x80 + 0x07,

        /// <summary>
        /// A message sent out when a sticky note was changed.
        /// </summary>
        MapiStickyNote = 0x80 + 0x08,

        /// <summary>
        /// A task in MAPI.
        /// </summary>
        MapiTask = 0x80 + 0x09,

        /// <summary>
        /// An outgoing task or task request in MAPI.
        /// </summary>
        MapiTaskRequest = 0x80 + 0x0A,

        /// <summary>
        /// A report for a delivery or non-delivery in MAPI.
        /// </summary>
        MapiReport = 0x80 + 0x0B,
    }
}
