/*
 * A WPF user control implementing INFDialogUserControl that holds a dialog's position, size and
 * window state as plain settable properties.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
  public class NFDialogUserControl : UserControl, INFDialogUserControl
  {
    private readonly string _Name;
    /// <summary>
    /// Each of these starts at 0, and MyState at WindowState.Normal, the enum's zero value, until a
    /// caller sets it.
    /// </summary>
    public double MyLeft { get; set; }
    public double MyTop { get; set; }
    public double MyWidth { get; set; }
    public double MyHeight { get; set; }
    public WindowState MyState { get; set; }

    private INFInfrastructureClientService _InfrastructureClientService;

    #region constructor
    public NFDialogUserControl()
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor; the Name argument is not kept.
    /// </summary>
    public NFDialogUserControl(string Name) : this()
    {
    }

    public void Save()
    {
    }
    #endregion
  }
}
