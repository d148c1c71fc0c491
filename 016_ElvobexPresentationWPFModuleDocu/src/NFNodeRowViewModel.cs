/*
 * Wraps one repository node, a structure node or a list item, as a child row under a file row. The
 * constructor stamps the node with the active repository id and looks up its category through
 * SystemService, using a full category name built for a link or a non-link row. It also finds the
 * node's project in the parent's RepositoryProjectsMap. Refresh repeats the category lookup, so it
 * has to run after IsLink changes for the category to follow.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  /// <summary>
  /// Represents a node row in the file pool.
  /// </summary>
  public sealed class NFNodeRowViewModel : NFViewModelLight
  {
    #region Class-'globals'

    private bool _Disposed = false;

    private bool _IsSelected = false;
    private bool _IsChecked = false;

    private bool _IsLink = false;
    private NFNode _LinkNode = null;

    private bool _IsClipboardCut = false;

    private readonly NFDocumentViewModel _ParentViewModel = null;

    #endregion // Class-'globals'

    public NFNodeRowViewModel(NFDocumentViewModel DocumentViewModel, NFNode node, bool AsLink = false, NFNode linkNode = null)
    {
      _ParentViewModel = DocumentViewModel;
      this.Node = node;
      // Writes into the passed node itself, overwriting MyRepositoryId with the id of the active
      // repository.
      this.Node.MyRepositoryId = _ParentViewModel.ActiveStructureItemViewModel.Repository.Id;
      MyStructureItemViewModel = DocumentViewModel.MyStructureItemViewModel;

      _IsLink = AsLink;
      _LinkNode = linkNode;

      // Link rows use the category name built with true, other rows the one built with false;
      // Refresh repeats this choice.
      if (_IsLink)
      {
        this.Category = _ParentViewModel.SystemService.GetCategory(node.DomainObjectType, node.GetFullCategoryName(true));
      }
      else
      {
        this.Category = _ParentViewModel.SystemService.GetCategory(node.DomainObjectType, node.GetFullCategoryName(false));
      }

      // An empty project id leaves Project null. Otherwise the project list of the active
      // repository is searched, and Project is null when no entry matches.
      if (this.Node.MyProjectId != Guid.Empty)
      {
        this.Project = _ParentViewModel.RepositoryProjectsMap[_ParentViewModel.ActiveStructureItemViewModel.Repository.Id].FirstOrDefault(n => n.Id == this.Node.MyProjectId);
      }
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

    public bool IsChecked
    {
      get { return _IsChecked; }
      set
      {
        if (value != _IsChecked)
        {
          _IsChecked = value;
          this.RaisePropertyChanged("IsChecked");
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

    /// <summary>
    /// Determines if this node is a link-node.
    /// </summary>
    public bool IsLink
    {
      get
      {
        return _IsLink;
      }
      set
      {
        // Only the flag changes here; Category keeps its old value until Refresh runs.
        if (value != _IsLink)
        {
          _IsLink = value;
          this.RaisePropertyChanged("IsLink");
        }
      }
    }

    public NFNode LinkNode
    {
      get { return _LinkNode; }
      set
      {
        if (value != _LinkNode)
        {
          _LinkNode = value;
          RaisePropertyChanged("LinkNode");
        }
      }
    }

    /// <summary>
    /// Determines if this node has a sync-copy.
    /// </summary>
    public bool IsSyncCopy
    {
      get
      {
        // A link row is never a sync copy, even when its node has a sync group; for example, a set
        // SyncGroup with IsLink false gives true, and with IsLink true gives false.
        return Node.SyncGroup != Guid.Empty && IsLink == false;
      }
    }

    /// <summary>
    /// Returns the project that this node belongs to, or null if none exists.
    /// </summary>
    public NFProject Project { get; set; }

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

    public void Refresh()
    {
      if (IsLink)
      {
        this.Category = _ParentViewModel.SystemService.GetCategory(this.Node.DomainObjectType, this.Node.GetFullCategoryName(true));
      }
      else
      {
        this.Category = _ParentViewModel.SystemService.GetCategory(this.Node.DomainObjectType, this.Node.GetFullCategoryName(false));
      }
    }

    #endregion // Command-logic

    public override string ToString()
    {
      // Quotes the node title, or gives a question mark when there is no node.
      if (Node != null)
      {
        return "'" + Node.Title + "'";
      }

      return "?";
    }
  }
}
