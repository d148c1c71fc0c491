using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    public enum NFTaskDialogSymbol
    {
        None,
        Information
    }

    /// <summary>
    /// A button of a notification; its Tag tells the click handler what it acts on.
    /// </summary>
    public class NotificationButton : Button
    {
    }

    /// <summary>
    /// What a notification shows: its symbol, width, buttons and whether it has a close button.
    /// </summary>
    public class NotificationContent
    {
        public Visibility CloseButtonVisibility { get; set; } = Visibility.Visible;

        public NFTaskDialogSymbol ImageSymbol { get; set; }

        public double Width { get; set; } = 450;

        public List<NotificationButton> Buttons { get; } = new List<NotificationButton>();
    }

    /// <summary>
    /// Shows the shell's notifications in a small window owned by the main window.
    /// </summary>
    public class NFNotificationManager
    {
        public void Show(NotificationContent Content)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var window = new Window
            {
                Width = Content.Width,
                SizeToContent = SizeToContent.Height,
                ShowInTaskbar = false,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = Content.ImageSymbol == NFTaskDialogSymbol.Information ? "Information" : "",
                Content = panel
            };

            foreach (var button in Content.Buttons)
            {
                button.Click += (s, e) => window.Close();
                panel.Children.Add(button);
            }

            if (Content.CloseButtonVisibility == Visibility.Visible)
            {
                var close = new Button { Content = "OK" };
                close.Click += (s, e) => window.Close();
                panel.Children.Add(close);
            }

            window.Show();
        }
    }
}
