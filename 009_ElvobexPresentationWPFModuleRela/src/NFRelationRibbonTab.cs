/*
 * Provides a ribbon tab that MEF exports as a single shared instance. MEF injects the relation
 * view model through the private ViewModel property, which stores it as the tab's DataContext for
 * the XAML bindings.
 */
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  /// <summary>
  /// Interaction logic for NFRelationRibbonTab.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFRelationRibbonTab : RadRibbonTab
  {
    public NFRelationRibbonTab()
    {
      InitializeComponent();
    }

    [Import]
    NFRelationViewModel ViewModel
    {
      get { return (NFRelationViewModel)DataContext; }
      set { DataContext = value; }
    }

  }
}
