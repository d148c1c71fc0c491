/*
 * Backs the Juris linking settings page, whose values live in the application's appSettings
 * configuration section and not in the system client service. GetSettings reads each key through
 * ConfigurationManager.AppSettings. SaveSettings opens the executable's configuration, replaces
 * each key, saves, and refreshes the section so the next read sees the new values. JurisPassword
 * is held as a SecureString, but neither method reads or writes it.
 */
using ApplicationSettings = Elvobex.Common.NFSettingName;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;

using System;
using System.Security;

namespace Elvobex.Presentation.WPF.Shell
{
    public sealed class NFSettingsJurisViewModel : NFViewModel, INFSettingsJurisViewModel, INFSettingsGroupViewModel
    {
        #region Dispose

        /// <summary>
        /// Disposing does no work because nothing here needs releasing.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
        }

        #endregion

        #region properties

        #region View

        public INFSettingsJurisView View { get; set; }

        #endregion

        public Boolean EnableJurisLinks { get; set; }

        public String JurisLogin { get; set; }

        public SecureString JurisPassword { get; set; }

        public Boolean SaveJurisPassword { get; set; }

        public Boolean JurisUseStandardBrowser { get; set; }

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
            // AppSettings.Get returns null for an absent key, and that value is handed to ToType
            // unchanged. The cast expects a Boolean back.
            EnableJurisLinks = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.EnableJurisLinks).ToType(typeof(Boolean));
            // If the key is absent, JurisLogin becomes null.
            JurisLogin = System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.JurisLogin);
            SaveJurisPassword = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.SaveJurisPassword).ToType(typeof(Boolean));

            JurisUseStandardBrowser = (Boolean)System.Configuration.ConfigurationManager.AppSettings.Get(ApplicationSettings.JurisUseStandardBrowser).ToType(typeof(Boolean));
        }

        public override void SaveSettings()
        {
            // ConfigurationUserLevel.None opens the application's own .config file and not a
            // per-user file.
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            // Boolean.ToString writes "True" or "False".
            SetAppSetting(config, ApplicationSettings.EnableJurisLinks, EnableJurisLinks.ToString());
            SetAppSetting(config, ApplicationSettings.JurisLogin, JurisLogin);
            SetAppSetting(config, ApplicationSettings.SaveJurisPassword, SaveJurisPassword.ToString());

            SetAppSetting(config, ApplicationSettings.JurisUseStandardBrowser, JurisUseStandardBrowser.ToString());
            // Modified writes only the changed parts of the file.
            config.Save(System.Configuration.ConfigurationSaveMode.Modified);
            // Without this refresh, AppSettings would keep serving cached values, and GetSettings
            // would show the settings as they were before saving.
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// The key is removed first because KeyValueConfigurationCollection.Add on an existing key
        /// joins the new value to the old one with a comma. A null value leaves the key absent, so
        /// a null login reads back as null.
        /// </summary>
        private static void SetAppSetting(System.Configuration.Configuration config, String key, String value)
        {
            config.AppSettings.Settings.Remove(key);
            if (value != null)
                config.AppSettings.Settings.Add(key, value);
        }

        /// <summary>
        /// Nothing here has command state to refresh.
        /// </summary>
        public override void UpdateCommandStates()
        {
        }

        public override String ToString()
        {
            return ("Einstellungen für Jurisverlinkung");
        }

        public String Title
        {
            get
            {
                return ("Einstellungen für Jurisverlinkung");
            }
            // The title is fixed, so assigned values are dropped.
            set
            {
            }
        }

        /// <summary>
        /// No commands or other state are set up here.
        /// </summary>
        public void Initialize()
        {
        }

        public void GotFocus()
        {
        }

        #endregion
    }
}
