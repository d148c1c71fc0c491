/*
 * Two ribbon elements for the documents module, a tab and a toggle button, each exported as a
 * shared MEF part. Each one's imported NFDocumentViewModel becomes its DataContext, so its XAML
 * bindings resolve against that view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFDocumentRibbonTab : RadRibbonTab
    {
        public NFDocumentRibbonTab()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The getter casts DataContext directly, so it throws if DataContext holds any other type.
        /// </summary>
        [Import]
        private NFDocumentViewModel ViewModel
        {
            get
            {
                return (NFDocumentViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

    }


    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFDocumentRibbonViewButton : RadRibbonToggleButton
    {
        public NFDocumentRibbonViewButton()
        {
            InitializeComponent();
        }


        [Import]
        private NFDocumentViewModel ViewModel
        {
            get
            {
                return (NFDocumentViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }


    }

}
