// Stand-in for Prism 4 (not served by any registry): modules, the module catalog the bootstrapper
// fills, and the module manager contract that initializes them.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        public Type ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }

        /// <summary>Set by the module manager once the module's Initialize has run.</summary>
        public bool IsInitialized { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _Modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get { return _Modules; }
        }

        public void AddModule(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null)
                throw new ArgumentNullException(nameof(moduleInfo));
            _Modules.Add(moduleInfo);
        }
    }

    public interface IModuleManager
    {
        /// <summary>Initializes every module of the catalog marked WhenAvailable.</summary>
        void Run();
    }
}
