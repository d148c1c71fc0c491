using System;
using System.Windows;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// A dialog view shown by a popup region behavior: the wrapper window sets ParentWindow and
    /// shows Title and the help of HelpContext.
    /// </summary>
    public interface INFConcreteDialogUserControl
    {
        Window ParentWindow { get; set; }

        String Title { get; }

        String HelpContext { get; }
    }
}
