/*
 * Provides the ribbon toggle button for the text editor view as one shared MEF export. Its data
 * context is the imported text editor view model.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFTextEditorRibbonViewButton : RadRibbonToggleButton
    {
        public NFTextEditorRibbonViewButton()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Filled by MEF after construction; the button's bindings see the view model only from
        /// then on.
        /// </summary>
        [Import]
        private INFTextEditorViewModel ViewModel
        {
            get => (INFTextEditorViewModel) DataContext;
            set => DataContext = value;
        }

        #endregion Properties
    }
}
