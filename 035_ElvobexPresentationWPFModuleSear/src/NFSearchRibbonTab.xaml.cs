/*
 * Ribbon tab for search, exported as a single shared MEF part whose XAML bindings run against the
 * search view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Search
{
  /// <summary>
  /// Interaction logic for NFSearchRibbonTab.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFSearchRibbonTab
  {
    public NFSearchRibbonTab()
    {
      InitializeComponent();
    }

    /// <summary>
    /// MEF injects the view model through this setter, which makes it the DataContext for the tab's
    /// bindings.
    /// </summary>
    [Import]
    private NFSearchViewModel ViewModel
    {
      get
      {
        return (NFSearchViewModel)DataContext;
      }
      set
      {
        DataContext = value;
      }
    }
  }
}
