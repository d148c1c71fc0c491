/*
 * Shows the text editor's ribbon tab as one shared MEF export. Its data context is the imported
 * text editor view model, so its XAML bindings resolve against that view model.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;
using TXTextControl.DocumentServer;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFTextEditorRibbonTab : RadRibbonTab
    {
        #region Constructors and Destructor

        public NFTextEditorRibbonTab()
        {
            InitializeComponent();
        }

        #endregion Constructors and Destructor

        /// <summary>
        /// MEF sets this private import after construction. Until then, DataContext holds whatever
        /// value the tab inherits.
        /// </summary>
        [Import]
        private INFTextEditorViewModel ViewModel
        {
            get => (INFTextEditorViewModel) DataContext;
            set => DataContext = value;
        }
    }
}
