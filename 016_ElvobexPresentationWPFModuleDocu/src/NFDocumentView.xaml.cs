/*
 * Hosts the document grid in a docking pane that is exported as a single shared MEF part. MEF sets
 * the view model through the imported private property after construction. Its setter links the
 * model back to this view, makes the model the DataContext of the inner user control and hooks
 * double-clicks on the files grid. The interface methods either act on that grid (rebind, busy
 * flag, scrolling, selection) or map onto the pane's own IsHidden and IsFloating state. Layout
 * save and load register a custom RadGridView property provider before running Telerik's
 * PersistenceManager, so both serialize the grid with the same provider.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;
using Telerik.Windows.Controls;
using Elvobex.Tools;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.DragDrop;
using Elvobex.Common;
using Microsoft.Practices.Prism.Events;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFDocumentView : RadPane, INFDocumentView
  {
    #region Constructor

    [ImportingConstructor]
    public NFDocumentView(CompositionContainer container)
    {
      InitializeComponent();
    }
    #endregion

    #region Methods

    /// <summary>
    /// The getter reads the model back from the user control's DataContext, so it is null until the
    /// setter has run.
    /// </summary>
    [Import]
    private NFDocumentViewModel ViewModel
    {
      get
      {
        return (NFDocumentViewModel)DocumentViewUserControl.DataContext;
      }
      set
      {
        value.View = this;
        this.DocumentViewUserControl.DataContext = value;
        // Passing true as handledEventsToo makes the handler run even when the grid has already
        // marked the double-click as handled.
        this.DocumentViewUserControl.FilesGridView.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(OnCellDoubleClick),true);
      }
    }
    private void OnCellDoubleClick(object sender, RadRoutedEventArgs args)
    {
      var DataCell = args.OriginalSource as GridViewCell;
      if (DataCell != null)
      {
        // Acts only on read-only columns or on cells already in edit mode. A double-click on an
        // editable cell that is not being edited does nothing here.
        if (DataCell.Column.IsReadOnly || DataCell.IsInEditMode)
        {
          // Viewing is preferred, and opening is tried only when viewing is not possible. When
          // neither is possible, nothing happens.
          if (this.ViewModel.CanViewDocument())
            this.ViewModel.OnViewDocument();
          else
          {
            if (this.ViewModel.CanOpenDocument())
              this.ViewModel.OnOpenDocument();
          }
        }
      }
    }
    public string GetString(string ResourceKey)
    {
      // FindResource throws when the key is not found in the resource lookup chain.
      return this.FindResource(ResourceKey).ToString();
    }
    public void Refresh()
    {
      this.DocumentViewUserControl.FilesGridView.Rebind();
    }
    public void Reset()
    {
      // Reset only clears the grid's busy indicator and leaves its data and selection unchanged.
      this.DocumentViewUserControl.FilesGridView.IsBusy = false;
    }
    public void SelectAndScrollTo(NFFileRowViewModel Row)
    {
      // This pane is made the selected tab of its group first, so the grid is visible before the
      // scroll. The callback selects the row once its container is realized, and only when that
      // element is a GridViewRow.
      if (this.PaneGroup != null)
        this.PaneGroup.SelectedItem = this;
      DocumentViewUserControl.FilesGridView.ScrollIntoViewAsync(Row,null, delegate (FrameworkElement f)
      {
        if (f as GridViewRow != null)
          (f as GridViewRow).IsSelected = true;
      }
      );
    }
    public void UnselectAll()
    {
      this.DocumentViewUserControl.FilesGridView.UnselectAll();
    }
    public bool IsFloatingPane
    {
      get
      {
        return this.IsFloating;
      }
    }
    public void Show()
    {
      // The state is changed only when it differs, so a pane that is already shown or hidden is
      // left untouched.
      if (this.IsHidden)
        this.IsHidden = false;
    }
    public void Hide()
    {
      if (!this.IsHidden)
        this.IsHidden = true;
    }
    public bool Hidden()
    {
      return this.IsHidden;
    }
    public Stream SaveTableLayout()
    {
      try
      {
        // Any exception from unregistering is swallowed, so the registration below always runs.
        // This leaves exactly one custom provider for RadGridView for the save.
        Telerik.Windows.Persistence.Services.ServiceProvider.UnregisterPersistenceProvider<Telerik.Windows.Persistence.Services.ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadGridView));
      }
      catch
      {
      }
      Telerik.Windows.Persistence.Services.ServiceProvider.RegisterPersistenceProvider<Telerik.Windows.Persistence.Services.ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadGridView), (Telerik.Windows.Persistence.Services.IPersistenceProvider)new NFTelerikGridViewCustomPropertyProvider());
      // The returned stream holds the serialized grid layout. LoadTableLayout accepts the same
      // stream back.
      return (new PersistenceManager() { AllowCrossVersion = true }).Save(this.DocumentViewUserControl.FilesGridView);
    }

    public void LoadTableLayout(Stream LayoutData)
    {
      try
      {
        Telerik.Windows.Persistence.Services.ServiceProvider.UnregisterPersistenceProvider<Telerik.Windows.Persistence.Services.ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadGridView));
      }
      catch
      {
      }
      Telerik.Windows.Persistence.Services.ServiceProvider.RegisterPersistenceProvider<Telerik.Windows.Persistence.Services.ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadGridView), (Telerik.Windows.Persistence.Services.IPersistenceProvider)new NFTelerikGridViewCustomPropertyProvider());
      // The stream is rewound because a stream returned by SaveTableLayout may still be positioned
      // at its end. A null stream skips the rewind and is passed to Load unchanged.
      if (LayoutData != null)
        LayoutData.Position = 0;
      (new PersistenceManager() { AllowCrossVersion = true }).Load(this.DocumentViewUserControl.FilesGridView, LayoutData);
    }

    #endregion
  }

}
