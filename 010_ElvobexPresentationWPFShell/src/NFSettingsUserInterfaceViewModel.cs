namespace Elvobex.Presentation.WPF.Shell
{
    using Elvobex.Common;
    using Infrastructure;
    using System;

    /// <summary>
    /// Defines the <see cref="NFSettingsUserInterfaceViewModel"/> class.
    /// </summary>
    public sealed class NFSettingsUserInterfaceViewModel : NFViewModel, INFSettingsUserInterfaceViewModel, INFSettingsGroupViewModel
    {
        /// <summary>
        /// Loads the language and the windows under the names and defaults the viewer (004), the text editor (046) and
        /// the relation table (009) read through the system client service.
        /// </summary>
        public override void GetSettings()
        {
            AsOs = SystemService.GetBoolSetting(NFSettingName.LanguageAsOs, true);
            Language = (EnumLanguage)Enum.Parse(typeof(EnumLanguage), SystemService.GetStringSetting(NFSettingName.Language, default(EnumLanguage).ToString()), true);
            ViewerAsIndependentWindow = SystemService.GetBoolSetting(NFSettingName.ViewerAsIndependentWindow, true);
            TextEditorAsIndependentWindow = SystemService.GetBoolSetting(NFSettingName.TextEditorAsIndependentWindow, false);
            RelationTableAsIndependentWindow = SystemService.GetBoolSetting(NFSettingName.RelationTableAsIndependentWindow, false);
        }

        /// <summary>
        /// The language is stored by name, which GetSettings parses back. The modules read the windows when they start.
        /// </summary>
        public override void SaveSettings()
        {
            SystemService.SaveSetting(NFSettingName.LanguageAsOs, AsOs);
            SystemService.SaveSetting(NFSettingName.Language, Language.ToString());
            SystemService.SaveSetting(NFSettingName.ViewerAsIndependentWindow, ViewerAsIndependentWindow);
            SystemService.SaveSetting(NFSettingName.TextEditorAsIndependentWindow, TextEditorAsIndependentWindow);
            SystemService.SaveSetting(NFSettingName.RelationTableAsIndependentWindow, RelationTableAsIndependentWindow);
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                return;
            }
        }

        public enum EnumLanguage
        {
            /// <summary>
            /// Unknown is listed first, so it is the default value of Language until a language is
            /// assigned.
            /// </summary>
            Unknown,
            German,
            English
        }

        public INFSettingsUserInterfaceView View { get; set; }

        public bool AsOs { get; set; }

        public EnumLanguage Language { get; set; }

        public bool ViewerAsIndependentWindow { get; set; }

        public bool TextEditorAsIndependentWindow { get; set; }

        public bool RelationTableAsIndependentWindow { get; set; }

        private void OnOk()
        {
        }

        /// <summary>
        /// Always returns true, whatever the current preference values are.
        /// </summary>
        private bool CanOk()
        {
            return true;
        }

        public override void UpdateCommandStates()
        {
        }

        /// <summary>
        /// Returns a fixed name that does not depend on any of the preference values.
        /// </summary>
        public override string ToString()
        {
            return "UserInterface";
        }

        #endregion

        public string Title { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            Title = ToString();
        }

        public void GotFocus()
        {
        }
    }
}
