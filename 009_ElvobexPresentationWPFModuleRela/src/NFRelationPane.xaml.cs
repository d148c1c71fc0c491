/*
 * A docking pane that wraps the relation table user control and implements INFRelationPane by
 * forwarding each table call to that control. MEF imports the shared NFRelationViewModel. Its
 * setter makes the pane the model's View and gives the model to both the control and the pane as
 * DataContext. Showing and hiding go through the pane's IsHidden flag, and Refresh does nothing
 * while the pane is hidden.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Relations
{
    /// <summary>
    /// The relation table as a pane; NFRelationModule registers it in RightPanesRegionFirst unless
    /// the table runs in its own window (NFRelationWindow).
    /// </summary>
    [Export(typeof(INFRelationPane))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFRelationPane : RadPane, INFRelationPane
    {
        public NFRelationPane()
        {
            InitializeComponent();
        }

        [Import]
        private NFRelationViewModel ViewModel
        {
            get { return (NFRelationViewModel)DataContext; }
            set
            {
                value.View = this;
                this.RelationViewUserControl.DataContext = value;
                // The getter reads the pane's own DataContext, so the pane needs it as well as the
                // inner control.
                this.DataContext = value;
            }
        }

        public Boolean IsFloatingPane
        {
            // This reports the RadPane's own IsFloating state.
            get { return this.IsFloating; }
        }

        public String GetString(String ResourceKey)
        {
            // FindResource throws when the key is not found, and ToString is called on whatever
            // resource it returns.
            return FindResource(ResourceKey).ToString();
        }

        public void Initialize()
        {
            this.RelationViewUserControl.Initialize();
        }

        public void EnableDragDrop(Boolean Enable)
        {
            this.RelationViewUserControl.EnableDragDrop(Enable);
        }

        public void AnnotationContentChanged(Guid Id)
        {
            this.RelationViewUserControl.AnnotationContentChanged(Id);
        }

        public void BeginBindings()
        {
            this.RelationViewUserControl.BeginBindings();
        }

        public void CommitBindings()
        {
            this.RelationViewUserControl.CommitBindings();
        }

        public void CancelBindings()
        {
            this.RelationViewUserControl.CancelBindings();
        }

        public void Refresh()
        {
            // A hidden pane is not refreshed. A visible one refreshes and then moves keyboard
            // focus to the relation rows.
            if (!this.IsHidden)
            {
                this.RelationViewUserControl.Refresh();
                Keyboard.Focus(this.RelationViewUserControl.RelationRowsItemsControl);
            }
        }

        public void Show()
        {
            // IsHidden is only changed when it differs, so repeated Show or Hide calls leave the
            // pane alone.
            if (this.IsHidden)
                this.IsHidden = false;
        }

        public void Hide()
        {
            if (!this.IsHidden)
                this.IsHidden = true;
        }

        public Boolean Hidden()
        {
            return this.IsHidden;
        }
    }
}
