namespace Elvobex.Presentation.WPF.Shell
{
    using Infrastructure;
    using System;

    /// <summary>
    /// Defines the <see cref="NFSettingsUserInterfaceViewModel"/> class.
    /// </summary>
    public sealed class NFSettingsUserInterfaceViewModel : NFViewModel, INFSettingsUserInterfaceViewModel, INFSettingsGroupViewModel
    {
        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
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
        }

        public void GotFocus()
        {
        }
    }
}
