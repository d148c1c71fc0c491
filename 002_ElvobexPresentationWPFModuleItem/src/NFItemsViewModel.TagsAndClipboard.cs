/*
 * Adds user-entered tags to a tags project and handles the clipboard and note-removal commands for
 * the selected item rows. UpdateTagLists picks the tag source. It either uses the repository tags
 * project named in the current tag configuration, or opens a tags project file as a temporary
 * repository, points the configuration at it, calls AddNewTag and then removes that repository.
 * AddNewTag saves a new structure node, then records a matching NFTag in the shared tag
 * configuration and attaches it to matching selected rows. Cut and copy collect distinct nodes
 * from SelectedRows and pass them to clipboard helpers, and their Can methods gate them on
 * editability, row type and a shared parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;


namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        #region Methods

        /// <summary>
        /// Column index 2, 4 or 6 selects root node 0, 1 or 2 of the tags project, the row tag it
        /// matches against, the row list it fills and the context string. For example, index 4
        /// reads RootNodes[1], updates rows whose Tag3Id equals the parent Id, fills Tag4Items and
        /// sets the context "$NF_Property4". Returns false only when the project is missing or that
        /// root is absent or the parent text is blank. It returns true when no matching node is
        /// found, when the save fails, and for any other index.
        /// </summary>
        private bool AddNewTag(int NewTagColumnIndex,
                                     string NewTagText,
                                     NFTagItem ParentTagItem)
        {
            // The project is looked up from the engine prefix, repository guid and project guid in
            // the current tag configuration, which UpdateTagLists may have just replaced with a
            // temporary repository's ids.
            NFProject tagsProject = RepositoryService.GetProject(InfrastructureClientService.CurrentTagConfiguration.TagsEnginePrefix, InfrastructureClientService.CurrentTagConfiguration.TagsRepositoryGuid, InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);

            if (tagsProject == null)
            {
                return false;
            }

            switch (NewTagColumnIndex)
            {
                case 2:

                    // The count check guards the RootNodes[0] access below, and a blank parent
                    // text is rejected before any title match is tried.
                    if ((tagsProject.RootNodes.Count < 1) || string.IsNullOrWhiteSpace(ParentTagItem.Text))
                    {
                        return false;
                    }

                    if (tagsProject.RootNodes[0].Children.Any())
                    {
                        // The parent tag's text must equal a child title exactly under
                        // invariant-culture, case-sensitive comparison, so "Color" will not match
                        // "color".
                        NFStructureNode tagRootNode = tagsProject.RootNodes[0].Children.FirstOrDefault(n => n.Title.Equals(ParentTagItem.Text, StringComparison.InvariantCulture));

                        if ((tagRootNode != null) && (tagRootNode.Children.Any()))
                        {
                            // The new definition always goes under the first child of the matched
                            // node, and any further children are not considered.
                            NFStructureNode tagParentNode = tagRootNode.Children[0];

                            NFStructureNode newTagStructureNode = NFStructureNode.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                            newTagStructureNode.Category = "_StructureNode_Property";
                            newTagStructureNode.Title = NewTagText;
                            newTagStructureNode.LogicalType = (int)NFStructureNodeType.TagDefinition;

                            // The node is attached in memory before the save, so its place among
                            // the parent's children exists when it is persisted.
                            tagParentNode.AddChild(newTagStructureNode);

                            if (RepositoryService.SaveStructureNode(InfrastructureClientService.CurrentTagConfiguration.TagsEnginePrefix, InfrastructureClientService.CurrentTagConfiguration.TagsRepositoryGuid, newTagStructureNode, true) == NFSaveResult.Ok)
                            {
                                // The tag mirrors the saved node: Title comes from the parent
                                // node, ValueString is the new text, ContextValue holds the node's
                                // Id, and SortIndex is read from the node after AddChild and the
                                // save.
                                NFTag newTag = NFTag.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                                newTag.Type = "String";
                                newTag.Name = "$NF_PropertyDefinition";
                                newTag.SortIndex = newTagStructureNode.SortIndex;
                                newTag.Title = tagParentNode.Title;
                                newTag.ValueString = newTagStructureNode.Title;
                                newTag.ContextValue = newTagStructureNode.Id.ToString();
                                newTag.Context = "$NF_Property2";

                                // The tag is added to the SecondLevelTags list indexed by the
                                // parent tag's Id, which later tag lookups for that parent read.
                                InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[ParentTagItem.Id].Add(newTag);


                                // Only selected rows whose level-1 tag is the parent receive the
                                // new choice, and it also becomes their current level-2 tag.
                                foreach (NFItemRowViewModel rowVM in SelectedRows)
                                {
                                    if (rowVM.Tag1Id == ParentTagItem.Id)
                                    {
                                        rowVM.Tag2Items.Add(new NFTagItem(newTag, 2));
                                        rowVM.Tag2Id = newTag.Id;
                                    }
                                }
                            }
                        }
                    }

                    break;
                case 4:

                    // The same flow as case 2 but on the second root node, so at least two roots
                    // are required before RootNodes[1] is read.
                    if ((tagsProject.RootNodes.Count < 2) || string.IsNullOrWhiteSpace(ParentTagItem.Text))
                    {
                        return false;
                    }

                    if (tagsProject.RootNodes[1].Children.Any())
                    {
                        NFStructureNode tagRootNode = tagsProject.RootNodes[1].Children.FirstOrDefault(n => n.Title.Equals(ParentTagItem.Text, StringComparison.InvariantCulture));

                        if ((tagRootNode != null) && (tagRootNode.Children.Any()))
                        {
                            NFStructureNode tagParentNode = tagRootNode.Children[0];

                            NFStructureNode newTagStructureNode = NFStructureNode.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                            newTagStructureNode.Category = "_StructureNode_Property";
                            newTagStructureNode.Title = NewTagText;
                            newTagStructureNode.LogicalType = (int)NFStructureNodeType.TagDefinition;

                            tagParentNode.AddChild(newTagStructureNode);

                            if (RepositoryService.SaveStructureNode(InfrastructureClientService.CurrentTagConfiguration.TagsEnginePrefix, InfrastructureClientService.CurrentTagConfiguration.TagsRepositoryGuid, newTagStructureNode, true) == NFSaveResult.Ok)
                            {
                                NFTag newTag = NFTag.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                                newTag.Type = "String";
                                newTag.Name = "$NF_PropertyDefinition";
                                newTag.SortIndex = newTagStructureNode.SortIndex;
                                newTag.Title = tagParentNode.Title;
                                newTag.ValueString = newTagStructureNode.Title;
                                newTag.ContextValue = newTagStructureNode.Id.ToString();
                                newTag.Context = "$NF_Property4";

                                InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[ParentTagItem.Id].Add(newTag);


                                foreach (NFItemRowViewModel rowVM in SelectedRows)
                                {
                                    // Rows are matched on their level-3 tag here, and the new tag
                                    // fills level 4.
                                    if (rowVM.Tag3Id == ParentTagItem.Id)
                                    {
                                        rowVM.Tag4Items.Add(new NFTagItem(newTag, 4));
                                        rowVM.Tag4Id = newTag.Id;
                                    }
                                }
                            }
                        }
                    }

                    break;
                case 6:

                    // The same flow on the third root node, which needs at least three roots; rows
                    // are matched on Tag5Id and receive a level-6 tag.
                    if ((tagsProject.RootNodes.Count < 3) || string.IsNullOrWhiteSpace(ParentTagItem.Text))
                    {
                        return false;
                    }

                    if (tagsProject.RootNodes[2].Children.Any())
                    {
                        NFStructureNode tagRootNode = tagsProject.RootNodes[2].Children.FirstOrDefault(n => n.Title.Equals(ParentTagItem.Text, StringComparison.InvariantCulture));

                        if ((tagRootNode != null) && (tagRootNode.Children.Any()))
                        {
                            NFStructureNode tagParentNode = tagRootNode.Children[0];

                            NFStructureNode newTagStructureNode = NFStructureNode.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                            newTagStructureNode.Category = "_StructureNode_Property";
                            newTagStructureNode.Title = NewTagText;
                            newTagStructureNode.LogicalType = (int)NFStructureNodeType.TagDefinition;

                            tagParentNode.AddChild(newTagStructureNode);

                            if (RepositoryService.SaveStructureNode(InfrastructureClientService.CurrentTagConfiguration.TagsEnginePrefix, InfrastructureClientService.CurrentTagConfiguration.TagsRepositoryGuid, newTagStructureNode, true) == NFSaveResult.Ok)
                            {
                                NFTag newTag = NFTag.GetInstance(InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid);
                                newTag.Type = "String";
                                newTag.Name = "$NF_PropertyDefinition";
                                newTag.SortIndex = newTagStructureNode.SortIndex;
                                newTag.Title = tagParentNode.Title;
                                newTag.ValueString = newTagStructureNode.Title;
                                newTag.ContextValue = newTagStructureNode.Id.ToString();
                                newTag.Context = "$NF_Property6";

                                InfrastructureClientService.CurrentTagConfiguration.SecondLevelTags[ParentTagItem.Id].Add(newTag);


                                foreach (NFItemRowViewModel rowVM in SelectedRows)
                                {
                                    if (rowVM.Tag5Id == ParentTagItem.Id)
                                    {
                                        rowVM.Tag6Items.Add(new NFTagItem(newTag, 6));
                                        rowVM.Tag6Id = newTag.Id;
                                    }
                                }
                            }
                        }
                    }

                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns true without changing anything when tags are not taken from the repository and
        /// no existing tags project file is configured, so callers see no failure in that case.
        /// </summary>
        private bool UpdateTagLists(int NewTagColumnIndex,
                                string NewTagText,
                                NFTagItem ParentTagItem)
        {
            bool retValue = true;

            if (InfrastructureClientService.CurrentTagConfiguration.TagsFromRepository)
            {
                retValue = AddNewTag(NewTagColumnIndex,
                                     NewTagText,
                                     ParentTagItem);
            }
            else if ((!string.IsNullOrWhiteSpace(InfrastructureClientService.CurrentTagConfiguration.TagsProjectFilename)) && ZlpIOHelper.FileExists(InfrastructureClientService.CurrentTagConfiguration.TagsProjectFilename))
            {
                // The file is opened through the first accessible engine, and AccessibleEngines[0]
                // is also used for every call that follows in this branch.
                var tagsRepositoryTemp = ProjectController.PrepareProjectAsFile(InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix, InfrastructureClientService.CurrentTagConfiguration.TagsProjectFilename);

                if (tagsRepositoryTemp != null)
                {
                    // The configuration is rewritten to point at the temporary repository so that
                    // AddNewTag's GetProject call finds the file's project. These values stay set
                    // after the repository is removed below.
                    InfrastructureClientService.CurrentTagConfiguration.TagsEnginePrefix = InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix;
                    InfrastructureClientService.CurrentTagConfiguration.TagsRepositoryGuid = tagsRepositoryTemp.Id;
                    var openProjectList = RepositoryService.GetProjects(InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix, tagsRepositoryTemp.Id);

                    // If the file yields no project, AddNewTag is not called and retValue stays
                    // true.
                    if (openProjectList.Any())
                    {
                        // The first returned project is treated as the tags project.
                        InfrastructureClientService.CurrentTagConfiguration.TagsProjectGuid = openProjectList.First().Id;
                        retValue = AddNewTag(NewTagColumnIndex,
                                     NewTagText,
                                     ParentTagItem);
                    }

                    // The temporary repository is removed whatever AddNewTag returned. The
                    // repository and document service instances are dropped only when the system
                    // service reports the removal succeeded.
                    if (SystemService.RemoveVirtualRepository(InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix, tagsRepositoryTemp))
                    {
                        RepositoryService.RemoveRepositoryInstance(InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix, tagsRepositoryTemp.Id);
                        DocumentService.RemoveRepositoryInstance(InfrastructureClientService.AccessibleEngines[0].EndpointNamePostfix, tagsRepositoryTemp.Id);
                    }
                }

            }

            return retValue;
        }


        /// <summary>
        /// Acts only on note list items; the paired bounds on NFLogicalType.Note make this an
        /// equality test. It edits the Annotation-type annotation of the item's list parent, or of
        /// its parent structure node when there is no list parent. Footnote hyperlinks that refer
        /// to this item's Id are removed, and the annotation is marked modified and saved to this
        /// view's engine and repository. Nothing happens when neither parent nor an annotation is
        /// found.
        /// </summary>
        private void DeleteFootnotes(NFListItem ListItem)
        {
            if ((ListItem.LogicalType >= (int)NFLogicalType.Note) && (ListItem.LogicalType <= (int)NFLogicalType.Note))
            {
                // The rich text manager is resolved through the service locator on each call.
                var richTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();

                if (ListItem.ListItemParent != null)
                {
                    var ItemAnnotation = ListItem.ListItemParent.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation);

                    if (ItemAnnotation != null)
                    {
                        ItemAnnotation.ContentText = richTextManager.RemoveFootnoteHyperlinks(ItemAnnotation.ContentText, ListItem.Id);
                        ItemAnnotation.Modified();
                        RepositoryService.SaveAnnotation(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ItemAnnotation);
                    }


                }
                else
                {
                    var parentItem = ListItem.GetParentStructureNode();

                    if (parentItem != null)
                    {
                        var ItemAnnotation = parentItem.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation);

                        if (ItemAnnotation != null)
                        {
                            ItemAnnotation.ContentText = richTextManager.RemoveFootnoteHyperlinks(ItemAnnotation.ContentText, ListItem.Id);
                            ItemAnnotation.Modified();
                            RepositoryService.SaveAnnotation(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ItemAnnotation);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Deletes every direct child of the item that is a note, both from the in-memory children
        /// and from the repository, then rewrites the item's own annotation.
        /// </summary>
        private void RemoveNoteItems(NFListItem ListItem)
        {
            var itemList = new List<NFListItem>();

            // Notes are gathered into a separate list first so that RemoveChild is not called
            // while Children is being enumerated.
            foreach (var childItem in ListItem.Children)
            {
                if ((childItem.LogicalType >= (int)NFLogicalType.Note) && (childItem.LogicalType <= (int)NFLogicalType.Note))
                {
                    itemList.Add(childItem);
                }
            }

            // The annotation is changed and saved only when at least one note was removed.
            if (itemList.Any())
            {
                foreach (var noteItem in itemList)
                {
                    ListItem.RemoveChild(noteItem);
                    RepositoryService.DeleteListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, noteItem.Id);
                }

                var richTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
                var ItemAnnotation = ListItem.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation);

                if (ItemAnnotation != null)
                {
                    // Here the hyperlink removal is passed Guid.Empty rather than a particular
                    // note Id.
                    ItemAnnotation.ContentText = richTextManager.RemoveFootnoteHyperlinks(ItemAnnotation.ContentText, Guid.Empty);
                    ItemAnnotation.Modified();
                    RepositoryService.SaveAnnotation(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, ItemAnnotation);
                }
            }
        }


        /// <summary>
        /// Shows an information message box with a single OK button for commands bound to this
        /// handler.
        /// </summary>
        public void OnNotImplemented()
        {
            InfrastructureClientService.ShowMessageBox(Strings.NFItemsViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_, Strings.NFItemsViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
        }

        /// <summary>
        /// Always returns true, so any command using it is always enabled.
        /// </summary>
        public bool CanNotImplemented()
        {
            return true;
        }


        #region Cut

        /// <summary>
        /// Marks the distinct nodes of the selected rows for cutting and places them on the
        /// clipboard in cut mode.
        /// </summary>
        private void OnCut()
        {
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
                // Cut flags in the active project structure view are cleared before the new set of
                // rows is flagged.
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveAllCutFlags();
            }

            var nodeList = new List<NFNode>();
            // The previous set of cut rows is discarded, so only rows from this call stay
            // recorded.
            ClipboardCutRows.Clear();

            // Records which structure view the rows come from so that a later paste can treat them
            // as a move from this source.
            MoveSourceStructureItemViewModel = MyStructureItemViewModel;

            foreach (var rowVM in SelectedRows)
            {
                // Several rows can share a node; only the first such row is recorded and flagged,
                // and the node is added once.
                if (!nodeList.Contains(rowVM.Node))
                {
                    ClipboardCutRows.Add(rowVM);
                    nodeList.Add(rowVM.Node);
                    rowVM.IsClipboardCut = true;
                }
            }

            // The true argument puts the nodes on the clipboard as a cut rather than a copy.
            CopyNodesToClipboard(nodeList, true);
        }

        /// <summary>
        /// Allows cutting only in an editable view with at least one selected row, where every row
        /// is a list item, none is a note, and all share one parent. A row with no ListItemParent
        /// skips the parent test, and if the first row has none, the test is skipped for every row.
        /// For example, rows under parents A and A pass, but rows under A and B fail.
        /// </summary>
        private bool CanCut()
        {
            if (MyStructureItemViewModel != null)
            {
                if (!MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (SelectedRows.Count == 0)
                {
                    return false;
                }

                // The first selected row's parent is the reference that every other row is
                // compared with.
                var parentStructureNode = SelectedRows[0].ListItemParent;

                foreach (var rowVM in SelectedRows)
                {
                    if (rowVM.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        return false;
                    }

                    if ((rowVM.Node.LogicalType >= (int)NFLogicalType.Note) && (rowVM.Node.LogicalType <= (int)NFLogicalType.Note))
                    {
                        return false;
                    }

                    if ((rowVM.ListItemParent != null) && (parentStructureNode != null) && (rowVM.ListItemParent.Id != parentStructureNode.Id))
                    {
                        return false;
                    }
                }

                return true;
            }



            return false;
        }

        #endregion

        #region Copy

        /// <summary>
        /// Link rows contribute the node they link to rather than the row's own node, and
        /// duplicates are added once.
        /// </summary>
        public void OnCopy()
        {
            var nodeList = new List<NFNode>();

            foreach (var rowVM in SelectedRows)
            {
                if (rowVM.IsLink)
                {
                    if (!nodeList.Contains(rowVM.LinkNode))
                    {
                        nodeList.Add(rowVM.LinkNode);
                    }
                }
                else
                {
                    if (!nodeList.Contains(rowVM.Node))
                    {
                        nodeList.Add(rowVM.Node);
                    }
                }

            }

            // The false argument puts the nodes on the clipboard as a plain copy. Command states
            // are then refreshed so commands that depend on the clipboard can update.
            CopyNodesToClipboard(nodeList, false);
            UpdateCommandStates();
        }


        /// <summary>
        /// Uses the same checks as CanCut except that note rows are allowed.
        /// </summary>
        public bool CanCopy()
        {
            if (MyStructureItemViewModel != null)
            {
                if (!MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (SelectedRows.Count == 0)
                {
                    return false;
                }

                var parentStructureNode = SelectedRows[0].ListItemParent;

                foreach (var rowVM in SelectedRows)
                {
                    if (rowVM.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        return false;
                    }

                    if ((rowVM.ListItemParent != null) && (parentStructureNode != null) && (rowVM.ListItemParent.Id != parentStructureNode.Id))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Unlike OnCopy, link rows contribute their own node here, not the node they link to, and
        /// the result is placed on the clipboard as links.
        /// </summary>
        private void OnCopyAsLink()
        {
            var nodeList = new List<NFNode>();

            foreach (var rowVM in SelectedRows)
            {
                if (!nodeList.Contains(rowVM.Node))
                {
                    nodeList.Add(rowVM.Node);
                }
            }

            CopyNodeLinksToClipboard(nodeList, false);
            UpdateCommandStates();
        }


        /// <summary>
        /// The license flag is tested first and disables the command whatever the view or
        /// selection. The remaining checks match CanCut.
        /// </summary>
        private bool CanCopyAsLink()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            if (MyStructureItemViewModel != null)
            {
                if (!MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (SelectedRows.Count == 0)
                {
                    return false;
                }

                var parentStructureNode = SelectedRows[0].ListItemParent;

                foreach (var rowVM in SelectedRows)
                {
                    if (rowVM.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        return false;
                    }

                    if ((rowVM.Node.LogicalType >= (int)NFLogicalType.Note) && (rowVM.Node.LogicalType <= (int)NFLogicalType.Note))
                    {
                        return false;
                    }

                    if ((rowVM.ListItemParent != null) && (parentStructureNode != null) && (rowVM.ListItemParent.Id != parentStructureNode.Id))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The clipboard is left untouched when the selected rows yield no attachment file names.
        /// </summary>
        public void OnCopyAttachmentToClipboard()
        {
            var filenameList = GetSelectedAttachmentFilenames();

            if (filenameList.Any())
            {
                CutCopyPasteManager.CopyFilenamesToClipboard(filenameList);
            }
        }

        /// <summary>
        /// Returns true as soon as any selected row has attachments; an empty selection returns
        /// false. Editability is not checked here.
        /// </summary>
        public bool CanCopyAttachmentToClipboard()
        {
            foreach (var rowVM in SelectedRows)
            {
                if (rowVM.Node.HasAttachments)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

    

        #endregion


    }
}
