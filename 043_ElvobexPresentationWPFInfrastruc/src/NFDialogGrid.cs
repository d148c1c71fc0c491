using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// The layout grid of a dialog window: the ribbon row above the view row.
    /// </summary>
    public class NFDialogGrid : Grid
    {
    }
}
