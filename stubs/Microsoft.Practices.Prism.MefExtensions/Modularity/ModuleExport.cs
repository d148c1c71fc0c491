// Stand-in for Prism 4's MEF extensions (not served by any registry): a module class exports
// itself as IModule with its name, type and initialization mode as metadata; the module manager
// initializes the modules of the catalog from those exports.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    public interface IModuleExport
    {
        string ModuleName { get; }

        Type ModuleType { get; }

        InitializationMode InitializationMode { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute, IModuleExport
    {
        public ModuleExportAttribute(string moduleName, Type moduleType)
            : base(typeof(IModule))
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; private set; }

        public Type ModuleType { get; private set; }

        public InitializationMode InitializationMode { get; set; }
    }

    public class MefModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _Catalog;
        private readonly CompositionContainer _Container;

        public MefModuleManager(IModuleCatalog catalog, CompositionContainer container)
        {
            _Catalog = catalog;
            _Container = container;
        }

        /// <summary>
        /// Exported modules the catalog lacks join it with their own mode. Each WhenAvailable
        /// module runs once, in catalog order: its exported instance when there is one, else an
        /// instance made here whose imports the container fills.
        /// </summary>
        public void Run()
        {
            var exports = _Container.GetExports<IModule, IModuleExport>().ToList();
            foreach (var export in exports)
            {
                if (!_Catalog.Modules.Any(m => m.ModuleType == export.Metadata.ModuleType))
                {
                    _Catalog.AddModule(new ModuleInfo
                    {
                        ModuleName = export.Metadata.ModuleName,
                        ModuleType = export.Metadata.ModuleType,
                        InitializationMode = export.Metadata.InitializationMode
                    });
                }
            }
            foreach (var module in _Catalog.Modules.ToArray())
            {
                if (module.InitializationMode != InitializationMode.WhenAvailable || module.IsInitialized)
                    continue;
                var export = exports.FirstOrDefault(e => e.Metadata.ModuleType == module.ModuleType);
                IModule instance;
                if (export != null)
                    instance = export.Value;
                else
                {
                    instance = (IModule)Activator.CreateInstance(module.ModuleType);
                    _Container.SatisfyImportsOnce(instance);
                }
                instance.Initialize();
                module.IsInitialized = true;
            }
        }
    }
}
