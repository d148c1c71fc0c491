/*
 * Modal one-line prompt where ShowInputBox builds a private instance with the given caption and
 * starting text. It blocks until the window closes, then hands back the edited text and whether OK
 * was pressed.
 */
#pragma warning disable CS1591

namespace Elvobex.Presentation.WPF.Module.Attachment {
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// InputBox
    /// </summary>
    public partial class InputBox : System.Windows.Window, System.Windows.Markup.IComponentConnector {

        private InputBox(string strCaption, string strText) {
            this.InitializeComponent();

            this.Title = strCaption;
            this.inputTextBox.Text = strText;
            // Selecting the preset text lets the first keystroke replace it.
            this.inputTextBox.SelectAll();
        }

        /// <summary>
        /// ShowInputBox
        /// </summary>
        public static bool ShowInputBox(string strCaption, ref string strInput)
        {
            InputBox inputBox = new InputBox(strCaption, strInput);

            inputBox.ShowDialog();

            // The text is copied back even on cancel, so callers must check the return value.
            strInput = inputBox.inputTextBox.Text;

            return (inputBox.DialogResult == true);
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            base.DialogResult = true;
            base.Close();
        }

        private void InputTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.okButton.IsEnabled = (string.IsNullOrEmpty(this.inputTextBox.Text) == false);
        }
    }
}
