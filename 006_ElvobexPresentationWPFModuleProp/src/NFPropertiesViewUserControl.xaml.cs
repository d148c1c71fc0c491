/*
 * Code-behind for a properties pane that hosts five Telerik property grids (repository, project,
 * structure node, list item, attachment), all driven by an NFPropertiesViewModel taken from
 * DataContext. Load and unload call the view model's initialize, close and settings steps. Focus
 * on the inner grid publishes Prism events and records this control's Tag as RecentPaneWithFocus.
 * The selection handlers act only when that value matches the Tag and the view model is not
 * initializing, so changes made while loading are not forwarded. Each grid's
 * AutoGeneratingPropertyDefinition handler keeps only properties listed in its
 * NFPropertiesMetaData dictionary and copies label, description, group, order, read-only state and
 * visibility from it, with per-property exceptions. The public methods read or change group
 * expansion in whichever grid is currently shown.
 */
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataFilter;
using Telerik.Windows.Controls.Data.PropertyGrid;
using Windows = System.Windows;

namespace Elvobex.Presentation.WPF.Module.Properties
{
   /// <summary>
   /// Interaktionslogik für NFPropertiesViewUserControl.xaml
   /// </summary>
   public partial class NFPropertiesViewUserControl : UserControl
   {
      /// <summary>
      /// Guards ViewModel.Initialize so it runs once per load cycle; UserControl_Unloaded resets
      /// it, so a control that is removed and shown again initializes again.
      /// </summary>
      private bool _Loaded      = false;
      /// <summary>
      /// Set in InnerGrid_GotFocus when this pane becomes the recent focus pane and cleared in
      /// InnerGrid_LostFocus.
      /// </summary>
      private bool _GotFocus    = false;
      /// <summary>
      /// One flag per grid: once its FieldLoaded handler has found and changed the ScrollViewer,
      /// later field loads skip the visual-tree search. The flag is set only after a ScrollViewer
      /// was found, so the search repeats on every field load until the template exists.
      /// </summary>
      private bool _RepositoryPropertyGridHorScrollBarDisabled = false;
      /// <summary>
      /// Same one-time flag for the project grid's ScrollViewer.
      /// </summary>
      private bool _ProjectPropertyGridHorScrollBarDisabled = false;
      /// <summary>
      /// Same one-time flag for the structure node grid's ScrollViewer.
      /// </summary>
      private bool _StructureNodePropertyGridHorScrollBarDisabled = false;
      /// <summary>
      /// Same one-time flag for the list item grid's ScrollViewer.
      /// </summary>
      private bool _ListItemPropertyGridHorScrollBarDisabled = false;
      /// <summary>
      /// Same one-time flag for the attachment grid's ScrollViewer.
      /// </summary>
      private bool _AttachmentPropertyGridHorScrollBarDisabled = false;

      public NFPropertiesViewUserControl()
      {
         // Named elements such as LayoutRoot and DummyMenu are only assigned by
         // InitializeComponent, so the background copy must come after it.
         this.InitializeComponent();
         // The root takes its background from DummyMenu, so the pane shows the same brush as that
         // menu element.
         this.LayoutRoot.Background = this.DummyMenu.Background;
      }

      // ===================================================================================================================
      // Eigenschaften
      // ===================================================================================================================
      #region Eigenschaften

      NFPropertiesViewModel ViewModel
      {
         get
         {
            // Yields null when DataContext is not an NFPropertiesViewModel. The event handlers
            // below use the result without testing it. IsGroupExpanded and ExpandGroup are the
            // only members that check for null.
            return this.DataContext as NFPropertiesViewModel;
         }
      }

      #endregion

      // ===================================================================================================================
      // Ereignisse des Steuerelements
      // ===================================================================================================================
      #region Ereignisse des Steuerelements
      // ####################################################################################################################

      //-------------------------------------------------------------------------------------------------------------------
      // ### Ereignisbehandlungen
      //-------------------------------------------------------------------------------------------------------------------

      private void UserControl_Loaded(object sender, RoutedEventArgs e)
      {
         // WPF raises Loaded each time the element enters the visual tree. The flag keeps repeated
         // Loaded events from re-initializing the view model until Unloaded has run.
         if (!_Loaded)
         {
            ViewModel.Initialize();

            _Loaded = true;
         }
      }

      private void UserControl_Unloaded(object sender, RoutedEventArgs e)
      {
         // PrepareCloseView runs only when the view reports itself hidden. Settings are saved on
         // every unload, hidden or not.
         if (ViewModel.View.Hidden())
         {
            ViewModel.PrepareCloseView();
         }

         ViewModel.SaveSettings();

         // Cleared so that the next Loaded event calls Initialize again.
         _Loaded    = false;
      }

      private void InnerGrid_GotFocus(object sender, RoutedEventArgs e)
      {
         // GotFocus is a bubbling routed event, so this handler runs whenever any descendant of
         // InnerGrid receives focus. The reference comparison limits the work to the case where
         // the handler's sender is InnerGrid.
         if (sender as Grid == this.InnerGrid)
         {
            // Announces to other modules, through the event aggregator, that the pane identified
            // as "Properties" gained focus.
            ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Properties");
            // RecentPaneWithFocus is rewritten only when it is empty, whitespace or names a
            // different pane. The comparison ignores case, so "properties" and "Properties" count
            // as the same pane. this.Tag must be set, because Tag.ToString() is called on it.
            if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
               // The selection and checkbox handlers compare against this value with plain ==, so
               // the Tag string stored here is what unlocks them.
               ViewModel.InfrastructureClientService.RecentPaneWithFocus = this.Tag.ToString();
               if (!_GotFocus)
               {
                  _GotFocus = true;
               }
            }
         }
      }

      private void InnerGrid_LostFocus(object sender, RoutedEventArgs e)
      {
         // LostFocus also bubbles. Moving focus between two controls inside InnerGrid therefore
         // runs this handler and then InnerGrid_GotFocus, which restores RecentPaneWithFocus right
         // after it is cleared.
         if (sender as Grid == this.InnerGrid)
         {
            // Counterpart of the got-focus event, again identifying the pane as "Properties".
            ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Properties");

            // The view model is saved on every lost-focus pass through InnerGrid, including moves
            // between controls within the pane.
            ViewModel.Save();
            // The field is cleared only if it still names this pane. If another pane has already
            // recorded itself as focused, its value is left alone.
            if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase)) 
               ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";

            // Reset so the next InnerGrid_GotFocus can set it again.
            _GotFocus = false;
         }
      }

      private void PropertyGridRepository_FieldLoaded(object sender, FieldEventArgs e)
      {
         // The grid's inner ScrollViewer is only reachable after its template is applied, which is
         // why the search runs from FieldLoaded and not from the constructor.
         if (!_RepositoryPropertyGridHorScrollBarDisabled)
         {
            // ChildrenOfType walks the visual tree below the grid. The first PropertyGridPresenter
            // and its first ScrollViewer are taken, and either being absent leaves the flag unset
            // so the next field load retries.
            var PropPresenter = PropertyGridRepository.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
            if (PropPresenter != null)
            {
               var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
               if (ScrollViewer != null)
               {
                  // With horizontal scrolling disabled, the content is measured against the
                  // viewport width instead of scrolling sideways.
                  ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                  _RepositoryPropertyGridHorScrollBarDisabled = true;
               }
            }
         }
      }

      private void PropertyGridProject_FieldLoaded(object sender, FieldEventArgs e)
      {
         // Same one-time horizontal-scroll change as the repository grid, applied to the project
         // grid.
         if (!_ProjectPropertyGridHorScrollBarDisabled)
         {
            var PropPresenter = PropertyGridProject.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
            if (PropPresenter != null)
            {
               var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
               if (ScrollViewer != null)
               {
                  ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                  _ProjectPropertyGridHorScrollBarDisabled = true;
               }
            }
         }
      }

      private void PropertyGridStructureNode_FieldLoaded(object sender, FieldEventArgs e)
      {
         // Same one-time horizontal-scroll change, applied to the structure node grid.
         if (!_StructureNodePropertyGridHorScrollBarDisabled)
         {
            var PropPresenter = PropertyGridStructureNode.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
            if (PropPresenter != null)
            {
               var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
               if (ScrollViewer != null)
               {
                  ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                  _StructureNodePropertyGridHorScrollBarDisabled = true;
               }
            }
         }
      }

      private void PropertyGridListItem_FieldLoaded(object sender, FieldEventArgs e)
      {
         // Same one-time horizontal-scroll change, applied to the list item grid.
         if (!_ListItemPropertyGridHorScrollBarDisabled)
         {
            var PropPresenter = PropertyGridListItem.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
            if (PropPresenter != null)
            {
               var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
               if (ScrollViewer != null)
               {
                  ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                  _ListItemPropertyGridHorScrollBarDisabled = true;
               }
            }
         }
      }

      private void PropertyGridAttachment_FieldLoaded(object sender, FieldEventArgs e)
      {
         // Same one-time horizontal-scroll change, applied to the attachment grid.
         if (!_AttachmentPropertyGridHorScrollBarDisabled)
         {
            var PropPresenter = PropertyGridAttachment.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
            if (PropPresenter != null)
            {
               var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
               if (ScrollViewer != null)
               {
                  ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                  _AttachmentPropertyGridHorScrollBarDisabled = true;
               }
            }
         }
      }

      private void PropertyGridRepository_AutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
      {
         // Unlike FieldLoaded, this step has no flag and repeats for every generated property
         // definition. When the presenter is not yet in the visual tree it simply does nothing.
         var PropPresenter = PropertyGridRepository.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
         if (PropPresenter != null)
         {
            var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
            if (ScrollViewer != null)
            {
               ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
         }

         // The CLR property name of the bound object is the key into the repository metadata
         // dictionary. Properties without an entry fall to the else branch and are cancelled, so
         // only listed properties ever appear.
         var PropertyName = e.PropertyDefinition.SourceProperty.Name;
         if (NFPropertiesMetaData.RepositoryPropertiesMetaData.ContainsKey(PropertyName))
         {
            // Properties in the "Informationen" group (compared without case) are dropped unless
            // ShowExtendedView is on. For example, with ShowExtendedView false, a property whose
            // GroupName is "informationen" is cancelled before any other setting is applied.
            if (!ViewModel.ShowExtendedView && NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].GroupName.Equals("Informationen", StringComparison.InvariantCultureIgnoreCase))
            {
               e.Cancel = true;
               return;
            }
            else if (NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].ForcePropertyChangedBindung && e.PropertyDefinition.Binding != null)
            {
               // For flagged properties the binding pushes each change to the source immediately
               // and in both directions, instead of keeping the binding's own trigger and mode. A
               // null Binding skips this step.
               e.PropertyDefinition.Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
               e.PropertyDefinition.Binding.Mode = BindingMode.TwoWay;
            }

            // The remaining definition values come straight from the metadata entry. OrderIndex
            // decides the position within its group.
            e.PropertyDefinition.DisplayName = NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].DisplayName;
            e.PropertyDefinition.Description = NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].Description;
            e.PropertyDefinition.GroupName   = NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].GroupName;
            e.PropertyDefinition.OrderIndex  = NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].OrderIndex;
            // ReaderMode makes every property read-only. Metadata can only add read-only state,
            // never remove it: ReaderMode false with IsReadOnly false is the only editable
            // combination.
            e.PropertyDefinition.IsReadOnly  = ViewModel.InfrastructureClientService.ReaderMode || NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].IsReadOnly;
            // Visibility follows the metadata IsVisible flag. Collapsed hides the row without
            // cancelling the definition.
            e.PropertyDefinition.Visibility  = NFPropertiesMetaData.RepositoryPropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
         }
         else
         {
            e.Cancel = true;
            return;
         }
      }

      private void PropertyGridProject_AutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
      {
         // Same per-definition scroll change as the repository handler, applied to the project
         // grid.
         var PropPresenter = PropertyGridProject.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
         if (PropPresenter != null)
         {
            var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
            if (ScrollViewer != null)
            {
               ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
         }

         var PropertyName = e.PropertyDefinition.SourceProperty.Name;
         // Keys are looked up in ProjectPropertiesMetaData. Unlisted properties are cancelled by
         // the else branch.
         if (NFPropertiesMetaData.ProjectPropertiesMetaData.ContainsKey(PropertyName))
         {
            // Same "Informationen" filter as the repository grid, controlled by ShowExtendedView.
            if (!ViewModel.ShowExtendedView && NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].GroupName.Equals("Informationen", StringComparison.InvariantCultureIgnoreCase))
            {
               e.Cancel = true;
               return;
            }
            else
            {
               // OutOfBandMode ignores the metadata IsVisible flag. It is shown only when an
               // active open structure item exists and its repository is a SingleProjectFile.
               // Without an active item, it is collapsed.
               if (PropertyName == "OutOfBandMode")
               {
                  if (ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                  {
                     e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.SingleProjectFile ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                  }
                  else
                  {
                     e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
                  }
               }
               else
               {
                  // Every other project property takes its visibility from metadata.
                  e.PropertyDefinition.Visibility = NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
               }

               // Same forced two-way, per-change binding rule as the repository grid.
               if (NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].ForcePropertyChangedBindung && e.PropertyDefinition.Binding != null)
               {
                  e.PropertyDefinition.Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                  e.PropertyDefinition.Binding.Mode = BindingMode.TwoWay;
               }

               // Label, description, group and order are copied from the project metadata entry.
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].DisplayName;
               e.PropertyDefinition.Description = NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].Description;
               e.PropertyDefinition.GroupName   = NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].GroupName;
               e.PropertyDefinition.OrderIndex  = NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].OrderIndex;
               // ReaderMode overrides metadata here too, forcing read-only.
               e.PropertyDefinition.IsReadOnly  = ViewModel.InfrastructureClientService.ReaderMode || NFPropertiesMetaData.ProjectPropertiesMetaData[PropertyName].IsReadOnly;
            }
         }
         else
         {
            e.Cancel = true;
            return;
         }
      }

      private void PropertyGridStructureNode_AutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
      {
         // Same per-definition scroll change, applied to the structure node grid.
         var PropPresenter = PropertyGridStructureNode.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
         if (PropPresenter != null)
         {
            var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
            if (ScrollViewer != null)
            {
               ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
         }

         var PropertyName = e.PropertyDefinition.SourceProperty.Name;
         // Lookup in StructureNodePropertiesMetaData. Unlisted properties are cancelled.
         if (NFPropertiesMetaData.StructureNodePropertiesMetaData.ContainsKey(PropertyName))
         {
            // Same "Informationen" filter as the other grids.
            if (!ViewModel.ShowExtendedView && NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].GroupName.Equals("Informationen", StringComparison.InvariantCultureIgnoreCase))
            {
               e.Cancel = true;
               return;
            }
            else
            {
               if (PropertyName == "Category")
               {
                  // Category is shown only when no node in StructureNodeList has a category
                  // starting with "$FILE:". An empty list also gives true and shows it. For
                  // example, nodes with categories "A" and "$FILE:x" collapse the row.
                  e.PropertyDefinition.Visibility = ViewModel.StructureNodeList.All(StructurNode => !StructurNode.Category.StartsWith("$FILE:")) ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
               }
               else
               {
                  // Other structure node properties take their visibility from metadata. The
                  // Remarks check that follows can still collapse Remarks afterwards.
                  e.PropertyDefinition.Visibility = NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
               }

               // #228272
               if (PropertyName == "Remarks" && ViewModel.InfrastructureClientService.LicenseManager6)
                  e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;

               // Same forced two-way, per-change binding rule.
               if (NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].ForcePropertyChangedBindung && e.PropertyDefinition.Binding != null)
               {
                  e.PropertyDefinition.Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                  e.PropertyDefinition.Binding.Mode = BindingMode.TwoWay;
               }

               // Label, description, group and order are copied from metadata. Read-only combines
               // ReaderMode with the metadata flag.
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].DisplayName;
               e.PropertyDefinition.Description = NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].Description;
               e.PropertyDefinition.GroupName = NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].GroupName;
               e.PropertyDefinition.OrderIndex = NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].OrderIndex;
               e.PropertyDefinition.IsReadOnly = ViewModel.InfrastructureClientService.ReaderMode || NFPropertiesMetaData.StructureNodePropertiesMetaData[PropertyName].IsReadOnly;
            }
         }
         else
         {
            e.Cancel = true;
            return;
         }
      }

      private void PropertyGridListItem_AutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
      {
         // Same per-definition scroll change, applied to the list item grid.
         var PropPresenter = PropertyGridListItem.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
         if (PropPresenter != null)
         {
            var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
            if (ScrollViewer != null)
            {
               ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
         }

         var PropertyName = e.PropertyDefinition.SourceProperty.Name;
         // Lookup in ListItemPropertiesMetaData. Unlisted properties are cancelled.
         if (NFPropertiesMetaData.ListItemPropertiesMetaData.ContainsKey(PropertyName))
         {
            // Same "Informationen" filter as the other grids.
            if (!ViewModel.ShowExtendedView && NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].GroupName.Equals("Informationen", StringComparison.InvariantCultureIgnoreCase))
            {
               e.Cancel = true;
               return;
            }
            else
            {
               // TagValue properties take both label and visibility from the current tag
               // configuration, not from metadata. A name that starts with "TagValue" but is not
               // one of the six cases matches no branch, and its definition keeps the DisplayName
               // and Visibility it already had.
               if (PropertyName.StartsWith("TagValue"))
               {
                  // Each TagValueN uses TagNColumnHeader as its label and ShowTagNColumn as its
                  // visibility, so the grid mirrors how the tag columns are configured.
                  switch (PropertyName)
                  {
                     case "TagValue1":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag1Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                     case "TagValue2":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag2Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                     case "TagValue3":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag3Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                     case "TagValue4":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag4Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                     case "TagValue5":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag5Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                     case "TagValue6":
                        e.PropertyDefinition.DisplayName = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
                        e.PropertyDefinition.Visibility = ViewModel.InfrastructureClientService.CurrentTagConfiguration.ShowTag6Column ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
                        break;
                  }
               }
               else if (PropertyName == "NewRelationColumnId")
               {
                  // The label comes from metadata as usual.
                  e.PropertyDefinition.DisplayName = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].DisplayName;
                  // RelationColumnItems is read through the type name, not the instance. The row
                  // appears only with at least two choices: a count of 0 or 1 collapses it.
                  e.PropertyDefinition.Visibility = (NFPropertiesViewModel.RelationColumnItems.Count > 1) ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
               }
               else if (PropertyName == "Category")
               {
                  // The label comes from metadata.
                  e.PropertyDefinition.DisplayName = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].DisplayName;
                  // Same "$FILE:" rule as for structure nodes, applied to every entry in
                  // ListItemList. An empty list shows the row.
                  e.PropertyDefinition.Visibility = ViewModel.ListItemList.All(ListItem => !ListItem.Category.StartsWith("$FILE:")) ? Windows.Visibility.Visible : Windows.Visibility.Collapsed;
               }
               // #228272
               else if (PropertyName == "Remarks" && ViewModel.InfrastructureClientService.LicenseManager6)
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               else
               {
                  // The default branch copies label and visibility from metadata. The special
                  // branches above replace one or both of these.
                  e.PropertyDefinition.DisplayName = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].DisplayName;
                  e.PropertyDefinition.Visibility = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
               }

               // Same forced two-way, per-change binding rule. This applies after whichever branch
               // above ran.
               if (NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].ForcePropertyChangedBindung && e.PropertyDefinition.Binding != null)
               {
                  e.PropertyDefinition.Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                  e.PropertyDefinition.Binding.Mode = BindingMode.TwoWay;
               }

               // Description, group and order always come from metadata, even for TagValue
               // properties whose label came from the tag configuration.
               e.PropertyDefinition.Description = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].Description;
               e.PropertyDefinition.GroupName = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].GroupName;
               e.PropertyDefinition.OrderIndex = NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].OrderIndex;
               // ReaderMode or the metadata flag makes the property read-only.
               e.PropertyDefinition.IsReadOnly = ViewModel.InfrastructureClientService.ReaderMode || NFPropertiesMetaData.ListItemPropertiesMetaData[PropertyName].IsReadOnly;
            }
         }
         else
         {
            e.Cancel = true;
            return;
         }
      }

      private void PropertyGridAttachment_AutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
      {
         // Same per-definition scroll change, applied to the attachment grid.
         var PropPresenter = PropertyGridAttachment.ChildrenOfType<PropertyGridPresenter>().FirstOrDefault();
         if (PropPresenter != null)
         {
            var ScrollViewer = PropPresenter.ChildrenOfType<ScrollViewer>().FirstOrDefault();
            if (ScrollViewer != null)
            {
               ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
         }

         var PropertyName = e.PropertyDefinition.SourceProperty.Name;
         // Attachment properties have no "Informationen" filter. Only absence from
         // AttachmentPropertiesMetaData cancels a definition.
         if (NFPropertiesMetaData.AttachmentPropertiesMetaData.ContainsKey(PropertyName))
         {
            // The label of Uri depends on the attachment type. Visibility still comes from
            // metadata.
            if (PropertyName == "Uri")
            {
               // AttachmentType is held as an int and cast to NFAttachmentType. A value that
               // matches no listed member falls to default and keeps the metadata label.
               switch ((NFAttachmentType)ViewModel.Attachment.AttachmentType)
               {
                  case NFAttachmentType.None:
                  case NFAttachmentType.Text:
                  case NFAttachmentType.FileSystem:
                  case NFAttachmentType.ExternalSidecarFile:
                  case NFAttachmentType.Melosolis:
                  case NFAttachmentType.Http:
                  case NFAttachmentType.Media:
                  case NFAttachmentType.Image:
                  case NFAttachmentType.Sound:
                     // All nine types in this group share one resource label.
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Dokument_Datei;
                     break;
                  case NFAttachmentType.Office2010:
                  case NFAttachmentType.Office2010Xml:
                  case NFAttachmentType.Office2010Picture:
                     // The three Office2010 types share a second resource label.
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Akte_Aktenzeichen;
                     break;
                  case NFAttachmentType.DialiogConfigurationDocument:
                     // Each remaining named type gets its own resource label.
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_URL;
                     break;
                  case NFAttachmentType.NFeForm:
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_JURIS_ID;
                     break;
                  case NFAttachmentType.JurisOnline:
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_e2A_ID;
                     break;
                  case NFAttachmentType.ECondition:
                     e.PropertyDefinition.DisplayName = Elvobex.Tools.Strings.NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_eIP_ID;
                     break;
                  default:
                     // Default: an unlisted type uses the metadata label.
                     e.PropertyDefinition.DisplayName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].DisplayName;
                     break;
               }
               // Visibility follows metadata, whatever label was chosen.
               e.PropertyDefinition.Visibility = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            else if (PropertyName == "TargetType")
            {
               // TargetType ignores metadata visibility. It is collapsed for NFeForm,
               // DialiogConfigurationDocument and HistoryItem attachments and visible for every
               // other type.
               if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.NFeForm)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.DialiogConfigurationDocument)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.HistoryItem)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Visible;
               }
               // The label comes from metadata in every case.
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].DisplayName;
            }
            else if (PropertyName == "TargetValue1")
            {
               // TargetValue1 follows exactly the same type-based visibility rule as TargetType.
               if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.NFeForm)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.DialiogConfigurationDocument)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else if (ViewModel.Attachment.AttachmentType == (int)NFAttachmentType.HistoryItem)
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               }
               else
               {
                  e.PropertyDefinition.Visibility = Windows.Visibility.Visible;
               }
               // The label comes from metadata.
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].DisplayName;
            }
            else if (PropertyName == "TargetValue2")
            {
               // TargetValue2 is always collapsed, whatever the attachment type or metadata says.
               e.PropertyDefinition.Visibility = Windows.Visibility.Collapsed;
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].DisplayName;
            }
            else
            {
               // Every other attachment property takes its label and visibility from metadata.
               e.PropertyDefinition.DisplayName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].DisplayName;
               e.PropertyDefinition.Visibility = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].IsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }

            // Same forced two-way, per-change binding rule, applied after the branches above.
            if (NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].ForcePropertyChangedBindung && e.PropertyDefinition.Binding != null)
            {
               e.PropertyDefinition.Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
               e.PropertyDefinition.Binding.Mode = BindingMode.TwoWay;
            }

            // Description, group and order come from metadata for all attachment properties.
            e.PropertyDefinition.Description = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].Description;
            e.PropertyDefinition.GroupName = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].GroupName;
            e.PropertyDefinition.OrderIndex = NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].OrderIndex;
            // ReaderMode or the metadata flag makes the property read-only.
            e.PropertyDefinition.IsReadOnly = ViewModel.InfrastructureClientService.ReaderMode || NFPropertiesMetaData.AttachmentPropertiesMetaData[PropertyName].IsReadOnly;
         }
         else
         {
            e.Cancel = true;
            return;
         }
      }

      private void PropertyGridRepository_Loaded(object sender, RoutedEventArgs e)
      {
      }

      private void StructureNodeCategoryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Both guards keep selection changes made during initialization, or while another pane
         // holds focus, from being broadcast to other modules.
         if (!ViewModel.Initializing)
         {
            if (ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString())
            {
               // The published value is the Category of the first node in StructureNodeList, not
               // the combo box's selected item.
               ViewModel.EventAggregator.GetEvent<NFChangeStructureNodeCategoryEvent>().Publish(ViewModel.StructureNodeList[0].Category);
            }
         }
      }

      private void ListItemCategoryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Same initialization and focus guards as the structure node handler.
         if (!ViewModel.Initializing)
         {
            if (ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString())
            {
               // Publishes the Category of the first entry in ListItemList.
               ViewModel.EventAggregator.GetEvent<NFChangeListItemCategoryEvent>().Publish(ViewModel.ListItemList[0].Category);
            }
         }
      }

      private void RelationColumnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (!ViewModel.Initializing)
         {
            // Besides the usual guards, the handler requires ListItemList to hold at least one
            // entry.
            if (ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && ViewModel.ListItemList.Any())
            {
               NFRelationColumnGuidViewModelItem SelectedItem = null;

               // A selection change with no added items, such as clearing the selection, returns
               // without change. So does an added item that is not an
               // NFRelationColumnGuidViewModelItem. Only the first added item is used.
               if (e.AddedItems.Count > 0)
               {
                  SelectedItem = e.AddedItems[0] as NFRelationColumnGuidViewModelItem;
                  if (SelectedItem == null) return;
               }
               else return;

               // The view model applies the chosen relation column.
               ViewModel.SetRelationColumn(SelectedItem);
            }
         }
      }

      private void Tag1ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Besides the usual guards, the handler runs only for a change that added an item.
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            // The selected text, not the item itself, is used to find the first-level tag in the
            // configuration.
            var SelectedText = (e.AddedItems[0] as NFTagItem).Text;

            // Tag2Items is the second-level list that belongs to Tag1. It is emptied first, so a
            // first-level tag without children leaves it empty.
            NFPropertiesViewModel.Tag2Items.Clear();
            // First throws when no Tag1Items entry has the selected text. With duplicate texts,
            // the earliest entry's Id is used.
            var Tag1Id = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.First(n => n.Text == SelectedText).Id;
            if (ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(Tag1Id))
            {
               // A blank entry with Guid.Empty leads the list so a second-level value can be left
               // unset. For example, a Tag1 with two child tags yields three Tag2Items: blank,
               // child 1, child 2.
               NFPropertiesViewModel.Tag2Items.Add(new NFTagItem() { Id = Guid.Empty, Text = "" });
               foreach (var Tag in ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[Tag1Id])
               {
                  // Children are wrapped with level 2, the column they fill.
                  NFPropertiesViewModel.Tag2Items.Add(new NFTagItem(Tag, 2));
               }
            }

            // The dependent list is rebuilt before SetTag1 runs, so Tag2Items already matches the
            // new first-level value when the view model applies it.
            ViewModel.SetTag1(e.AddedItems[0] as NFTagItem);
         }
      }

      private void Tag2ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            // Tag2 has no dependent list and is passed straight to the view model.
            ViewModel.SetTag2(e.AddedItems[0] as NFTagItem);
         }
      }

      private void Tag3ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Tag3 drives Tag4 the same way Tag1 drives Tag2.
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            var SelectedText = (e.AddedItems[0] as NFTagItem).Text;

            // Tag4Items is cleared and rebuilt from SecondLevelTags for the chosen Tag3 Id.
            NFPropertiesViewModel.Tag4Items.Clear();
            // As with Tag1, an unmatched text throws, and duplicate texts resolve to the first
            // entry.
            var Tag3Id = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.First(n => n.Text == SelectedText).Id;
            if (ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(Tag3Id))
            {
               // A blank Guid.Empty entry comes first, followed by the children wrapped with level
               // 4.
               NFPropertiesViewModel.Tag4Items.Add(new NFTagItem() { Id = Guid.Empty, Text = "" });
               foreach (var Tag in ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[Tag3Id])
               {
                  NFPropertiesViewModel.Tag4Items.Add(new NFTagItem(Tag, 4));
               }
            }

            // SetTag3 runs only after Tag4Items is rebuilt.
            ViewModel.SetTag3(e.AddedItems[0] as NFTagItem);
         }
      }

      private void Tag4ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            // Tag4 is forwarded directly to the view model.
            ViewModel.SetTag4(e.AddedItems[0] as NFTagItem);
         }
      }

      private void Tag5ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Tag5 drives Tag6 the same way Tag1 drives Tag2.
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            var SelectedText = (e.AddedItems[0] as NFTagItem).Text;

            // Tag6Items is cleared and rebuilt from SecondLevelTags for the chosen Tag5 Id.
            NFPropertiesViewModel.Tag6Items.Clear();
            // As with Tag1, an unmatched text throws, and duplicate texts resolve to the first
            // entry.
            var Tag5Id = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.First(n => n.Text == SelectedText).Id;
            if (ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags.ContainsKey(Tag5Id))
            {
               // A blank Guid.Empty entry comes first, followed by the children wrapped with level
               // 6.
               NFPropertiesViewModel.Tag6Items.Add(new NFTagItem() { Id = Guid.Empty, Text = "" });
               foreach (var Tag in ViewModel.InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[Tag5Id])
               {
                  NFPropertiesViewModel.Tag6Items.Add(new NFTagItem(Tag, 6));
               }
            }

            // SetTag5 runs only after Tag6Items is rebuilt.
            ViewModel.SetTag5(e.AddedItems[0] as NFTagItem);
         }
      }

      private void Tag6ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString() && e.AddedItems.Count > 0)
         {
            // Tag6 is forwarded directly to the view model.
            ViewModel.SetTag6(e.AddedItems[0] as NFTagItem);
         }
      }

      private void AttachmentTargetTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
      }

      /// <summary>
      /// Replaces the date-time picker's parsing with NFDateTimeTools.ParseDateTime and carries the
      /// time of day over from the previous value.
      /// </summary>
      private void DateTimePicker_ParseDateTimeValue(object sender, ParseDateTimeEventArgs args)
      {
         DateTime TempDate = DateTime.MinValue;
         // Only hours, minutes and seconds of the previous value are reused. Milliseconds are
         // dropped.
         TimeSpan LastDateTimeValue = args.PreviousValue.TimeOfDay;

         if (NFDateTimeTools.ParseDateTime(args.TextToParse, out TempDate))
         {
            // The previous time is added to the parsed value, not substituted. A parsed midnight
            // with a previous time of 14:05:30 gives 14:05:30. A parsed 08:00 with the same
            // previous time gives 22:05:30.
            args.Result = TempDate;
            args.Result = args.Result.Value.AddHours((double) LastDateTimeValue.Hours);
            args.Result = args.Result.Value.AddMinutes((double)LastDateTimeValue.Minutes);
            args.Result = args.Result.Value.AddSeconds((double)LastDateTimeValue.Seconds);
            args.IsParsingSuccessful = true;
         }
         else
         {
            // Text that NFDateTimeTools cannot parse is reported as a failed parse, and
            // args.Result is not set.
            args.IsParsingSuccessful = false;
         }
      }

      private void ProjectOutOfBandModeCheckBox_Checked(object sender, RoutedEventArgs e)
      {
         // The information message appears only for user-driven checks. Checks made while the view
         // model initializes, or while another pane has focus, show nothing.
         if (!ViewModel.Initializing && ViewModel.InfrastructureClientService.RecentPaneWithFocus == this.Tag.ToString())
         {
            ViewModel.InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings._f2245706_24d6_4ae2_8f89_9a0cb2b4fa1b, Elvobex.Tools.Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
         }
      }

      private void ProjectOutOfBandModeCheckBox_Unchecked(object sender, RoutedEventArgs e)
      {
      }

      // ####################################################################################################################
      #endregion

      // ===================================================================================================================
      // Öffentliche Methoden
      // ===================================================================================================================
      #region Öffentliche Methoden

      // ####################################################################################################################

      /// <summary>
      /// Ermitte ob eine bestimmte Gruppe aufgeklappt ist
      /// </summary>
      /// <param name="Name">Name der Gruppe</param>
      public bool IsGroupExpanded(string Name)
      {
         // Returns false when DataContext is not an NFPropertiesViewModel.
         if (ViewModel == null)
         {
            return false;
         }

         // Only the first shown grid among repository, project, structure node and list item is
         // searched. A group found there returns at once.
         if (ViewModel.ShowRepositoryProperties)
         {
            // Groups are matched by DisplayName without regard to case, and the first match is
            // used.
            var GroupDefinitionRepository = PropertyGridRepository.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionRepository != null)
            {
               return GroupDefinitionRepository.IsExpanded;
            }
         }
         else if (ViewModel.ShowProjectProperties)
         {
            var GroupDefinitionProject = PropertyGridProject.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionProject != null)
            {
               return GroupDefinitionProject.IsExpanded;
            }
         }
         else if (ViewModel.ShowStructureNodeProperties)
         {
            var GroupDefinitionStructureNode = PropertyGridStructureNode.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionStructureNode != null)
            {
               return GroupDefinitionStructureNode.IsExpanded;
            }
         }
         else if (ViewModel.ShowListItemProperties)
         {
            var GroupDefinitionListItem = PropertyGridListItem.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionListItem != null)
            {
               return GroupDefinitionListItem.IsExpanded;
            }
         }

         // The attachment grid is checked separately, so it can be searched alongside one of the
         // grids above. It is searched only when the earlier grid had no group with that name.
         if (ViewModel.ShowAttachmentProperties)
         {
            var GroupDefinitionAttachment = PropertyGridAttachment.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionAttachment != null)
            {
               return GroupDefinitionAttachment.IsExpanded;
            }
         }
         // A name found in no shown grid yields false.
         return false;
      }

      /// <summary>
      /// Expandiert eine Gruppe
      /// </summary>
      /// <param name="Name">Name der Gruppe</param>
      /// <param name="Expand">true: wird erweitert, flase wird zusammen geklappt</param>
      public void ExpandGroup(string Name, bool Expand = true)
      {
         // Does nothing when DataContext is not an NFPropertiesViewModel.
         if (ViewModel == null)
         {
            return;
         }

         // The same priority applies as in IsGroupExpanded: only the first shown grid among the
         // four is changed.
         if (ViewModel.ShowRepositoryProperties)
         {
            // Case-insensitive DisplayName match. A missing group is skipped silently.
            var GroupDefinitionRepository = PropertyGridRepository.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionRepository != null)
            {
               GroupDefinitionRepository.IsExpanded = Expand;
            }
         }
         else if (ViewModel.ShowProjectProperties)
         {
            var GroupDefinitionProject = PropertyGridProject.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionProject != null)
            {
               GroupDefinitionProject.IsExpanded = Expand;
            }
         }
         else if (ViewModel.ShowStructureNodeProperties)
         {
            var GroupDefinitionStructureNode = PropertyGridStructureNode.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionStructureNode != null)
            {
               GroupDefinitionStructureNode.IsExpanded = Expand;
            }
         }
         else if (ViewModel.ShowListItemProperties)
         {
            var GroupDefinitionListItem = PropertyGridListItem.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionListItem != null)
            {
               GroupDefinitionListItem.IsExpanded = Expand;
            }
         }

         // Unlike IsGroupExpanded, the attachment grid is always also updated when shown. A group
         // name present in both grids is expanded or collapsed in both.
         if (ViewModel.ShowAttachmentProperties)
         {
            var GroupDefinitionAttachment = PropertyGridAttachment.GroupDefinitions.FirstOrDefault(n => n.DisplayName.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
            if (GroupDefinitionAttachment != null)
            {
               GroupDefinitionAttachment.IsExpanded = Expand;
            }
         }
      }

      // ####################################################################################################################
      #endregion
   }
}
