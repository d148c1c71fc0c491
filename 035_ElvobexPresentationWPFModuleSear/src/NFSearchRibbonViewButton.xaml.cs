/*
 * Search toggle button shown in the shell's toggle-button region, exported as a single shared MEF
 * part bound to the search view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Search
{
  /// <summary>
  /// Interaction logic for NFSearchRibbonViewButton.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFSearchRibbonViewButton
  {
    public NFSearchRibbonViewButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// MEF injects the view model through this setter, which makes it the DataContext for the
    /// button's bindings.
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
