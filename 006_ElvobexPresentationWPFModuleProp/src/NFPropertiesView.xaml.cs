/*
 * Docking pane, exported as a shared MEF part, that hosts the properties user control and
 * implements INFPropertiesView. Visibility, floating state, resource lookup and group expansion
 * calls are forwarded to the pane itself or to the inner control. MEF fills the imported ViewModel
 * property after the constructor runs. Its setter first gives the view model a back-reference to
 * this view and then makes it the inner control's DataContext.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.PropertyGrid;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFPropertiesView : RadPane, INFPropertiesView
    {
        [ImportingConstructor]
        public NFPropertiesView(CompositionContainer container)
        {
            this.InitializeComponent();
        }

        [Import]
        NFPropertiesViewModel ViewModel
        {
            get { return (NFPropertiesViewModel)this.PropertiesViewUserControl.DataContext; }
            set
            {
                // View is assigned before DataContext, so the back-reference is already set when
                // the DataContext change causes the inner control's bindings to evaluate.
                value.View = this;
                this.PropertiesViewUserControl.DataContext = value;
            }
        }

        /// <summary>
        /// FindResource searches this pane, then up the element tree, then the application
        /// resources. It throws if the key is not found; a found resource is returned through its
        /// ToString.
        /// </summary>
        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        public void Refresh() { }

        public bool IsFloatingPane
        {
            get { return base.IsFloating; }
        }

        /// <summary>
        /// Show, Hide and Hidden all work through the pane's single IsHidden flag.
        /// </summary>
        public void Show()
        {
            this.IsHidden = false;
        }

        public void Hide()
        {
            this.IsHidden = true;
        }

        public bool Hidden()
        {
            return this.IsHidden;
        }

        public void Test()
        {

        }

        public void Initialize()
        {

        }

        /// <summary>
        /// Group expansion state lives in the inner user control; both methods pass the group name
        /// through unchanged.
        /// </summary>
        public bool IsGroupExpanded(string Name)
        {
            return this.PropertiesViewUserControl.IsGroupExpanded(Name);
        }

        public void ExpandGroup(string Name, bool Expand = true)
        {
            this.PropertiesViewUserControl.ExpandGroup(Name, Expand);
        }
    }
}
