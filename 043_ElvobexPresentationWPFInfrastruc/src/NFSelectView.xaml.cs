/*
 * Hosts an object-selection dialog as a single shared MEF part built around a grid of
 * NFSelectObjectRowViewModel rows. Every selection change rebuilds both the view model's
 * SelectedRows and the controller's SelectedObjectsNodeInfos from the grid, then refreshes command
 * states. Reordering, resizing, filtering, grouping and sorting set flags on the view model:
 * layout changes only, or layout and query changes. SaveTableLayout and LoadTableLayout write and
 * read the grid layout through a PersistenceManager after registering a fresh custom property
 * provider. Load initializes the view model and reads its settings; unload saves them. A
 * double-click on a data cell confirms only when OK is allowed.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Common;
using Elvobex.Tools;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;
using System.IO;


namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// 
    /// </summary>
    [Export( "NFSelectObjectView" )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    public partial class NFSelectObjectView : NFDialogUserControl, INFConcreteDialogUserControl, INFSelectObjectView
    {

        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public NFSelectObjectView()
            : base( "NFSelectObjectView" )
        {
            InitializeComponent();
            LayoutRoot.Background = DummyMenu.Background;
            // Passing true registers the handler for handled events as well, so cell double-clicks
            // reach OnCellDoubleClick even after the grid marks them handled.
            ObjectsGridView.AddHandler( GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>( OnCellDoubleClick ), true );
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 
        /// </summary>
        [Import]
        private INFSelectObjectViewModel ViewModel
        {
            // The view model is typed by its interface, and the getter returns null when the
            // DataContext holds anything else.
            get { return DataContext as INFSelectObjectViewModel; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        #endregion


        #region public methods

        /// <summary>
        /// Save all user data
        /// </summary>
        public Stream SaveTableLayout()
        {
            // unregister the provider if necessary
            try
            {
                // Unregistering throws when no provider is registered yet, so the error is ignored
                // and a fresh provider is registered next. Registration is keyed by the
                // RadGridView type, not by this grid instance.
                ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>( typeof( RadGridView ) );
            }
            catch
            {
            }
            // These are the same arguments LoadTableLayout uses, so saving and loading run with
            // matching provider settings.
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>( typeof( RadGridView ),
                                                                                  new NFTelerikGridViewCustomPropertyProvider(
                                                                                      true, true, true, false ) );
            PersistenceManager persistenceManager = new PersistenceManager();
            // AllowCrossVersion lets layout data saved by other assembly versions be used.
            persistenceManager.AllowCrossVersion = true;
            // The caller receives the stream that Save produces and passes it back to
            // LoadTableLayout later.
            return persistenceManager.Save( ObjectsGridView );
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="LayoutData"></param>
        public void LoadTableLayout( Stream LayoutData )
        {
            // unregister the provider if necessary
            try
            {
                ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>( typeof( RadGridView ) );
            }
            catch
            {
            }
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>( typeof( RadGridView ),
                                                                                  new NFTelerikGridViewCustomPropertyProvider(
                                                                                      true, true, true, false ) );
            PersistenceManager persistenceManager = new PersistenceManager();
            persistenceManager.AllowCrossVersion = true;
            // Reading starts from the beginning even when the stream was just written or read.
            // This needs a seekable stream; setting Position on one that cannot seek throws.
            LayoutData.Position = 0L;
            persistenceManager.Load( ObjectsGridView, LayoutData );
        }

        #endregion


        #region Event handler

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NFDialogUserControl_Loaded( object sender, RoutedEventArgs e )
        {
            // strange, i know:
            object obj = DataContext;
            // Setting DataContext to null and then back to the same object makes every binding
            // evaluate again against the view model.
            DataContext = null;
            DataContext = obj;
            // Initialize runs before GetSettings, and both run on every load of the shared view.
            ViewModel.Initialize();
            ViewModel.GetSettings();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NFDialogUserControl_Unloaded( object sender, RoutedEventArgs e )
        {
            // The base class Save runs first, then the view model stores its own settings; the
            // shared view model is not disposed, so the next opening can use it again.
            Save();
            ViewModel.SaveSettings();
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_SelectionChanged( object sender, SelectionChangeEventArgs e )
        {
            // somehow the selection changed event is called even when nothing has changed.
            if ( e.RemovedItems == null && e.AddedItems == null )
            {
                return;
            }
            // Both lists are cleared and rebuilt from the grid's whole SelectedItems, not from the
            // added or removed deltas, so they always match the grid. For example, select rows A
            // and B and then deselect A, and both lists hold only B.
            ViewModel.SelectedRows.Clear();
            ViewModel.InfrastructureController.SelectedObjectsNodeInfos.Clear();

            foreach ( object item in ObjectsGridView.SelectedItems )
            {
                // Items that are not row view models are skipped.
                if ( item is NFSelectObjectRowViewModel )
                {
                    ViewModel.SelectedRows.Add( item as NFSelectObjectRowViewModel );

                    ViewModel.InfrastructureController.SelectedObjectsNodeInfos.Add( new NFNodeInfo( (item as NFSelectObjectRowViewModel).Node, -1 ) );
                }
            }
            // Command states are refreshed after both lists are rebuilt, so they reflect the new
            // selection.
            ViewModel.UpdateCommandStates();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_ColumnReordered( object sender, GridViewColumnEventArgs e )
        {
            // Column order and width count as layout changes only, not query changes.
            ViewModel.TableColumnLayoutChanged = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_ColumnWidthChanged( object sender, ColumnWidthChangedEventArgs e )
        {
            ViewModel.TableColumnLayoutChanged = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_Filtered( object sender, GridViewFilteredEventArgs e )
        {
            // Filtering changes both the layout and the query, so both flags are set.
            ViewModel.TableColumnLayoutChanged = true;
            ViewModel.TableQueryChanged = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_Grouped( object sender, GridViewGroupedEventArgs e )
        {
            // Grouping is treated like filtering and sets both flags.
            ViewModel.TableColumnLayoutChanged = true;
            ViewModel.TableQueryChanged = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObjectsGridView_Sorted( object sender, GridViewSortedEventArgs e )
        {
            // Sorting is treated like filtering and sets both flags.
            ViewModel.TableColumnLayoutChanged = true;
            ViewModel.TableQueryChanged = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCellDoubleClick( object sender, RadRoutedEventArgs args )
        {
            // Header cells are not GridViewCell, so double-clicks on them do not confirm.
            if ( args.OriginalSource is GridViewCell )
            {
                if ( ViewModel.CanOk() )
                {
                    ViewModel.OnOk();
                }
            }
        }

        #endregion

        #region INFConcreteDialogUserControl interface

        /// <summary>
        /// 
        /// </summary>
        public Window ParentWindow
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public new string Title
        {
            get
            {
                // Without dialog info the title is empty instead of throwing; the setter ignores
                // any value.
                if ( ViewModel.InfrastructureController.SelectObjectInfoForDialog == null )
                {
                    return string.Empty;
                }
                return ViewModel.InfrastructureController.SelectObjectInfoForDialog.WindowTitle;
            }
            set { }
        }

        /// <summary>
        /// 
        /// </summary>
        public new string HelpContext
        {
            get { return ""; }
            set { }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Title"></param>
        public void SetTitle( string Title )
        {

        }

        /// <summary>
        /// 
        /// </summary>
        public void Close()
        {
            // Close does nothing when no parent window has been assigned.
            if ( ParentWindow != null )
            {
                ParentWindow.Close();
            }
        }
        #endregion
    }
}
