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

        protected override void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region properties

        #region View

        public INFSettingsGeneralView View { get; set; }

        #endregion

        public EnumTextFormat TextFormat { get; set; }

        public EnumDateForAttachedDocuments DateForAttachedDocuments { get; set; }

        public Boolean AutoDateTimeForDocuments { get; set; }

        public Boolean AutoDateTimeForCommentItems { get; set; }

        public Boolean AutoDateTimeForStructureNodes { get; set; }

        public Boolean EditStructureNodeWithSecondMouseClick { get; set; }

        public Boolean ShowLastProjectViewWhenOpened { get; set; }

        public Boolean OpenWithPdfEditor { get; set; }

        public Boolean PdfEditorInOutOfBandMode { get; set; }

        public String ProjectBasePath { get; set; }

        public ICommand SelectProjectBasePathCommand { get; private set; }

        private void OnSelectProjectBasePath()
        {
            // The dialog opens on the desktop and picks folders only; AllowNonFileSystemItems lets
            // the user pick shell locations that are not plain folders.
            var settings = new CommonOpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                AllowNonFileSystemItems = true,
                IsFolderPicker = true
            };

            // On cancel ProjectBasePath keeps its previous value.
            if (CommonFileDialogResult.Ok == settings.ShowDialog())
            {
                // FileName holds the chosen folder because IsFolderPicker is set.
                ProjectBasePath = settings.FileName;
            }
        }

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

        public override void GetSettings()
        {
            // Enum.Parse ignores case here, so "plain" and "Plain" both load; a missing key or an
            // unknown name throws, and the page gets no values.
            TextFormat = (EnumTextFormat)Enum.Parse(typeof(EnumTextFormat),
                System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.ConvertTextFormat), true);
            DateForAttachedDocuments = (EnumDateForAttachedDocuments)Enum.Parse(typeof(EnumDateForAttachedDocuments),
                System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.DateForAttachedDocuments), true);
            // ToType converts the stored text to a Boolean; values are written back with
            // Boolean.ToString, so "True" and "False" must round-trip through it.
            AutoDateTimeForDocuments = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.AutoDateTimeForDocuments).ToType(typeof(Boolean));
            AutoDateTimeForCommentItems = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.AutoDateTimeForCommentItems).ToType(typeof(Boolean));
            AutoDateTimeForStructureNodes = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.AutoDateTimeForStructureNodes).ToType(typeof(Boolean));
            EditStructureNodeWithSecondMouseClick = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.EditStructureNodeWithSecondMouseClick).ToType(typeof(Boolean));
            ShowLastProjectViewWhenOpened = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.ShowLastProjectViewWhenOpened).ToType(typeof(Boolean));
            OpenWithPdfEditor = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.OpenWithPdfEditor).ToType(typeof(Boolean));
            PdfEditorInOutOfBandMode = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.PdfEditorOutOfBandMode).ToType(typeof(Boolean));
            // The path is kept as stored, including null when the key is absent; no folder check
            // is made on loading.
            ProjectBasePath = System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.ProjectBasePath);
        }

        /// <summary>
        /// Set changes only the in-memory AppSettings collection; nothing here writes the
        /// configuration file, so the values last only for this run unless it is saved elsewhere.
        /// </summary>
        public override void SaveSettings()
        {
            // Enums are stored by name, which GetSettings parses back; renaming an enum member
            // breaks loading of saved settings.
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.ConvertTextFormat, TextFormat.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.DateForAttachedDocuments, DateForAttachedDocuments.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.AutoDateTimeForDocuments, AutoDateTimeForDocuments.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.AutoDateTimeForCommentItems, AutoDateTimeForCommentItems.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.AutoDateTimeForStructureNodes, AutoDateTimeForStructureNodes.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.EditStructureNodeWithSecondMouseClick, EditStructureNodeWithSecondMouseClick.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.ShowLastProjectViewWhenOpened, ShowLastProjectViewWhenOpened.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.OpenWithPdfEditor, OpenWithPdfEditor.ToString());
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.PdfEditorOutOfBandMode, PdfEditorInOutOfBandMode.ToString());
            // A null path is stored as null, and GetSettings reads it back unchanged.
            System.Configuration.ConfigurationManager.AppSettings.Set(ApplicationSettings.ProjectBasePath, ProjectBasePath);
        }

        public override void UpdateCommandStates()
        {
        }

        public override String ToString()
        {
            // The German text is shown to users, so it stays untranslated.
            return ("Allgemeine Anwendungseinstellungen");
        }

        /// <summary>
        /// The title is fixed; the setter ignores any value so bindings can write without effect.
        /// </summary>
        public String Title
        {
            get
            {
                return ("Allgemein");
            }
            set
            {
            }
        }

        public void Initialize()
        {
            // The command exists only after Initialize; binding to it earlier finds null. The
            // parameter is ignored and the command is always enabled.
            SelectProjectBasePathCommand = new DelegateCommand<Object>(e => OnSelectProjectBasePath(), e => CanSelectProjectBasePath());
        }

        public void GotFocus()
        {
        }

        #endregion
    }
}
