/*
 * Runs as an installer custom action, discovered through the RunInstaller attribute, and does its
 * real work only once the install is committed. OnCommitted first runs ActivatePlugins, which
 * hands the five silent flags set in the constructor to the deployer, and then RegisterForCom,
 * which writes the PowerPoint add-in key and registers a COM class under a fixed GUID. The other
 * lifecycle overrides and both event handlers only pass through to the base class or do nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Elvobex.Presentation.Wpf.Services;

namespace Elvobex.Presentation.WPF.Shell
{
    [RunInstaller(true)]
    public class NFInstaller : Installer, IDisposable
    {
        private bool _Disposed;

        private bool _SilentInstall;
        private bool _SilentActivateOfficePlugin;
        private bool _SilentActivateAcrobatPlugin;
        private bool _SilentActivateInternetExplorerPlugin;
        private bool _SilentActivateShellPlugin;

        /// <summary>
        /// Subscribes the empty Committing and Committed handlers, then defaults every silent flag
        /// to true, so the silent branch of ActivatePlugins is the one taken unless a flag changes
        /// before commit.
        /// </summary>
        public NFInstaller()
        {
            base.Committed += new InstallEventHandler(NfInstaller_Committed);
            base.Committing += new InstallEventHandler(NfInstaller_Committing);

            _SilentInstall = true;
            _SilentActivateOfficePlugin = true;
            _SilentActivateAcrobatPlugin = true;
            _SilentActivateInternetExplorerPlugin = true;
            _SilentActivateShellPlugin = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the instance disposed on every call, so repeated calls are harmless; no managed
        /// resources are released yet.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    //freigeben managede ressourcen
                }
            }

            _Disposed = true;
        }

        /// <summary>
        /// In silent mode the four plugin flags are copied to the static deployers before
        /// DoApplyConfiguration applies them in one pass; otherwise DoInstall runs the deployer's
        /// own install path.
        /// </summary>
        private void ActivatePlugins()
        {
            var syneRenDeployer = new SyneRenDeployerMain();

            if (_SilentInstall)
            {
                _SilentActivateOfficePlugin = true;

                if (!_SilentActivateOfficePlugin && !_SilentActivateAcrobatPlugin &&
                    !_SilentActivateInternetExplorerPlugin && !_SilentActivateShellPlugin) return;

                syneRenDeployer.Silent = true;

                SyneRenDeployerMain.AcrobatDeployer.SetConfigState(_SilentActivateAcrobatPlugin);
                SyneRenDeployerMain.OfficeDeployer.SetConfigState(_SilentActivateOfficePlugin);
                SyneRenDeployerMain.IeDeployer.SetConfigState(_SilentActivateInternetExplorerPlugin);
                SyneRenDeployerMain.ShellDeployer.SetConfigState(_SilentActivateShellPlugin);

                syneRenDeployer.DoApplyConfiguration();
            }
            else
            {
                syneRenDeployer.DoInstall();
            }
        }

        /// <summary>
        /// Any failure in the steps below is rethrown wrapped in a single exception, which
        /// propagates out of OnCommitted.
        /// </summary>
        private void RegisterForCom()
        {
            try
            {
                var regas = new RegistrationServices();
                var assembly = Assembly.GetExecutingAssembly();
                RegistryKey key;

                // Opened writable under HKLM; if the Addins key does not exist, the add-in subkey
                // is skipped rather than created.
                key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\PowerPoint\\Addins", true);

                if (key != null)
                {
                    key = key.CreateSubKey("OfficePluginForNF.PowerPointAddin");

                    if (key != null)
                    {
                        // Passing null as the name sets the subkey's default value.
                        key.SetValue(null, "Elvobex");
                    }
                }

                // Removes any earlier registration under this CLSID in both the 32-bit view and
                // the root view before registering again; errors are swallowed because the key may
                // not exist yet.
                try
                {
                    Registry.ClassesRoot.DeleteSubKeyTree("Wow6432Node\\CLSID\\{56855107-28e5-4026-9a75-290827839d3e}");
                }
                catch (Exception)
                {
                }

                try
                {
                    Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{56855107-28e5-4026-9a75-290827839d3e}");
                }
                catch (Exception)
                {
                }

                // SetCodeBase records the assembly's file path in the registration so COM clients
                // can load it from the install location.
                regas.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);

                // The same GUID as the CLSID keys deleted above, so the new registration replaces
                // the old one.
                var guid = new Guid("56855107-28e5-4026-9a75-290827839d3e");

                regas.RegisterTypeForComClients(typeof(NFOffice.NFElvobexAddin), ref guid);

                GC.Collect();
            }
            catch (Exception ex)
            {
                throw new Exception("Could not register COM components!", ex);
            }
        }

        protected override void OnBeforeInstall(IDictionary SavedState)
        {
            base.OnBeforeInstall(SavedState);
        }

        protected override void OnAfterInstall(IDictionary SavedState)
        {
            base.OnAfterInstall(SavedState);
        }

        protected override void OnBeforeRollback(IDictionary SavedState)
        {
            base.OnBeforeRollback(SavedState);
        }

        protected override void OnAfterRollback(IDictionary SavedState)
        {
            base.OnAfterRollback(SavedState);
        }

        protected override void OnBeforeUninstall(IDictionary SavedState)
        {
            base.OnBeforeUninstall(SavedState);
        }

        protected override void OnAfterUninstall(IDictionary SavedState)
        {
            base.OnAfterUninstall(SavedState);
        }

        protected override void OnCommitting(IDictionary SavedState)
        {
            base.OnCommitting(SavedState);
        }

        /// <summary>
        /// ActivatePlugins runs before RegisterForCom, so an exception from the deployer stops COM
        /// registration; the base call comes last and raises the Committed event after both steps.
        /// </summary>
        protected override void OnCommitted(IDictionary SavedState)
        {
            ActivatePlugins();

            RegisterForCom();

            base.OnCommitted(SavedState);
        }

        public override void Install(IDictionary SavedState)
        {
            base.Install(SavedState);
        }

        public override void Commit(IDictionary SavedState)
        {
            base.Commit(SavedState);
        }

        public override void Rollback(IDictionary SavedState)
        {
            base.Rollback(SavedState);
        }

        public override void Uninstall(IDictionary SavedState)
        {
            base.Uninstall(SavedState);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        private void NfInstaller_Committing(object sender, InstallEventArgs e)
        {
        }

        private void NfInstaller_Committed(object sender, InstallEventArgs e)
        {
        }
    }
}
