/*
 * A view model for a button carrying an id, a title, a text and image bytes, all plain settable
 * properties that the constructor starts at fixed values.
 */
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Controls.TreeView;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public sealed class NFButtonWithImageTitleTextViewModel : NFViewModel
    {
        public NFButtonWithImageTitleTextViewModel()
            : base(false)
        {
            this.Id = "";
            this.Title = "Test";
            this.Text = "Testtext";
            // Image starts as a one-byte array, not null, so code reading it gets an array until
            // it is replaced.
            this.Image = new byte[1];
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public byte[] Image { get; set; }
    }
}
