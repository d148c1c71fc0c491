/*
 * Wraps a file node as a row of the file pool, with the structure nodes and list items it is
 * attached to as child rows. The child rows are not read at construction. The first expansion
 * calls RefreshAttachedNodes, which asks the repository service for the document's attachments,
 * builds NFNodeRowViewModel rows and sets NodesLoaded. Until then AttachmentCount reports -1 and
 * AttachmentCountText a question mark. Selecting a child row hands its node to the infrastructure
 * service to be selected there, with a flag that guards against re-entry.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  /// <summary>
  /// Represents a file row in the file pool.
  /// </summary>
  public sealed class NFFileRowViewModel : NFViewModelLight
  {
    #region Class-'globals'

    private bool _Disposed = false;

    private bool _IsSelected = false;
    private bool _IsExpanded = false;
    private bool _IsClipboardCut = false;

    private readonly NFDocumentViewModel _ParentViewModel = null;

    #endregion // Class-'globals'

    /// <summary>
    /// Null guid lists become empty lists. Any entry in either list marks the row with the check
    /// icon, converted to PNG bytes for binding.
    /// </summary>
    public NFFileRowViewModel(NFDocumentViewModel DocumentViewModel, NFNode File, IList<Guid> StructureNodeGuids, IList<Guid> ListItemGuids)
    {
      this.StructureNodeGuids = StructureNodeGuids ?? new List<Guid>();
      this.ListItemGuids = ListItemGuids ?? new List<Guid>();

      if ((this.StructureNodeGuids.Count > 0) || (this.ListItemGuids.Count > 0))
      {
        var I = NFImageConverter.GetImageSourceFromResource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name, @"/Resources/Images/check_16x16.png");
        HasAttachmentImage = NFImageConverter.BitmapSourceToPngByteArray(I as BitmapSource);
      }

      NodeRows = new ObservableCollection<NFNodeRowViewModel>();

      this.SelectionEvents = true;
      this.NodesLoaded = false;

      // The parent must be stored before the category lookup below, which goes through its
      // SystemService.
      _ParentViewModel = DocumentViewModel;

      this.Node = File;
      MyStructureItemViewModel = DocumentViewModel.MyStructureItemViewModel;
      this.Category = _ParentViewModel.SystemService.GetCategory(File.DomainObjectType, File.Category);
    }

    #region Deconstruction and Lifespan

    /// <summary>
    /// Dispose of resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_Disposed)
      {
        // Dispose of managed objects for reasons by Dispose or Finalizer
      }

      _Disposed = true;

      base.Dispose(disposing);
    }

    #endregion // Deconstruction and Lifespan

    /// <summary>
    /// Null when the wrapped node is not an NFFile.
    /// </summary>
    public NFFile File
    {
      get { return this.Node as NFFile; }
    }

    public IList<Guid> StructureNodeGuids { get; set; }

    public IList<Guid> ListItemGuids { get; set; }

    /// <summary>
    /// Set when all attachments for each node row has been determined.
    /// </summary>
    public bool NodesLoaded { get; set; }

    public string Filename
    {
      get
      {
        if (File != null)
        {
          return File.Name + File.Extension;
        }

        return "";
      }
    }

    /// <summary>
    /// Whole kilobytes plus one, so a 1500-byte file gives 1500 / 1024 + 1 = 2; an empty file or a
    /// missing file gives 0.
    /// </summary>
    public long SizeKb
    {
      get
      {
        if (this.File != null)
        {
          if (this.File.Size == 0)
          {
            return 0;
          }

          return (this.File.Size / 1024) + 1;
        }

        return 0;
      }
    }

    private byte[] _HasAttachmentImage = null;
    public byte[] HasAttachmentImage
    {
      get
      {
        return _HasAttachmentImage;
      }
      set
      {
        // Compares contents, not references, so assigning equal bytes raises no change; while the
        // field is null any value is taken.
        if (_HasAttachmentImage == null || ((System.Collections.IStructuralEquatable)_HasAttachmentImage).Equals(value, System.Collections.StructuralComparisons.StructuralEqualityComparer) == false)
        {
          _HasAttachmentImage = value;
          this.RaisePropertyChanged("HasAttachmentImage");
        }
      }
    }

    public int AttachmentCount
    {
      get
      {
        // -1 marks the not-yet-loaded state, so it can be told apart from a loaded file with zero
        // attachments.
        if (NodesLoaded == false)
        {
          return -1;
        }

        return this.NodeRows.Count;
      }
    }

    public string AttachmentCountText
    {
      get
      {
        if (NodesLoaded)
        {
          return AttachmentCount.ToString();
        }

        return "?";
      }
    }

    public bool IsSelected
    {
      get { return _IsSelected; }
      set
      {
        if (value != _IsSelected)
        {
          _IsSelected = value;
          this.RaisePropertyChanged("IsSelected");

          // The change is raised first, then the SelectionChanged hook gets the new value.
          this.SelectionChanged(_IsSelected);
        }
      }
    }

    public bool IsExpanded
    {
      get { return _IsExpanded; }
      set
      {
        if (value != _IsExpanded)
        {
          // Attachments are loaded on the first expansion only. The load runs before _IsExpanded
          // changes because RefreshAttachedNodes ends in Refresh, which sets IsExpanded to false.
          // Since the field is still false, that nested set does nothing. With the order swapped,
          // it would collapse the row again before this setter finished.
          if (value == true && NodesLoaded == false)
          {
            Mouse.OverrideCursor = Cursors.Wait;
            RefreshAttachedNodes();
            Mouse.OverrideCursor = null;
          }

          _IsExpanded = value;
          this.RaisePropertyChanged("IsExpanded");
        }
      }
    }

    /// <summary>
    /// Determines if this node is block-listed for copy operations.
    /// </summary>
    public bool IsClipboardCut
    {
      get { return _IsClipboardCut; }
      set
      {
        if (value != _IsClipboardCut)
        {
          _IsClipboardCut = value;
          this.RaisePropertyChanged("IsClipboardCut");
        }
      }
    }

    public bool IsOrphaned
    {
      get
      {
        // False before loading, so an unloaded row is not reported as orphaned.
        return NodesLoaded && AttachmentCount == 0;
      }
    }

    public bool IsLink
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public bool IsSyncCopy
    {
      get
      {
        return false;
      }
    }

    public bool SelectionEvents { get; set; }

    private bool _IgnoreFocusedRowEvent = false;
    private bool _PreventSelectionEvents = false;

    private NFNodeRowViewModel _SelectedNodeRow = null;
    public NFNodeRowViewModel SelectedNodeRow
    {
      get { return _SelectedNodeRow; }
      set
      {
        // _IgnoreFocusedRowEvent blocks re-entry: any write to this property while the body below
        // runs is dropped.
        if (this.SelectionEvents && (_IgnoreFocusedRowEvent == false))
        {
          if (value != _SelectedNodeRow)
          {
            _IgnoreFocusedRowEvent = true;

            try
            {
              _SelectedNodeRow = value;
              RaisePropertyChanged("SelectedNodeRow");

              if (_PreventSelectionEvents == false && value != null)
              {
                _ParentViewModel.InfrastructureClientService.FindAndSelectNode(_SelectedNodeRow.Node, false);
              }

              // After the command states are updated the field is cleared, so the getter returns
              // null afterwards and choosing the same row again still passes the inequality check.
              if (_SelectedNodeRow != null)
              {
                UpdateCommandStates();
                _SelectedNodeRow = null;
              }

              _IgnoreFocusedRowEvent = false;
            }
            catch (Exception)
            {
              // The exception is swallowed, and the flag is reset so that later selections are not
              // blocked for good.
              _IgnoreFocusedRowEvent = false;
            }
          }
        }
      }
    }

    public ObservableCollection<NFNodeRowViewModel> NodeRows { get; set; }

    #region Command-logic

    private void SelectionChanged(bool Selected)
    {
    }

    private void OnNewSubNode()
    {
      Mouse.OverrideCursor = Cursors.Wait;
      Mouse.OverrideCursor = null;
    }

    private bool CanNewSubNode()
    {
      return true;
    }

    /// <summary>
    /// Refreshes all attachment nodes from the repository.
    /// </summary>
    public void RefreshAttachedNodes()
    {
      // Rows are cleared first. When the file has no document id the method returns here with
      // NodesLoaded unchanged, so an unloaded row stays unloaded and the next expansion tries
      // again.
      NodeRows.Clear();

      if (File.DocumentId.HasValue == false)
      {
        return;
      }

      var Attachments = _ParentViewModel.RepositoryService.GetAttachmentsForDocument(_ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, _ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, File.DocumentId.Value);

      var StructureNodeIds = new List<Guid>();
      var ListItemIds = new List<Guid>();

      // Each attachment goes to one list only: a non-empty structure node id wins over a list item
      // id, and attachments with neither are skipped.
      foreach (var A in Attachments)
      {
        if (A.StructureNodeId.HasValue && A.StructureNodeId.Value != Guid.Empty)
        {
          StructureNodeIds.Add(A.StructureNodeId.Value);
        }
        else if (A.ListItemId.HasValue && A.ListItemId.Value != Guid.Empty)
        {
          ListItemIds.Add(A.ListItemId.Value);
        }
      }

      // Structure nodes
      var SN = _ParentViewModel.RepositoryService.GetStructureNodesById(_ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
        _ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, StructureNodeIds);

      // Structure node rows are added before list item rows, so NodeRows keeps that order.
      foreach (var N in SN)
      {
        NodeRows.Add(new NFNodeRowViewModel(_ParentViewModel, N));
      }

      // List items
      var LI = _ParentViewModel.RepositoryService.GetListItemsById(_ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
        _ParentViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, ListItemIds);

      foreach (var N in LI)
      {
        NodeRows.Add(new NFNodeRowViewModel(_ParentViewModel, N));
      }

      // Refresh raises AttachmentCount and collapses the row; when called from the IsExpanded
      // setter that collapse does nothing, as traced there.
      NodesLoaded = true;
      Refresh();
    }

    public void Refresh()
    {
      this.RaisePropertyChanged("AttachmentCount");
      // Goes through the setter, so a change notification is raised only when the row was open.
      this.IsExpanded = false;
    }

    public void OnDelete()
    {
    }

    public bool CanDelete()
    {
      return true;
    }

    #endregion // Command-logic

    /// <summary>
    /// Quotes the file name; a node that is not an NFFile yields two quotes around an empty name.
    /// </summary>
    public override string ToString()
    {
      if (Node != null)
      {
        return "'" + Filename + "'";
      }

      return "?";
    }
  }
}
