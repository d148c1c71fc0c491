/*
 * Wires this items view model to the Prism event aggregator and supplies name-matching predicates
 * for tag items. SubscribeToEvents registers one handler per event type, all dispatched on the UI
 * thread, and then marks "NFItemsModule" as loaded in the infrastructure service's
 * LoadedModulesAndVisibility. UnsubscribeFromEvents undoes the same registrations and then clears
 * that flag, so the two methods must be kept in step. The NewTagNameOnly family compares a tag's
 * text with the controller's NewTagName, differing only in whether letter case counts.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.Events;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
		#region Public Methods

		/// <summary>
		/// Registers handlers for the thirty-two events in the same order UnsubscribeFromEvents
		/// removes them. Adding an event here means adding its Unsubscribe call there, or the
		/// handler outlives the view model's deactivation. Nothing here stops a second call from
		/// registering every handler again.
		/// </summary>
		public override void SubscribeToEvents()
        {
            // ThreadOption.UIThread makes Prism marshal each publication onto the UI thread, so
            // handlers can touch bound collections and controls even when a publisher raises the
            // event from a background thread.
            this.EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Subscribe(ProjectSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelectedInTree, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelectedInTree, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Subscribe(UnSelectAllTreeNodes, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Subscribe(StructureNodeSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Subscribe(ListItemSelected, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Subscribe(RelationColumnCreated, ThreadOption.UIThread);
            // AddListItem serves both item-created and add-item events, so its signature must fit
            // both payload types; the matching pair of Unsubscribe calls removes it from each
            // event separately.
            this.EventAggregator.GetEvent<NFListItemCreatedEvent>().Subscribe(AddListItem, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAddListItemEvent>().Subscribe(AddListItem, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAddListItemsEvent>().Subscribe(AddListItems, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFDeleteListItemEvent>().Subscribe(DeleteListItem, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFSelectListItemEvent>().Subscribe(SelectListItem, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFAddListItemAttachmentEvent>().Subscribe(AddListItemAttachment, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFDeleteListItemAttachmentEvent>().Subscribe(DeleteListItemAttachment, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFProjectStructureValueChangedEvent>().Subscribe(ProjectStructureValueChanged, ThreadOption.UIThread);
            // Value changes from the details view go through the same handler as project-structure
            // value changes.
            this.EventAggregator.GetEvent<NFDetailsValueChangedEvent>().Subscribe(ProjectStructureValueChanged, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFStructureNodeCategoryChangedEvent>().Subscribe(StructureNodeCategoryChanged, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Subscribe(RelationTableContentModified, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFMoveListItemUpDownEvent>().Subscribe(MoveListItemUpDown, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFTagConfigurationChangedEvent>().Subscribe(TagConfigurationChanged, ThreadOption.UIThread);
            // SetTagForNode is shared by the structure-node and single list-item tag events, while
            // the multi-item event has its own handler.
            this.EventAggregator.GetEvent<NFSetTagForStructureNodeEvent>().Subscribe(SetTagForNode, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFSetTagForListItemEvent>().Subscribe(SetTagForNode, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Subscribe(SetTagForListItems, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFReloadCurrentListItemsEvent>().Subscribe(ReloadCurrentListItems, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFChangeListItemCategoryEvent>().Subscribe(ChangeListItemCategory, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFRefreshItemsViewEvent>().Subscribe(RefreshItemsView, ThreadOption.UIThread);
            this.EventAggregator.GetEvent<NFSyncCopiesDialogShownEvent>().Subscribe(SyncCopiesDialogShown, ThreadOption.UIThread);

            // Set only after every subscription is in place, so code reading this entry as true
            // finds the handlers already registered.
            this.InfrastructureClientService.LoadedModulesAndVisibility["NFItemsModule"] = true;
        }

        /// <summary>
        /// Mirrors SubscribeToEvents one event at a time. Each Unsubscribe call passes the same
        /// method group used when subscribing, which is how Prism finds the registration to remove.
        /// Where one handler serves two events, it has to be removed from both.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            this.EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
            this.EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
            this.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
            this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Unsubscribe(ProjectSelected);
            this.EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);
            this.EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            this.EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelectedInTree);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelectedInTree);
            this.EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Unsubscribe(UnSelectAllTreeNodes);
            this.EventAggregator.GetEvent<NFStructureNodeSelectedInRelationEvent>().Unsubscribe(StructureNodeSelected);
            this.EventAggregator.GetEvent<NFListItemSelectedInRelationEvent>().Unsubscribe(ListItemSelected);
            this.EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Unsubscribe(RelationColumnCreated);
            this.EventAggregator.GetEvent<NFListItemCreatedEvent>().Unsubscribe(AddListItem);
            this.EventAggregator.GetEvent<NFAddListItemEvent>().Unsubscribe(AddListItem);
            this.EventAggregator.GetEvent<NFAddListItemsEvent>().Unsubscribe(AddListItems);
            this.EventAggregator.GetEvent<NFDeleteListItemEvent>().Unsubscribe(DeleteListItem);
            this.EventAggregator.GetEvent<NFSelectListItemEvent>().Unsubscribe(SelectListItem);
            this.EventAggregator.GetEvent<NFAddListItemAttachmentEvent>().Unsubscribe(AddListItemAttachment);
            this.EventAggregator.GetEvent<NFDeleteListItemAttachmentEvent>().Unsubscribe(DeleteListItemAttachment);
            this.EventAggregator.GetEvent<NFProjectStructureValueChangedEvent>().Unsubscribe(ProjectStructureValueChanged);
            this.EventAggregator.GetEvent<NFDetailsValueChangedEvent>().Unsubscribe(ProjectStructureValueChanged);
            this.EventAggregator.GetEvent<NFStructureNodeCategoryChangedEvent>().Unsubscribe(StructureNodeCategoryChanged);
            this.EventAggregator.GetEvent<NFRelationTableContentModifiedEvent>().Unsubscribe(RelationTableContentModified);
            this.EventAggregator.GetEvent<NFMoveListItemUpDownEvent>().Unsubscribe(MoveListItemUpDown);
            this.EventAggregator.GetEvent<NFTagConfigurationChangedEvent>().Unsubscribe(TagConfigurationChanged);
            this.EventAggregator.GetEvent<NFSetTagForStructureNodeEvent>().Unsubscribe(SetTagForNode);
            this.EventAggregator.GetEvent<NFSetTagForListItemEvent>().Unsubscribe(SetTagForNode);
            this.EventAggregator.GetEvent<NFSetTagForListItemsEvent>().Unsubscribe(SetTagForListItems);
            this.EventAggregator.GetEvent<NFReloadCurrentListItemsEvent>().Unsubscribe(ReloadCurrentListItems);
            this.EventAggregator.GetEvent<NFChangeListItemCategoryEvent>().Unsubscribe(ChangeListItemCategory);
            this.EventAggregator.GetEvent<NFRefreshItemsViewEvent>().Unsubscribe(RefreshItemsView);
            this.EventAggregator.GetEvent<NFSyncCopiesDialogShownEvent>().Unsubscribe(SyncCopiesDialogShown);

            // Cleared only after all handlers are gone, so the entry never reads false while this
            // view model can still react to events.
            this.InfrastructureClientService.LoadedModulesAndVisibility["NFItemsModule"] = false;
        }

        #endregion

        /// <summary>
        /// Adds nothing over the base implementation; the result is whatever NFViewModel or object
        /// returns.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        #region New Tag

        /// <summary>
        /// Predicate that is true when the tag's text equals ItemsController.NewTagName under
        /// invariant-culture, case-sensitive rules. NewTagName is read on every call, so a change
        /// on the controller affects the next test. n and n.Text must be non-null, because Equals
        /// is called on n.Text. A null NewTagName simply yields false.
        /// </summary>
        private bool NewTagNameOnly(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }
        /// <summary>
        /// Same case-sensitive test as NewTagNameOnly. For example, text "Review" against
        /// NewTagName "review" gives false.
        /// </summary>
        private bool NewTagNameOnly1(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }
        private bool NewTagNameOnly2(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Case-insensitive variant: text "Review" against NewTagName "review" gives true here,
        /// while the case-sensitive variants give false. Invariant culture keeps the result the
        /// same whatever the user's locale is.
        /// </summary>
        private bool NewTagNameOnly3(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Case-sensitive, identical in effect to NewTagNameOnly.
        /// </summary>
        private bool NewTagNameOnly4(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }
        /// <summary>
        /// Case-insensitive, identical in effect to NewTagNameOnly3.
        /// </summary>
        private bool NewTagNameOnly5(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Case-sensitive; like the others it compares the whole string, so "Review" does not match
        /// "Review 2".
        /// </summary>
        private bool NewTagNameOnly6(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }
        /// <summary>
        /// Case-insensitive; differences in case alone, such as "DRAFT" against "draft", still
        /// match.
        /// </summary>
        private bool NewTagNameOnly7(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Case-sensitive. Variants 3, 5 and 7 ignore case, and every other variant compares
        /// exactly, so check which one a caller uses before changing one.
        /// </summary>
        private bool NewTagNameOnly8(NFTagItem n)
        {
            return n.Text.Equals(this.ItemsController.NewTagName, StringComparison.InvariantCulture);
        }
		#endregion
	}
}
