using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The parts of the assemblies that host the Manager's MEF exports, each assembly once.
    /// </summary>
    public class MefHostedAssemblyCatalog : AggregateCatalog
    {
        public MefHostedAssemblyCatalog(IEnumerable<Assembly> Assemblies)
            : base(Assemblies.Distinct().Select(a => new AssemblyCatalog(a)))
        {
        }
    }
}
