/*
 * Saves the annotation currently being edited, along with the side effects that depend on its rich
 * text. Under a lock on the shared current-annotation state, it first copies any unsaved editor
 * text into the annotation. If the annotation belongs to the open project, or the save is forced,
 * it cleans the text and, for list-item parents, updates the item's title. It deletes hyperlink
 * list items no longer referenced by the text and renumbers the rest, then pushes the text to
 * sync-group copies. It then persists the annotation, updates undo/redo bookkeeping, and can
 * request a list reload.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;


namespace Elvobex.Presentation.WPF.Module.Services
{
	public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
	{
		#region PUBLIC METHODS
		/// <summary>
		/// FullTextUpdateAndConcurrencyDialog is passed as both flags of every SaveAnnotation call.
		/// UpdateListItemsList decides whether a needed list reload is actually published. Force
		/// skips the Added/Modified state and project-id checks.
		/// </summary>
		public void SaveCurrentAnnotation(Boolean FullTextUpdateAndConcurrencyDialog = true, Boolean UpdateListItemsList = false, Boolean Force = false)
		{
			// Serializes this whole save against other code that locks
			// _LockCurrentAnnotationObject, because _CurrentAnnotation can be cleared or replaced
			// partway through.
			lock (_LockCurrentAnnotationObject)
			{
				try
				{
					#region UPDATE RICH TEXT CONTENT
					// Pulls pending editor text into the annotation before anything else reads
					// ContentText; any failure here is swallowed, and the save continues with
					// whatever text the annotation already holds.
					try
					{
						// The editor view model is resolved lazily from the service locator on
						// first use and then cached in the field.
						if (_DetailViewModel is null)
							_DetailViewModel = ServiceLocator.Current.GetInstance<INFTextEditorViewModel>();
						// Copies the text only when the editor reports a change and is showing
						// this same annotation; otherwise the editor's text belongs to a different
						// object.
						if ((_DetailViewModel is not null) &&
						    (_DetailViewModel.View is not null) &&
						    _DetailViewModel.View.TextChanged &&
						    _DetailViewModel.Annotation.Equals(_CurrentAnnotation))
						{
							_DetailViewModel.RefreshAnnotationText();
							// Marking the annotation modified here lets the state check below pass
							// for text that was just refreshed.
							_CurrentAnnotation.Modified();
                        }
					}
					catch { }
					#endregion

					// The save runs if an item is open, an annotation is current, and either the
					// annotation is Added or Modified and belongs to the open project, or Force is
					// set.
					if ((ActiveOpenStructureItemViewModel is not null) &&
					    (_CurrentAnnotation is not null) &&
						 ((((_CurrentAnnotation.State == NFEntityState.Added) || (_CurrentAnnotation.State == NFEntityState.Modified)) &&
						   (_CurrentAnnotation.MyProjectId == ActiveOpenStructureItemViewModel.Project.Id)) ||
						  ((ActiveOpenStructureItemViewModel is not null) && (_CurrentAnnotation is not null) && Force)))
					{
						// Posted asynchronously to the UI thread without waiting, since it only
						// flags the editor panel as dirty.
						GetUiDispatcher().BeginInvoke(new Action(() => ActiveOpenProjectStructureViewModel.IsModifiedInEditorPanel = true));

						_CurrentAnnotation.Modified();

						#region DETERMINE CONTAINER OF ANNOTATION, RESET CURRENT ANNOTATION IF PARENT IS TRASH
						NFDomainObject ParentOfAnnotation = _CurrentAnnotation.GetParent();
						// A missing parent, or a non-project parent with no parent of its own, is
						// treated as the annotation having been moved to trash.
						if ((ParentOfAnnotation is null) || ((!(ParentOfAnnotation is NFProject)) && (ParentOfAnnotation.GetParent() is null)))
						{
							// remove refernce to current annotation when moved to trash so next selected item does not destroy state
							_CurrentAnnotation = null;
							// Returns inside the lock with nothing persisted; the only effects
							// left are the dirty flag and Modified() above.
							return;
						}
						#endregion
						
						ActiveOpenStructureItemViewModel.IsModified = true;
						
						#region REMOVE EMPTY HYPERLINKS
						// The same rich text manager is reused below for hyperlink GUID extraction
						// and plain-text conversion.
						INFRichTextManager RtManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
						_CurrentAnnotation.ContentText = RtManager.RemoveEmptyHyperlinks(_CurrentAnnotation.ContentText);
						#endregion

						#region UPDATE LIST ITEM TITLE
						// UPDATE LIST ITEM TITLE FROM RICH TEXT
						if (_CurrentAnnotation.GetParent() is NFListItem)
						{
							// Only these six logical types display their rich text in the editor,
							// so only they take their title from it.
							NFListItem? ListItem = _CurrentAnnotation.GetParent() as NFListItem;
							if (ListItem != null)
							{
								// IS RICH TEXT VISIBLE IN EDITOR?
								if ((ListItem.LogicalType == (Int32)NFListItemType.Assertion)     ||
                                    (ListItem.LogicalType == (Int32)NFListItemType.Argument)      ||
                                    (ListItem.LogicalType == (Int32)NFListItemType.Counterclaim)  ||
                                    (ListItem.LogicalType == (Int32)NFListItemType.Rebuttal)      ||
                                    (ListItem.LogicalType == (Int32)NFListItemType.RankingFact)   ||
                                    (ListItem.LogicalType == (Int32)NFListItemType.NumberFact))
								{
									// TITLE PER RICH TEXT
									String Title = RtManager.ConvertTextFormatAsText("application/nfrtf", "text/plain", _CurrentAnnotation.ContentText, null!, true).Trim();

									// Text that is empty after trimming falls back to a per-type
									// default string resource, so the title is never blank.
									if (String.IsNullOrEmpty(Title))
									{
										switch ((NFListItemType)ListItem.LogicalType)
										{
											case NFListItemType.Assertion:			Title = Strings._D7CB18F4_5318_4465_8DEE_B12386F3EE39; break;
											case NFListItemType.Argument:			Title = Strings._E7CB88F4_53D8_446A_8DEE_000000000078; break;
											case NFListItemType.Counterclaim:		Title = Strings._E7CB88F4_53D8_446A_8DEE_000000000079; break;
											case NFListItemType.Rebuttal:			Title = Strings._E7CB88F4_53D8_446A_8DEE_000000000075; break;
											case NFListItemType.RankingFact:		Title = Strings._D7CB18F4_5318_4467_8DEE_B12386F3EE39; break;
											case NFListItemType.NumberFact:		Title = Strings._E7CB88F4_53D8_446A_8DEE_000000000080; break;
											default:								Title = Strings._D7CB18F4_5318_446A_8DEE_B12386F3EE39; break;
										}							
									}

									// Wait() blocks until the UI thread has applied the title, so
									// SaveListItem below persists the new value.
									GetUiDispatcher().BeginInvoke(new Action(() => ListItem.Title = Title)).Wait();
									ListItem.Modified();
									_ = RepositoryService.SaveListItem(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ListItem, true, null, true);
								}
							}
						}
						#endregion

						#region REMOVE LIST ITEMS NO LONGER LINKED AND RENUMBER
						// Set when hyperlink-backed list items were pruned or renumbered. It is
						// used at the end together with UpdateListItemsList.
						Boolean RefreshContentAndToc = false;
						ParentOfAnnotation = _CurrentAnnotation.GetParent();
						if (ParentOfAnnotation is NFStructureNode)
						{
							NFStructureNode StructureNode = ParentOfAnnotation as NFStructureNode;
							List<NFListItem> ListItems = new List<NFListItem>();
							// GetListItems fills the passed list rather than returning one.
							StructureNode.GetListItems(ListItems);

							List<NFListItem> ListItemsWithHyperlinks = ListItems.Where(l => l.IsHyperlink).ToList();

							if (ListItemsWithHyperlinks.Any())
							{
								// The GUIDs come back in the order their hyperlinks appear in the
								// text, and this order drives the renumbering below.
								List<Guid> Guids = RtManager.GetGuidsOfNfHyperlinksOrdered(_CurrentAnnotation.ContentText).ToList();

								// Any hyperlink list item whose Id no longer occurs in the text
								// has lost its link and is removed from the node and the
								// repository.
								List<NFListItem> DeleteListItems = ListItemsWithHyperlinks.Where(l => !Guids.Any(g => g == l.Id)).ToList();

								foreach (NFListItem ListItem in DeleteListItems)
								{
									StructureNode.RemoveListItem(ListItem.Id);
									RepositoryService.DeleteListItem(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ListItem.Id);

									if (ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id == StructureNode.Id)
									{
										RefreshContentAndToc = true;
									}
								}

								// Renumbering starts at 1: orphaned number facts keep their
								// relative order first, then hyperlink items follow in text order.
								// For example, two orphaned facts get 1 and 2, and hyperlinks B
								// then A in the text get 3 and 4.
								Int32 NextSortIndex = 1;
								// The list is refilled so that items deleted above are not
								// renumbered.
								ListItems.Clear();
								StructureNode.GetListItems(ListItems);
								// A number fact with no annotations counts as orphaned and is
								// sorted by its current SortIndex before being renumbered.
								List<NFListItem> OrphanedFacts = ListItems.Where(l => (l.LogicalType == (Int32)NFListItemType.NumberFact) && (l.Annotations.Count == 0)).OrderBy(f => f.SortIndex).ToList();
								if (OrphanedFacts.Any())
								{
									foreach (NFListItem Fact in OrphanedFacts)
									{
										Fact.SortIndex = NextSortIndex;
										Fact.Modified();
										NextSortIndex++;
									}
									RepositoryService.SaveListItems(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, OrphanedFacts, true, true);
								}

								// Rebuilt from the refreshed list so that only surviving hyperlink
								// items are ordered and saved.
								ListItemsWithHyperlinks = ListItems.Where(l => l.IsHyperlink).ToList();
								if (ListItemsWithHyperlinks.Any())
								{
									foreach (Guid Guid in Guids)
									{
										NFListItem ListItem = ListItemsWithHyperlinks.FirstOrDefault(f => f.Id == Guid);
										if (ListItem != null)
										{
											ListItem.SortIndex = NextSortIndex;
											ListItem.Modified();
											NextSortIndex++;
										}
									}
									// The whole hyperlink list is saved, including items whose Id
									// was not in the text and whose SortIndex was left unchanged.
									RepositoryService.SaveListItems(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ListItemsWithHyperlinks, true, true);
								}

								// Set whenever the node had hyperlink items, whether or not any
								// were deleted.
								RefreshContentAndToc = true;
							}
						}
						else if (ParentOfAnnotation is NFListItem)
						{
							NFListItem? ListItem = ParentOfAnnotation as NFListItem;
							// Same prune-and-renumber procedure as above, applied to the direct
							// children of a list-item parent.
							List<NFListItem> Children = ListItem.Children.Where(l => l.IsHyperlink).ToList();
							if (Children.Any())
							{
								List<Guid> Guids = RtManager.GetGuidsOfNfHyperlinksOrdered(_CurrentAnnotation.ContentText).ToList();

								List<NFListItem> DeleteListItems = Children.Where(l => !Guids.Any(g => g == l.Id)).ToList();

								foreach (NFListItem DeleteListItem in DeleteListItems)
								{
									ListItem.RemoveChild(DeleteListItem);
									RepositoryService.DeleteListItem(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, DeleteListItem.Id);

									// A reload is needed only if the selected tree node is the
									// structure node that contains this list item.
									NFStructureNode ParentStructureNode = ListItem.GetParentStructureNode();
									if ((ParentStructureNode is not null) && (ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id == ParentStructureNode.Id))
									{
										RefreshContentAndToc = true;
									}
								}

								Int32 NextSortIndex = 1;
								// Children is read again after the RemoveChild calls, so deleted
								// items are not included.
								List<NFListItem> OrphanedFacts = ListItem.Children.Where(l => (l.LogicalType == (Int32)NFListItemType.NumberFact) && (l.Annotations.Count == 0)).OrderBy(f => f.SortIndex).ToList();
								if (OrphanedFacts.Any())
								{
									foreach (NFListItem Fact in OrphanedFacts)
									{
										Fact.SortIndex = NextSortIndex;
										Fact.Modified();
										NextSortIndex++;
									}
									RepositoryService.SaveListItems(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, OrphanedFacts, true, true);
								}

								Children = ListItem.Children.Where(l => l.IsHyperlink).ToList();
								if (Children.Any())
								{
									foreach (Guid Guid in Guids)
									{
										NFListItem OrderedListItem = Children.FirstOrDefault(f => f.Id == Guid);
										if (OrderedListItem != null)
										{
											OrderedListItem.SortIndex = NextSortIndex;
											OrderedListItem.Modified();
											NextSortIndex++;
										}
									}
									RepositoryService.SaveListItems(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, Children, true, true);
								}

								RefreshContentAndToc = true;
							}
						}
						#endregion

						#region UPDATE SYNC COPIES
						// UPDATE SYNCGROUP
						if (((NFNode)ParentOfAnnotation).SyncGroup != Guid.Empty)
						{
							// UPDATE LOADED BUT NOT OPEN SYNCED COPIES
							INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
							if (ProjectController is not null)
							{
								// Updates loaded copies of the parent in the same sync group and
								// returns the open copies, which are both passed to the parent
								// save and updated below.
								List<NFNode> OpenSyncedCopies = ProjectController.RefreshLoadedSyncCopies(ActiveOpenStructureItemViewModel, (NFNode)ParentOfAnnotation);

								// SAVE ALL
								if (RepositoryService.DomainObjectExists(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ParentOfAnnotation.Id, (NFDomainObjectType)ParentOfAnnotation.DomainObjectType))
								{
									// The parent is saved with the save method for its domain
									// type, and only if it already exists in the repository.
									switch ((NFDomainObjectType)ParentOfAnnotation.DomainObjectType)
									{
										// Only a successful project save refreshes the item's
										// bindings and announces the saved project.
										case NFDomainObjectType.Project:           if (RepositoryService.SaveProject(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ParentOfAnnotation as NFProject, false, true, true) == NFSaveResult.Ok)
																															{
																																ActiveOpenStructureItemViewModel.RaisePropertyChangedEvents();
																																EventAggregator.GetEvent<NFProjectNodeSavedEvent>().Publish(ParentOfAnnotation as NFProject);
																															}
																															break;
										case NFDomainObjectType.StructureNode:		_ = RepositoryService.SaveStructureNode(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ParentOfAnnotation as NFStructureNode, false, OpenSyncedCopies, true, true);
																															break;
										case NFDomainObjectType.RelationColumn:	_ = RepositoryService.SaveRelationColumn(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ParentOfAnnotation as NFRelationColumn, true, true);
																															break;
										case NFDomainObjectType.ListItem:		_ = RepositoryService.SaveListItem(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, ParentOfAnnotation as NFListItem, false, OpenSyncedCopies, true, true);
																															break;
									}
								}

								// SAVE LOADED OPEN SYNCED COPIES
								foreach (NFNode Node in OpenSyncedCopies)
								{
									// The parent itself is skipped; only the other sync copies
									// receive the text.
									if (Node.Id != ParentOfAnnotation.Id)
									{
										if (Node is NFListItem)
										{
											NFListItem ListItem = Node as NFListItem;
											// A copy with no annotation gets a new one in the open
											// project, which is saved at once and marked for
											// full-text indexing.
											if (!ListItem.Annotations.Any())
											{
												NFAnnotation Annotation = NFAnnotation.GetInstance(ActiveOpenStructureItemViewModel.Project.Id);
												ListItem.AddAnnotation(Annotation);
												Annotation.ContentText = _CurrentAnnotation.ContentText;
												Annotation.NeedsFulltextIndexUpdate = true;
												RepositoryService.SaveAnnotation(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, Annotation, FullTextUpdateAndConcurrencyDialog, FullTextUpdateAndConcurrencyDialog);
											}
											else
											{
												// An existing annotation on the copy is only updated
												// in memory here: its text and state change, and it
												// is not flagged for re-indexing.
												NFAnnotation Annotation = ListItem.Annotations.FirstOrDefault(a => a is NFAnnotation) as NFAnnotation;
												if (Annotation is not null)
												{
													Annotation.ContentText = _CurrentAnnotation.ContentText;
													Annotation.State = NFEntityState.Modified;
													Annotation.NeedsFulltextIndexUpdate = false;
												}
											}
										}
										else if (Node is NFStructureNode)
										{
											NFStructureNode StructureNode = Node as NFStructureNode;
											if (!StructureNode.Annotations.Any())
											{
												NFAnnotation Annotation = NFAnnotation.GetInstance(ActiveOpenStructureItemViewModel.Project.Id);
												StructureNode.AddAnnotation(Annotation);
												Annotation.ContentText = _CurrentAnnotation.ContentText;
												Annotation.NeedsFulltextIndexUpdate = true;
												RepositoryService.SaveAnnotation(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, Annotation, FullTextUpdateAndConcurrencyDialog, FullTextUpdateAndConcurrencyDialog);
											}
											else
											{
												NFAnnotation Annotation = StructureNode.Annotations.FirstOrDefault(a => a is NFAnnotation) as NFAnnotation;
												if (Annotation is not null)
												{
													Annotation.ContentText = _CurrentAnnotation.ContentText;
													Annotation.State = NFEntityState.Modified;
													Annotation.NeedsFulltextIndexUpdate = false;
												}
											}
										}
									}
								}
							}
						}
						#endregion

						// SAVE SELECTED ANNOTATION
						_CurrentAnnotation.NeedsFulltextIndexUpdate = true;
						// The current annotation is saved last, after its list items, parent, and
						// sync copies.
						NFSaveResult saveResult = RepositoryService.SaveAnnotation(ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ActiveOpenStructureItemViewModel.Repository.Id, _CurrentAnnotation, FullTextUpdateAndConcurrencyDialog, FullTextUpdateAndConcurrencyDialog);
						if (saveResult != NFSaveResult.Ok)
						{
							// A failed save re-marks the editor panel as dirty, so the unsaved
							// state stays visible.
							GetUiDispatcher().BeginInvoke(new Action(() => ActiveOpenProjectStructureViewModel.IsModifiedInEditorPanel = true));
						}

						// UPDATE OVERRIDE HISTORY ONLY WHEN UNDO/REDO ACTION WAS NOT PERFORMED
						if (CommandManager.AnnotationTextChanged)
						{
							// Undo history is updated only after a real edit; after an undo or
							// redo this flag is expected to be false, and the history stays as it
							// is.
							CommandManager.SetCurrentAnnotationEditText(_CurrentAnnotation.ContentText);
						}

						// The saved text becomes the new baseline for detecting the next first
						// change.
						AnnotationTextBeforeFirstChange = _CurrentAnnotation.ContentText;

						CommandManager.AnnotationTextChanged = false;
						// Re-evaluation of command CanExecute states is posted to the UI thread.
						GetUiDispatcher().BeginInvoke(new Action(() => System.Windows.Input.CommandManager.InvalidateRequerySuggested()));

						if (RefreshContentAndToc && UpdateListItemsList)
						{
							// The reload is published only when list items were pruned or
							// reordered and the caller asked for it.
							EventAggregator.GetEvent<NFReloadCurrentListItemsEvent>().Publish(null);
						}
					}
				}
				catch (Exception e)
				{
					// Any exception thrown inside the lock is reported through the protocol event
					// instead of being rethrown, so callers cannot tell a failed save from a
					// successful one.
					EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("Exception in NFInfrastructureClientService.SaveCurrentAnnotation():\n\n." + NFDebugTools.GetExceptionMessage(e));
				}
			}
		}
		#endregion
	}
}
