/*
 * Shows a paste-special dialog. When the window loads, it lists the clipboard formats reported by
 * the assigned TextControl and preselects the first one. Each selection change updates
 * SelectedItem and shows a localized description of that format. OK closes with DialogResult true,
 * so the caller can then read SelectedItem to decide how to paste.
 */
using System.Windows;
using System.Windows.Controls;
using Elvobex.Tools;
using TXTextControl.WPF;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Interaktionslogik für PasteSpecial.xaml
    /// </summary>
    public partial class PasteSpecial
    {
        public PasteSpecial()
        {
            InitializeComponent();
            TextControl = null;
        }

        /// <summary>
        /// Must be set before the window loads, because FillListBox calls it directly.
        /// </summary>
        public TextControl TextControl { get; set; }

        /// <summary>
        /// Holds the chosen clipboard format; the caller reads it after the dialog returns true.
        /// </summary>
        public object SelectedItem { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FillListBox();
        }

        private void FillListBox()
        {
            var formats = TextControl.GetClipboardFormats();

            if (formats != null)
            {
                foreach (var format in formats)
                    lbxPasteAs.Items.Add(format);

                // SelectedItem is assigned directly as well, so it already holds the first format
                // before any selection-change handling runs.
                lbxPasteAs.SelectedItem = SelectedItem = lbxPasteAs.Items[0];
            }
        }

        /// <summary>
        /// Matches the format by its ToString() name. The two TXTextControl image and text-frame
        /// formats share the same resource string, and unknown names show "-".
        /// </summary>
        private string GetClipboardFormatDescription()
        {
            var description = "";

            switch (SelectedItem.ToString())
            {
                case "HTMLFormat":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_Specifies_HTML_format__Hypertext_Markup_Language__;
                    break;
                case "Image":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_Specifies_an_image_;
                    break;
                case "PlainText":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_Specifies_unformatted_text_;
                    break;
                case "RichTextFormat":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_Specifies_RTF_format__Rich_Text_Format__;
                    break;
                case "TXTextControlFormat":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_Specifies_formatted_text_in_the_internal_TX_Text_Control_format_;
                    break;
                case "TXTextControlImage":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_;
                    break;
                case "TXTextControlTextframe":
                    description = Strings.PasteSpecial_GetClipboardFormatDescription_;
                    break;
                default:
                    description = "-";
                    break;
            }

            return description;
        }

        private void lbxPasteAs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps SelectedItem in step with the list, so the OK button returns the format the
            // user last picked.
            SelectedItem = lbxPasteAs.SelectedItem;
            lblDescription.Content = GetClipboardFormatDescription();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
