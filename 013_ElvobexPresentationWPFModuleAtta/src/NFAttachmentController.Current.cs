using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// This version's attachment controller (NFAttachmentController.cs beside it is another version's and stays out of
    /// the build). It checks a file before it is uploaded, and attaches what the views, the search, the link dialogs
    /// and the plug-ins' COM API hand on silently: the file becomes a document of the repository, referenced by a new
    /// list item of the selected structure node, by a new structure node, or by the node given.
    /// </summary>
    [Export(typeof(INFAttachmentController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFAttachmentController : NFController, INFAttachmentController
    {
        private bool _Disposed = false;

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed && disposing)
            {
                UnsubscribeFromEvents();
            }
            _Disposed = true;

            base.Dispose(disposing);
        }

        public NFExtendedAttachmentInfo AttachmentInfoForDialog { get; set; }

        public void Initialize()
        {
            SubscribeToEvents();
        }

        public bool CheckUploadPrerequisits(ZlpFileInfo UploadFileInfo, NFExtendedAttachmentInfo AttachmentInfo)
        {
            return PrivateCheckUploadPrerequisits(UploadFileInfo, AttachmentInfo);
        }

        public override void SubscribeToEvents()
        {
            EventAggregator.GetEvent<NFAttachSilentEvent>().Subscribe(AttachSilent, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Subscribe(MultipleAttachSilent, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAddToAttachmentPoolEvent>().Subscribe(AddToPool);
            EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Subscribe(ShowAttachmentDialog, ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFAttachSilentEvent>().Unsubscribe(AttachSilent);
            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Unsubscribe(MultipleAttachSilent);
            EventAggregator.GetEvent<NFAddToAttachmentPoolEvent>().Unsubscribe(AddToPool);
            EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Unsubscribe(ShowAttachmentDialog);
        }

        /// <summary>
        /// The attachment dialog opens on what the views hand on, where a project is open that may be written. The modal
        /// dialog's navigation returns when it closes: while it is shown, the attach-by-dialog commands stand disabled
        /// and the project panes with them, and their selection is restored after it.
        /// </summary>
        private void ShowAttachmentDialog(NFExtendedAttachmentInfo AttachmentInfo)
        {
            NFStructureItemViewModel Item = InfrastructureClientService.ActiveOpenStructureItemViewModel;
            if (Item == null || !Item.IsEditable)
            {
                ShowNote(Strings.NFAttachmentController_ShowAttachmentDialog_Sie_besitzen_keine_Schreibrechte_für_das_aktuelle_Projekt_oder_es_ist_kein_Projekt_geöffnet_);
                return;
            }
            AttachmentInfoForDialog = AttachmentInfo;
            InfrastructureClientService.AttachmentDialogIsActive = true;
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Publish(true);
            try
            {
                RegionManager.RequestNavigate(NFRegionNames.ModalDialogRegion, new Uri("/NFAttachmentDialogViewUserControl", UriKind.Relative));
            }
            finally
            {
                InfrastructureClientService.AttachmentDialogIsActive = false;
                EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Publish(false);
            }
        }

        /// <summary>
        /// What the dialog's OK hands on is attached to each node chosen as a silent attach is (the source is deleted,
        /// where asked, after the last); false where it is refused.
        /// </summary>
        public bool AttachByDialog(NFExtendedAttachmentInfo AttachmentInfo)
        {
            EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(Strings.NFAttachmentController_AttachByDialog_Anbindungen_werden_erzeugt___);
            List<string> Refused = new List<string>();
            if (!AttachmentInfo.ParentTreeNodes.Any())
            {
                return ProcessFinished(AttachmentInfo, Attach(AttachmentInfo, Refused));
            }
            foreach (NFTreeNodeViewModel Node in AttachmentInfo.ParentTreeNodes)
            {
                NFExtendedAttachmentInfo Info = new NFExtendedAttachmentInfo(AttachmentInfo) { ParentTreeNodes = new List<NFTreeNodeViewModel> { Node } };
                Info.AttachToNode = AttachmentInfo.AttachToNode;
                Info.DeleteSourceAfterAttach = AttachmentInfo.DeleteSourceAfterAttach && Node == AttachmentInfo.ParentTreeNodes.Last();
                if (!Attach(Info, Refused))
                {
                    return ProcessFinished(AttachmentInfo, false);
                }
            }
            ProcessFinished(AttachmentInfo, true);
            if (Refused.Any())
            {
                ShowNote(Refused.First() == ".pdf" ? Strings.NFAttachmentController_AttachSilent_Die_Akte_enthält_bereits_einen_Verweis_auf_diese_PDF_Datei_ : Strings.NFAttachmentController_AttachSilent_Eine_Akte_darf_nur_PDF_Dateien_als_Verweise_enthalten_);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing file is refused. A file of the same name already stored in the repository with other content is
        /// overwritten (Yes), kept beside it under a new name once that is confirmed (No), or not uploaded (Cancel).
        /// </summary>
        private bool PrivateCheckUploadPrerequisits(ZlpFileInfo FInfo, NFExtendedAttachmentInfo AttachmentInfo)
        {
            FInfo.Refresh();
            if (!FInfo.Exists)
            {
                return false;
            }

            NFFile ExistingFile = RepositoryService.GetFileByFilename(AttachmentInfo.EnginePostfix, AttachmentInfo.RepositoryGuid,
                ZlpPathHelper.GetFileNameWithoutExtension(FInfo.Name), FInfo.Extension);
            bool Exists = false;
            if (ExistingFile == null ||
                !DocumentService.FileUploadNeccessary(AttachmentInfo.EnginePostfix, AttachmentInfo.RepositoryGuid, AttachmentInfo.ProjectGuid, FInfo, ExistingFile, ref Exists) ||
                !Exists)
            {
                return true;
            }

            switch (InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFAttachmentController_PrivateCheckUploadPrerequisits_, FInfo.Name),
                Strings.NFAttachmentController_PrivateCheckUploadPrerequisits_Datei_existiert_bereits, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Information, NFMessageBoxResult.Cancel))
            {
                case NFMessageBoxResult.Yes:
                    AttachmentInfo.ForceUpload = true;
                    return true;
                case NFMessageBoxResult.No:
                    AttachmentInfo.CreateNewFilenameIfExists = true;
                    return InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFAttachmentController_PrivateCheckUploadPrerequisits_2, FInfo.Name),
                        Strings.NFAttachmentController_PrivateCheckUploadPrerequisits_Bestätigung, NFMessageBoxButton.YesNo, NFMessageBoxImage.Information, NFMessageBoxResult.No) == NFMessageBoxResult.Yes;
                default:
                    return false;
            }
        }

        private void AttachSilent(NFExtendedAttachmentInfo AttachmentInfo)
        {
            List<string> Refused = new List<string>();
            if (Attach(AttachmentInfo, Refused) && Refused.Any())
            {
                ShowNote(Refused.First() == ".pdf" ? Strings.NFAttachmentController_AttachSilent_Die_Akte_enthält_bereits_einen_Verweis_auf_diese_PDF_Datei_ : Strings.NFAttachmentController_AttachSilent_Eine_Akte_darf_nur_PDF_Dateien_als_Verweise_enthalten_);
            }
            ProcessFinished(AttachmentInfo, true);
        }

        private void MultipleAttachSilent(IList<NFExtendedAttachmentInfo> AttachmentInfos)
        {
            List<string> Refused = new List<string>();
            foreach (NFExtendedAttachmentInfo AttachmentInfo in AttachmentInfos)
            {
                if (!Attach(AttachmentInfo, Refused))
                {
                    ProcessFinished(AttachmentInfo, false);
                    return;
                }
            }
            if (AttachmentInfos.Any())
            {
                ProcessFinished(AttachmentInfos.First(), true);
            }
            if (Refused.Any(n => n != ".pdf"))
            {
                ShowNote(Strings.NFAttachmentController_AttachSilent_Eine_Akte_darf_nur_PDF_Dateien_als_Verweise_enthalten_);
            }
            if (Refused.Contains(".pdf"))
            {
                ShowNote(Strings.NFAttachmentController_MultipleAttachSilent_Die_Akte_enthält_bereits_Verweise_auf_eine_bzw__mehrere_der_PDF_Dateien_);
            }
        }

        /// <summary>
        /// An attach is over, done or not: the file pool rebuilds its list after a move, the tree and the text editor
        /// show what came to the nodes. Answers Done.
        /// </summary>
        private bool ProcessFinished(NFExtendedAttachmentInfo AttachmentInfo, bool Done)
        {
            EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Publish(AttachmentInfo.AttachAsStructureNode);
            return Done;
        }

        /// <summary>
        /// Attaches one source to the node given, else to a new node under the first parent tree node. An EFile node
        /// (Akte) takes each PDF once and nothing else: the extension of what it refuses goes to Refused. Returns false
        /// when no structure node is selected.
        /// </summary>
        private bool Attach(NFExtendedAttachmentInfo AttachmentInfo, List<string> Refused)
        {
            NFTreeNodeViewModel Parent = AttachmentInfo.ParentTreeNodes.FirstOrDefault();
            if (Parent == null || !(AttachmentInfo.AttachToNode != null || Parent.GetNode() is NFStructureNode))
            {
                ShowNote(Strings.NFAttachmentController_AttachSilent_Es_ist_kein_Strukturpunkt_selektiert_);
                return false;
            }
            EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(Strings.NFAttachmentController_AttachSilent_Anbindung_wird_erzeugt___);

            NFStructureItemViewModel Item = Parent.MyStructureItemViewModel;
            string Engine = Item.Engine.EndpointNamePostfix;
            NFStructureNode ParentNode = Parent.GetNode() as NFStructureNode;
            bool EFile = AttachmentInfo.AttachToNode == null && !AttachmentInfo.AttachAsStructureNode && ParentNode.Category == NFDomainObjectCategoryName.StructureNodeEFile;

            string Source = AttachmentInfo.SourceUri ?? "";
            if (Source.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
            {
                Source = Source.Substring("file:///".Length);
            }
            ZlpFileInfo FInfo = Source.Length > 0 && ZlpIOHelper.FileExists(Source) ? new ZlpFileInfo(Source) : null;
            // A new node of a file takes the file's category, as the rest of the Manager gives it ("$FILE:.pdf"), a web or
            // juris link its type's ("Http", "JurisOnline").
            string FileCategory = FInfo != null ? "$FILE:" + FInfo.Extension : AttachmentInfo.Type == NFAttachmentType.Http || AttachmentInfo.Type == NFAttachmentType.JurisOnline ? AttachmentInfo.Type.ToString() : null;
            if (EFile && (FInfo == null || FInfo.Extension.ToLower() != ".pdf"))
            {
                Refused.Add(FInfo == null ? "" : FInfo.Extension.ToLower());
                return true;
            }

            Guid DocumentId = AttachmentInfo.DocumentGuid;
            if (DocumentId == Guid.Empty && AttachmentInfo.FileGuid != Guid.Empty)
            {
                // A stored file, as the documents pane hands it on, is attached by its document (titled by it where no
                // title is given).
                NFDocument Stored = RepositoryService.GetDocumentForFile(Engine, Item.Repository.Id, AttachmentInfo.FileGuid);
                DocumentId = Stored?.Id ?? Guid.Empty;
                AttachmentInfo.Title = string.IsNullOrEmpty(AttachmentInfo.Title) ? Stored?.Title : AttachmentInfo.Title;
                FileCategory = FileCategory ?? (Stored != null && Stored.Files.Any() ? "$FILE:" + Stored.Files[0].Extension : null);
            }
            if (FInfo != null)
            {
                NFDocument Document = AddDocument(Item, Engine, CopyIfNameExists(Item, Engine, FInfo, AttachmentInfo), AttachmentInfo.ForceUpload);
                if (Document == null)
                {
                    return true;
                }
                DocumentId = Document.Id;
                if (EFile && ParentNode.RelationColumns.SelectMany(n => n.ListItems).SelectMany(n => n.Attachments).Any(n => n.DocumentId == DocumentId))
                {
                    Refused.Add(".pdf");
                    return true;
                }
            }

            NFAttachment Attachment = NFAttachment.GetInstance(Item.Project.Id, DocumentId);
            Attachment.AttachmentType = (int)AttachmentInfo.Type;
            Attachment.Uri = AttachmentInfo.SourceUri;
            Attachment.TargetType = (int)AttachmentInfo.TargetType;
            Attachment.TargetValue1 = AttachmentInfo.TargetValue1;
            Attachment.TargetValue2 = AttachmentInfo.TargetValue2;
            Attachment.Page = AttachmentInfo.Page;
            Attachment.Sheet = AttachmentInfo.Sheet;
            Attachment.RangeStart = AttachmentInfo.RangeStart;
            Attachment.RangeEnd = AttachmentInfo.RangeEnd;

            NFNode Node = AttachmentInfo.AttachToNode;
            if (Node is NFListItem)
            {
                ((NFListItem)Node).AddAttachment(Attachment);
                RepositoryService.SaveListItem(Engine, Item.Repository.Id, (NFListItem)Node);
            }
            else if (Node is NFStructureNode)
            {
                ((NFStructureNode)Node).AddAttachment(Attachment);
                RepositoryService.SaveStructureNode(Engine, Item.Repository.Id, (NFStructureNode)Node);
            }
            else if (AttachmentInfo.AttachAsStructureNode)
            {
                // As the tree's own new sub nodes: expanded first, so the stored children are loaded before the new one.
                Parent.IsExpanded = true;
                NFStructureNode StructureNode = Item.ProjectManager.AddNewStructureNodeAsync(ParentNode, FileCategory);
                StructureNode.Title = AttachmentInfo.Title;
                StructureNode.ReferencedOn = AttachmentInfo.ReferenceDate;
                StructureNode.AddAttachment(Attachment);
                AddAnnotation(Item, StructureNode, AttachmentInfo);
                Parent.AddChildNode(StructureNode, false, false, true, null, true, true);
            }
            else
            {
                // As the tree's own new list items (OnNewEmptyListItem): added to the node, which is saved with it.
                NFListItem ListItem = NFListItem.GetInstance(Item.Project.Id);
                ListItem.Title = AttachmentInfo.Title;
                ListItem.ReferencedOn = AttachmentInfo.ReferenceDate;
                ListItem.Category = FileCategory ?? "ListItem_Standard";
                // In the row that the viewer's ribbon tab chose (0, the first, where none is given).
                ListItem.RelationRowIndex = AttachmentInfo.RelationRowIndex;
                ListItem.AddAttachment(Attachment);
                AddAnnotation(Item, ListItem, AttachmentInfo);
                NFRelationColumn Column = GetRelationColumn(ParentNode, AttachmentInfo);
                if (Column != null)
                {
                    Column.AddListItem(ListItem, -1, true);
                    ListItem.SortIndex = Column.ListItems.Count;
                }
                else
                {
                    ListItem.SortIndex = ParentNode.AddListItem(ListItem);
                }
                if (RepositoryService.SaveStructureNode(Engine, Item.Repository.Id, ParentNode, true, null, true, false) == NFSaveResult.Success)
                {
                    EventAggregator.GetEvent<NFListItemCreatedEvent>().Publish(ListItem);
                }
            }
            // The documents pane lists the document with its nodes (a new list item's row in the items pane tells it so).
            if (DocumentId != Guid.Empty && (Node != null || AttachmentInfo.AttachAsStructureNode))
            {
                EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(new[] { DocumentId });
            }

            if (FInfo != null && AttachmentInfo.DeleteSourceAfterAttach)
            {
                try
                {
                    ZlpIOHelper.DeleteFile(FInfo.FullName);
                }
                catch (Exception)
                {
                }
            }
            return true;
        }

        /// <summary>
        /// The relation column named (an untitled one by "(Unbenannt)"), else the one at the index given; null for the
        /// node's first column.
        /// </summary>
        private NFRelationColumn GetRelationColumn(NFStructureNode StructureNode, NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (!string.IsNullOrWhiteSpace(AttachmentInfo.RelationColumnName))
            {
                return StructureNode.RelationColumns.FirstOrDefault(n =>
                    (string.IsNullOrWhiteSpace(n.Title) ? Strings.NFAttachmentController_GetRelationColumn__Unbenannt__ : n.Title)
                        .Equals(AttachmentInfo.RelationColumnName, StringComparison.InvariantCultureIgnoreCase));
            }
            if (AttachmentInfo.RelationColumnIndex > 0 && AttachmentInfo.RelationColumnIndex < StructureNode.RelationColumns.Count)
            {
                return StructureNode.RelationColumns[AttachmentInfo.RelationColumnIndex];
            }
            return null;
        }

        /// <summary>
        /// An excerpt becomes the node's note, converted from its own format to the notes' one (application/nfrtf).
        /// </summary>
        private void AddAnnotation(NFStructureItemViewModel Item, NFNode Node, NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (!string.IsNullOrWhiteSpace(AttachmentInfo.AnnotationText))
            {
                NFAnnotation Annotation = NFAnnotation.GetInstance(Item.Project.Id);
                Annotation.ReadOnly = AttachmentInfo.AnnotationIsReadOnly;
                Annotation.SourceMimeFormat = AttachmentInfo.AnnotationSourceMimeType;
                Annotation.ContentTextMimeFormat = "application/nfrtf";
                Annotation.ContentText = ConvertAnnotationTextToRtf(AttachmentInfo);
                Node.AddAnnotation(Annotation);
            }
        }

        private string ConvertAnnotationTextToRtf(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo.AnnotationSourceMimeType == "application/nfrtf")
            {
                return AttachmentInfo.AnnotationText;
            }
            try
            {
                return ServiceLocator.Current.GetInstance<INFRichTextManager>().ConvertTextFormatAsText(AttachmentInfo.AnnotationSourceMimeType, "application/nfrtf", AttachmentInfo.AnnotationText);
            }
            catch (Exception)
            {
                ShowNote(Strings.NFAttachmentController_ConvertAnnotationTextToRtf__Der_Text_Inhalt_des_HTML_Dokumentes_konnte_nicht_konvertiert_werden__);
                return "";
            }
        }

        /// <summary>
        /// Where the check let a file stay beside a stored one of its name, the file is attached from a copy in the
        /// temp folder named with the first free counter, e.g. plan_1.pdf (as the document pool's import does).
        /// </summary>
        private ZlpFileInfo CopyIfNameExists(NFStructureItemViewModel Item, string Engine, ZlpFileInfo FInfo, NFExtendedAttachmentInfo AttachmentInfo)
        {
            string Name = ZlpPathHelper.GetFileNameWithoutExtension(FInfo.Name);
            if (!AttachmentInfo.CreateNewFilenameIfExists || !RepositoryService.FileExists(Engine, Item.Repository.Id, Name, FInfo.Extension))
            {
                return FInfo;
            }
            int Counter = 1;
            while (RepositoryService.FileExists(Engine, Item.Repository.Id, Name + "_" + Counter, FInfo.Extension))
            {
                Counter++;
            }
            string Copy = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), Name + "_" + Counter + FInfo.Extension);
            ZlpIOHelper.CopyFile(FInfo.FullName, Copy, true);
            AttachmentInfo.DeleteSourceAfterAttach = true;
            ZlpFileInfo CopyInfo = new ZlpFileInfo(Copy);
            CopyInfo.Refresh();
            return CopyInfo;
        }

        /// <summary>
        /// The file as a document of the repository, as the document pool imports it: the stored document of the file
        /// when there is one (refreshed), else a new one; saved, and its file uploaded where it is new or forced.
        /// </summary>
        private NFDocument AddDocument(NFStructureItemViewModel Item, string Engine, ZlpFileInfo FInfo, bool ForceUpload)
        {
            NFProject Project = Item.Project;
            NFDocument Document = null;
            bool Upload = RepositoryService.FileUploadNeccessary(Engine, Item.Repository.Id, FInfo, Project.Id, Project.FileWorkspacePath, ref Document);
            if (Document != null)
            {
                Upload = Upload || ForceUpload || !DocumentService.Exists(Engine, Item.Repository.Id, Project.Id, Document);
            }

            INFViewerController Viewer = ServiceLocator.Current.GetInstance<INFViewerController>();
            if (Document == null)
            {
                NFFile File = NFFile.GetInstance(FInfo, Upload, Project.FilesInFilesystem, Project.FileWorkspacePath);
                if (Project.FilesInFilesystem)
                    File.MyProjectId = Project.Id;
                SystemService.SetFileSource(File);
                File.PageCount = Viewer != null ? Viewer.GetPageCount(FInfo.FullName) : 1;
                Document = NFDocument.GetInstance();
                Document.Title = FInfo.Name;
                if (Project.FilesInFilesystem)
                    Document.MyProjectId = Project.Id;
                Document.AddFile(File);
            }
            else
            {
                NFFile File = Document.Files.FirstOrDefault(n => n.Extension == FInfo.Extension.ToLower());
                if (File != null)
                {
                    File.Refresh(FInfo, Upload, Project.FilesInFilesystem, Project.FileWorkspacePath);
                }
                if (Document.State == NFEntityState.Unchanged)
                {
                    Document.State = NFEntityState.Modified;
                }
            }

            if (RepositoryService.SaveDocument(Engine, Item.Repository.Id, Document, true, true) != NFSaveResult.Ok)
            {
                return null;
            }
            if (Upload)
            {
                DocumentService.Upload(Engine, Item.Repository.Id, Project.Id, Document);
            }
            return Document;
        }

        private readonly object _PoolLock = new object();
        private List<NFAttachmentInfo> _PoolItems;

        /// <summary>
        /// The attachments kept in the pool file of the pool folder, read afresh on Reset or the first call; null
        /// when that file can't be read (a note tells why when ShowMessages).
        /// </summary>
        public IList<NFAttachmentInfo> GetPoolItems(bool Reset, bool ShowMessages, BackgroundWorker Worker)
        {
            lock (_PoolLock)
            {
                if (Reset || _PoolItems == null)
                {
                    _PoolItems = ReadPool(ShowMessages);
                }
                return _PoolItems == null ? null : new List<NFAttachmentInfo>(_PoolItems);
            }
        }

        /// <summary>
        /// What the viewer hands to the pool is added to its pool file.
        /// </summary>
        private void AddToPool(IList<NFAttachmentInfo> AttachmentInfos)
        {
            lock (_PoolLock)
            {
                var Items = _PoolItems ?? ReadPool(true);
                if (Items == null)
                {
                    return;
                }
                Items.AddRange(AttachmentInfos);
                WritePool(Items);
            }
        }

        /// <summary>
        /// What the pool view deletes leaves its pool file (the entries of the same ids).
        /// </summary>
        public void RemoveFromPool(IList<NFAttachmentInfo> AttachmentInfos)
        {
            lock (_PoolLock)
            {
                var Items = _PoolItems ?? ReadPool(true);
                if (Items == null)
                {
                    return;
                }
                Items.RemoveAll(n => AttachmentInfos.Contains(n));
                WritePool(Items);
            }
        }

        private void WritePool(List<NFAttachmentInfo> Items)
        {
            ZlpIOHelper.CreateDirectory(GetPoolFolder());
            ZlpIOHelper.WriteAllText(ZlpPathHelper.Combine(GetPoolFolder(), NFFilename.AttachmentPoolFilename), JsonConvert.SerializeObject(Items));
            _PoolItems = Items;
        }

        private List<NFAttachmentInfo> ReadPool(bool ShowMessages)
        {
            string PoolFile = ZlpPathHelper.Combine(GetPoolFolder(), NFFilename.AttachmentPoolFilename);
            try
            {
                return (ZlpIOHelper.FileExists(PoolFile) ? JsonConvert.DeserializeObject<List<NFAttachmentInfo>>(ZlpIOHelper.ReadAllText(PoolFile)) : null) ?? new List<NFAttachmentInfo>();
            }
            catch (Exception e)
            {
                if (ShowMessages)
                {
                    ShowNote(PoolFile + ": " + e.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// The private pool under the user's documents, else the shared one of the AttachmentPoolPath setting (the
        /// common documents' one when blank), as the viewer copies files into it.
        /// </summary>
        private string GetPoolFolder()
        {
            string Folder = SystemService.GetBoolSetting(NFSettingName.PrivateAttachmentPool, true)
                ? ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "AttachmentPool")
                : SystemService.GetStringSetting(NFSettingName.AttachmentPoolPath, "");
            return string.IsNullOrWhiteSpace(Folder) ? ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Elvobex", "AttachmentPool") : Folder;
        }

        private void ShowNote(string Text)
        {
            InfrastructureClientService.ShowMessageBox(Text, Strings.NFAttachmentController_ShowAttachmentDialog_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
