/*
 * Extension strings for the product's own files and for office, mail, image, audio and video
 * files. Each keeps its leading dot, as Path.GetExtension returns it. All are lower case, while
 * Path.GetExtension keeps the file's case, so a plain == comparison misses ".PDF". Several names
 * share one value, so mapping an extension back to a single constant is ambiguous.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct FileExtension
    {
        /// <summary>
        /// This constant and the next are both ".nfdat", so a file with that extension matches
        /// either one.
        /// </summary>
        public const string ElvobexSingleProjectRepositoryFile = ".nfdat";

        public const string Elvobex7ProjectFile = ".nfdat";
        public const string ElvobexProjectFileBackup = ".nfbak";
        public const string Elvobex4ProjectFile = ".nf4";
        public const string Elvobex5ProjectFile = ".nf5";
        public const string ElvobexExport = ".nfx";
        public const string ElvobexHyperlink = ".nflnk";
        public const string ElvobexProjectExpandedState = ".pex";

        public const string Elvobex7License = ".nf7lic";
        public const string ElvobexLicense = ".nflic";
        public const string ElvobexLicenseRequest = ".nflicrec";

        public const string ElvobexHashFile = ".nfhash";

        public const string WindowsShortcut = ".lnk";
        public const string MiscDataFile = ".dat";

        /// <summary>
        /// ".msg" is also the value of MessageFile and MailMsg below.
        /// </summary>
        public const string MsWord = ".doc";
        public const string MsWordOpenXml = ".docx";
        public const string RichTextFormat = ".rtf";
        public const string MailMessage = ".msg";

        public const string AdobeAcrobat = ".pdf";
        public const string AdobeAcrobatComments = ".xfdf";
        public const string Html = ".html";
        public const string Xml = ".xml";
        public const string Json = ".json";
        public const string PlainText = ".txt";
        public const string ChmHelp = ".chm";

        public const string MessageFile = ".msg";
        public const string ContactFile = ".vcf";
        public const string AppointmentFile = ".ics";
        public const string MailMsg = ".msg";
        public const string MailEml = ".eml";
        public const string MailEmlx = ".emlx";

        /// <summary>
        /// JPEG and TIFF each have two spellings, so a type check must accept both ".jpg" and
        /// ".jpeg", and both ".tif" and ".tiff".
        /// </summary>
        public const string BitmapJpg = ".jpg";
        public const string BitmapJpeg = ".jpeg";
        public const string BitmapTif = ".tif";
        public const string BitmapTiff = ".tiff";
        public const string BitmapPng = ".png";
        public const string BitmapBmp = ".bmp";
        public const string BitmapGif = ".gif";

        public const string AudioMp3 = ".mp3";
        public const string AudioWav = ".wav";
        public const string AudioM4A = ".m4a";

        public const string VideoAvi = ".avi";
        public const string VideoWmv = ".wmv";
        public const string VideoMpg = ".mpg";
        public const string VideoMpeg = ".mpeg";
        public const string VideoMp4 = ".mp4";
    }
}
