using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The region manager of the shell, set by NFBootstrapper.ConfigureContainer before the shell and the modules
    /// are created, for code that is not composed by MEF.
    /// </summary>
    public static class NFRegionManagerAware
    {
        public static IRegionManager RegionManager { get; set; }
    }
}
