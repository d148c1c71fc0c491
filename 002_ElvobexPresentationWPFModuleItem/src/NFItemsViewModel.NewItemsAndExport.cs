/*
 * Runs the item list's commands: removing external attachments from selected rows and their
 * sync-group partners, creating comment, document, URL and Juris link items, showing a stored
 * document in Explorer, and exporting attached documents to a folder or a ZIP archive. Each On
 * method has a matching Can method that gates it by editability, node type, selection, license
 * flag or the EIP and E2A integration flags. Both exports follow the same path: turn the
 * repository file watcher off, gather distinct document ids from the selected list items, fetch
 * and download those documents, then turn the watcher back on and reset the cursor in a finally
 * block. The attachment removal wraps all its saves in one edit group, opened with
 * AddEditGroupStart and closed with AddEditGroupEnd.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Ionic.Zip;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.WindowsAPICodePack.Dialogs;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Items
{
	public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
	{
		public void OnDeleteAttachment()
		{
			string text = "";
			// The singular wording needs exactly one selected row and a focused row; every other
			// case, including an empty selection, uses the plural text with the count formatted in
			// the invariant culture.
			if (SelectedRows.Count == 1 && SelectedRow != null)
			{
				text = string.Format(Strings.NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Verweises___0___wirklich_entfernen_, SelectedRows[0].Node.Title);
			}
			else
			{
				text = string.Format(Strings.NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewählten_Verweise_wirklich_entfernen_, SelectedRows.Count.ToString(CultureInfo.InvariantCulture));
			}
			// Nothing is changed unless the user answers Yes, which is also the default button.
			if (base.InfrastructureClientService.ShowMessageBox(text, Strings.NFItemsViewModel_OnAttachDocument_Sicherheitsabfrage, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.Yes) == NFMessageBoxResult.Yes)
			{
				Mouse.OverrideCursor = Cursors.Wait;
				// Every removal and save below, including those of sync-group partners, falls
				// inside this one edit group, which is closed after the loop.
				base.CommandManager.AddEditGroupStart(base.MyStructureItemViewModel);
				// Collects ids through the DeleteAttachment calls; it is published only if at
				// least one id ends up in it.
				List<Guid> list = new List<Guid>();
				// Each sync group is expanded only once, even when several selected rows belong to
				// it.
				List<Guid> alreadyProcessedSyncGroups = new List<Guid>();
				// The selection is ordered by NFItemRowViewModelSortIndexComparer and then walked
				// in reverse, so for rows ordered 1, 3, 7 the order of processing is 7, 3, 1; rows
				// the comparer rates as equal collapse into a single entry.
				SortedSet<NFItemRowViewModel> selectedRows = new SortedSet<NFItemRowViewModel>(SelectedRows, new NFItemRowViewModelSortIndexComparer());
				foreach (NFItemRowViewModel nFItemRowViewModel in selectedRows.Reverse())
				{
					NFListItem nFListItem = DeleteAttachment(nFItemRowViewModel, list);
					// A null result means there is nothing to save for this row, so its sync group
					// is not touched either.
					if (nFListItem == null)
					{
						continue;
					}
					// Guid.Empty marks an item that belongs to no sync group.
					if (nFListItem.SyncGroup != Guid.Empty && !alreadyProcessedSyncGroups.Contains(nFListItem.SyncGroup))
					{
						alreadyProcessedSyncGroups.Add(nFListItem.SyncGroup);
						using (IEnumerator<Guid> enumerator2 = base.ProjectController.GetSyncGroupMembers(base.MyStructureItemViewModel, nFListItem.SyncGroup).GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								Guid memberGuid = enumerator2.Current;
								// Partners that are selected themselves are skipped here because
								// the outer loop handles them.
								if (selectedRows.FirstOrDefault((NFItemRowViewModel n) => n.Node.Id == memberGuid) == null)
								{
									// Only partners that appear among this list's Rows can be
									// handled; the others are passed over.
									NFItemRowViewModel nFItemRowViewModel2 = Rows.FirstOrDefault((NFItemRowViewModel n) => n.Node.Id == memberGuid);
									if (nFItemRowViewModel2 != null)
									{
										NFListItem nFListItem2 = DeleteAttachment(nFItemRowViewModel2, list);
										if (nFListItem2 != null)
										{
											Save(nFListItem2);
										}
									}
								}
							}
						}
					}
					// The row's own item is saved after any partners from its sync group.
					Save(nFListItem);
				}
				base.CommandManager.AddEditGroupEnd(base.MyStructureItemViewModel);
				if (list.Any())
				{
					base.EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(list.ToArray());
				}
				// Published after every confirmed removal; the as cast yields null when the node
				// is not an NFStructureNode.
				base.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(base.Node as NFStructureNode);
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Only the focused row is checked, so a multiple selection is enabled when that row has
		/// attachments, even if other selected rows do not.
		/// </summary>
		public bool CanDeleteAttachment()
		{
			if (base.MyStructureItemViewModel != null)
			{
				if (!base.MyStructureItemViewModel.IsEditable)
				{
					return false;
				}
				if (SelectedRow != null && SelectedRow.Node.HasAttachments)
				{
					return true;
				}
			}
			return false;
		}

		public void OnNewEmptyListItem()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			NFListItem nFListItem = NFListItem.GetInstance(base.MyStructureItemViewModel.Project.Id);
			nFListItem.Title = Strings.NFItemsViewModel_OnNewEmptyListItem_Neuer_Kommentar;
			// With the setting off, the date is cleared; with it on (the default), the value that
			// GetInstance set is kept.
			if (!base.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
			{
				nFListItem.ReferencedOn = null;
			}
			nFListItem.Category = "ListItem_Standard";
			// The cast depends on CanNewEmptyListItem, which only allows structure nodes; the
			// returned value becomes the item's sort index.
			nFListItem.SortIndex = ((NFStructureNode)(object)base.Node).AddListItem(nFListItem);
			NFAnnotation nFAnnotation = NFAnnotation.GetInstance(base.MyStructureItemViewModel.Project.Id);
			nFAnnotation.ReadOnly = false;
			nFListItem.AddAnnotation(nFAnnotation);
			// A relation column that is still new is saved together with the item through
			// SaveRelationColumn; otherwise the item is saved alone. The created event is
			// published only when the save returns Ok.
			if (nFListItem.RelationColumn.State == NFEntityState.Added)
			{
				if (base.RepositoryService.SaveRelationColumn(base.MyStructureItemViewModel.Engine.EndpointNamePostfix, base.MyStructureItemViewModel.Repository.Id, nFListItem.RelationColumn) == NFSaveResult.Ok)
				{
					base.EventAggregator.GetEvent<NFListItemCreatedEvent>().Publish(nFListItem);
				}
			}
			else if (base.RepositoryService.SaveListItem(base.MyStructureItemViewModel.Engine.EndpointNamePostfix, base.MyStructureItemViewModel.Repository.Id, nFListItem) == NFSaveResult.Ok)
			{
				base.EventAggregator.GetEvent<NFListItemCreatedEvent>().Publish(nFListItem);
			}
			// The item is added to the list whatever the save result was.
			AddListItem(nFListItem);
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Requires the license flag, rejects hyperlink nodes and allows only structure nodes, and
		/// then follows the view model's editability.
		/// </summary>
		public bool CanNewEmptyListItem()
		{
			if (!base.InfrastructureClientService.LicenseManager)
			{
				return false;
			}
			if (base.MyStructureItemViewModel != null)
			{
				if (base.Node != null && base.Node.IsHyperlink)
				{
					return false;
				}
				if (base.Node is NFStructureNode)
				{
					return base.MyStructureItemViewModel.IsEditable;
				}
			}
			return false;
		}

		public void OnNewDocumentListItem()
		{
			try
			{
				// Starts in the folder remembered from the last selection and falls back to the
				// personal folder when that folder no longer exists.
				string documentFolder = base.SystemService.GetStringSetting("AddDocumentPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
				if (!ZlpIOHelper.DirectoryExists(documentFolder))
				{
					documentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
				{
					Title = Strings.NFItemsViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_,
					Multiselect = true,
					InitialDirectory = documentFolder,
					RestoreDirectory = true
				};
				if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// Remembers the folder of the first chosen file for the next call.
					base.SystemService.SaveSetting("AddDocumentPath", new ZlpFileInfo(openFileDialog.FileNames[0]).DirectoryName);
					List<NFExtendedAttachmentInfo> attachmentInfos = new List<NFExtendedAttachmentInfo>();
					string[] fileNames = openFileDialog.FileNames;
					foreach (string fileName in fileNames)
					{
						ZlpFileInfo zlpFileInfo = new ZlpFileInfo(fileName);
						// Refresh reloads the file's data so that LastWriteTime is read fresh.
						zlpFileInfo.Refresh();
						DateTime? referenceDate = null;
						// With AutoDateTimeForDocuments off, the reference date stays null.
						// Otherwise "Now" takes the current time, the "LastAccess" option takes
						// the file's LastWriteTime, and any other value falls back to the current
						// time.
						if (base.SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
						{
							switch (base.SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
							{
							case "Now":
								referenceDate = DateTime.Now;
								break;
							case "LastAccess":
								referenceDate = zlpFileInfo.LastWriteTime;
								break;
							default:
								referenceDate = DateTime.Now;
								break;
							}
						}
						// The engine postfix comes from the active structure item view model,
						// while the repository and project come from this view model; the only
						// parent is the node selected in the active project structure.
						NFExtendedAttachmentInfo fileInfo = new NFExtendedAttachmentInfo
						{
							EnginePostfix = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
							RepositoryGuid = base.MyStructureItemViewModel.Repository.Id,
							ProjectGuid = base.MyStructureItemViewModel.Project.Id,
							RelationColumnName = string.Empty,
							RelationColumnIndex = 0,
							SourceUri = zlpFileInfo.FullName,
							SourceType = zlpFileInfo.Extension,
							Title = zlpFileInfo.Name,
							ReferenceDate = referenceDate,
							ParentTreeNodes = new List<NFTreeNodeViewModel>
							{
								base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel
							}
						};
						INFAttachmentController iNFAttachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
						// Files that fail CheckUploadPrerequisits are dropped without a message,
						// and so is every file when no attachment controller is registered.
						if (iNFAttachmentController != null && iNFAttachmentController.CheckUploadPrerequisits(zlpFileInfo, fileInfo))
						{
							attachmentInfos.Add(fileInfo);
						}
					}
					if (attachmentInfos.Any())
					{
						// All accepted files go out in one event; nothing is published when none
						// passed the check.
						base.EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(attachmentInfos);
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		public bool CanNewDocumentListItem()
		{
			if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
			{
				return false;
			}
			if (base.MyStructureItemViewModel != null)
			{
				if (base.Node != null && base.Node.IsHyperlink)
				{
					return false;
				}
				// Needs an editable structure node and exactly one node selected in the active
				// project structure, with a LogicalType of Standard, EFile, CollectionFolder or
				// Documents.
				if (base.Node is NFStructureNode && base.MyStructureItemViewModel.IsEditable && base.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Count == 1 && (base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Standard || base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.EFile || base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.CollectionFolder || base.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Documents))
				{
					return true;
				}
			}
			return false;
		}

		public void OnNewUrlListItem()
		{
			// Only navigates to NFAddUrlLinkView in ModalDialogRegion; no item is created in this
			// method.
			base.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFAddUrlLinkView", UriKind.Relative));
		}

		/// <summary>
		/// Uses the same gate as CanNewEmptyListItem.
		/// </summary>
		public bool CanNewUrlListItem()
		{
			if (!base.InfrastructureClientService.LicenseManager)
			{
				return false;
			}
			if (base.MyStructureItemViewModel != null)
			{
				if (base.Node != null && base.Node.IsHyperlink)
				{
					return false;
				}
				if (base.Node is NFStructureNode)
				{
					return base.MyStructureItemViewModel.IsEditable;
				}
			}
			return false;
		}

		public void OnNewJurisOnlineListItem()
		{
			// Only navigates to NFAddJurisLinkView in ModalDialogRegion, like OnNewUrlListItem.
			base.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFAddJurisLinkView", UriKind.Relative));
		}

		/// <summary>
		/// Uses the same gate as CanNewEmptyListItem.
		/// </summary>
		public bool CanNewJurisOnlineListItem()
		{
			if (!base.InfrastructureClientService.LicenseManager)
			{
				return false;
			}
			if (base.MyStructureItemViewModel != null)
			{
				if (base.Node != null && base.Node.IsHyperlink)
				{
					return false;
				}
				if (base.Node is NFStructureNode)
				{
					return base.MyStructureItemViewModel.IsEditable;
				}
			}
			return false;
		}

		private void OnShowDocumentInExplorer()
		{
			// The casts depend on CanShowDocumentInExplorer, which requires a single selected
			// NFListItem.
			if (((NFListItem)SelectedRow.Node).Attachments.Any())
			{
				Guid documentId = ((NFListItem)SelectedRow.Node).Attachments.First().DocumentId;
				NFDocument document = base.RepositoryService.GetDocument(base.MyStructureItemViewModel.Engine.EndpointNamePostfix, base.MyStructureItemViewModel.Repository.Id, documentId);
				if (document != null && document.Files.Any())
				{
					// Only the first attachment and that document's first file are used; for
					// example, the name Akte\Brief with the extension .pdf resolves to
					// Akte\Brief.pdf under the project's FileWorkspacePath.
					string filePath = ZlpPathHelper.Combine(base.MyStructureItemViewModel.Project.FileWorkspacePath, document.Files.First().Name + document.Files.First().Extension);
					if (ZlpIOHelper.FileExists(filePath))
					{
						// The /select switch makes Explorer open the folder with the file
						// highlighted.
						Process.Start("explorer.exe", $"/select,\"{filePath}\"");
					}
					else
					{
						base.InfrastructureClientService.ShowMessageBox($"Die Datei\n\n{filePath}\n\nexistiert nicht.", Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Stop);
					}
				}
			}
		}

		private bool CanShowDocumentInExplorer()
		{
			if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
			{
				return false;
			}
			// Files must live on disk, either because the repository is a single project file or
			// because the project keeps its files in the file system, and exactly one list item
			// with attachments must be selected.
			if (base.MyStructureItemViewModel != null && (base.MyStructureItemViewModel.Repository.SingleProjectFile || base.MyStructureItemViewModel.Project.FilesInFilesystem) && SelectedRows.Count == 1 && SelectedRows.First().Node.HasAttachments && SelectedRows.First().Node is NFListItem)
			{
				return true;
			}
			return false;
		}

		private void OnExportDocuments()
		{
			string targetFolder = "";
			// Major version 6 or higher gets the CommonOpenFileDialog folder picker, and older
			// systems get FolderBrowserDialog; cancelling either dialog returns before any work is
			// done.
			if (Environment.OSVersion.Version.Major >= 6)
			{
				CommonOpenFileDialog commonOpenFileDialog = new CommonOpenFileDialog();
				commonOpenFileDialog.Title = Strings.NFItemsViewModel_OnExportDocuments_Export_Verzeichnis;
				commonOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				commonOpenFileDialog.RestoreDirectory = true;
				commonOpenFileDialog.IsFolderPicker = true;
				if (commonOpenFileDialog.ShowDialog() != CommonFileDialogResult.Ok)
				{
					return;
				}
				targetFolder = commonOpenFileDialog.FileName;
			}
			else
			{
				System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
				{
					Description = Strings.NFItemsViewModel_OnExportDocuments_Export_Verzeichnis,
					ShowNewFolderButton = true
				};
				if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				targetFolder = folderBrowserDialog.SelectedPath;
			}
			// Exporting into the project's own file workspace is refused without a message; the
			// paths are compared case-insensitively through ToLower.
			if (base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem && base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.ToLower() == targetFolder.ToLower())
			{
				return;
			}
			// The repository's file workspace is refused in the same way.
			if (base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.FileWorkspacePath.ToLower() == targetFolder.ToLower())
			{
				return;
			}
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				// The watcher stays off for the whole export; the finally block turns it back on
				// on every path that leaves the try, including the early returns.
				base.RepositoryService.EnableFileWatcher(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, Enable: false);
				// Duplicates are dropped, so rows A with d1 and d2 and B with d2 produce [d1, d2]
				// and a shared document is downloaded only once.
				List<Guid> documentIds = new List<Guid>();
				foreach (NFItemRowViewModel selectedRow in SelectedRows)
				{
					if (selectedRow.Node.HasAttachments && selectedRow.Node is NFListItem)
					{
						foreach (NFAttachment attachment in ((NFListItem)selectedRow.Node).Attachments)
						{
							if (!documentIds.Contains(attachment.DocumentId))
							{
								documentIds.Add(attachment.DocumentId);
							}
						}
					}
				}
				if (documentIds.Count > 0)
				{
					IList<NFDocument> documentsById = base.RepositoryService.GetDocumentsById(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.MyStructureItemViewModel.Repository.Id, documentIds);
					if (documentsById != null && documentsById.Count > 0)
					{
						// Takes a snapshot of the .xfdf files present before the download; if
						// listing fails it stays null and the cleanup below then deletes nothing.
						HashSet<string> existingXfdfFiles = null;
						try
						{
							existingXfdfFiles = new HashSet<string>(ZlpIOHelper.GetFiles(targetFolder, "*.xfdf", SearchOption.AllDirectories).Select((ZlpFileInfo f) => f.FullName), StringComparer.OrdinalIgnoreCase);
						}
						catch
						{
						}
						foreach (NFDocument item in documentsById)
						{
							// Documents whose stored content does not exist are skipped; the
							// result of Download is not checked here.
							if (base.DocumentService.Exists(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, item))
							{
								base.DocumentService.Download(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, item, targetFolder);
							}
						}
						try
						{
							// The .xfdf files that come with downloaded documents are removed from
							// the whole target tree; files of that type that were already in the
							// folder are kept. A failure to delete or list them is ignored,
							// because the export itself is already done.
							ZlpFileInfo[] files = ZlpIOHelper.GetFiles(targetFolder, "*.xfdf", SearchOption.AllDirectories);
							foreach (ZlpFileInfo zlpFileInfo in files)
							{
								if (existingXfdfFiles == null || existingXfdfFiles.Contains(zlpFileInfo.FullName))
								{
									continue;
								}
								try
								{
									ZlpIOHelper.DeleteFile(zlpFileInfo.FullName);
								}
								catch
								{
								}
							}
							return;
						}
						catch
						{
							return;
						}
					}
				}
			}
			finally
			{
				base.RepositoryService.EnableFileWatcher(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, Enable: true);
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Enabled as soon as any selected row is a list item with attachments, unless EIP or E2A
		/// is set.
		/// </summary>
		private bool CanExportDocuments()
		{
			if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
			{
				return false;
			}
			foreach (NFItemRowViewModel selectedRow in SelectedRows)
			{
				if (selectedRow.Node.HasAttachments && selectedRow.Node is NFListItem)
				{
					return true;
				}
			}
			return false;
		}

		private void OnExportToZip()
		{
			// An empty selection ends the command before the dialog opens.
			if (SelectedRows.Count == 0)
			{
				return;
			}
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
			{
				Title = Strings.NFItemsViewModel_OnExportToZip_Exportdatei__ZIP_,
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				Filter = Strings.NFItemsViewModel_OnExportToZip_ZIP____zip____zip,
				FilterIndex = 1,
				RestoreDirectory = true,
				OverwritePrompt = true
			};
			if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}
			List<string> packedFiles = new List<string>();
			// Downloads go to a temporary directory, and only the files that are packed are
			// deleted again.
			string tempDirectoryPath = ZlpPathHelper.GetTempDirectoryPath();
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				base.RepositoryService.EnableFileWatcher(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, Enable: false);
				List<Guid> documentIds = new List<Guid>();
				foreach (NFItemRowViewModel selectedRow in SelectedRows)
				{
					if (selectedRow.Node.HasAttachments && selectedRow.Node is NFListItem)
					{
						foreach (NFAttachment attachment in ((NFListItem)selectedRow.Node).Attachments)
						{
							if (!documentIds.Contains(attachment.DocumentId))
							{
								documentIds.Add(attachment.DocumentId);
							}
						}
					}
				}
				if (documentIds.Count > 0)
				{
					IList<NFDocument> documentsById = base.RepositoryService.GetDocumentsById(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.MyStructureItemViewModel.Repository.Id, documentIds);
					if (documentsById != null && documentsById.Count > 0)
					{
						// UTF-8 is used for entry names, Zip64 is switched on only when the
						// archive needs it, a threshold of -1 turns parallel deflate off, and both
						// buffers are 1,000,000 bytes.
						using (ZipFile zipFile = new ZipFile(Encoding.UTF8))
						{
							zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
							zipFile.ParallelDeflateThreshold = -1L;
							zipFile.BufferSize = 1000000;
							zipFile.CodecBufferSize = 1000000;
							foreach (NFDocument item in documentsById)
							{
								// A document is packed only if it exists and Download reports
								// success.
								if (base.DocumentService.Exists(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, item) && base.DocumentService.Download(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, item, tempDirectoryPath))
								{
									// The first file that is not .xfdf is the one packed; its
									// .xfdf companions are left out.
									NFFile nFFile = item.Files.FirstOrDefault((NFFile f) => f.Extension != ".xfdf");
									if (nFFile != null)
									{
										string tempFilePath;
										int lastBackslash = nFFile.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);
										// Only the part of the name after the last backslash is
										// used for the temp path: Briefe\Antrag with .pdf becomes
										// Antrag.pdf in the temp directory.
										tempFilePath = ((lastBackslash < 0) ? ZlpPathHelper.Combine(tempDirectoryPath, nFFile.Name + nFFile.Extension) : ZlpPathHelper.Combine(tempDirectoryPath, nFFile.Name.Substring(lastBackslash + 1) + nFFile.Extension));
										if (ZlpIOHelper.FileExists(tempFilePath))
										{
											string directoryPath = "";
											// The folder inside the archive comes from Files[0],
											// the part before its last backslash, so Briefe\Antrag
											// is stored under Briefe; a name without a backslash
											// lands in the archive root.
											int folderEnd = item.Files[0].Name.LastIndexOf("\\", StringComparison.InvariantCulture);
											if (folderEnd >= 0)
											{
												directoryPath = item.Files[0].Name.Substring(0, folderEnd);
											}
											zipFile.AddFile(tempFilePath, directoryPath);
											packedFiles.Add(tempFilePath);
										}
									}
								}
							}
							// The file is written to the chosen path; the dialog has already asked
							// before overwriting an existing file.
							zipFile.Save(saveFileDialog.FileName);
						}
					}
				}
				// Runs only when the packing finished without an exception.
				foreach (string packedFile in packedFiles)
				{
					ZlpIOHelper.DeleteFile(packedFile);
				}
			}
			finally
			{
				base.RepositoryService.EnableFileWatcher(base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, Enable: true);
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Same gate as CanExportDocuments.
		/// </summary>
		private bool CanExportToZip()
		{
			if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
			{
				return false;
			}
			foreach (NFItemRowViewModel selectedRow in SelectedRows)
			{
				if (selectedRow.Node.HasAttachments && selectedRow.Node is NFListItem)
				{
					return true;
				}
			}
			return false;
		}
	}
}
