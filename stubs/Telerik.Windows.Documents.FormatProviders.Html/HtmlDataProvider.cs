// Stand-in for Telerik UI for WPF (HtmlDataProvider): binds an HTML string to a rich text box's document
// through the stand-in's HtmlFormatProvider.
using System.Windows;
using Telerik.Windows.Controls;

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    public class HtmlDataProvider : FrameworkElement
    {
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.Register("Html", typeof(string), typeof(HtmlDataProvider),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((HtmlDataProvider)d).UpdateDocument()));

        public static readonly DependencyProperty RichTextBoxProperty =
            DependencyProperty.Register("RichTextBox", typeof(RadRichTextBox), typeof(HtmlDataProvider),
                new PropertyMetadata(null, (d, e) => ((HtmlDataProvider)d).UpdateDocument()));

        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public RadRichTextBox RichTextBox
        {
            get { return (RadRichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        /// <summary>
        /// Only copies Html into the document; unlike Telerik's provider, this stub never writes
        /// edits made in the rich text box back into Html.
        /// </summary>
        private void UpdateDocument()
        {
            if (RichTextBox != null)
                RichTextBox.Document = new HtmlFormatProvider().Import(Html ?? string.Empty);
        }
    }
}
