namespace Elvobex.Presentation.WPF.Shell
{
    using Elvobex.Presentation.WPF.Infrastructure;
    using System.ComponentModel.Composition;
    using System.Windows.Media;
    using System.Xml.Serialization;

    /// <summary>
    /// Option page for the document viewer; values are copied from the stored settings by
    /// GetSettings and written back by SaveSettings, so edits stay local until a save.
    /// </summary>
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
        /// The true defaults apply only until GetSettings overwrites them from the stored viewer
        /// settings.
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
        /// Has no initializer, so it stays the default Color until GetSettings runs.
        /// </summary>
        public Color MarkTextSelectionsColor
        {
            get;
            set;
        }
        #endregion Public Properties
        #region Private Methods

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
            // This one value comes from Services.SettingsManager while the others come from
            // NFViewSettingsFactory, so both sources must be kept in step when options are added.
            RefreshByListItemSelection = Services.SettingsManager.ViewerSettings.RefreshByListItemSelection;
            OutOfBandMode = NFViewSettingsFactory.Instance.ViewerSettings.OutOfBandMode;
            FreeAnnotationsPrivate = NFViewSettingsFactory.Instance.ViewerSettings.FreeAnnotationsPrivate;
            MarkTextSelections = NFViewSettingsFactory.Instance.ViewerSettings.MarkTextSelections;
            // Stored as a drawing colour and converted to a media colour for the WPF view;
            // SaveSettings converts it back.
            MarkTextSelectionsColor = NFViewSettingsFactory.Instance.ViewerSettings.MarkTextSelectionsColor.AsMediaColor();
        }

        public override void SaveSettings()
        {
            // Mirrors GetSettings field by field; an option added there but not here is shown and
            // never stored.
            Services.SettingsManager.ViewerSettings.RefreshByListItemSelection = RefreshByListItemSelection;
            NFViewSettingsFactory.Instance.ViewerSettings.OutOfBandMode = OutOfBandMode;
            NFViewSettingsFactory.Instance.ViewerSettings.FreeAnnotationsPrivate = FreeAnnotationsPrivate;
            NFViewSettingsFactory.Instance.ViewerSettings.MarkTextSelections = MarkTextSelections;
            NFViewSettingsFactory.Instance.ViewerSettings.MarkTextSelectionsColor = MarkTextSelectionsColor.AsDrawingColor();
            
            // Runs after all assignments so the persisted view settings hold the new values
            // together.
            SettingsManager.Instance.SaveNFViewSettings();
        }

        public override void UpdateCommandStates()
        {
        }

        public override string ToString()
        {
            return "";
        }

        #endregion Private Methods
        #region INFSettingsGroupViewModel

        public string Title
        {
            get; 
            set;
        }

        #endregion INFSettingsGroupViewModel

        #region INFSettingsViewModel

        public void Initialize()
        {
        }

        public void GotFocus()
        {
        }
        #endregion INFSettingsViewModel
    }
}
