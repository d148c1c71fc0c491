/*
 * Ribbon tab exported through MEF as one shared instance; the imported NFFilePoolViewModel becomes
 * its DataContext, so the XAML bindings read that view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  /// <summary>
  /// Interaction logic for NFFilePoolRibbonTab.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFFilePoolRibbonTab : RadRibbonTab
  {
    public NFFilePoolRibbonTab()
      : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// MEF sets this after construction, so the bindings see the view model only from then on.
    /// </summary>
    [Import]
    NFFilePoolViewModel ViewModel
    {
      get
      {
        return (NFFilePoolViewModel)this.DataContext;
      }
      set
      {
        this.DataContext = value;
      }
    }
  }
}
