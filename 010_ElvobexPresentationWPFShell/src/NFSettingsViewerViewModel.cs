/*
 * Holds the viewer options page of the settings dialog as plain auto-properties, which raise no
 * change notifications of their own. The dialog calls Initialize to set Title and then GetSettings
 * to load each option through SystemService. On OK the dialog calls SaveSettings, which writes
 * each option back under the same setting names.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using System.ComponentModel.Composition;
    using System.Windows.Media;
    using System.Xml.Serialization;

    public sealed class NFSettingsViewerViewModel : NFViewModel, INFSettingsViewerViewModel, INFSettingsGroupViewModel
    {
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion Dispose
        #region Public Properties

        public INFSettingsViewerView View
        {
            get;
            set;
        }

        /// <summary>
        /// Starts true, but GetSettings falls back to false when nothing is stored, so the value
        /// before loading differs from the stored default.
        /// </summary>
        public bool RefreshByListItemSelection
        {
            get;
            set;
        } = true;

        public bool OutOfBandMode
        {
            get;
            set;
        } = true;

        public bool FreeAnnotationsPrivate
        {
            get;
            set;
        } = true;

        public bool MarkTextSelections
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Until GetSettings runs this is the default Color, with all channels zero, including
        /// alpha. Color.FromRgb in GetSettings always gives full alpha.
        /// </summary>
        public Color MarkTextSelectionsColor
        {
            get;
            set;
        }
        #endregion Public Properties
        #region Private Methods

        /// <summary>
        /// Only saves; unlike the dialog's OnOk, it publishes no event and closes nothing.
        /// </summary>
        private void OnOk()
        {
            SaveSettings();
        }

        private bool CanOk()
        {
            return true;
        }

        public override void GetSettings()
        {
            // The defaults are those the viewer reads with.
            RefreshByListItemSelection = SystemService.GetBoolSetting(NFSettingName.RefreshViewerByListItemSelection, false);
            OutOfBandMode = SystemService.GetBoolSetting(NFSettingName.PdfEditorOutOfBandMode, true);
            FreeAnnotationsPrivate = SystemService.GetBoolSetting(NFSettingName.PdfEditorFreeAnnotationsPrivate, true);
            MarkTextSelections = SystemService.GetBoolSetting(NFSettingName.PdfEditorMarkTextSelections, true);
            // Stored as its red, green and blue parts (yellow by default) and joined to a media
            // colour for the WPF view; SaveSettings splits it again.
            MarkTextSelectionsColor = Color.FromRgb((byte)SystemService.GetIntSetting(NFSettingName.PdfEditorMarkTextSelectionsColorR, 255), (byte)SystemService.GetIntSetting(NFSettingName.PdfEditorMarkTextSelectionsColorG, 255), (byte)SystemService.GetIntSetting(NFSettingName.PdfEditorMarkTextSelectionsColorB, 0));
        }

        public override void SaveSettings()
        {
            // Mirrors GetSettings field by field; an option added there but not here is shown and
            // never stored.
            // Each value is written to the settings file as it is saved.
            SystemService.SaveSetting(NFSettingName.RefreshViewerByListItemSelection, RefreshByListItemSelection);
            SystemService.SaveSetting(NFSettingName.PdfEditorOutOfBandMode, OutOfBandMode);
            SystemService.SaveSetting(NFSettingName.PdfEditorFreeAnnotationsPrivate, FreeAnnotationsPrivate);
            SystemService.SaveSetting(NFSettingName.PdfEditorMarkTextSelections, MarkTextSelections);
            // The channels are bytes, so values from 0 to 255 round-trip. GetSettings casts the
            // stored int back to byte without a check, so a stored 300 would come back as 44.
            SystemService.SaveSetting(NFSettingName.PdfEditorMarkTextSelectionsColorR, (int)MarkTextSelectionsColor.R);
            SystemService.SaveSetting(NFSettingName.PdfEditorMarkTextSelectionsColorG, (int)MarkTextSelectionsColor.G);
            SystemService.SaveSetting(NFSettingName.PdfEditorMarkTextSelectionsColorB, (int)MarkTextSelectionsColor.B);
        }

        public override void UpdateCommandStates()
        {
        }

        public override string ToString()
        {
            // Returns an empty string rather than the type name.
            return "";
        }

        #endregion Private Methods
        #region INFSettingsGroupViewModel

        /// <summary>
        /// Set only by Initialize, so it stays null until the dialog initializes this group.
        /// </summary>
        public string Title
        {
            get; 
            set;
        }

        #endregion INFSettingsGroupViewModel

        #region INFSettingsViewModel

        public void Initialize()
        {
            // Assigned here rather than in a constructor, because the dialog creates the group
            // first and calls Initialize before GetSettings.
            Title = Elvobex.Tools.Strings.NFSettingsViewerViewModel_Title_Schnellansicht;
        }

        public void GotFocus()
        {
        }
        #endregion INFSettingsViewModel
    }
}
