using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The view model that MEF hands to NFExceptionDialogView; the dialog keeps its report and its result in its DataContext.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NFExceptionDialogViewModel : NFViewModel
    {
    }
}
