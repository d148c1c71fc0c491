// Stand-in for TaskDialogInterop's TaskDialog: one to three custom buttons are shown through WPF's MessageBox
// (OK, Yes/No, Yes/No/Cancel) and the answer comes back as the index of the custom button chosen.
using System.Windows;

namespace TaskDialogInterop
{
    public enum VistaTaskDialogIcon
    {
        None = 0,
        Warning = 65535,
        Error = 65534,
        Information = 65533,
        Shield = 65532
    }

    public class TaskDialogOptions
    {
        public Window Owner { get; set; }
        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public string ExpandedInfo { get; set; }
        public string VerificationText { get; set; }
        public string[] CustomButtons { get; set; }
        public int? DefaultButtonIndex { get; set; }
        public System.Drawing.Icon CustomMainIcon { get; set; }
        public string FooterText { get; set; }
        public VistaTaskDialogIcon FooterIcon { get; set; }
    }

    public class TaskDialogResult
    {
        public int? CustomButtonResult { get; set; }
    }

    public static class TaskDialog
    {
        public static TaskDialogResult Show(TaskDialogOptions options)
        {
            int count = options.CustomButtons == null ? 0 : options.CustomButtons.Length;
            // The custom button labels are never shown: the box offers only OK, Yes/No or
            // Yes/No/Cancel, and a fourth or later button cannot be chosen. TaskDialogInterop
            // shows each label as its own button.
            MessageBoxButton buttons = count >= 3 ? MessageBoxButton.YesNoCancel : count == 2 ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            string text = string.Join("\n\n", new[] { options.MainInstruction, options.Content, options.ExpandedInfo, options.FooterText });
            MessageBoxResult answer = options.Owner != null
                ? MessageBox.Show(options.Owner, text.Trim(), options.Title ?? "", buttons)
                : MessageBox.Show(text.Trim(), options.Title ?? "", buttons);
            int? index = null;
            switch (answer)
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    index = 0;
                    break;
                case MessageBoxResult.No:
                    index = 1;
                    break;
                case MessageBoxResult.Cancel:
                    index = count - 1;
                    break;
            }
            return new TaskDialogResult { CustomButtonResult = index };
        }
    }
}
