/*
 * Window that, on load, reads an RTF file into an externally supplied TX Text Control and seeds
 * the URL box with the current user name if the box is still empty. Callers set TextControlMain
 * and LoadedFile before showing it, because Window_Loaded calls Load on the control whenever a
 * file path is present.
 */
#pragma warning disable CS1591

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Interaktionslogik für Hyperlink.xaml
    /// </summary>
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using Elvobex.Common;
    using Elvobex.Tools;
    using TXTextControl;
    using TXTextControl.WPF;
    using StreamType = TXTextControl.StreamType;

    public partial class Hyperlink : Window
    {
        private TXTextControl.WPF.TextControl textControlMain;
        private string loadedFile;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hyperlink()
        {
            this.InitializeComponent();
        }

        public TXTextControl.WPF.TextControl TextControlMain
        {
            get { return this.textControlMain; }
            set { this.textControlMain = value; }
        }

        public string LoadedFile
        {
            get { return this.loadedFile; }
            set { this.loadedFile = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int FindText(TXTextControl.WPF.TextControl textControl, string text)
        {
            // Searches from position 0 with NoMessageBox, so a miss shows no popup to the user.
            return textControl.Find(text, 0, FindOptions.NoMessageBox);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FileListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.LoadedFile))
            {
                this.TextControlMain.Load(this.LoadedFile, StreamType.RichTextFormat);
                if (this.urlTextBox.Text == "")
                {
                    // The null-coalescing fallback keeps the box from being set to null when the
                    // context has no user name, and a URL already in the box is left untouched.
                    this.urlTextBox.Text = Elvobex.Presentation.WPF.Infrastructure.NFIntegrationContext.EipContextMyUserName ?? "";
                }
            }
        }
    }
}
