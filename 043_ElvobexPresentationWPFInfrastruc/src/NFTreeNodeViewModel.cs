/*
 * Backs one entry of the project structure tree: it wraps a node (or a link to one), keeps its
 * child entries in an observable collection, and mirrors its expansion, selection, check and cut
 * state into lists held by the owning project structure view model. Children load lazily: a shared
 * dummy child marks an unloaded level, and setting IsExpanded replaces it through the virtual
 * LoadNextLevel, repairs levels whose counts disagree with the model or database, and preloads
 * grandchildren. Paste and drop methods read clipboard or dropped mail data, insert copies, links
 * or attachments through the owner's services, record undo actions and then restore selection.
 * Most command handlers are virtual no-ops whose Can methods return false, so derived view models
 * decide which commands apply. Equality and hashing combine the node with its guid path to the
 * root, so the same node shown under different links counts as different entries.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MailBee.Mime;
using MailBee.Outlook;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Tools;
using Telerik.Windows.Data;
using ZetaLongPaths;

#endregion

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Derived view models supply the node through GetNode/SetNode and override the loaders and
	/// command handlers; this base returns null, false or 0 from them, so an instance of this class
	/// alone, such as the dummy, has no node.
	/// </summary>
	public class NFTreeNodeViewModel : NFViewModelLight
	{
		/// <summary>
		/// One shared placeholder, put in as the sole child of a level that isn't loaded yet, so
		/// the tree shows an expander; HasDummyChild detects it and IsExpanded replaces it by
		/// calling LoadNextLevel. It is built by the private constructor, so IsDummy is true and,
		/// since the base GetNode returns null, it carries no node.
		/// </summary>
		public static readonly NFTreeNodeViewModel DummyChild = new NFTreeNodeViewModel();

		/// <summary>
		/// Re-entrancy guard for the IsSelected setter of this instance: while one selection change
		/// runs, further sets only re-raise PropertyChanged so the bound control reads the
		/// unchanged value back.
		/// </summary>
		public bool _SelectionIsRunning;
		private readonly NFObservableCollection<NFTreeNodeViewModel> _Children;
		private readonly INFProjectStructureViewModel _ProjectStructureViewModel;

		private bool _Disposed;
		private bool _IsClipboardCut;
		protected bool _IsExpanded;
		private bool _IsInEditMode;
		private bool _IsSelected;
		private bool _NextLevelLoaded;

		protected Client.Core.DomainManagers.IRepositoryManager cp;

		protected readonly object _LockLoadNextLevelObject = new object();

		private NFTreeNodeViewModel()
		{
			IsDummy = true;
		}

		/// <summary>
		/// Builds the entry for Node below Parent; when AsLink is set, LinkItem is the link node,
		/// reported by IsLink and LinkNode. The repository manager is resolved from the dependency
		/// container, and Category is looked up from the node's domain object type and full
		/// category name, the link flag choosing how that name is built.
		/// </summary>
		protected NFTreeNodeViewModel(INFProjectStructureViewModel ProjectStructureViewModel,
		                              NFTreeNodeViewModel Parent,
		                              NFNode Node,
		                              bool LazyLoadChildren,
		                              bool AsLink,
		                              NFNode LinkItem,
		                              bool IsNewNode = false)
		{
			this.Node = Node;
			_Children = new NFObservableCollection<NFTreeNodeViewModel>();
			// Every Remove on the children passes through Children_CollectionChanged, which logs a
			// stack trace unless the owner currently allows removals.
			_Children.CollectionChanged += Children_CollectionChanged;
			ChildrenLoaded = false;
			MyStructureItemViewModel = ProjectStructureViewModel.MyStructureItemViewModel;
			_ProjectStructureViewModel = ProjectStructureViewModel;
			cp = Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<Client.Core.DomainManagers.IRepositoryManager>();
			this.Parent = Parent;
			IsLink = AsLink;
			LinkNode = LinkItem;
			IsDropAllowed = true;
			IsDummy = false;

			// An existing node that loads lazily gets the dummy so it can be expanded; a new node
			// has no stored children, so it starts with an empty list.
			if (LazyLoadChildren && !IsNewNode)
			{
				_Children.Add(DummyChild);
			}

			// A new node counts as already loaded; any other node waits for LoadNextLevel or the
			// repair steps in IsExpanded.
			NextLevelLoaded = IsNewNode;

			// The link flag is passed to GetFullCategoryName, so a link and a plain entry for the
			// same node may resolve to different categories.
			if (IsLink)
			{
				Category = _ProjectStructureViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(true));
			}
			else
			{
				Category = _ProjectStructureViewModel.SystemService.GetCategory(Node.DomainObjectType, Node.GetFullCategoryName(false));
			}
		}

		/// <summary>
		/// Diagnostics only: a Remove while the owner's RemoveChildIsOkay is false writes the
		/// current stack trace to a text file named from the current time, down to the second, plus
		/// a fixed suffix. Other actions are ignored and the removal itself goes ahead.
		/// </summary>
		private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Remove && !ProjectStructureViewModel.RemoveChildIsOkay)
			{
				string Stacktrace = Environment.StackTrace;
				string RelativeFilename = DateTime.Now.ToString("yyyyMMddHHmmss") + "_SuspiciousNodeDeletion.txt";
				NFDebugTools.WriteTextToFile(Stacktrace, RelativeFilename);
			}
		}

		/// <summary>
		/// Clears the children only on an explicit dispose and only the first time; the flag is set
		/// and the base dispose runs on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
				if (disposing)
				{
					Children.Clear();
				}
			}

			_Disposed = true;
			base.Dispose(disposing);
		}

		public bool IsDummy { get; set; }

		public bool RelationColumnsLoaded { get; set; }

		public bool ListItemsLoaded { get; set; }

		public bool ChildrenLoaded { get; set; }

		public bool ChildrenModified { get; set; }

		public INFProjectStructureViewModel ProjectStructureViewModel
		{
			get { return _ProjectStructureViewModel; }
		}

		public NFObservableCollection<NFTreeNodeViewModel> Children
		{
			get { return _Children; }
		}

		/// <summary>
		/// True only when the one and only child is a dummy; an empty collection counts as loaded,
		/// and a dummy among real children does not match.
		/// </summary>
		public bool HasDummyChild
		{
			get { return Children != null && Children.Count == 1 && Children[0].IsDummy; }
		}

		public bool IsExpanded
		{
			get { return _IsExpanded; }
			set
			{
				// A link is not expanded when one of its ancestors is the node it points to, so a
				// link inside its own target's subtree does not show that subtree again below
				// itself; the set is dropped before any notification.
				if (IsLink && GetAncestors().Any(n => n.GetNode().Id == LinkNode.LinkedToId))
				{
					return;
				}

				// Both names are raised because IsExpanded2 reads the same field, so bindings to
				// either stay in step.
				if (value != _IsExpanded)
				{
					_IsExpanded = value;
					RaisePropertyChanged("IsExpanded");
					RaisePropertyChanged("IsExpanded2");
				}

				// The dummy has nothing to load or record, so it stops after the change
				// notification.
				if (IsDummy)
				{
					return;
				}

				if (_IsExpanded && !HasDummyChild && GetNode() is NFStructureNode)
				{
					if (Children.Count != (GetNode() as NFStructureNode).Children.Count)
					{
						// This should not happen. On startLabor, there might be more children than in the tree.
						// Let's fix this adn reset all levels underneath this node
						int Before = Children.Count;
						int After = (GetNode() as NFStructureNode).Children.Count;
						// This branch marks ChildrenLoaded true, the database branch below marks
						// it false; with preloading on, the parent's loop fetches model children
						// only for entries whose flag is false.
						ChildrenLoaded = true;
						RelationColumnsLoaded = false;
						ListItemsLoaded = false;
						NextLevelLoaded = false;
						Children.Clear();
						Children.Add(DummyChild);
						ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
						                         .Publish(string.Format("NFTreeNodeViewModel.IsExpanded: Healing I.\nNode: {0}\nNFTreeNodeViewModel Count: {1}\nNFStructureNode Count: {2}", NodeTitle, Before, After));
					}
					else if (ChildrenModified)
					{
						// When the counts agree but the children were marked modified, the flag is
						// consumed and the stored child count is read from the repository; a
						// mismatch resets the level the same way and is logged as Healing II.
						ChildrenModified = false;

						int CountInDatabase =
							ProjectStructureViewModel.RepositoryService.GetStructureNodeChildrenCount(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, GetNode().Id);
						if (Children.Count != CountInDatabase)
						{
							// This should not happen. On startLabor, there might be more children than in the tree.
							// Let's fix this adn reset all levels underneath this node
							int Before = Children.Count;
							int After = CountInDatabase;
							ChildrenLoaded = false;
							RelationColumnsLoaded = false;
							ListItemsLoaded = false;
							NextLevelLoaded = false;
							Children.Clear();
							Children.Add(DummyChild);
							ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
							                         .Publish(string.Format("NFTreeNodeViewModel.IsExpanded: Healing II.\nNode: {0}\nNFTreeNodeViewModel Count: {1}\nNFStructureNode Count in Database: {2}", NodeTitle, Before, After));
						}
					}
				}

				// Expanding opens every collapsed ancestor too: setting Parent.IsExpanded runs
				// this setter on the parent, which climbs on until it meets an expanded node or
				// the root. IsExpanded2 lacks this step.
				if (_IsExpanded && Parent != null && !Parent.IsExpanded)
				{
					Parent.IsExpanded = true;
				}

				// Lade die nächste Ebene, wenn ein Dummy-Eintrag gefunden wird
				if (_IsExpanded && HasDummyChild)
				{
					// This also replaces a dummy just put back by one of the repair steps above,
					// so a repaired level is rebuilt in the same call.
					LoadNextLevel();
				}

				// Lade auch die Unter- und Unterunterknoten, wenn das Projekt geladen wird und die Expandierung eines
				// Knotens ansteht
				if (_IsExpanded)
				{
					// Performanz-Hack
					if (ProjectStructureViewModel.InfrastructureClientService.AsyncPreLoadingInTree)
					{
						// With preloading on, each child whose model children are not fetched yet
						// gets them from the project manager, appended to its structure node at
						// SortIndex - 1 (SortIndex 1 goes to position 0); it is then flagged
						// loaded and, if it still holds a dummy, has its own level built. A child
						// without a structure node is only flagged.
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (!Child.ChildrenLoaded)
							{
								// #4992 Nodes may be already expanded but not loaded; we need to load the rest of the child nodes for this node
								// #5437 If children already loaded, don't load again
								var ChildStructureNode = Child.GetNode() as NFStructureNode;
								if (ChildStructureNode != null)
								{
									foreach (NFStructureNode ChildNode in ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.GetStructureNodeChildren(Child.GetNode().Id))
									{
										ChildStructureNode.AddChild(ChildNode, ChildNode.SortIndex - 1);
									}
								}

								Child.ChildrenLoaded = true;

								// Get ViewModel Children
								if (Child.HasDummyChild)
								{
									Child.LoadNextLevel();
									// The wait cursor is cleared after each child load and again
									// at the end of the setter.
									Mouse.OverrideCursor = null;
								}
							}
						}
					}
					else
					{
						// Without preloading only the child entry levels are built, from whatever
						// the model already holds; nothing is fetched for the children here.
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (Child.HasDummyChild)
							{
								Child.LoadNextLevel();
							}
						}
					}
				}

				if (_IsExpanded)
				{
					// Remember expanded state
					if (ProjectStructureViewModel != null && !ProjectStructureViewModel.ExpandedNodeGuids.Contains(GetNode().Id))
					{
						// The owner's ExpandedNodeGuids holds one id per expanded node: added here
						// without duplicates and removed on collapse.
						ProjectStructureViewModel.ExpandedNodeGuids.Add(GetNode().Id);
					}
				}
				else
				{
					// #4837 Kindknoten deselektieren und zuklappen
					if (Children != null)
					{
						// Collapsing deselects and collapses every loaded child; since
						// Child.IsExpanded = false runs this same setter, the whole loaded subtree
						// closes and its ids leave ExpandedNodeGuids.
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (Child.IsSelected)
							{
								Child.IsSelected = false;
							}
							Child.IsExpanded = false;
						}
					}

					// Remember expanded state
					if (ProjectStructureViewModel != null && ProjectStructureViewModel.ExpandedNodeGuids.Contains(GetNode().Id))
					{
						ProjectStructureViewModel.ExpandedNodeGuids.Remove(GetNode().Id);
					}
				}

				// Runs on every path past the dummy check, including a set to the value the node
				// already has.
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Same steps as IsExpanded except that ancestors are not opened, so a node can be expanded
		/// without expanding its parents; both names share the field and raise each other's
		/// notification.
		/// </summary>
		public bool IsExpanded2
		{
			get { return _IsExpanded; }
			set
			{
				if (IsLink && GetAncestors().Any(n => n.GetNode().Id == LinkNode.LinkedToId))
				{
					return;
				}

				if (value != _IsExpanded)
				{
					_IsExpanded = value;
					RaisePropertyChanged("IsExpanded");
					RaisePropertyChanged("IsExpanded2");
				}

				if (IsDummy)
				{
					return;
				}

				if (_IsExpanded && !HasDummyChild && GetNode() is NFStructureNode)
				{
					if (Children.Count != (GetNode() as NFStructureNode).Children.Count)
					{
						// This should not happen. On startLabor, there might be more children than in the tree.
						// Let's fix this adn reset all levels underneath this node
						int Before = Children.Count;
						int After = (GetNode() as NFStructureNode).Children.Count;
						ChildrenLoaded = true;
						RelationColumnsLoaded = false;
						ListItemsLoaded = false;
						NextLevelLoaded = false;
						Children.Clear();
						Children.Add(DummyChild);
						ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
						                         .Publish(string.Format("NFTreeNodeViewModel.IsExpanded: Healing I.\nNode: {0}\nNFTreeNodeViewModel Count: {1}\nNFStructureNode Count: {2}", NodeTitle, Before, After));
					}
					else if (ChildrenModified)
					{
						ChildrenModified = false;

						int CountInDatabase =
							ProjectStructureViewModel.RepositoryService.GetStructureNodeChildrenCount(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, GetNode().Id);
						if (Children.Count != CountInDatabase)
						{
							// This should not happen. On startLabor, there might be more children than in the tree.
							// Let's fix this adn reset all levels underneath this node
							int Before = Children.Count;
							int After = CountInDatabase;
							ChildrenLoaded = false;
							RelationColumnsLoaded = false;
							ListItemsLoaded = false;
							NextLevelLoaded = false;
							Children.Clear();
							Children.Add(DummyChild);
							ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
							                         .Publish(string.Format("NFTreeNodeViewModel.IsExpanded: Healing II.\nNode: {0}\nNFTreeNodeViewModel Count: {1}\nNFStructureNode Count in Database: {2}", NodeTitle, Before, After));
						}
					}
				}

				// Lade die nächste Ebene, wenn ein Dummy-Eintrag gefunden wird
				if (_IsExpanded && HasDummyChild)
				{
					LoadNextLevel();
				}

				// Lade auch die Unter- und Unterunterknoten, wenn das Projekt geladen wird und die Expandierung eines
				// Knotens ansteht
				if (_IsExpanded)
				{
					// Performanz-Hack
					if (ProjectStructureViewModel.InfrastructureClientService.AsyncPreLoadingInTree)
					{
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (!Child.ChildrenLoaded)
							{
								// #4992 Nodes may be already expanded but not loaded; we need to load the rest of the child nodes for this node
								// #5437 If children already loaded, don't load again
								var ChildStructureNode = Child.GetNode() as NFStructureNode;
								if (ChildStructureNode != null)
								{
									foreach (NFStructureNode ChildNode in ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.GetStructureNodeChildren(Child.GetNode().Id))
									{
										ChildStructureNode.AddChild(ChildNode, ChildNode.SortIndex - 1);
									}
								}

								Child.ChildrenLoaded = true;

								// Get ViewModel Children
								if (Child.HasDummyChild)
								{
									Child.LoadNextLevel();
									Mouse.OverrideCursor = null;
								}
							}
						}
					}
					else
					{
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (Child.HasDummyChild)
							{
								Child.LoadNextLevel();
							}
						}
					}
				}

				if (_IsExpanded)
				{
					// Remember expanded state
					if (ProjectStructureViewModel != null && !ProjectStructureViewModel.ExpandedNodeGuids.Contains(GetNode().Id))
					{
						ProjectStructureViewModel.ExpandedNodeGuids.Add(GetNode().Id);
					}
				}
				else
				{
					// #4837 Kindknoten deselektieren und zuklappen
					if (Children != null)
					{
						foreach (NFTreeNodeViewModel Child in Children)
						{
							if (Child.IsSelected)
							{
								Child.IsSelected = false;
							}
							// Children are collapsed through IsExpanded, which does open
							// ancestors, but a collapse never reaches that step.
							Child.IsExpanded = false;
						}
					}

					// Remember expanded state
					if (ProjectStructureViewModel != null && ProjectStructureViewModel.ExpandedNodeGuids.Contains(GetNode().Id))
					{
						ProjectStructureViewModel.ExpandedNodeGuids.Remove(GetNode().Id);
					}
				}

				Mouse.OverrideCursor = null;
			}
		}

		public bool IsSelected
		{
			get { return _IsSelected; }
			set
			{
				// A nested set during a running change only repeats the notification; the value is
				// kept.
				if (_SelectionIsRunning)
				{
					RaisePropertyChanged("IsSelected");
					return;
				}

				if (value != _IsSelected)
				{
					// The guard is set before any side effect, so sets reaching this node again
					// while the lists below are updated do not start a second pass; both branches
					// end by clearing it.
					_SelectionIsRunning = true;
					_IsSelected = value;
					RaisePropertyChanged("IsSelected");
					if (_IsSelected)
					{
						try
						{
							// Selected nodes are saved before the selection list changes; a
							// failure shows a message box and writes the message and stack trace
							// to a time-named file, then selection carries on.
							ProjectStructureViewModel.SaveAllSelectedNodes();
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show("Failed to save nodes:" + e.Message + ". Please check logs");
							NFDebugTools.WriteTextToFile("Failed to save nodes: " + e.Message + ". " + Environment.StackTrace,
							                             DateTime.Now.ToString("yyyyMMddHHmmss") + "_SaveAllSelectedNodes.txt");
						}

						//Selektion des ProjectNodes aufheben.
						if (ProjectStructureViewModel.SelectedNodes.Count == 1 && ProjectStructureViewModel.SelectedNodes.First() is NFProjectNodeViewModel)
						{
							// If the project node is the only selected entry, it is deselected
							// first; that runs its own setter, which takes it out of
							// SelectedNodes.
							ProjectStructureViewModel.SelectedNodes.First().IsSelected = false;
						}

						// Without Ctrl or Shift the selection is replaced, otherwise this node is
						// added to it; Contains uses the path-aware Equals, so the list holds each
						// entry once.
						if (!ProjectStructureViewModel.View.IsCtrlKeyPressed && !ProjectStructureViewModel.View.IsShiftKeyPressed)
						{
							ProjectStructureViewModel.SelectedNodes.Clear();
						}

						if (!ProjectStructureViewModel.SelectedNodes.Contains(this))
						{
							ProjectStructureViewModel.SelectedNodes.Add(this);
						}

						// SelectionChanged runs only when this is the single selection; with
						// several selected only the command states are refreshed. Example:
						// Ctrl-clicking a second node gives Count 2, so only UpdateCommandStates
						// runs.
						if (ProjectStructureViewModel.SelectedNodes.Count == 1)
						{
							try
							{
								SelectionChanged(_IsSelected);
							}
							catch (Exception e)
							{
								System.Windows.Forms.MessageBox.Show("Error during selection change:" + e.Message + ". Please check logs");
								NFDebugTools.WriteTextToFile("Error handling SelectionChanged: " + e.Message + ". " + Environment.StackTrace,
								                             DateTime.Now.ToString("yyyyMMddHHmmss") + "_SelectionChanged.txt");
							}
						}
						else if (ProjectStructureViewModel.SelectedNodes.Any())
						{
							ProjectStructureViewModel.UpdateCommandStates();
						}
					}
					else
					{
						try
						{
							// The deselect path saves first too, with its own message and log file
							// on failure.
							ProjectStructureViewModel.SaveAllSelectedNodes();
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show("Failed to save nodes 2:" + e.Message + ". Please check logs");
							NFDebugTools.WriteTextToFile("Failed to save nodes 2: " + e.Message + ". " + Environment.StackTrace,
							                             DateTime.Now.ToString("yyyyMMddHHmmss") + "_SaveAllSelectedNodes.txt");
						}

						try
						{
							// If exactly one node remains after removal, command states are
							// updated and that node gets SelectionChanged(true) again, so the
							// single-selection state is rebuilt for it; the Equals check keeps
							// this from running for the node being deselected.
							if (ProjectStructureViewModel.SelectedNodes.Contains(this))
							{
								ProjectStructureViewModel.SelectedNodes.Remove(this);

								if (ProjectStructureViewModel.SelectedNodes.Count == 1)
								{
									ProjectStructureViewModel.UpdateCommandStates();

									if (!ProjectStructureViewModel.SelectedNodes.First().Equals(this))
									{
										ProjectStructureViewModel.SelectedNodes.First().SelectionChanged(true);
									}
								}
							}
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show("Failed to process selection change:" + e.Message + ". Please check logs");
							NFDebugTools.WriteTextToFile("Failed to process selection change: " + e.Message + ". " + Environment.StackTrace,
							                             DateTime.Now.ToString("yyyyMMddHHmmss") + "_ChangeSelection.txt");
						}
					}

					_SelectionIsRunning = false;
				}
			}
		}

		private bool _IsEditable = true;
		public bool IsEditable
		{
			get
			{
				return _IsEditable;
			}
			set
			{
				if (value != _IsEditable)
				{
					_IsEditable = value;
					RaisePropertyChanged("IsEditable");
				}
			}
		}

		private bool? _CheckState = false;
		public bool? CheckState
		{
			get
			{
				return _CheckState;
			}
			set
			{
				if (value != _CheckState)
				{

					// do not allow unchecking the last syncview in the editsyncgroupmode
					if (value != null && value == false && ProjectStructureViewModel.EditSyncGroupMode)
					{
						// In sync group edit mode an uncheck is refused while two or fewer nodes
						// are checked, and the value stays without a notification; a null value is
						// not treated as an uncheck by this check.
						if (ProjectStructureViewModel.CheckedNodes.Count <= 2)
						{
							return;
						}
					}

					_CheckState = value;
					RaisePropertyChanged("CheckState");

					// Only true counts as checked; false and null both take the unchecked branch.
					if (_CheckState != null && _CheckState.Value)
					{
						if (!ProjectStructureViewModel.CheckedNodes.Contains(this))
						{
							ProjectStructureViewModel.CheckedNodes.Add(this);
						}

						// The Added and Removed sets track changes against
						// InitialCheckedNodeGuids: checking a node that was not initially checked
						// puts it in Added, checking an initially checked node cancels its pending
						// Removed entry. Example: initial {A}; unchecking A puts A in Removed,
						// checking it again takes it out, leaving both sets empty.
						if (!ProjectStructureViewModel.InitialCheckedNodeGuids.Contains(GetNode().Id))
						{
							ProjectStructureViewModel.AddedCheckedNodeGuids.Add(GetNode().Id);
						}
						else if (ProjectStructureViewModel.RemovedCheckedNodeGuids.Contains(GetNode().Id))
						{
							ProjectStructureViewModel.RemovedCheckedNodeGuids.Remove(GetNode().Id);
						}

						// Events go out only while the owner's CheckEvents is on; the payload is
						// the node cast to NFStructureNode, which is null for other node kinds.
						if (ProjectStructureViewModel.CheckEvents)
						{
							_ProjectStructureViewModel.EventAggregator.GetEvent<NFStructureNodeCheckedInTreeEvent>().Publish(GetNode() as NFStructureNode);
						}
					}
					else
					{
						if (ProjectStructureViewModel.CheckedNodes.Contains(this))
						{
							ProjectStructureViewModel.CheckedNodes.Remove(this);
						}

						// Unchecking mirrors checking: an initially checked node goes into
						// Removed, and a node that was only in Added is taken out of it.
						if (ProjectStructureViewModel.InitialCheckedNodeGuids.Contains(GetNode().Id))
						{
							ProjectStructureViewModel.RemovedCheckedNodeGuids.Add(GetNode().Id);
						}
						else if (ProjectStructureViewModel.AddedCheckedNodeGuids.Contains(GetNode().Id))
						{
							ProjectStructureViewModel.AddedCheckedNodeGuids.Remove(GetNode().Id);
						}

						if (ProjectStructureViewModel.CheckEvents)
						{
							_ProjectStructureViewModel.EventAggregator.GetEvent<NFStructureNodeUncheckedInTreeEvent>().Publish(GetNode() as NFStructureNode);
						}
					}
				}
			}
		}

		private bool _IsDropAllowed = true;
		public bool IsDropAllowed
		{
			get
			{
				return _IsDropAllowed;
			}
			set
			{
				if (value != _IsDropAllowed)
				{
					_IsDropAllowed = value;
					RaisePropertyChanged("IsDropAllowed");
				}
			}
		}

		public bool IsInEditMode
		{
			get { return _IsInEditMode; }
			set
			{
				if (value != _IsInEditMode)
				{
					_IsInEditMode = value;
					RaisePropertyChanged("IsInEditMode");
				}
			}
		}

		/// <summary>
		/// Looks only at the first attachment and compares its type code with one fixed value; a
		/// node without attachments, or with a null first entry, gives false.
		/// </summary>
		public bool IsInternalReference
		{
			get
			{
				if (Node.HasAttachments)
				{
					NFAttachment attachment = Node.GetAttachmentAtIndex(0);
					if (attachment != null)
					{
						return attachment.AttachmentType == 25;	
					}
				}
				
				return false;
			}
		}

		/// <summary>
		/// Same test as IsInternalReference on the first attachment, matching either of two fixed
		/// type codes.
		/// </summary>
		public bool IsExternalReference
		{
			get
			{
				if (Node.HasAttachments)
				{
					NFAttachment attachment = Node.GetAttachmentAtIndex(0);
					if (attachment != null)
					{
						return attachment.AttachmentType == 26 || attachment.AttachmentType == 20;	
					}
				}
				
				return false;
			}
		}

		/// <summary>
		/// Returns an empty string rather than null when there is no node, so it can go straight
		/// into messages such as the repair notes in IsExpanded.
		/// </summary>
		public string NodeTitle
		{
			get
			{
				if (Node == null)
				{
					return string.Empty;
				}
				return Node.Title;
			}
		}

		/// <summary>
		/// The repair steps in IsExpanded reset this to false; the constructor sets it true only
		/// for new nodes.
		/// </summary>
		public bool NextLevelLoaded
		{
			get
			{
				return _NextLevelLoaded;
			}
			set
			{
				if (value != _NextLevelLoaded)
				{
					_NextLevelLoaded = value;
					RaisePropertyChanged("NextLevelLoaded");
				}
			}
		}

		/// <summary>
		/// Each change is mirrored into the owner's ClipboardCutNodes; the paste methods take that
		/// list from the tree view model where the cut happened and move those nodes.
		/// </summary>
		public bool IsClipboardCut
		{
			get { return _IsClipboardCut; }
			set
			{
				if (value != _IsClipboardCut)
				{
					_IsClipboardCut = value;
					RaisePropertyChanged("IsClipboardCut");

					if (_IsClipboardCut)
					{
						if (!ProjectStructureViewModel.ClipboardCutNodes.Contains(this))
						{
							ProjectStructureViewModel.ClipboardCutNodes.Add(this);
						}
					}
					else
					{
						if (ProjectStructureViewModel.ClipboardCutNodes.Contains(this))
						{
							ProjectStructureViewModel.ClipboardCutNodes.Remove(this);
						}
					}
				}
			}
		}

		/// <summary>
		/// Null at the root, where GetAncestors, GetGuidPathToRoot and the expand climb stop; the
		/// sibling paste methods dereference it, so they need a parent.
		/// </summary>
		public NFTreeNodeViewModel Parent { get; set; }

		public NFDomainObjectType NodeType { get; set; }

		/// <summary>
		/// Needs a node: on an instance whose GetNode returns null, such as the dummy, the member
		/// access throws.
		/// </summary>
		public string Identity
		{
			get { return GetNode().Id.ToString(); }
		}

		/// <summary>
		/// Falls back to a bundled question mark icon converted to PNG bytes when the constructor
		/// found no category; otherwise the category's small image bytes are returned.
		/// </summary>
		public byte[] Image
		{
			get
			{
				if (Category == null)
				{
					return NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png") as BitmapSource);
				}
				return Category.ImageSmall;
			}
		}

		/// <summary>
		///     Entfernt Notiz-Verweise aus dem übergebenen Verweis wie auch im Inhalt einer AnmerkungsVersion des Verweis-Projekt-StructureItems
		/// </summary>
		private void RemoveNoteItems(NFListItem ListItem)
		{
			// Matches are gathered first and removed afterwards, so ListItem.Children is not
			// changed while it is enumerated; a child matches when its LogicalType lies between 10
			// and 25, both ends included.
			var RemoveFromListItems = new List<NFListItem>();

			foreach (NFListItem Child in ListItem.Children)
			{
				if (Child.LogicalType >= 10 && Child.LogicalType <= 25)
				{
					RemoveFromListItems.Add(Child);
				}
			}

			if (RemoveFromListItems.Any())
			{
				foreach (NFListItem RemoveFromListItem in RemoveFromListItems)
				{
					// Each match is removed from the in-memory parent and deleted in the
					// repository, one call per item.
					ListItem.RemoveChild(RemoveFromListItem);
					ProjectStructureViewModel.RepositoryService.DeleteListItem(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, RemoveFromListItem.Id);
				}

				var RtfManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
				// Only when something was removed, the first annotation with LogicalType 0 has its
				// footnote hyperlinks stripped, is marked modified and saved; without such an
				// annotation nothing more changes.
				NFAnnotation ListItemAnnotation = ListItem.Annotations.FirstOrDefault(n => n.LogicalType == 0);
				if (ListItemAnnotation != null)
				{
					ListItemAnnotation.ContentText = RtfManager.RemoveFootnoteHyperlinks(ListItemAnnotation.ContentText, Guid.Empty);
					ListItemAnnotation.Modified();
					ProjectStructureViewModel.RepositoryService.SaveAnnotation(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ListItemAnnotation, false);
				}
			}
		}

		/// <summary>
		///     Entfernt Notiz-Verweise aus dem übergebenen Knoten, und mögliche weitere Unterknoten und zugehörige Anmerkungsverlaufsknoten
		/// </summary>
		private void RemoveNoteItems(NFStructureNode StructureNode)
		{
			var ListItemsToRemove = new List<NFListItem>();
			var ChildListItems = new List<NFListItem>();

			// Collects the node's list items through GetListItems with both flags set; matching
			// uses the same LogicalType range of 10 to 25 as the list-item overload.
			StructureNode.GetListItems(ChildListItems, true, true);

			foreach (NFListItem Child in ChildListItems)
			{
				if (Child.LogicalType >= 10 && Child.LogicalType <= 25)
				{
					ListItemsToRemove.Add(Child);
				}
			}

			if (ListItemsToRemove.Any())
			{
				var StructureNodesToAdjustFootnotesLinks = new List<NFStructureNode>();

				foreach (NFListItem ListItem in ListItemsToRemove)
				{
					// Items inside a relation column are removed and deleted directly, and their
					// owning structure node is noted once; items nested under another list item
					// are handed to the list-item overload on that parent, which removes all
					// matching siblings and cleans the parent's annotation.
					if (ListItem.RelationColumn != null)
					{
						NFStructureNode tempStructureNode = ListItem.GetParentStructureNode();
						if (tempStructureNode != null && !StructureNodesToAdjustFootnotesLinks.Contains(tempStructureNode))
						{
							StructureNodesToAdjustFootnotesLinks.Add(tempStructureNode);
						}

						ListItem.RelationColumn.RemoveListItem(ListItem);
						ProjectStructureViewModel.RepositoryService.DeleteListItem(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ListItem.Id);
					}
					else if (ListItem.ListItemParent != null)
					{
						RemoveNoteItems(ListItem.ListItemParent);
					}
				}

				{
					// Each noted structure node then has its LogicalType 0 annotation cleaned and
					// saved once, however many items it lost.
					var RtfManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
					foreach (NFStructureNode tempStructureNode in StructureNodesToAdjustFootnotesLinks)
					{
						NFAnnotation ListItemAnnotation = tempStructureNode.Annotations.FirstOrDefault(n => n.LogicalType == 0);
						if (ListItemAnnotation != null)
						{
							ListItemAnnotation.ContentText = RtfManager.RemoveFootnoteHyperlinks(ListItemAnnotation.ContentText, Guid.Empty);
							ListItemAnnotation.Modified();
							ProjectStructureViewModel.RepositoryService.SaveAnnotation(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ListItemAnnotation, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Depth-first walk over loaded entries only: the dummy is skipped (object.Equals matches
		/// the same reference before calling the override), as is a child equal to its own parent,
		/// which keeps a self-referencing entry from recursing without end. Links are collected and
		/// their children are walked as well.
		/// </summary>
		private void GetLoadedLinkDescendantsRecursive(NFTreeNodeViewModel ParentViewModel, IList<NFTreeNodeViewModel> FoundTreeNodes)
		{
			foreach (NFTreeNodeViewModel ChildViewModel in
				ParentViewModel.Children.Where(ViewModel => !Equals(ViewModel, DummyChild))
				               .Where(ViewModel => !ViewModel.Equals(ParentViewModel)))
			{
				if (ChildViewModel.IsLink)
				{
					FoundTreeNodes.Add(ChildViewModel);
				}
				GetLoadedLinkDescendantsRecursive(ChildViewModel, FoundTreeNodes);
			}
		}

		/// <summary>
		/// Adds the direct children whose node id equals NodeGuid, then recurses into every
		/// non-dummy child, so within each branch a parent's matching children come before matches
		/// found deeper. Children without a node are filtered out before their id is read.
		/// </summary>
		private void GetLoadedDescendantsWithIdRecursive(Guid NodeGuid, NFTreeNodeViewModel ParentViewModel, IList<NFTreeNodeViewModel> FoundTreeNodes)
		{
			if (ParentViewModel.Children == null || !ParentViewModel.Children.Any())
			{
				return;
			}

			foreach (NFTreeNodeViewModel ChildViewModel in
				ParentViewModel.Children.Where(ViewModel => !Equals(ViewModel, DummyChild))
				               .Where(ViewModel => !ViewModel.Equals(ParentViewModel))
				               .Where(ViewModel => ViewModel.GetNode() != null)
				               .Where(ViewModel => ViewModel.GetNode().Id == NodeGuid))
			{
				FoundTreeNodes.Add(ChildViewModel);
			}

			foreach (NFTreeNodeViewModel ChildViewModel in ParentViewModel.Children)
			{
				if (!ChildViewModel.Equals(DummyChild))
				{
					GetLoadedDescendantsWithIdRecursive(NodeGuid, ChildViewModel, FoundTreeNodes);
				}
			}
		}

		/// <summary>
		/// Shows a warning box with resource texts; CanNotImplemented returns true, so a command
		/// bound to this pair stays enabled and shows the warning.
		/// </summary>
		public virtual void OnNotImplemented()
		{
			_ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_, Strings.NFTreeNodeViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
		}
		public virtual bool CanNotImplemented()
		{
			return true;
		}

		/// <summary>
		/// From here most commands come as On/Can pairs whose base bodies do nothing and whose Can
		/// methods return false; a derived view model turns a command on by overriding both.
		/// </summary>
		public virtual void OnCut()
		{
		}
		public virtual bool CanCut()
		{
			return false;
		}

		public virtual void OnCopy()
		{
		}
		public virtual bool CanCopy()
		{
			return false;
		}

		public virtual void OnCopyAsLink()
		{
		}
		public virtual bool CanCopyAsLink()
		{
			return false;
		}

		public virtual void OnCopyAttachmentToClipboard()
		{
		}
		public virtual bool CanCopyAttachmentToClipboard()
		{
			return false;
		}

		public virtual void OnInsertAsSibbling()
		{
		}
		public virtual bool CanInsertAsSibbling()
		{
			return false;
		}

		public virtual void OnInsertAsSibblingSyncCopy()
		{
		}
		public virtual bool CanInsertAsSibblingSyncCopy()
		{
			return false;
		}

		public virtual void OnInsertAsSibblingLink()
		{
		}
		public virtual bool CanInsertAsSibblingLink()
		{
			return false;
		}
		public virtual void OnInsertAsSibblingHyperlink()
		{
		}
		public virtual bool CanInsertAsSibblingHyperlink()
		{
			return false;
		}

		public virtual void OnInsertAsChild()
		{
		}
		public virtual bool CanInsertAsChild()
		{
			return false;
		}

		public virtual void OnInsertAsChildSyncCopy()
		{
		}
		public virtual bool CanInsertAsChildSyncCopy()
		{
			return false;
		}

		public virtual void OnInsertAsChildLink()
		{
		}
		public virtual bool CanInsertAsChildLink()
		{
			return false;
		}

		public virtual void OnInsertAsChildHyperlink()
		{
		}
		public virtual bool CanInsertAsChildHyperlink()
		{
			return false;
		}

		public virtual void OnRename()
		{
		}
		public virtual bool CanRename()
		{
			return false;
		}

		public virtual void OnEnable()
		{
		}
		public virtual bool CanEnable()
		{
			return false;
		}

		public virtual void OnDisable()
		{
		}
		public virtual bool CanDisable()
		{
			return false;
		}

		public virtual void OnNewNode()
		{
		}
		public virtual bool CanNewNode()
		{
			return false;
		}

		public virtual void OnNewSubNode()
		{
		}
		public virtual bool CanNewSubNode()
		{
			return false;
		}

		public virtual void OnNewEmptyListItem()
		{
		}
		public virtual bool CanNewEmptyListItem()
		{
			return false;
		}

		public virtual void OnNewDocumentListItem()
		{
		}
		public virtual bool CanNewDocumentListItem()
		{
			return false;
		}

		public virtual void OnUpdateFilePagination()
		{
		}
		public virtual bool CanUpdateFilePagination()
		{
			return false;
		}

		public virtual void OnGotoFileSheet()
		{
		}
		public virtual bool CanGotoFileSheet()
		{
			return false;
		}

		public virtual void OnViewDocument()
		{
		}
		public virtual bool CanViewDocument()
		{
			return false;
		}

		public virtual void OnOpenDocument()
		{
		}
		public virtual bool CanOpenDocument()
		{
			return false;
		}

		public virtual void OnManageDocument()
		{
		}
		public virtual bool CanManageDocument()
		{
			return false;
		}

		public virtual void OnAttachDocument()
		{
		}
		public virtual bool CanAttachDocument()
		{
			return false;
		}

		public virtual void OnDeleteAttachment()
		{
		}
		public virtual bool CanDeleteAttachment()
		{
			return false;
		}

		public virtual void OnDelete()
		{
		}
		public virtual bool CanDelete()
		{
			return false;
		}

		public virtual void OnAddRelationColumn()
		{
		}
		public virtual bool CanAddRelationColumn()
		{
			return false;
		}

		public virtual void OnInheritRelationColumns()
		{
		}
		public virtual bool CanInheritRelationColumns()
		{
			return false;
		}

		public virtual void OnInheritDownRelationColumns()
		{
		}
		public virtual bool CanInheritDownRelationColumns()
		{
			return false;
		}

		/// <summary>
		/// Gives every structure node below this one (links aside) the relation columns of Columns that it lacks,
		/// matched by title as OnInheritRelationColumns matches them, and saves it. Levels and columns not yet loaded
		/// are loaded first, as expanding and selecting load them.
		/// </summary>
		protected void InheritRelationColumnsDown(IList<NFRelationColumn> Columns)
		{
			// An unloaded level is loaded first, so the loop sees the real child entries rather
			// than the dummy.
			if (HasDummyChild)
			{
				LoadAndAddChildren();
			}
			// Only structure-node entries that are not links take part; ToList copies them, so
			// changes to Children during the loop do not alter which entries are visited.
			foreach (NFStructureNodeNodeViewModel Child in Children.OfType<NFStructureNodeNodeViewModel>().Where(n => !n.IsLink).ToList())
			{
				NFStructureNode Node = Child.StructureNode;
				// A child whose relation columns were never loaded has its in-memory columns
				// replaced by the repository's before comparing, and is marked loaded.
				if (!Child.RelationColumnsLoaded)
				{
					Node.RelationColumns.Clear();
					foreach (NFRelationColumn RelationColumn in ProjectStructureViewModel.RepositoryService.GetStructureNodeRelationColumns(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Node.Id).ToList())
					{
						Node.AddRelationColumn(RelationColumn);
					}
					Child.RelationColumnsLoaded = true;
				}
				bool Changed = false;
				// Columns are matched by title ignoring case: a node holding "Date" that inherits
				// "date" and "Author" gets only a clone of "Author".
				foreach (NFRelationColumn Column in Columns.Where(c => !Node.RelationColumns.Any(n => n.Title.Equals(c.Title, StringComparison.OrdinalIgnoreCase))).ToList())
				{
					// Each missing column is cloned with the flags given, added to the node and
					// recorded as an undo create action.
					NFRelationColumn RelationColumn = Column.CreateClone(false, true, true, true) as NFRelationColumn;
					Node.AddRelationColumn(RelationColumn);
					ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, RelationColumn, Node);
					Changed = true;
				}
				// The node is saved only when something was added, and the configuration-changed
				// event is published only when that save reports success.
				if (Changed && ProjectStructureViewModel.RepositoryService.SaveStructureNode(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Node, true, null, true, true) == NFSaveResult.Success)
				{
					ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(Child);
				}
				// Recursion goes into every child whether or not it changed, so the whole subtree
				// below is walked, loading levels on the way.
				Child.InheritRelationColumnsDown(Columns);
			}
		}

		public virtual void OnRemoveEmptyRelationColumns()
		{
		}
		public virtual bool CanRemoveEmptyRelationColumns()
		{
			return false;
		}

		public virtual void OnMoveUp()
		{
		}
		public virtual bool CanMoveUp()
		{
			return false;
		}

		public virtual void OnMoveDown()
		{
		}
		public virtual bool CanMoveDown()
		{
			return false;
		}

		public virtual void OnSortAscending()
		{
		}
		public virtual bool CanSortAscending()
		{
			return false;
		}

		public virtual void OnSortDescending()
		{
		}
		public virtual bool CanSortDescending()
		{
			return false;
		}

		public virtual void OnConvertToListItem()
		{
		}
		public virtual bool CanConvertToListItem()
		{
			return false;
		}

		public virtual void OnExport()
		{
		}
		public virtual bool CanExport()
		{
			return false;
		}

		public virtual void OnImport()
		{
		}
		public virtual bool CanImport()
		{
			return false;
		}

		public virtual void OnShowSyncCopies()
		{
		}
		public virtual bool CanShowSyncCopies()
		{
			return false;
		}

		public void OnExpandAll()
		{
			// Hands over to the view's ExpandAll; this entry is not passed along.
			ProjectStructureViewModel.View.ExpandAll();
		}
		/// <summary>
		/// Off for hyperlink nodes and whenever the selection holds anything other than exactly one
		/// entry.
		/// </summary>
		public bool CanExpandAll()
		{
			if (GetNode().IsHyperlink)
			{
				return false;
			}

			return ProjectStructureViewModel.SelectedNodes.Count == 1;
		}

		public virtual void OnRefresh()
		{
		}
		public virtual bool CanRefresh()
		{
			return false;
		}

		public virtual void OnShowProperties()
		{
		}
		public virtual bool CanShowProperties()
		{
			return false;
		}

		public virtual void OnMaintenance()
		{
		}
		public virtual bool CanMaintenance()
		{
			return false;
		}

		public virtual void OnEditTagConfiguration()
		{
		}
		public virtual bool CanEditTagConfiguration()
		{
			return false;
		}

		public virtual void OnNewSubNodeCollectionFolder()
		{
		}
		public virtual bool CanNewSubNodeCollectionFolder()
		{
			return false;
		}

		public virtual void OnNewSubNodeEFile()
		{
		}
		public virtual bool CanNewSubNodeEFile()
		{
			return false;
		}

		public virtual void OnNewSubNodeDocuments()
		{
		}
		public virtual bool CanNewSubNodeDocuments()
		{
			return false;
		}

		public virtual void OnNewSubNodePropertyClass()
		{
		}
		public virtual bool CanNewSubNodePropertyClass()
		{
			return false;
		}

		public virtual void OnNewSubNodeProperty()
		{
		}
		public virtual bool CanNewSubNodeProperty()
		{
			return false;
		}

		/// <summary>
		/// Creates a structure-node query under this node: after the new-node dialog confirms, a
		/// node with LogicalType 19 and a standard relation column is added as child, then three
		/// internal children named for result, filter and sort are added below it, each creation
		/// recorded as an undo action, and the query node ends up selected.
		/// </summary>
		public void OnNewSubNodeQueryStructureNodes()
		{
			// These controller flags configure the shared new-node dialog: subnode mode, window
			// title, no inherited relation columns and no category choice.
			ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
			ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Neue_Abfrage_für_Strukturpunkte;
			ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
			ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

			RegionManagerExtensions.RequestNavigate(ProjectStructureViewModel.RegionManager, "ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
			// NewNodeOk is read right after the navigation request; when it is false nothing is
			// created and the cursor is untouched.
			if (!_ProjectStructureViewModel.ProjectController.NewNodeOk)
			{
				return;
			}
			Mouse.OverrideCursor = Cursors.Wait;

			// Expanding first loads the existing children, so the new node joins a loaded level.
			IsExpanded = true;

			// Knoten definieren
			NFStructureNode Node = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(GetNode(), "_StructureNode_QueryStructureNodes");
			Node.Title = _ProjectStructureViewModel.ProjectController.NewNodeTitle;
			Node.LogicalType = 19;

			// #3977
			if (!_ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
			{
				// With the AutoDateTimeForStructureNodes setting off (it defaults to on) the new
				// node gets no reference date.
				Node.ReferencedOn = null;
			}

			// Merkmalsspalte anfügen
			Node.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

			NFTreeNodeViewModel Child = AddChildNode(Node, false, false, true, null, true, true);

			// Die Datenbankwerte sollen wieder rein #3082
			if (IsExpanded && Children.Count == 1)
			{
				// When the new node is the only child, collapsing and re-expanding runs the loader
				// path of IsExpanded again for this level.
				IsExpanded = false;
				IsExpanded = true;
			}

			// AddChildNode returns null when nothing was added, and then no undo record or
			// internal children are created; the base implementation returns null.
			if (Child != null)
			{
				// The selection is cleared before the undo records and internal children are
				// added; the query node is selected at the end.
				ProjectStructureViewModel.UnselectAll();
				ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, Node, GetNode());

				// Den Ergebnisknoten anfügen
				NFStructureNode InternalNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_QueryResult");
				InternalNode.Title = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Ergebnis__Verknüpfungen_auf_Strukturpunkte_;
				InternalNode.LogicalType = 26;
				// Merkmalsspalte anfügen
				InternalNode.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

				// Each internal child gets an undo record only when it was actually added to the
				// query node's entry.
				if (Child.AddChildNode(InternalNode, false, false, true, null, true, true) != null)
				{
					_ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, InternalNode, Node);
				}

				// Den Filterknoten anfügen
				InternalNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Filter");
				InternalNode.Title = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter;
				InternalNode.LogicalType = 22;
				InternalNode.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

				if (Child.AddChildNode(InternalNode, false, false, true, null, true, true) != null)
				{
					_ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, InternalNode, Node);
				}

				// Den Sortierknoten anfügen
				InternalNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Sort");
				InternalNode.Title = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung;
				InternalNode.LogicalType = 24;
				InternalNode.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

				if (Child.AddChildNode(InternalNode, false, false, true, null, true, true) != null)
				{
					ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, InternalNode, Node);
				}
				
				// Collapsing and re-expanding the query node reloads its level so the internal
				// children appear, then it becomes the selection.
				Child.IsExpanded = false;
				Child.IsExpanded = true;
				Child.IsSelected = true;
			}
			Mouse.OverrideCursor = null;
		}
		/// <summary>
		/// Off for hyperlinks and when LicenseManager6 is set; otherwise needs an editable
		/// structure item, the LicenseEFileLight flag and a node whose LogicalType is 0, 1, 10, 11
		/// or 12.
		/// </summary>
		public bool CanNewSubNodeQueryStructureNodes()
		{
			if (GetNode().IsHyperlink)
			{
				return false;
			}

			if (_ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
			{
				return false;
			}

			return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && _ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
			       (GetNode().LogicalType == 0 ||
			        GetNode().LogicalType == 11 || GetNode().LogicalType == 12 ||
			        GetNode().LogicalType == 10 || GetNode().LogicalType == 0 || GetNode().LogicalType == 1);
		}

		/// <summary>
		/// Same flow as OnNewSubNodeQueryStructureNodes, but the new node has LogicalType 20 and
		/// gets only the filter and sort children.
		/// </summary>
		public void OnNewSubNodeQueryListItems()
		{
			ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
			ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryListItems_Neue_Abfrage_für_Verweise;
			ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
			ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

			RegionManagerExtensions.RequestNavigate(ProjectStructureViewModel.RegionManager, "ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
			if (!_ProjectStructureViewModel.ProjectController.NewNodeOk)
			{
				return;
			}
			Mouse.OverrideCursor = Cursors.Wait;

			IsExpanded = true;

			// Knoten definieren
			NFStructureNode Node = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_QueryListItems");
			Node.Title = _ProjectStructureViewModel.ProjectController.NewNodeTitle;
			Node.LogicalType = 20;

			// #3977
			if (!ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
			{
				Node.ReferencedOn = null;
			}

			// Merkmalsspalte anfügen
			Node.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

			NFTreeNodeViewModel Child = AddChildNode(Node, false, false, true, null, true, true);

			// Die Datenbankwerte sollen wieder rein #3082
			if (IsExpanded && Children.Count == 1)
			{
				IsExpanded = false;
				IsExpanded = true;
			}

			if (Child != null)
			{
				ProjectStructureViewModel.UnselectAll();
				ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, Node, GetNode());

				// Den Filterknoten anfügen
				NFStructureNode InternalNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Filter");
				InternalNode.Title = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter;
				InternalNode.LogicalType = 22;
				InternalNode.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

				if (Child.AddChildNode(InternalNode, false, false, true, null, true, true) != null)
				{
					_ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, InternalNode, Node);
				}

				// Den Sortierknoten anfügen
				InternalNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Sort");
				InternalNode.Title = Strings.NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung;
				InternalNode.LogicalType = 24;
				InternalNode.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard), -1);

				if (Child.AddChildNode(InternalNode, false, false, true, null, true, true) != null)
				{
					ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, InternalNode, Node);
				}

				Child.IsExpanded = false;
				Child.IsExpanded = true;

				Child.IsSelected = true;
			}
			Mouse.OverrideCursor = null;
		}
		/// <summary>
		/// Same gate as CanNewSubNodeQueryStructureNodes except that the allowed LogicalTypes are
		/// 0, 3, 10, 11 and 12.
		/// </summary>
		public bool CanNewSubNodeQueryListItems()
		{
			if (GetNode().IsHyperlink)
			{
				return false;
			}

			if (_ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
			{
				return false;
			}

			return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
			       (GetNode().LogicalType == 0 ||
			        GetNode().LogicalType == 11 || GetNode().LogicalType == 12 ||
			        GetNode().LogicalType == 10 || GetNode().LogicalType == 0 || GetNode().LogicalType == 3);
		}

		/// <summary>
		/// OnRefresh runs only when the query controller reports true for this entry; the cursor is
		/// reset afterwards either way.
		/// </summary>
		public void OnRefreshQueryResult()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			// Knoten aktualisieren
			if (ProjectStructureViewModel.QueryController.RefreshQueryResult(this))
			{
				OnRefresh();
			}

			Mouse.OverrideCursor = null;
		}
		/// <summary>
		/// Enabled only for query nodes (LogicalType 19 or 20) in an editable structure item with
		/// the LicenseEFileLight flag.
		/// </summary>
		public bool CanRefreshQueryResult()
		{
			if (ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight)
			{
				if (GetNode().LogicalType == 19 || GetNode().LogicalType == 20)
				{
					return true;
				}
			}

			return false;
		}

		public virtual void OnNewSubNodeBooleanAnd()
		{
		}
		public virtual bool CanNewSubNodeBooleanAnd()
		{
			return false;
		}

		public virtual void OnNewSubNodeBooleanOr()
		{
		}
		public virtual bool CanNewSubNodeBooleanOr()
		{
			return false;
		}

		public virtual void OnNewSubNodeBooleanNot()
		{
		}
		public virtual bool CanNewSubNodeBooleanNot()
		{
			return false;
		}

		public virtual void OnNewSubNodeFilterItem()
		{
		}
		public virtual bool CanNewSubNodeFilterItem()
		{
			return false;
		}

		public virtual void OnNewSubNodeSortItem()
		{
		}
		public virtual bool CanNewSubNodeSortItem()
		{
			return false;
		}

		public virtual void OnNewSubNodeTemplateSet()
		{
		}
		public virtual bool CanNewSubNodeTemplateSet()
		{
			return false;
		}

		public virtual void OnNewSubNodeTextEditorTemplate()
		{
		}
		public virtual bool CanNewSubNodeTextEditorTemplate()
		{
			return false;
		}

		/// <summary>
		/// Walks Parent links upward and returns the parents nearest first, without the start entry
		/// (this, or FromNode when given). A parent already collected ends the walk, so a cycle
		/// cannot loop: for C with parent B, whose parent A has B as parent again, the result is B,
		/// A.
		/// </summary>
		public IEnumerable<NFTreeNodeViewModel> GetAncestors(NFTreeNodeViewModel FromNode = null)
		{
			var List = new List<NFTreeNodeViewModel>();
			NFTreeNodeViewModel ParentNode = FromNode ?? this;
			while (ParentNode.Parent != null) // #4690
			{
				if (List.Contains(ParentNode.Parent))
				{
					break;
				}

				List.Add(ParentNode.Parent);
				ParentNode = ParentNode.Parent;
			}
			return List;
		}

		/// <summary>
		/// Builds the id path upward, using the link node's id for link entries and the node id
		/// otherwise; IncludeThisOrFromNode puts the start entry's id first. The walk ends at the
		/// root or at the first id already listed, so an id met twice cuts the path there.
		/// </summary>
		public IEnumerable<Guid> GetGuidPathToRoot(NFTreeNodeViewModel FromNode = null, bool IncludeThisOrFromNode = false)
		{
			var List = new List<Guid>();
			NFTreeNodeViewModel ParentNode = FromNode ?? this;
			if (IncludeThisOrFromNode)
			{
				List.Add(ParentNode.IsLink ? ParentNode.LinkNode.Id : ParentNode.GetNode().Id);
			}
			while (ParentNode.Parent != null) // #4690
			{
				Guid ParentGuid = ParentNode.Parent.IsLink ? ParentNode.Parent.LinkNode.Id : ParentNode.Parent.GetNode().Id;
				if (List.Contains(ParentGuid))
				{
					break;
				}

				List.Add(ParentGuid);
				ParentNode = ParentNode.Parent;
			}
			return List;
		}

		/// <summary>
		/// Both search methods run inside a trace scope from the owner's trace manager and return a
		/// fresh list filled by the recursive helpers.
		/// </summary>
		public IEnumerable<NFTreeNodeViewModel> GetLoadedLinkDescendants()
		{
			using (_ProjectStructureViewModel.TraceManager.StartTrace(_ProjectStructureViewModel.CommonInfrastructureService.TraceCategory))
			{
				var List = new List<NFTreeNodeViewModel>();
				GetLoadedLinkDescendantsRecursive(this, List);
				return List;
			}
		}

		public IEnumerable<NFTreeNodeViewModel> GetLoadedDescendantsWithId(Guid NodeGuid)
		{
			using (_ProjectStructureViewModel.TraceManager.StartTrace(_ProjectStructureViewModel.CommonInfrastructureService.TraceCategory))
			{
				var List = new List<NFTreeNodeViewModel>();
				GetLoadedDescendantsWithIdRecursive(NodeGuid, this, List);
				return List;
			}
		}

		/// <summary>
		/// Base versions of the loaders and tree mutators do nothing and return false, 0 or null;
		/// IsExpanded, the paste methods and Equals work through the overrides of LoadNextLevel,
		/// GetNode and AddChildNode in derived classes.
		/// </summary>
		public virtual void Reload(bool Select = true, bool Expand = false, bool RestoreExpandState = false, bool MasterRefresh = true)
		{
		}

		public virtual void Reset()
		{
		}

		public virtual void Refresh()
		{
		}

		public virtual void SelectionChanged(bool Selected)
		{
		}

		/// <summary>
		/// IsExpanded calls this whenever the only child is the dummy; the base returns false and
		/// leaves the dummy in place.
		/// </summary>
		public virtual bool LoadNextLevel(bool Force = false)
		{
			return false;
		}

		public virtual int LoadAndAddChildren()
		{
			return 0;
		}

		public virtual NFNode GetNode()
		{
			return null;
		}
		public virtual void SetNode(NFNode Node)
		{
		}

		/// <summary>
		/// The base returns null; callers treat null as not added and skip undo records, sort index
		/// steps and selection for it.
		/// </summary>
		public virtual NFTreeNodeViewModel AddChildNode(NFStructureNode NewNode, bool ExpandParent = false, bool SelectNewNode = false, bool Save = false,
		                                      NFStructureNode MasterNode = null, bool ChangeSortIndex = true, bool IsNewNode = false, bool RefreshAllLinks = false)
		{
			return null;
		}

		public virtual NFTreeNodeViewModel AddChildItem(NFListItem Item, bool ExpandParent = false, bool SelectNewNode = false, bool Save = false,
		                                      NFListItem MasterItem = null, bool ChangeSortIndex = true, bool IsNewItem = false)
		{
			return null;
		}

		public virtual void AddChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
		{
		}
		public virtual void RemoveChild(NFTreeNodeViewModel ChildNode, bool Save = true)
		{
		}
		public virtual void ReOrderChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
		{
		}

		public virtual void AddListItems(NFStructureItemViewModel SourceStructureItemViewModel, IList<NFListItem> ListItems)
		{
		}

		/// <summary>
		/// Pastes clipboard structure nodes as children of this node, as a move after a cut, a deep
		/// copy, a sync copy, a link or a hyperlink, appended after the existing children.
		/// </summary>
		public void AddNodesFromClipboardAsChildren(bool AsSyncCopy = false, bool AsLink = false, bool AsHyperlink = false)
		{
			try
			{
				// A link takes no children itself: the paste is forwarded to the tree entry that
				// the owner finds for GetNode().Id.
				if (IsLink)
				{
					// Das darf nicht passieren, aber falls doch, leiten wir Operation an das Quellknoten weiter (nicht beim Drag&Drop!)
					NFTreeNodeViewModel NodeViewModel = ProjectStructureViewModel.FindTreeNode(GetNode().Id, true, false);
					NodeViewModel.AddNodesFromClipboardAsChildren(AsSyncCopy, AsLink, AsHyperlink);
					return;
				}

				// A pending cut turns an ordinary paste into a move of the nodes marked cut in the
				// tree view model where the cut happened; sync-copy and link pastes of a cut move
				// nothing. Either way the cut marks there are cleared and the method ends.
				if (ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut && ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel != null)
				{
					if (!AsSyncCopy && !AsLink)
					{
						ProjectStructureViewModel.MoveTreeNodes(ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel.ClipboardCutNodes.ToList(), this, null); // #6415
					}
					ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel.RemoveAllCutFlags();
					return;
				}

				// For any other paste, cut marks in this tree are cleared first.
				ProjectStructureViewModel.RemoveAllCutFlags();

				NFClipboardDataFormat ClipboardDataFormat = null;
				// Hyperlink pastes read the link format of the clipboard, every other paste the
				// structure node format; no data in the chosen format ends the paste quietly.
				if (AsHyperlink)
				{
					ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForStructureNodeLinks();
					if (ClipboardDataFormat == null)
					{
						return;
					}
				}
				else
				{
					ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForStructureNodes();
					if (ClipboardDataFormat == null)
					{
						return;
					}
				}

				// The source repository must still be known on the active structure item's
				// endpoint; otherwise a warning is shown and nothing is pasted.
				if (ProjectStructureViewModel.SystemService.GetRepository(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ClipboardDataFormat.SourceRepositoryGuid) == null) // #6445
				{
					ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_, Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
					return;
				}

				NFProject ClipboardProject = null;
				// The already open project is reused when the source project is this one;
				// otherwise it is fetched from the repository service.
				if (ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.ProjectId == ClipboardDataFormat.SourceProjectGuid)
				{
					ClipboardProject = ProjectStructureViewModel.MyStructureItemViewModel.Project;
				}
				else
				{
					ClipboardProject = ProjectStructureViewModel.RepositoryService.GetProject(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ClipboardDataFormat.SourceRepositoryGuid, ClipboardDataFormat.SourceProjectGuid);
				}

				NFCutCopyPasteOperation CutCopyPasteOperation;
				if (AsSyncCopy)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepSyncCopy;
				}
				else if (AsLink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Link;
					// Prüfe auf Quelle selbst oder Vorfahren (#6290)
					foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
					{
						// A link paste stops silently when any source is this node itself or one
						// of its ancestors, since the link would point back up its own path.
						if (GetNode().Id == SourceNodeGuid)
						{
							return;
						}
					}
					foreach (NFTreeNodeViewModel Ancestor in GetAncestors(this))
					{
						foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
						{
							if (Ancestor.GetNode().Id == SourceNodeGuid)
							{
								return;
							}
						}
					}
				}
				else if (AsHyperlink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Hyperlink;
				}
				else
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepCopy;
				}

				IsExpanded = true;
				Mouse.OverrideCursor = Cursors.Wait;

				// Selection events stay off while nodes are added; the finally block turns them
				// back on even when an exception leaves the method.
				ProjectStructureViewModel.SelectionEvents = false;
				NFTreeNodeViewModel LastInsertedStructureNodeTree = null;
				IsSelected = false;
				// Expanding before reading Children.Count means loaded children are counted, so
				// new nodes go after them: with 3 children the first insert gets SortIndex 4, and
				// only successful inserts move the index on.
				int SortIndex = Children.Count + 1;

				// Alle ausgewählten Strukturpunkte anfügen
				foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
				{
					// Prüfe auf Quelle selbst oder Vorfahren (#6290)
					if ((IsLink && GetNode().Id == SourceNodeGuid) || GetAncestors().FirstOrDefault(n => n.IsLink && n.GetNode().Id == SourceNodeGuid) != null)
					{
						// A source that is this link's own target, or the target of a link among
						// the ancestors, is refused with an error message; the other sources still
						// go in.
						ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_, Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
						continue;
					}

					// Unterknoten einfügen und an letzte Position in der Struktur hängen
					NFStructureNode StructureNode = ProjectStructureViewModel.CutCopyPasteManager.InsertAsStructureNode(CutCopyPasteOperation, SourceNodeGuid, ClipboardDataFormat.SourceRepositoryGuid, ClipboardDataFormat.SourceProjectGuid, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, GetNode(), SortIndex, ClipboardProject.FilesInFilesystem || ProjectStructureViewModel.MyStructureItemViewModel.Project.FilesInFilesystem);

					// The insert above passes a files-in-filesystem flag that is true when either
					// project keeps files in the filesystem; a null result skips this source
					// without moving SortIndex.
					if (StructureNode == null)
					{
						continue; // #6274
					}

					if (AsLink)
					{
						// A link paste needs the source node from the project controller, passed
						// as master node to AddChildNode, and the undo record names the new link
						// node; if the source is not found, no tree entry is added for the
						// inserted node.
						var LinkedToNode = ProjectStructureViewModel.ProjectController.FindNode(SourceNodeGuid) as NFStructureNode;
						if (LinkedToNode != null)
						{
							LastInsertedStructureNodeTree = AddChildNode(StructureNode, false, false, false, LinkedToNode, true, false, true);
							if (LastInsertedStructureNodeTree != null)
							{
								ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, LastInsertedStructureNodeTree.LinkNode, GetNode());
								SortIndex++;
							}
						}
					}
					else
					{
						LastInsertedStructureNodeTree = AddChildNode(StructureNode, false, false, false, null, true, false, true);
						if (LastInsertedStructureNodeTree != null)
						{
							ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, LastInsertedStructureNodeTree.GetNode(), GetNode());
							if (AsSyncCopy)
							{
								// For a sync copy every tree entry of the source node is
								// refreshed, and both the source id and the new node's id go into
								// the sync copy map under the new node's sync group.
								NFTreeNodeViewModel SyncSourceNodeViewModel = ProjectStructureViewModel.FindTreeNode(SourceNodeGuid, true, false);
								ProjectStructureViewModel.FindTreeNodes(new List<NFNode> { SyncSourceNodeViewModel.GetNode() })
								                         .ToList()
								                         .ForEach(n => n.Refresh());

								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, StructureNode.SyncGroup, SourceNodeGuid);
								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, StructureNode.SyncGroup, StructureNode.Id);
							}
							SortIndex++;
						}
					}
				}
				// Events come back on before the selection is cleared, so the final IsSelected on
				// the last inserted entry takes the normal selection path.
				ProjectStructureViewModel.SelectionEvents = true;
				ProjectStructureViewModel.SelectedNodes.Clear();

				// Die Datenbankwerte sollen wieder rein #3082
				if (IsExpanded && Children.Count <= ClipboardDataFormat.SourceNodeGuidList.Count)
				{
					// When the children count is at most the number of pasted ids, the level is
					// collapsed and re-expanded to run the loader again: pasting 2 into an empty
					// node gives 2 <= 2, while pasting 2 beside 3 existing children gives 5 and
					// skips this.
					IsExpanded = false;
					IsExpanded = true;
				}
				// Only the last successfully inserted entry is selected; if nothing went in, the
				// selection stays empty.
				if (LastInsertedStructureNodeTree != null)
				{
					LastInsertedStructureNodeTree.IsSelected = true;
				}
			}
			finally
			{
				ProjectStructureViewModel.SelectionEvents = true;
			}
		}

		/// <summary>
		/// Pastes clipboard structure nodes beside this entry in its parent, before or after it
		/// according to Before, with the same operation choices as the child paste; shifted
		/// siblings are saved at the end.
		/// </summary>
		public void AddNodesFromClipboardAsSibblings(bool AsSyncCopy = false, bool AsLink = false, bool Before = false, bool AsHyperlink = false)
		{
			try
			{
				if (ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut && ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel != null)
				{
					if (!AsSyncCopy && !AsLink)
					{
						// Cut nodes are moved into this entry's parent next to this entry, before
						// or after it according to Before.
						ProjectStructureViewModel.MoveTreeNodes(ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel.ClipboardCutNodes.ToList(), Parent, this, Before); // #6415
					}
					ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel.RemoveAllCutFlags();
					return;
				}

				ProjectStructureViewModel.RemoveAllCutFlags();

				NFClipboardDataFormat ClipboardDataFormat = null;
				if (AsHyperlink)
				{
					ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForStructureNodeLinks();
					if (ClipboardDataFormat == null)
					{
						return;
					}
				}
				else
				{
					ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForStructureNodes();
					if (ClipboardDataFormat == null)
					{
						return;
					}
				}

				if (ProjectStructureViewModel.SystemService.GetRepository(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ClipboardDataFormat.SourceRepositoryGuid) == null) // #6445
				{
					ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_, Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
					return;
				}

				// The source project's manager is loaded by project and repository id; its model's
				// FilesInFilesystem flag is combined with the target's for each insert.
				Client.Core.DomainManagers.ProjectManager ClipboardProject = cp.GetProject(ClipboardDataFormat.SourceProjectGuid, ClipboardDataFormat.SourceRepositoryGuid, ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix);

				NFCutCopyPasteOperation CutCopyPasteOperation;
				if (AsSyncCopy)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepSyncCopy;
				}
				else if (AsLink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Link;
					// Prüfe auf Parent (kann nicht auf Quelle selbst oder Vorfahren sein)
					foreach (NFTreeNodeViewModel Ancestor in GetAncestors(this))
					{
						// For sibling links only the ancestors are checked, not this node, since
						// the new entry goes beside it; any match ends the paste silently.
						foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
						{
							if (Ancestor.GetNode().Id == SourceNodeGuid)
							{
								return;
							}
						}
					}
				}
				else if (AsHyperlink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Hyperlink;
				}
				else
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepCopy;
				}

				// Einfügen
				ProjectStructureViewModel.SelectionEvents = false;
				NFTreeNodeViewModel LastInsertedStructureNodeTree = null;
				IsSelected = false;
				int SortIndex = 0;
				// The insertion index comes from the link node when this entry is a link and from
				// the node otherwise: SortIndex 2 pasted after gives 3, pasted before gives 2, and
				// each successful insert moves it on by one.
				if (IsLink)
				{
					if (Before)
					{
						SortIndex = LinkNode.SortIndex;
					}
					else
					{
						SortIndex = LinkNode.SortIndex + 1;
					}
				}
				else
				{
					if (Before)
					{
						SortIndex = GetNode().SortIndex;
					}
					else
					{
						SortIndex = GetNode().SortIndex + 1;
					}
				}

				// #4174: Liste der geänderten Knoten (die mit höherem SortIndizes)
				var SortChangedNodes = new List<NFStructureNode>();

				// Alle ausgewählten Strukturpunkte anfügen
				foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
				{
					// A source that is the target of a link among the ancestors is refused with an
					// error message and skipped.
					if (GetAncestors().FirstOrDefault(n => n.IsLink && n.GetNode().Id == SourceNodeGuid) != null)
					{
						ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_, Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich, NFMessageBoxButton.OK, NFMessageBoxImage.Error);

						continue;
					}

					// Sammle alle geänderten Knoten, die am Server geändert werden müssen (#4174)
					foreach (NFTreeNodeViewModel Sibblings in Parent.Children)
					{
						// Before each insert, every sibling whose SortIndex is at or above the
						// current index is recorded once; these nodes are saved together in one
						// repository call after the loop. Example: index 3 with siblings at 1 to 4
						// records those at 3 and 4.
						if (Sibblings.GetNode().SortIndex >= SortIndex)
						{
							if (!SortChangedNodes.Contains(Sibblings.GetNode() as NFStructureNode))
							{
								SortChangedNodes.Add(Sibblings.GetNode() as NFStructureNode);		
							}
						}
					}
					// Unterknoten in Eltern-Knoten einfügen und an vorgegebene Position in der Struktur hängen
					NFStructureNode StructureNode = ProjectStructureViewModel.CutCopyPasteManager.InsertAsStructureNode(CutCopyPasteOperation, SourceNodeGuid, ClipboardDataFormat.SourceRepositoryGuid, ClipboardDataFormat.SourceProjectGuid, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, Parent.GetNode(), SortIndex, ClipboardProject.ProjectModel.FilesInFilesystem || ProjectStructureViewModel.MyStructureItemViewModel.Project.FilesInFilesystem);

					// Inserts go into the parent's node at the current index; a null result skips
					// the source without moving the index.
					if (StructureNode == null)
					{
						continue; // #6274
					}

					if (AsLink)
					{
						var LinkedToNode = ProjectStructureViewModel.ProjectController.FindNode(SourceNodeGuid) as NFStructureNode;
						if (LinkedToNode != null)
						{
							// Same link handling as the child paste, but the new entry is added to
							// the parent and the undo record names the parent's node.
							LastInsertedStructureNodeTree = Parent.AddChildNode(StructureNode, false, false, false, LinkedToNode, true, false, true);
							if (LastInsertedStructureNodeTree != null)
							{
								ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, LastInsertedStructureNodeTree.LinkNode, Parent.GetNode());
								SortIndex++;
							}
						}
					}
					else
					{
						LastInsertedStructureNodeTree = Parent.AddChildNode(StructureNode, false, false, false, null, true, false, true);
						if (LastInsertedStructureNodeTree != null)
						{
							ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, LastInsertedStructureNodeTree.GetNode(), Parent.GetNode());
							if (AsSyncCopy)
							{
								NFTreeNodeViewModel SyncSourceNodeViewModel = ProjectStructureViewModel.FindTreeNode(SourceNodeGuid, true, false);
								// Here only the first tree entry found for the sync source is
								// refreshed, and only when one exists.
								if (SyncSourceNodeViewModel != null)
								{
									SyncSourceNodeViewModel.Refresh();
								}
								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, StructureNode.SyncGroup, SourceNodeGuid);
								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, StructureNode.SyncGroup, StructureNode.Id);
							}
							SortIndex++;
						}
					}
				}

				// Ändere alle geänderten Knoten am Server, die im Status hängenbleiben (#4174)
				if (SortChangedNodes.Count > 0)
				{
					// One batch save for all recorded siblings, and only when there is at least
					// one.
					ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, SortChangedNodes, true);
				}

				ProjectStructureViewModel.SelectionEvents = true;
				ProjectStructureViewModel.UnselectAll();
				if (LastInsertedStructureNodeTree != null)
				{
					LastInsertedStructureNodeTree.IsSelected = true;
				}

				// #4359
				if (Parent.IsLink)
				{
					// When the parent is a link, the tree entry of its target is reloaded without
					// selecting or expanding it but with its expand state restored, so the pasted
					// nodes show there as well.
					NFTreeNodeViewModel LinkedToTreeViewModel = ProjectStructureViewModel.FindTreeNode(Parent.GetNode().Id, true, false);
					LinkedToTreeViewModel.Reload(false, false, true);
				}

				return;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				ProjectStructureViewModel.SelectionEvents = true;
			}
		}

		/// <summary>
		/// Pastes clipboard list items into this node's first relation column as copies, sync
		/// copies, links or hyperlinks.
		/// </summary>
		public void AddListItemsFromClipboard(bool AsSyncCopy = false, bool AsLink = false, bool AsHyperlink = false)
		{
			try
			{
				ProjectStructureViewModel.RemoveAllCutFlags();

				// List items come from their own clipboard format; without it nothing changes.
				NFClipboardDataFormat ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForListItems();
				if (ClipboardDataFormat == null)
				{
					return;
				}

				if (ProjectStructureViewModel.SystemService.GetRepository(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ClipboardDataFormat.SourceRepositoryGuid) == null)
				{
					ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_, Strings.NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
					return;
				}

				// The source project is loaded only for its FilesInFilesystem flag, combined with
				// the target's for each insert.
				Client.Core.DomainManagers.ProjectManager ClipboardProject = cp.GetProject(ClipboardDataFormat.SourceProjectGuid, ClipboardDataFormat.SourceRepositoryGuid, ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix);

				NFCutCopyPasteOperation CutCopyPasteOperation;
				if (AsSyncCopy)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepSyncCopy;
				}
				else if (AsLink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Link;
				}
				else if (AsHyperlink)
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.Hyperlink;
				}
				else
				{
					CutCopyPasteOperation = NFCutCopyPasteOperation.DeepCopy;
				}


				// The override Equals compares by node and guid path, so this entry becomes the
				// only selection unless it already equals the selected entry.
				if (!Equals(ProjectStructureViewModel.SelectedNodeViewModel))
				{
					ProjectStructureViewModel.UnselectAll();
					IsSelected = true;
				}

				// Selection events are off while items are inserted; the finally block turns them
				// back on.
				ProjectStructureViewModel.SelectionEvents = false;
				NFRelationColumn RelationColumn = null;

				// A project node gets its items in its first relation column.
				if (GetNode() is NFProject)
				{
					// Wenn der Knoten ein Projekt ist...
					if (((NFProject)GetNode()).RelationColumns.Count == 0)
					{
						// When the node has no column, one titled "Standard" is created and the
						// project or node is saved before use; any other node kind leaves
						// RelationColumn null and nothing is pasted.
						NFRelationColumn CreatedRelationColumn = NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
						CreatedRelationColumn.Title = "Standard";
						((NFProject)GetNode()).AddRelationColumn(CreatedRelationColumn, -1);
						ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.SaveProject();
					}
					RelationColumn = ((NFProject)GetNode()).RelationColumns[0];
				}
				else if (GetNode() is NFStructureNode)
				{
					// Wenn der Knoten ein Strukturpunkt ist...
					if (((NFStructureNode)GetNode()).RelationColumns.Count == 0)
					{
						NFRelationColumn CreatedRelationColumn = NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
						CreatedRelationColumn.Title = "Standard";
						((NFStructureNode)GetNode()).AddRelationColumn(CreatedRelationColumn, -1);
						ProjectStructureViewModel.RepositoryService.SaveStructureNode(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, (NFStructureNode)GetNode(), true);
					}
					RelationColumn = ((NFStructureNode)GetNode()).RelationColumns[0];
				}

				if (RelationColumn != null)
				{
					// Alle ausgewählten Verweise anfügen
					foreach (Guid SourceNodeGuid in ClipboardDataFormat.SourceNodeGuidList)
					{
						// Unterknoten einfügen und an letzte Position in der Struktur hängen
						NFListItem ListItem = ProjectStructureViewModel.CutCopyPasteManager.InsertAsListItem(CutCopyPasteOperation, SourceNodeGuid, ClipboardDataFormat.SourceRepositoryGuid, ClipboardDataFormat.SourceProjectGuid, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, RelationColumn, RelationColumn.ListItems.Count + 1, ClipboardProject.ProjectModel.FilesInFilesystem || ProjectStructureViewModel.MyStructureItemViewModel.Project.FilesInFilesystem);

						// Each item is placed at ListItems.Count + 1, read anew for every item, so
						// an empty column starts at position 1.
						if (ListItem != null)
						{
							// Note-type children (LogicalType 10 to 25) carried along with the
							// pasted item are removed and deleted, and its annotation loses the
							// matching footnote links.
							RemoveNoteItems(ListItem);
							ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, ListItem, GetNode());

							// For a sync copy both the source id and the new item's id go into the
							// sync copy map under the item's sync group.
							if (AsSyncCopy)
							{
								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, ListItem.SyncGroup, SourceNodeGuid);
								ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, ListItem.SyncGroup, ListItem.Id);
							}
						}
					}
				}

				// Events come back on and this node is made the only selection again.
				ProjectStructureViewModel.SelectionEvents = true;
				ProjectStructureViewModel.UnselectAll();
				IsSelected = true;

				return;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				ProjectStructureViewModel.SelectionEvents = true;
			}
		}

		/// <summary>
		/// Attaches files referenced on the clipboard to this node through one silent multi-attach
		/// event; AsListItems chooses list items (default) or structure nodes.
		/// </summary>
		public bool AddFilesFromClipboard(bool AsListItems = true)
		{
			try
			{
				ProjectStructureViewModel.RemoveAllCutFlags();

				NFClipboardDataFormat ClipboardDataFormat = ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForFiles();
				if (ClipboardDataFormat == null)
				{
					return false;
				}

				ProjectStructureViewModel.SelectionEvents = false;

				var AttachmentInfo = new List<NFExtendedAttachmentInfo>();
				foreach (Guid FileGuid in ClipboardDataFormat.SourceNodeGuidList)
				{
					// Each clipboard file guid becomes one attachment request aimed at this node;
					// the attaching itself is left to the subscribers of the event.
					var AttachmentInfoItem = new NFExtendedAttachmentInfo
					{
						RepositoryGuid = ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
						ProjectGuid = ProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
						FileGuid = FileGuid,
						ParentTreeNodes = new List<NFTreeNodeViewModel> { this },
						AttachAsStructureNode = !AsListItems
					};

					AttachmentInfo.Add(AttachmentInfoItem);
				}

				// #6102-7
				ProjectStructureViewModel.EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(AttachmentInfo);

				ProjectStructureViewModel.SelectionEvents = true;
				ProjectStructureViewModel.UnselectAll();
				IsSelected = true;

				// Returns true once the event is published, even for an empty list; false only
				// when the clipboard holds no file data.
				return true;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				ProjectStructureViewModel.SelectionEvents = true;
			}
		}

		/// <summary>
		/// Attaches files given by path to this node, as list items or structure nodes; Copy false
		/// moves them, deleting the sources.
		/// </summary>
		public bool AddFilenamesFromClipboard(StringCollection Filenames, bool AsListItems = true, bool Copy = true)
		{
			try
			{
				// An empty list returns false before any state changes.
				if (Filenames.Count == 0)
				{
					return false;
				}

				ProjectStructureViewModel.RemoveAllCutFlags();
				ProjectStructureViewModel.SelectionEvents = false;

				var AttachmentInfo = new List<NFExtendedAttachmentInfo>();
				foreach (string Filename in Filenames)
				{
					// ZlpFileInfo handles long paths; Refresh reloads the file's data before its
					// extension, name and times are read.
					var file = new ZetaLongPaths.ZlpFileInfo(Filename);
					file.Refresh();

					string SourceType = file.Extension;
					string AnnotationText = "";
					string Title = "";
					DateTime? ReferenceDate = null;

                    if (ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                    {
                        // With automatic dating on (the default), the DateForAttachedDocuments
                        // setting picks the reference date: "LastAccess", the default, gives the
                        // file's last write time, and "Now" or any other value gives the current
                        // time. With it off, the date stays null.
                        switch (ProjectStructureViewModel.SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now":
                            ReferenceDate = DateTime.Now;
                            break;
                            case "LastAccess":
                            ReferenceDate = file.LastWriteTime;
                            break;
                            default:
                            ReferenceDate = DateTime.Now;
                            break;
                        }
                    }

                    // ExpandMailMessageFile may change SourceType, ReferenceDate, Title and
                    // AnnotationText through ref; a non-blank return replaces the file as
                    // attachment source and makes that source deleted after attaching.
                    string InitialSourceUri = ProjectStructureViewModel.InfrastructureClientService.ExpandMailMessageFile(file.FullName, ref SourceType, ref ReferenceDate, ref Title, ref AnnotationText);

					// Blank results fall back to the file's full name and name; a ".msg" extension
					// in any letter case makes the annotation read-only.
					var AttachmentInfoItem = new NFExtendedAttachmentInfo
					{
						RepositoryGuid = ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
						ProjectGuid = ProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
						FileGuid = Guid.Empty,
						ParentTreeNodes = new List<NFTreeNodeViewModel> { this },
						AttachAsStructureNode = !AsListItems,
						SourceUri = string.IsNullOrWhiteSpace(InitialSourceUri) ? file.FullName : InitialSourceUri,
						SourceType = SourceType,
						Title = string.IsNullOrWhiteSpace(Title) ? file.Name : Title,
						ReferenceDate = ReferenceDate,
						AnnotationText = AnnotationText,
						AnnotationIsReadOnly = SourceType.ToLower() == ".msg",
						DeleteSourceAfterAttach = !Copy || !string.IsNullOrWhiteSpace(InitialSourceUri)
					};

					try
					{
						// When moving and a new source was produced, the file itself is deleted at
						// once; a failure to delete is ignored.
						if (!Copy && !string.IsNullOrWhiteSpace(InitialSourceUri))
						{
							ZlpIOHelper.DeleteFile(file.FullName);
						}
					}
					catch
					{
					}

					var AttachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
					// Only files that pass the attachment controller's upload prerequisites are
					// queued; the others drop out without a message.
					if (AttachmentController != null && AttachmentController.CheckUploadPrerequisits(file, AttachmentInfoItem))
					{
						AttachmentInfo.Add(AttachmentInfoItem);
					}
				}

				if (AttachmentInfo.Any())
				{
					// #6102-7
					ProjectStructureViewModel.EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(AttachmentInfo);
				}

				ProjectStructureViewModel.SelectionEvents = true;
				ProjectStructureViewModel.UnselectAll();
				IsSelected = true;

				// Returns true for any non-empty list, even when no file passed the check.
				return true;
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				ProjectStructureViewModel.SelectionEvents = true;
			}
		}

		/// <summary>
		/// Turns dropped mail data into attachment requests for this node: each dropped entry
		/// becomes either a plain file or a saved .msg with its RTF body as annotation, and all
		/// requests are published at once.
		/// </summary>
		public void AddDroppedMailMessageWithAttachments(NFOutlookDataObject OutlookDataObject)
		{
			var ExtendedAttachmentInfoItems = new List<NFExtendedAttachmentInfo>();
			// The two formats are read as parallel arrays: descriptor i names the stream at index
			// i, so both have to hold the same number of entries.
			var FileDescriptors = (string[])OutlookDataObject.GetData("FileGroupDescriptor");
			var FileContents = (MemoryStream[])OutlookDataObject.GetData("FileContents");

			// If either format is missing, nothing happens and the selection is left alone.
			if (FileDescriptors == null || FileContents == null)
			{
				return;
			}

			for (var FileDescriptorIndex = 0; FileDescriptorIndex < FileDescriptors.Length; FileDescriptorIndex++)
			{
				string FileName = FileDescriptors[FileDescriptorIndex];
				MemoryStream FileContent = FileContents[FileDescriptorIndex];

				// Der Inhalt kommt nicht von Outlook (#4945)
				var OutlookMessage = new Elvobex.Tools.NFOutlookStorage.Message(FileContent);
				// A stream with no body, sender, subject or recipients is treated as a plain file:
				// it is written to the temp folder under its dropped file name and attached with a
				// new name on clash and deletion of the temp copy afterwards.
				if (OutlookMessage.BodyRTF == null && OutlookMessage.BodyText == null && OutlookMessage.From == null && OutlookMessage.Subject == null && !OutlookMessage.Recipients.Any())
				{
					string FullFileName = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), Path.GetFileName(FileName));
					FileStream TemporaryFile = new ZetaLongPaths.ZlpFileInfo(FullFileName).OpenCreate();
					FileContent.WriteTo(TemporaryFile);
					TemporaryFile.Close();

					var CreationInfo = new ZetaLongPaths.ZlpFileInfo(FullFileName);

					var ExtendedAttachmentInfoItem = new NFExtendedAttachmentInfo
					{
						RepositoryGuid = ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
						ProjectGuid = ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
						FileGuid = Guid.Empty,
						ParentTreeNodes = new List<NFTreeNodeViewModel> { this },
						AttachAsStructureNode = false,
						SourceUri = FullFileName,
						SourceType = CreationInfo.Extension,
						Title = CreationInfo.Name,
						ReferenceDate = CreationInfo.LastWriteTime,
						DeleteSourceAfterAttach = true,
						CreateNewFilenameIfExists = true
					};

					ExtendedAttachmentInfoItems.Add(ExtendedAttachmentInfoItem);
				}
				else
				{
					// A real message is saved as .msg in the temp folder under the dropped name
					// plus a fresh guid; if that path is not valid a shorter "Mail_" plus guid
					// name is tried.
					string MailMessageFile = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(FileName) + "_" + Guid.NewGuid().ToString() + ".msg");
					if (!NFSystemTools.IsValidFilename(MailMessageFile, true))
					{
						MailMessageFile = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), "Mail_" + Guid.NewGuid().ToString() + ".msg");
						// If the shorter path is not valid either, the method returns, and items
						// gathered for earlier descriptors are not published.
						if (!NFSystemTools.IsValidFilename(MailMessageFile, true))
						{
							// Path für temporäre Datei ist zu lang.
							return;
						}
					}
					OutlookMessage.Save(MailMessageFile);

					var Converter = new MsgConvert();
					// The saved file is also converted into a MIME message, which supplies the
					// subject, send date and attachments used below.
					MailMessage MailMessage = Converter.MsgToMailMessage(MailMessageFile);

					// With AttachMailsWithAttachmentsAsChildren on (default off), attachments and
					// embedded messages are written into a temp folder named after the .msg file,
					// each file name with a guid suffix; invalid names are skipped and failures
					// are only logged to the protocol.
					if (ProjectStructureViewModel.SystemService.GetBoolSetting("AttachMailsWithAttachmentsAsChildren", false))
					{
						// TemporaryDirectory anlegen
						string TemporaryDirectory = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(MailMessageFile));
						ZlpIOHelper.CreateDirectory(TemporaryDirectory);

						#region Anbindungen extrahieren

						foreach (Attachment Attachment in MailMessage.Attachments) // Mailanbindungen lokal speichern
						{
							string TempFilename = "";
							try
							{
								var AttachmentInfo = new ZetaLongPaths.ZlpFileInfo(Attachment.Filename);
								// Mögliche Größenreduzierung im Filenamen vornehmen (#5742)
								TempFilename = ZetaLongPaths.ZlpPathHelper.Combine(TemporaryDirectory, ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(Attachment.Filename) + "_" + Guid.NewGuid().ToString() + AttachmentInfo.Extension);

								if (NFSystemTools.IsValidFilename(TempFilename, true))
								{
									Attachment.Save(TempFilename, true);
								}
							}
							catch (Exception Exception)
							{
								// Nur loggen
								ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFTreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___, TempFilename));
								ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Exception.Message);
							}
						}
						foreach (Elvobex.Tools.NFOutlookStorage.Message Message in OutlookMessage.Messages) // Submails (Weiterleitungen) lokal speichern 
						{
							string TempFilename = "";
							try
							{
								string Subject = NFSystemTools.MakeStringFileSystemCompatible(Message.Subject);
								// Embedded message subjects are made fit for the file system and
								// cut to 40 characters, so a 55-character subject keeps its first
								// 40.
								if (Subject.Length > 40)
								{
									Subject = Subject.Substring(0, 40);
								}
								// Mögliche Größenreduzierung im Filenamen vornehmen (#5742)
								TempFilename = ZetaLongPaths.ZlpPathHelper.Combine(TemporaryDirectory, Subject + "_" + Guid.NewGuid().ToString() + ".msg");

								Message.Save(TempFilename);
							}
							catch (Exception Exception)
							{
								// Nur loggen
								ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFTreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___, TempFilename));
								ProjectStructureViewModel.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(Exception.Message);
							}
						}

						#endregion
					}

					// With RemoveAttachmentsFromMails on, attachments and embedded messages are
					// stripped and the .msg saved again before it is attached.
					if (ProjectStructureViewModel.SystemService.GetBoolSetting("RemoveAttachmentsFromMails", false))
					{
						OutlookMessage.ClearSubMessagesAndAttachments();
						OutlookMessage.Save(MailMessageFile);
					}

					// Datum des empfangens der Mail holen; sollte nicht zurückfallen #6098
					var DateSent = DateTime.Now;
					// The date defaults to now; if reading DateSent throws, the content is treated
					// as not a mail, the date stays now and the source type becomes ".vcf".
					string Suffix = ".msg";
					try
					{
						DateSent = MailMessage.DateSent;
					}
					catch // #6046
					{
						// Die Anbindung enthält keine Mail, sondern einen anderen Content (z.B. .TMP?), es kann nur die Nachricht gesetzt werden
						Suffix = ".vcf";
					}

					string Title = "";

					// The title stays empty when the subject is blank; otherwise it is "~~~" plus
					// the subject and, if there is a sender or a recipient, a bracket with the
					// sender, a resource separator and the recipients joined by ", ", each as its
					// email or else its display name. Example: subject Report, sender S,
					// recipients R1 and R2 give ~~~Report [S, separator, R1, R2 joined as
					// described].
					if (!string.IsNullOrWhiteSpace(MailMessage.Subject))
					{
						Title = "~~~" + MailMessage.Subject;

						if (!string.IsNullOrWhiteSpace(OutlookMessage.From) || OutlookMessage.Recipients.Any())
						{
							Title += " [";
							Title += string.IsNullOrWhiteSpace(OutlookMessage.From) ? "" : OutlookMessage.From;
							Title += OutlookMessage.Recipients.Any() ? Strings.NFItemsViewModel_AddDroppedMailMessageWithAttachments__an_ : "";

							bool First = true;
							foreach (Elvobex.Tools.NFOutlookStorage.Recipient Recipient in OutlookMessage.Recipients)
							{
								if (!First)
								{
									Title += ", ";
								}
								Title += !string.IsNullOrWhiteSpace(Recipient.Email) ? Recipient.Email : Recipient.DisplayName;
								First = false;
							}
							Title += "]";
						}
					}

					// The mail's RTF body becomes a read-only annotation with the
					// "application/nfrtf" mime type; the temp .msg is deleted after attaching and
					// renamed on clash.
					var ExtendedAttachmentInfoItem = new NFExtendedAttachmentInfo
					{
						RepositoryGuid = ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
						ProjectGuid = ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
						FileGuid = Guid.Empty,
						ParentTreeNodes = new List<NFTreeNodeViewModel> { this },
						AttachAsStructureNode = false,
						SourceUri = MailMessageFile,
						SourceType = Suffix,
						Title = Title,
						ReferenceDate = DateSent,
						AnnotationSourceMimeType = "application/nfrtf",
						AnnotationText = OutlookMessage.BodyRTF ?? "",
						AnnotationIsReadOnly = true,
						DeleteSourceAfterAttach = true, // #5622
						CreateNewFilenameIfExists = true // #5622
					};

					ExtendedAttachmentInfoItems.Add(ExtendedAttachmentInfoItem);
				}

				// Each parsed message is disposed before the next descriptor is read.
				OutlookMessage.Dispose();
			}

			// All collected requests go out in one silent multi-attach event; with none, nothing
			// is published but the selection still moves to this node.
			if (ExtendedAttachmentInfoItems.Any())
			{
				// #6102-7
				ProjectStructureViewModel.EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(ExtendedAttachmentInfoItems);
			}

			ProjectStructureViewModel.SelectionEvents = true;
			ProjectStructureViewModel.UnselectAll();
			IsSelected = true;
		}

		/// <summary>
		/// The remaining virtual members do nothing or return null or an empty string in this base;
		/// derived view models supply saving, attachment handling and relation column text.
		/// </summary>
		public virtual void Save(bool FullTextUpdateAndConcurrencyDialog = true)
		{
		}

		public virtual NFNode AddAttachment(NFTreeNodeViewModel TreeNode, NFAttachment Attachment)
		{
			return null;
		}

		public virtual NFNode DeleteAttachment(NFTreeNodeViewModel TreeNode, ICollection<Guid> RefreshAttachmentsDocumentGuids)
		{
			return null;
		}

		public virtual string GetRelationColumnDataString()
		{
			return "";
		}

		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Two entries are equal when both have a node (the link node for links), their guid paths
		/// to the root hold the same ids, and the nodes are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var TreeNodeViewModel = obj as NFTreeNodeViewModel;
			if (TreeNodeViewModel == null)
			{
				return false;
			}

//#4750
//A(451767fb-27fc-4e5f-8b11-e4b4e171f16f)
//	B(7b8af4cc-6bcd-4b76-90f2-0e3801033499)
//		B.1(5c8b9a42-647b-4133-9841-0ddd3712cd52)
//	B0(7b8af4cc-6bcd-4b76-90f2-0e3801033499)
//		B.2(5c8b9a42-647b-4133-9841-0ddd3712cd52)
// wobei B.1 und B.2 der selbe Knoten ist, und A B und B0 Verweise darauf sind.
// Beim Equal wurde nur die eigentliche Knoten verglichen, und hier waren sie gleich, ABer die Knoten sind nicht!

			NFNode OtherNode = TreeNodeViewModel.IsLink ? TreeNodeViewModel.LinkNode : TreeNodeViewModel.GetNode();
			NFNode ThisNode = IsLink ? LinkNode : GetNode();

			// GetGuidPathToRoot stops at a repeated id, so each path holds distinct ids, and equal
			// counts plus a full Intersect mean the same set. Example: node X shown under link A
			// and under link B gives paths {A, root} and {B, root}, which share one id of two, so
			// the entries differ.
			var OtherNodeGuidPath = TreeNodeViewModel.GetGuidPathToRoot().ToList();
			var ThisNodeGuidPath = GetGuidPathToRoot().ToList();

			bool Equals = OtherNode != null && ThisNode != null && OtherNodeGuidPath.Count == ThisNodeGuidPath.Count && OtherNodeGuidPath.Intersect(ThisNodeGuidPath).Count() == OtherNodeGuidPath.Count()
			       && ThisNode.Equals(OtherNode);

			return Equals;
		}

		/// <summary>
		/// Hashes the same node that Equals compares, the link node for links; entries without a
		/// node all share one fixed fallback value.
		/// </summary>
		public override int GetHashCode()
		{
			if (IsLink)
			{
				return LinkNode.GetHashCode();
			}
			return GetNode() != null ? GetNode().GetHashCode() : Guid.Empty.GetHashCode();
		}
	}
}
