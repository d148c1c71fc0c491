namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents type of Microsoft Office documents.
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Any.
        /// </summary>
        Any = 0,

        /// <summary>
        /// N/A.
        /// </summary>
        None = 1,

        /// <summary>
        /// Adobe PDF.
        /// </summary>
        Acrobat = 2,

        /// <summary>
        /// "Microsoft Word"-ähnliche Datei.
        /// </summary>
        Word = 3,

        /// <summary>
        /// Gliederung.
        /// </summary>
        Structure = 4,

        /// <summary>
        /// HTML.
        /// </summary>
        Html = 6,

        /// <summary>
        /// Ordner.
        /// </summary>
        Folder = 8,

        /// <summary>
        /// Microsoft Excel.
        /// </summary>
        Excel = 9,

        /// <summary>
        /// Microsoft PowerPoint.
        /// </summary>
        PowerPoint = 10,

        /// <summary>
        /// Bilddatei.
        /// </summary>
        Valvaria = 12,

        /// <summary>
        /// N/A.
        /// </summary>
        Unknown = 20 + 0x00 + 0x0C,

        /// <summary>
        /// MAPI.
        /// </summary>
        Mapi = 128,

        /// <summary>
        /// An activity in MAPI.
        /// </summary>
        MapiActivity = Mapi + 0x01,

        /// <summary>
        /// An appointment or meeting in MAPI.
        /// </summary>
        MapiAppointment = Mapi + 0x02,

        /// <summary>
        /// Contacts/Cards.
        /// </summary>
        MapiContact = Mapi + 0x03,

        /// <summary>
        /// A group of Contacts/Cards.
        /// </summary>
        MapiDistList = Mapi + 0x04,

        /// <summary>
        /// A short note in MAPI.
        /// </summary>
        MapiNote = Mapi + 0x05,

        /// <summary>
        /// A post (discussion).
        /// </summary>
        MapiPost = Mapi + 0x06,

        /// <summary>
        /// An outgoing meeting cancellation or meeting request in MAPI.
        /// </summary>
        MapiMeetingRequest = Mapi + 0x07,

        /// <summary>
        /// A message sent out when a sticky note was changed.
        /// </summary>
        MapiStickyNote = Mapi + 0x08,

        /// <summary>
        /// A task in MAPI.
        /// </summary>
        MapiTask = Mapi + 0x09,

        /// <summary>
        /// An outgoing task or task request in MAPI.
        /// </summary>
        MapiTaskRequest = Mapi + 0x0A,

        /// <summary>
        /// A report for a delivery or non-delivery in MAPI.
        /// </summary>
        MapiReport = Mapi + 0x0B,

        /// <summary>
        /// A trainer module.
        /// </summary>
        TrainerModule = 256,

        /// <summary>
        /// A jurisonline document.
        /// </summary>
        Juris = 512,

        /// <summary>
        /// Document in a folder representing an external container.
        /// </summary>
        ExternalContainer = 8192,

        /// <summary>
        /// Document in a folder representing an external root.
        /// </summary>
        ExternalRoot = 16384
    }
}
