/*
 * Ribbon toggle button exported through MEF as one shared instance; its DataContext is the
 * imported NFFilePoolViewModel, so the XAML bindings read that view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  /// <summary>
  /// Interaction logic for NFFilePoolRibbonViewButton.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFFilePoolRibbonViewButton : RadRibbonToggleButton
  {
    public NFFilePoolRibbonViewButton()
      : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The getter casts the DataContext and gives null while nothing has been set.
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
