using System;
using System.Windows;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// A dialog that keeps its position, size and state in the settings of its module.
    /// </summary>
    public interface INFDialogUserControl
    {
        void Save();

        Double MyLeft { get; set; }

        Double MyTop { get; set; }

        Double MyWidth { get; set; }

        Double MyHeight { get; set; }

        WindowState MyState { get; set; }
    }
}
