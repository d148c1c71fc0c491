using System.Windows;
using Microsoft.Practices.Prism.Modularity;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Loads the shell for NFBootstrapper.InitializeShell: runs the modules of the module catalog, which fill the
    /// shell's regions, and then shows the main window.
    /// </summary>
    public class ShellLoader
    {
        private readonly NFBootstrapper _Bootstrapper;

        public ShellLoader(NFBootstrapper Bootstrapper)
        {
            _Bootstrapper = Bootstrapper;
        }

        public void Load()
        {
            _Bootstrapper.Container.GetExportedValue<IModuleManager>().Run();
            Application.Current.MainWindow.Show();
        }
    }
}
