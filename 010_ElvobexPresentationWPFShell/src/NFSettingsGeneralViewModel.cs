/*
 * Backs the general settings page. GetSettings fills each property from the system client service,
 * using a built-in default for any missing setting, and SaveSettings writes each one back under
 * the same setting name. Initialize has to run before the view binds SelectProjectBasePathCommand,
 * because that is where the command is created. The folder picker sets ProjectBasePath and raises
 * a change notification for it. The other properties are plain auto-properties that raise none.
 */
using ApplicationSettings = Elvobex.Common.NFSettingName;
using EnumTextFormat = SyneRen.Shared.NativeMessaging.Interfaces.NF7.TextFormatEnum;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Shell
{
    public sealed partial class NFSettingsGeneralViewModel : NFViewModel, INFSettingsGeneralViewModel, INFSettingsGroupViewModel
    {
        #region Dispose

        /// <summary>
        /// There is nothing for this page to release, so disposing does no work.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region properties

        #region View

        public INFSettingsGeneralView View { get; set; }

        #endregion

        /// <summary>
        /// The value is stored as the enum member's name under the ConvertTextFormat setting, not
        /// under a name matching the property.
        /// </summary>
        public EnumTextFormat TextFormat { get; set; }

        public EnumDateForAttachedDocuments DateForAttachedDocuments { get; set; }

        public Boolean AutoDateTimeForDocuments { get; set; }

        public Boolean AutoDateTimeForCommentItems { get; set; }

        public Boolean AutoDateTimeForStructureNodes { get; set; }

        public Boolean EditStructureNodeWithSecondMouseClick { get; set; }

        public Boolean ShowLastProjectViewWhenOpened { get; set; }

        public Boolean OpenWithPdfEditor { get; set; }

        /// <summary>
        /// The value is persisted under the PdfEditorOutOfBandMode setting name, which differs from
        /// the property name.
        /// </summary>
        public Boolean PdfEditorInOutOfBandMode { get; set; }

        public String ProjectBasePath { get; set; }

        public ICommand SelectProjectBasePathCommand { get; private set; }

        private void OnSelectProjectBasePath()
        {
            // The dialog opens on the desktop, and IsFolderPicker makes it return a folder instead
            // of a file.
            var dialog = new CommonOpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                AllowNonFileSystemItems = true,
                IsFolderPicker = true
            };

            // Cancel or closing the dialog leaves ProjectBasePath as it was.
            if (CommonFileDialogResult.Ok == dialog.ShowDialog())
            {
                // FileName holds the chosen folder because IsFolderPicker is set. The page's text box shows it.
                ProjectBasePath = dialog.FileName;
                // The auto-property raises no notification of its own, so the binding would keep
                // showing the old path without this call.
                RaisePropertyChanged(() => ProjectBasePath);
            }
        }

        /// <summary>
        /// The command is never disabled.
        /// </summary>
        private Boolean CanSelectProjectBasePath()
        {
            return true;
        }

        private void OnOk()
        {
        }

        private Boolean CanOk()
        {
            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The default project folder is the Personal special folder joined with "Elvobex" and
        /// "Projekte", for example &lt;Documents&gt;\Elvobex\Projekte.
        /// </summary>
        public override void GetSettings()
        {
            // The modules read these through the system client service, with the defaults given
            // here. Enum.Parse ignores case, so "plain" and "Plain" both load; an unknown name
            // throws, and the page gets no values.
            TextFormat = (EnumTextFormat)Enum.Parse(typeof(EnumTextFormat),
                SystemService.GetStringSetting(ApplicationSettings.ConvertTextFormat, default(EnumTextFormat).ToString()), true);
            // When no value is stored, LastAccess is the default.
            DateForAttachedDocuments = (EnumDateForAttachedDocuments)Enum.Parse(typeof(EnumDateForAttachedDocuments),
                SystemService.GetStringSetting(ApplicationSettings.DateForAttachedDocuments, EnumDateForAttachedDocuments.LastAccess.ToString()), true);
            // All three automatic date/time options default to on.
            AutoDateTimeForDocuments = SystemService.GetBoolSetting(ApplicationSettings.AutoDateTimeForDocuments, true);
            AutoDateTimeForCommentItems = SystemService.GetBoolSetting(ApplicationSettings.AutoDateTimeForCommentItems, true);
            AutoDateTimeForStructureNodes = SystemService.GetBoolSetting(ApplicationSettings.AutoDateTimeForStructureNodes, true);
            // This option, the last-project-view option and the PDF editor option default to off.
            EditStructureNodeWithSecondMouseClick = SystemService.GetBoolSetting(ApplicationSettings.EditStructureNodeWithSecondMouseClick, false);
            ShowLastProjectViewWhenOpened = SystemService.GetBoolSetting(ApplicationSettings.ShowLastProjectViewWhenOpened, false);
            OpenWithPdfEditor = SystemService.GetBoolSetting(ApplicationSettings.OpenWithPdfEditor, false);
            // Out-of-band mode defaults to on, even though opening with the PDF editor defaults to
            // off.
            PdfEditorInOutOfBandMode = SystemService.GetBoolSetting(ApplicationSettings.PdfEditorOutOfBandMode, true);
            // No folder check is made on loading.
            ProjectBasePath = SystemService.GetStringSetting(ApplicationSettings.ProjectBasePath, ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projekte"));
        }

        /// <summary>
        /// Each value is written to the settings file as it is saved.
        /// </summary>
        public override void SaveSettings()
        {
            // Enums are saved by member name, which is the same form GetSettings parses back. A
            // value saved as "Plain" therefore loads again as the same member.
            SystemService.SaveSetting(ApplicationSettings.ConvertTextFormat, TextFormat.ToString());
            SystemService.SaveSetting(ApplicationSettings.DateForAttachedDocuments, DateForAttachedDocuments.ToString());
            SystemService.SaveSetting(ApplicationSettings.AutoDateTimeForDocuments, AutoDateTimeForDocuments);
            SystemService.SaveSetting(ApplicationSettings.AutoDateTimeForCommentItems, AutoDateTimeForCommentItems);
            SystemService.SaveSetting(ApplicationSettings.AutoDateTimeForStructureNodes, AutoDateTimeForStructureNodes);
            SystemService.SaveSetting(ApplicationSettings.EditStructureNodeWithSecondMouseClick, EditStructureNodeWithSecondMouseClick);
            SystemService.SaveSetting(ApplicationSettings.ShowLastProjectViewWhenOpened, ShowLastProjectViewWhenOpened);
            SystemService.SaveSetting(ApplicationSettings.OpenWithPdfEditor, OpenWithPdfEditor);
            // The property is written under the PdfEditorOutOfBandMode name, which matches the
            // name GetSettings reads.
            SystemService.SaveSetting(ApplicationSettings.PdfEditorOutOfBandMode, PdfEditorInOutOfBandMode);
            // A null path is not stored (the settings store holds no null): the one before stays.
            SystemService.SaveSetting(ApplicationSettings.ProjectBasePath, ProjectBasePath);
        }

        /// <summary>
        /// The only command here is always enabled, so there is no state to refresh.
        /// </summary>
        public override void UpdateCommandStates()
        {
        }

        /// <summary>
        /// This returns a longer fixed caption than Title.
        /// </summary>
        public override String ToString()
        {
            return ("Allgemeine Anwendungseinstellungen");
        }

        public String Title
        {
            get
            {
                return ("Allgemein");
            }
            // The title is fixed, so any assigned value is discarded.
            set
            {
            }
        }

        public void Initialize()
        {
            // The command argument is ignored, and the command can always execute.
            SelectProjectBasePathCommand = new DelegateCommand<Object>(e => OnSelectProjectBasePath(), e => CanSelectProjectBasePath());
        }

        /// <summary>
        /// Focusing the page triggers nothing.
        /// </summary>
        public void GotFocus()
        {
        }

        #endregion
    }
}
