using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControlLibrary
{
    /// <summary>
    /// The number box of the insert-table dialog: a text box holding a whole number of at least 1;
    /// the arrow keys count it up and down.
    /// </summary>
    public class CustomNumericUpDown : TextBox
    {
        public CustomNumericUpDown()
        {
            Text = "1";
        }

        public int Value
        {
            get
            {
                int value;
                return int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) && value > 0 ? value : 1;
            }
            set { Text = (value > 0 ? value : 1).ToString(CultureInfo.CurrentCulture); }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Value = Value + (e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
