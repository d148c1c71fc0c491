/*
 * Maps names to relative paths of image files and turns any such path into a WPF ImageSource.
 * GetImageSource prefixes a path with an application pack URI for the Elvobex assembly and decodes
 * it with BitmapFrame.Create, so a constant only works if an image with exactly that path is built
 * into that assembly. The struct has no instance state: every member is a public const or static.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Defines the name of embedded resources.
    /// </summary>
    public struct NFInfrastructureImage
    {
        /// <summary>
        /// The suppression attribute applies only to the constant that directly follows it, not to
        /// the rest of the list.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Constant fields need to be initialized.")]
        public const string ElvobexManagerIcon = @"Images/Icons/New/Elvobex.ico";

        /// <summary>
        /// Each constant is a public const, so its string is compiled into every calling assembly,
        /// and callers must be rebuilt after a path here changes. The number suffix of a name gives
        /// the pixel size; for example, Png16 is paired with a file under Images/16x16.
        /// </summary>
        public const string DocumentPng16  = @"Images/16x16/Document-16x16.png";
        public const string AdobeAcrobatPng16 = @"Images/16x16/AdobeAcrobat-16x16.png";
        public const string AdobeAcrobatPng24 = @"Images/24x24/AdobeAcrobat-24x24.png";
        public const string ProjectPng16 = @"Images/16x16/ELVOBEX-MAIN-ICON-16x16.png";
        public const string ProjectPng24 = @"Images/24x24/ELVOBEX-MAIN-ICON-24x24.png";
        public const string ProjectPng48 = @"Images/48x48/ELVOBEX-MAIN-ICON-48x48.png";

        /// <summary>
        /// ProjectStandard and Project constants of the same size hold identical paths, so both
        /// names load the same file, and changing one does not change the other.
        /// </summary>
        public const string ProjectStandardPng16 = @"Images/16x16/ELVOBEX-MAIN-ICON-16x16.png";

        public const string ProjectStandardPng24 = @"Images/24x24/ELVOBEX-MAIN-ICON-24x24.png";
        public const string ProjectStandardPng48 = @"Images/48x48/ELVOBEX-MAIN-ICON-48x48.png";
        public const string ProjectEFilesPng16 = @"Images/16x16/Aktensammlung-16x16.png";
        public const string ProjectEFilesPng24 = @"Images/24x24/Aktensammlung-24x24.png";
        public const string ProjectTagsPng16 = @"Images/16x16/Sachmerkmale-16x16.png";
        public const string ProjectTagsPng24 = @"Images/24x24/Sachmerkmale-24x24.png";
        public const string ProjectQueriesPng16 = @"Images/16x16/Abfragen-16x16.png";
        public const string ProjectQueriesPng24 = @"Images/24x24/Abfragen-24x24.png";
        public const string ProjectTemplatePng16 = @"Images/16x16/ProjektVorlage-16x16.png";
        public const string ProjectTemplatePng24 = @"Images/24x24/ProjektVorlage-24x24.png";
        public const string ProjectTextTemplatesPng16 = @"Images/16x16/TextTemplates-16x16.png";
        public const string ProjectTextTemplatesPng24 = @"Images/24x24/TextTemplates-24x24.png";
        /// <summary>
        /// From here, several paths sit directly under Images with the size only in the file name,
        /// so the folder does not always match the size suffix.
        /// </summary>
        public const string GreenQuestionMarkPng16 = @"Images/questionmark_green_16x16.png";
        public const string GreenQuestionMarkPng24 = @"Images/questionmark_green_24x24.png";
        public const string GreenQuestionMarkPng32 = @"Images/questionmark_green_32x32.png";
        public const string GreenQuestionMarkPng48 = @"Images/questionmark_green_48x48.png";
        public const string ForbiddenPng16 = @"Images/sign_forbidden_16x16.png";
        public const string ForbiddenPng48 = @"Images/sign_forbidden_48x48.png";
        public const string RepositoryPng16 = @"Images/repository_16x16.png";
        public const string RepositoryPng48 = @"Images/repository_48x48.png";

        public const string ProjectFavoritesPng16 = @"Images/favorite_16x16.png";
        public const string ProjectFavoritesPng48 = @"Images/favorite_48x48.png";

        public const string LocalWorkstationPng16 = @"Images/16x16/Meine-Projekte-16x16.png";

        public const string LocalWorkstationPng24 = @"Images/24x24/meine-projekte.png";
        public const string LocalWorkstationPng32 = @"Images/32x32/Meine-Projekte-32x32.png";
        public const string LocalWorkstationPng48 = @"Images/workplace_48x48.png";
        public const string ServerPng16 = @"Images/16x16/server-16x16.png";
        public const string ServerPng24 = @"Images/24x24/server-24x24.png";
        public const string ServerPng32 = @"Images/32x32/server-32x32.png";
        public const string ServerPng48 = @"Images/server_48x48.png";
        public const string OfflineRepositoryPng16 = @"Images/16x16/Offline-Projekte-16x16.png";
        public const string OfflineRepositoryPng24 = @"Images/24x24/Offline-Projekte-24x24.png";
        public const string OfflineRepositoryPng32 = @"Images/32x32/Offline-Projekte-32x32.png";
        public const string OfflineRepositoryPng48 = @"Images/offlinerepository_48x48.png";

        public const string FilesystemPng16 = @"Images/16x16/ProjectFile-16x16.png";
        public const string FilesystemPng24 = @"Images/24x24/ProjectFile-24x24.png";
        public const string FilesystemPng32 = @"Images/32x32/ProjectFile-32x32.png";
        public const string FilesystemPng48 = @"Images/32x32/ProjectFile-48x48.png";
        public const string FolderOpen16 = @"Images/16x16/FolderOpen-16x16.png";
        public const string FolderClosed16 = @"Images/16x16/FolderClosed-16x16.png";

        /// <summary>
        /// Names without a Png suffix still point to png files, and the trailing number is again
        /// the pixel size.
        /// </summary>
        public const string JurisOnline16 = @"Images/16x16/JurisOnline_16x16.png";
        public const string JurisOffline16 = @"Images/16x16/JurisOffline_16x16.png";
        public const string Http16 = @"Images/16x16/Http-16x16.png";
        public const string File16 = @"Images/16x16/Akte-16x16.png";
        public const string SelectFile16 = @"Images/16x16/SelectFile-16x16.png";
        public const string Help48 = @"Images/48x48/Hilfe-48x48.png";

        public const string BookBlue48 = @"Images/48x48/bookblue-48x48.png";
        public const string EIp16 = @"Images/16x16/eIP_logo_16x16.png";

        /// <summary>
        /// Dehydrates the image resource object to WPF.
        /// </summary>
        /// <param name="ResourceName">
        /// The internal resource TID.
        /// </param>
        /// <returns>
        /// Bitmapsource for use with WPF UI.
        /// </returns>
        public static ImageSource GetImageSource(string ResourceName)
        {
            return BitmapFrame.Create(new System.Uri("pack://application:,,,/Elvobex;component/" + ResourceName, System.UriKind.RelativeOrAbsolute));
        }
    }
}
