using System;
using System.ComponentModel.Composition;

namespace Elvobex.Presentation.WPF.Infrastructure
{
  /// <summary>
  /// Attribute which allows the explicit registration of the attribute to a specific region.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  [MetadataAttribute]
  public class NFViewExportAttribute : ExportAttribute, INFViewRegionRegistration
  {
    /// <summary>
    /// Exported as object so that views of any type share one contract, optionally narrowed by a
    /// view name.
    /// </summary>
    public NFViewExportAttribute() : base(typeof(object))
    { }

    public NFViewExportAttribute(string viewName) : base(viewName, typeof(object))
    { }

    public string RegionName { get; set; }

  }
}
