/*
 * Saves changed items-grid nodes to the repository, stores the grid's table query as a tag on the
 * current structure node, turns dropped mail messages or files into attachment requests, and
 * downloads the attachments of the selected rows into a temporary folder. The save methods take
 * the engine endpoint postfix and repository id from MyStructureItemViewModel. The drop, file and
 * download methods read them from InfrastructureClientService.ActiveOpenStructureItemViewModel.
 * Dropped mails and added files are collected as NFExtendedAttachmentInfo entries, each parented
 * to the first selected node of the active project structure view. Each collection is published as
 * one NFMultipleAttachSilentEvent, and only when it is not empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Input;
using MailBee.Mime;
using MailBee.Outlook;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        /// <summary>
        /// Walks every row and hands it to Save only when the node itself, or at least one of its
        /// attachments, is Added or Modified. The node must also belong to the project that
        /// MyStructureItemViewModel has open. A modified row whose MyProjectId points to another
        /// project is left unsaved.
        /// </summary>
        public void SaveAll()
        {
            foreach (NFItemRowViewModel row in Rows)
            {
                // FirstOrDefault serves only as an existence test here: the code needs to know
                // whether any attachment is pending, not which one.
                NFAttachment projectAttachment = row.Node.GetAttachments().FirstOrDefault(
                    n =>
                    n.State == NFEntityState.Added || n.State == NFEntityState.Modified);

                if (row.Node.State == NFEntityState.Added || row.Node.State == NFEntityState.Modified ||
                    projectAttachment != null)
                {
                    // The null check comes first so the project id comparison never dereferences a
                    // missing structure item view model.
                    if (MyStructureItemViewModel != null &&
                        row.Node.MyProjectId == MyStructureItemViewModel.Project.Id)
                    {
                        Save(row);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on DomainObjectType, compared as an int against the NFDomainObjectType
        /// values, and does nothing for any other type. Only the project branch checks the save
        /// result. The structure node and list item branches ignore whatever the repository call
        /// returns.
        /// </summary>
        public void Save(NFNode Node)
        {
            switch (Node.DomainObjectType)
            {
                case (int)NFDomainObjectType.Project:

                    // The node is cast with "as", so a node whose type code says Project but which
                    // is not an NFProject reaches SaveProject as null.
                    NFSaveResult saveResult = RepositoryService.SaveProject(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        MyStructureItemViewModel.Repository.Id,
                        Node as NFProject);

                    // UI refresh and the NFProjectNodeSavedEvent happen only after a successful
                    // save, so subscribers never see a project that failed to persist.
                    if (saveResult == NFSaveResult.Ok)
                    {
                        MyStructureItemViewModel.RaisePropertyChangedEvents();
                        EventAggregator.GetEvent<NFProjectNodeSavedEvent>().Publish(Node as NFProject);
                    }

                    break;

                case (int)NFDomainObjectType.StructureNode:
                    // Sync copies are refreshed before saving because the returned list of nodes
                    // to dissolve is passed into SaveStructureNode. Reversing the order would save
                    // without that list.
                    List<NFNode> nodesToDissolve = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel,
                        Node);

                    RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        MyStructureItemViewModel.Repository.Id,
                        Node as NFStructureNode,
                        false,
                        nodesToDissolve);

                    break;

                case (int)NFDomainObjectType.ListItem:
                    // Same order as for structure nodes: the dissolve list from
                    // RefreshLoadedSyncCopies must exist before SaveListItem receives it.
                    List<NFNode> nodesToDissolveLi = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel,
                        Node);

                    RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        MyStructureItemViewModel.Repository.Id,
                        Node as NFListItem,
                        false,
                        nodesToDissolveLi);

                    break;
            }
        }

        /// <summary>
        /// Copies the view's serialized table query into memory and stores its bytes in the
        /// "$NF_ItemsTableQuery" tag of the current node. If the tag exists, matched by name
        /// ignoring case, its blob is replaced and it is marked Modified. Otherwise a new Blob tag
        /// is created, added to the node and saved. If Node is not an NFStructureNode, the view's
        /// query is still read but nothing is stored.
        /// </summary>
        public void SaveTableQuery()
        {
            using (MemoryStream tqStream = new MemoryStream())
            {
                // Copying into a MemoryStream lets ToArray produce the complete byte array for
                // ValueBlob, whatever kind of stream the view returns.
                View.SaveTableQuery().CopyTo(tqStream);

                NFStructureNode structureNode = Node as NFStructureNode;

                if (structureNode != null)
                {
                    NFTag tableQueryTag = structureNode.Tags.FirstOrDefault(
                    n =>
                    n.Name.Equals(
                        "$NF_ItemsTableQuery",
                        StringComparison.InvariantCultureIgnoreCase));

                    if (tableQueryTag != null)
                    {
                        tableQueryTag.ValueBlob = tqStream.ToArray();
                        // Marking the tag Modified tells the repository to update it rather than
                        // insert it.
                        tableQueryTag.State = NFEntityState.Modified;
                        RepositoryService.SaveTag(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                            MyStructureItemViewModel.Repository.Id,
                            tableQueryTag);
                    }
                    else
                    {
                        // New tags are created for the currently open project's id with SortIndex
                        // 0. AddTag attaches the tag to the node in memory before SaveTag persists
                        // it.
                        tableQueryTag = NFTag.GetInstance(MyStructureItemViewModel.Project.Id);
                        tableQueryTag.Type = "Blob";
                        tableQueryTag.Name = "$NF_ItemsTableQuery";
                        tableQueryTag.SortIndex = 0;
                        tableQueryTag.ValueBlob = tqStream.ToArray();

                        structureNode.AddTag(tableQueryTag);
                        RepositoryService.SaveTag(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                            MyStructureItemViewModel.Repository.Id,
                            tableQueryTag);
                    }
                }
            }
        }

        /// <summary>
        /// Afterwards SelectedListItemByPreset is null in every case. The check only skips the
        /// assignment when it is already null.
        /// </summary>
        public void CheckForListItemPreSelection()
        {
            if (SelectedListItemByPreset != null)
            {
                SelectedListItemByPreset = null;
            }
        }

        /// <summary>
        /// Reads the dropped names and content streams by index and parses each stream as a
        /// message. An entry without body, sender, subject or recipients is treated as a plain file
        /// and copied to the temp directory. Any other entry is saved as a uniquely named .msg
        /// file. Its attachments and embedded messages may be extracted beside it, and its embedded
        /// items may be stripped. It is then queued with a built title and its RTF body as a
        /// read-only annotation. Each temporary source is marked for deletion after it is attached.
        /// </summary>
        public void AddDroppedMailMessageWithAttachments(NFOutlookDataObject OutlookDataObject)
        {
            List<NFExtendedAttachmentInfo> extAttachmentsInfos = new List<NFExtendedAttachmentInfo>();

            // filenames[i] and streams[i] describe the same dropped item, so both arrays are
            // expected to have at least filenames.Length entries.
            string[] filenames = (string[])OutlookDataObject.GetData("FileGroupDescriptor");
            MemoryStream[] streams = (MemoryStream[])OutlookDataObject.GetData("FileContents");

            for (int i = 0; i < filenames.Length; i++)
            {
                string filename = filenames[i];
                MemoryStream stream = streams[i];

                NFOutlookStorage.Message mail = new NFOutlookStorage.Message(stream);

                // When every message field is empty, the stream is taken to be a plain file rather
                // than a mail, such as an attachment dragged directly out of a message.
                if (mail.BodyRTF == null && mail.BodyText == null && mail.From == null && mail.Subject == null &&
                    !mail.Recipients.Any())
                {
                    // The plain file keeps its original file name inside the temp directory. Its
                    // extension, name and last write time then become the entry's source type,
                    // title and reference date.
                    string newFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), ZlpPathHelper.GetFileName(filename));

                    FileStream fileStream = new ZlpFileInfo(newFilename).OpenCreate();
                    // WriteTo copies the whole buffer of the MemoryStream regardless of its
                    // current position, so the stream does not need to be rewound after parsing.
                    stream.WriteTo(fileStream);

                    fileStream.Close();

                    ZlpFileInfo fi = new ZlpFileInfo(newFilename);

                    // SelectedNodes[0] requires at least one selected node in the active project
                    // structure view. FileGuid stays Guid.Empty, and DeleteSourceAfterAttach
                    // removes the temp copy once it is attached.
                    NFExtendedAttachmentInfo extAttInfo = new NFExtendedAttachmentInfo
                                                                                          {
                                                                                              EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                              RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                                              ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                                              FileGuid = Guid.Empty,
                                                                                              ParentTreeNodes =
                                                                                                  new List
                                                                                                  <NFTreeNodeViewModel>
                                                                                                      {
                                                                                                          InfrastructureClientService
                                                                                                              .ActiveOpenProjectStructureViewModel
                                                                                                              .SelectedNodes
                                                                                                              [0]
                                                                                                      },
                                                                                              AttachAsStructureNode =
                                                                                                  false,
                                                                                              SourceUri = newFilename,
                                                                                              SourceType = fi.Extension,
                                                                                              Title = fi.Name,
                                                                                              ReferenceDate =
                                                                                                  fi.LastWriteTime,
                                                                                              DeleteSourceAfterAttach
                                                                                                  = true,
                                                                                              CreateNewFilenameIfExists = true
                                                                                          };
                    extAttachmentsInfos.Add(extAttInfo);
                }
                else
                {
                    // The drag name is made file-system compatible, cut to 40 characters and
                    // trimmed, then suffixed with a GUID and ".msg". For example, a 55-character
                    // name becomes its first 40 characters, "_", a 36-character GUID and ".msg",
                    // so repeated drops of the same mail never collide.
                    string compatibleName = NFSystemTools.MakeStringFileSystemCompatible(filename, true);
                    if (compatibleName.Length > 40)
                    {
                        compatibleName = compatibleName.Substring(0, 40).Trim();
                    }

                    string filenameCompat = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), compatibleName + "_" + Guid.NewGuid() + ".msg");

                    // If the derived name is invalid, a generic "Mail_" plus GUID name is tried.
                    // If that also fails, the method returns at once: nothing collected so far is
                    // published, and later dropped items are not processed.
                    if (!NFSystemTools.IsValidFilename(filenameCompat))
                    {
                        filenameCompat = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "Mail_" + Guid.NewGuid() + ".msg");

                        if (!NFSystemTools.IsValidFilename(filenameCompat))
                        {
                            return;
                        }
                    }

                    // The message is written to disk first because MsgConvert reads the .msg file
                    // to build the MailBee MailMessage. That object supplies the attachments,
                    // subject and sent date used below.
                    mail.Save(filenameCompat);

                    MsgConvert msgConv = new MsgConvert();
                    MailMessage mailMessage = msgConv.MsgToMailMessage(filenameCompat);

                    // With the AttachMailsWithAttachmentsAsChildren setting on (default off), the
                    // attachments and embedded messages are written into a temp subfolder. The
                    // subfolder is named after the saved .msg file without its extension.
                    if (SystemService.GetBoolSetting("AttachMailsWithAttachmentsAsChildren", false))
                    {
                        string tempMailFolder = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), ZlpPathHelper.GetFileNameWithoutExtension(filenameCompat));
                        ZlpIOHelper.CreateDirectory(tempMailFolder);

                        foreach (MailBee.Mime.Attachment attachment in mailMessage.Attachments)
                        {
                            // Starts as an empty string so the catch block can report a name even
                            // when the failure happens before the name is built.
                            string attachmentFilename = "";

                            try
                            {
                                ZlpFileInfo mattFi = new ZlpFileInfo(attachment.Filename);

                                // Target name pattern is the base name, "_", a GUID and the
                                // original extension. For example, "report.pdf" becomes
                                // "report_<guid>.pdf" inside the mail folder.
                                attachmentFilename = ZlpPathHelper.Combine(tempMailFolder,
                                                                           ZlpPathHelper.GetFileNameWithoutExtension(
                                                                               attachment.Filename) + "_" +
                                                                           Guid.NewGuid() + mattFi.Extension);

                                // Up to three names are tried in turn: the full generated name, a
                                // name trimmed by TryTrimNameOfFile and given a fresh GUID, and a
                                // 40-character base name. If the last one is still invalid, the
                                // attachment is skipped without any message.
                                if (NFSystemTools.IsValidFilename(attachmentFilename))
                                {
                                    attachment.Save(attachmentFilename, true);
                                }
                                else
                                {
                                    if (NFSystemTools.TryTrimNameOfFile(attachmentFilename, out attachmentFilename))
                                    {
                                        attachmentFilename = ZlpPathHelper.Combine(tempMailFolder,
                                                                           ZlpPathHelper.GetFileNameWithoutExtension(
                                                                               attachmentFilename) + "_" +
                                                                           Guid.NewGuid() + mattFi.Extension);
                                        attachment.Save(attachmentFilename, true);
                                    }
                                    else
                                    {
                                        // This reuses the outer compatibleName variable. That is
                                        // harmless because filenameCompat was already built from
                                        // it before the loop.
                                        compatibleName = ZlpPathHelper.GetFileNameWithoutExtension(attachment.Filename);
                                        if (compatibleName.Length > 40)
                                        {
                                            compatibleName = compatibleName.Substring(0, 40).Trim();
                                        }
                                        attachmentFilename = ZlpPathHelper.Combine(tempMailFolder,
                                                                                   compatibleName + "_" +
                                                                                   Guid.NewGuid() + mattFi.Extension);

                                        if (NFSystemTools.IsValidFilename(attachmentFilename))
                                        {
                                            attachment.Save(attachmentFilename, true);
                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // A failure on one attachment writes two protocol entries, a
                                // formatted message with the target name and then the exception
                                // text, and the loop continues with the next attachment.
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
                                               .Publish(
                                                   string.Format(
                                                       Strings.
                                                           NFItemsViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___,
                                                       attachmentFilename));
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
                                               .Publish(exc.Message);
                            }
                        }

                        // Embedded messages are saved as .msg files named after their subject.
                        // Here the subject is cut to 40 characters without trimming, and a GUID
                        // keeps the names unique.
                        foreach (NFOutlookStorage.Message subMessage in mail.Messages)
                        {
                            string subMessageFilename = "";

                            try
                            {
                                string compatibleSubjectName = NFSystemTools.MakeStringFileSystemCompatible(subMessage.Subject, false);
                                if (compatibleSubjectName.Length > 40)
                                {
                                    compatibleSubjectName = compatibleSubjectName.Substring(0, 40);
                                }
                                subMessageFilename = ZlpPathHelper.Combine(tempMailFolder,
                                                                           compatibleSubjectName + "_" + Guid.NewGuid() + ".msg");

                                subMessage.Save(subMessageFilename);
                            }
                            catch (Exception exc)
                            {
                                // As with attachments, a failing embedded message is logged to the
                                // protocol and does not stop the remaining ones.
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
                                               .Publish(
                                                   string.Format(
                                                       Strings.
                                                           NFItemsViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___,
                                                       subMessageFilename));
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>()
                                               .Publish(exc.Message);
                            }
                        }
                    }

                    // RemoveAttachmentsFromMails (default off) strips embedded items and
                    // overwrites the saved .msg. This runs after extraction and after mailMessage
                    // was parsed, so the extracted children and the subject and date still come
                    // from the full message.
                    if (SystemService.GetBoolSetting("RemoveAttachmentsFromMails", false))
                    {
                        mail.ClearSubMessagesAndAttachments();
                        mail.Save(filenameCompat);
                    }

                    // The date defaults to now. If reading DateSent throws, the item is typed
                    // ".vcf" instead of ".msg" and keeps the current time as its reference date.
                    DateTime? referenceDate = DateTime.Now;
                    string mailExtension = ".msg";

                    try
                    {
                        referenceDate = mailMessage.DateSent;
                    }
                    catch
                    {
                        mailExtension = ".vcf";
                    }

                    string displayName = "";

                    // The title is built only when the subject has text; otherwise it stays empty.
                    // For example, subject "Offer", sender "a@x" and recipients b and c give
                    // "~~~Offer [a@x", the localized connector text, then "b, c]". Without a
                    // sender, the bracket starts directly with the connector.
                    if (!string.IsNullOrWhiteSpace(mailMessage.Subject))
                    {
                        displayName = "~~~" + mailMessage.Subject;
                        
                        if (!string.IsNullOrWhiteSpace(mail.From) || mail.Recipients.Any())
                        {
                            displayName += " [";

                            displayName += string.IsNullOrWhiteSpace(mail.From) ? "" : mail.From;
                            displayName += mail.Recipients.Any() ? Strings.NFItemsViewModel_AddDroppedMailMessageWithAttachments__an_ : "";
                            
                            bool firstRecipient = true;

                            foreach (NFOutlookStorage.Recipient recipient in mail.Recipients)
                            {
                                if (!firstRecipient)
                                {
                                    displayName += ", ";
                                }

                                // Each recipient is shown by email address when one is present,
                                // otherwise by display name. Recipients after the first are
                                // separated by ", ".
                                displayName += !string.IsNullOrWhiteSpace(recipient.Email) ? recipient.Email : recipient.DisplayName;

                                firstRecipient = false;
                            }

                            displayName += "]";
                        }
                    }

                    // The entry uses the saved .msg as its source and the computed type, title and
                    // date. It stores the RTF body, or an empty string, as a read-only
                    // "application/nfrtf" annotation.
                    NFExtendedAttachmentInfo extAttInfo = new NFExtendedAttachmentInfo
                                                                                          {
                                                                                              EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                              RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                                              ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                                              FileGuid = Guid.Empty,
                                                                                              ParentTreeNodes =
                                                                                                  new List
                                                                                                  <NFTreeNodeViewModel>
                                                                                                      {
                                                                                                          InfrastructureClientService
                                                                                                              .ActiveOpenProjectStructureViewModel
                                                                                                              .SelectedNodes
                                                                                                              [0]
                                                                                                      },
                                                                                              AttachAsStructureNode =
                                                                                                  false,
                                                                                              SourceUri = filenameCompat,
                                                                                              SourceType = mailExtension,
                                                                                              Title = displayName,
                                                                                              ReferenceDate =
                                                                                                  referenceDate,
                                                                                              AnnotationSourceMimeType =
                                                                                                  "application/nfrtf",
                                                                                              AnnotationText =
                                                                                                  mail.BodyRTF ?? "",
                                                                                              AnnotationIsReadOnly =
                                                                                                  true,
                                                                                              DeleteSourceAfterAttach
                                                                                                  = true,
                                                                                              CreateNewFilenameIfExists = true
                                                                                          };
                    extAttachmentsInfos.Add(extAttInfo);
                }

                // The parsed message is disposed after its entry is built. The saved files on disk
                // stay in place for the attach step.
                mail.Dispose();
            }

            // All entries of one drop go out in a single NFMultipleAttachSilentEvent, and nothing
            // is published when no entry was built.
            if (extAttachmentsInfos.Any())
            {
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(extAttachmentsInfos);
            }
        }

        /// <summary>
        /// Builds one attachment request per existing path; paths that do not exist are skipped
        /// without notice. Each file gets a reference date from the settings. ExpandMailMessageFile
        /// may replace the file, extension, date, title and annotation. Copy decides whether the
        /// original file survives.
        /// </summary>
        public void AddFiles(StringCollection Filenames, bool Copy = true)
        {
            List<NFExtendedAttachmentInfo> extAttachmentsInfos = new List<NFExtendedAttachmentInfo>();

            foreach (string filename in Filenames)
            {
                ZlpFileInfo fi = new ZlpFileInfo(filename);
                fi.Refresh();

                if (fi.Exists)
                {
                    // In a batch of several files, an .xfdf file is dropped when the same batch
                    // holds a .pdf with the same base name, ignoring case. For example, "a.pdf"
                    // and "A.xfdf" yield only the PDF. Only names are compared, not folders.
                    if (Filenames.Count > 1 && fi.Extension == ".xfdf")
                    {
                        bool skip = false;

                        foreach (string testFn in Filenames)
                        {
                            ZlpFileInfo testFi = new ZlpFileInfo(testFn);
                            testFi.Refresh();

                            if (testFi.Extension == ".pdf" &&
                                ZlpPathHelper.GetFileNameWithoutExtension(fi.FullName).ToLower() == ZlpPathHelper.GetFileNameWithoutExtension(testFi.FullName).ToLower())
                            {
                                skip = true;
                                break;
                            }
                        }

                        if (skip)
                        {
                            continue;
                        }
                    }

                    string extension = fi.Extension;
                    string newAnnotationText = "";
                    string title = "";
                    DateTime? referenceDate = null;

                    // AutoDateTimeForDocuments defaults to true. The "LastAccess" setting value
                    // maps to the file's last write time, and "Now" or any unknown value gives the
                    // current time. With the setting off, the date stays null unless the expansion
                    // below sets it.
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now":
                                referenceDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                referenceDate = fi.LastWriteTime;
                                break;
                            default:
                                referenceDate = DateTime.Now;
                                break;
                        }
                    }

                    // The ref arguments are in-out: the helper may rewrite extension, date, title
                    // and annotation text. An empty or whitespace result means the original file
                    // is used as the source.
                    string attachFilename = InfrastructureClientService.ExpandMailMessageFile(fi.FullName, ref extension,
                                                                                    ref referenceDate,
                                                                                   ref title,
                                                                                   ref newAnnotationText);

                    // If the expansion produced a file, that file becomes the source; otherwise
                    // the original path does. DeleteSourceAfterAttach is true either when a
                    // produced file exists or when Copy is false. AnnotationIsReadOnly holds for
                    // ".msg" in any letter case.
                    NFExtendedAttachmentInfo extAttInfo = new NFExtendedAttachmentInfo
                                                                                          {
                                                                                              EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                              RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                                              ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                                              FileGuid = Guid.Empty,
                                                                                              ParentTreeNodes =
                                                                                                  new List
                                                                                                  <NFTreeNodeViewModel>
                                                                                                      {
                                                                                                          InfrastructureClientService
                                                                                                              .ActiveOpenProjectStructureViewModel
                                                                                                              .SelectedNodes
                                                                                                              [0]
                                                                                                      },
                                                                                              AttachAsStructureNode =
                                                                                                  false,
                                                                                              SourceUri =
                                                                                                  string.IsNullOrWhiteSpace
                                                                                                  (attachFilename)
                                                                                                      ? fi.FullName
                                                                                                      : attachFilename,
                                                                                              SourceType = extension,
                                                                                              Title =
                                                                                                  string.
                                                                                                      IsNullOrWhiteSpace
                                                                                                      (title)
                                                                                                      ? fi.Name
                                                                                                      : title,
                                                                                              ReferenceDate =
                                                                                                  referenceDate,
                                                                                              AnnotationText =
                                                                                                  newAnnotationText,
                                                                                              AnnotationIsReadOnly =
                                                                                                  extension.ToLower() ==
                                                                                                  ".msg",
                                                                                              DeleteSourceAfterAttach
                                                                                                  = Copy ? !string.IsNullOrWhiteSpace(attachFilename) : true
                                                                                          };

                    try
                    {
                        // When moving (Copy false) and a produced file replaced the source, the
                        // original is not referenced by the entry. It is therefore deleted here,
                        // before the event is published, and any deletion error is ignored.
                        if (!Copy && !string.IsNullOrWhiteSpace(attachFilename))
                        {
                            ZlpIOHelper.DeleteFile(fi.FullName);
                        }
                    }
                    catch
                    {
                    }

                    extAttachmentsInfos.Add(extAttInfo);
                }
            }

            if (extAttachmentsInfos.Any())
            {
                // As with dropped mails, every file of one call is attached through a single
                // NFMultipleAttachSilentEvent.
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(extAttachmentsInfos);
            }
        }

        /// <summary>
        /// Collects the distinct document ids attached to the selected rows and loads those
        /// documents. It then recreates the "_NfClipboard" temp folder and downloads each existing
        /// document into it. For every document, it returns the path of the first non-.xfdf file
        /// that is present after download. The wait cursor and the disabled file watcher are
        /// restored in the finally block on every exit, including the early return.
        /// </summary>
        public IList<string> GetSelectedAttachmentFilenames()
        {
            List<string> result = new List<string>();

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The repository file watcher is switched off for the whole download and switched
                // back on in the finally block.
                RepositoryService.EnableFileWatcher(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

                List<Guid> docIds = new List<Guid>();

                foreach (NFItemRowViewModel iRViewModel in SelectedRows)
                {
                    if (iRViewModel.Node.HasAttachments)
                    {
                        // Structure nodes and list items expose Attachments through separate
                        // types, so each is cast and walked on its own.
                        if (iRViewModel.Node is NFStructureNode)
                        {
                            foreach (NFAttachment attachment2 in (iRViewModel.Node as NFStructureNode).Attachments)
                            {
                                // The Contains check keeps the list distinct, so a document
                                // attached to several selected rows is fetched and downloaded only
                                // once.
                                if (!docIds.Contains(attachment2.DocumentId))
                                {
                                    docIds.Add(attachment2.DocumentId);
                                }
                            }
                        }

                        if (iRViewModel.Node is NFListItem)
                        {
                            foreach (NFAttachment attachment2 in (iRViewModel.Node as NFListItem).Attachments)
                            {
                                if (!docIds.Contains(attachment2.DocumentId))
                                {
                                    docIds.Add(attachment2.DocumentId);
                                }
                            }
                        }
                    }
                }

                // With no attachments selected, no repository call is made and an empty list is
                // returned.
                if (docIds.Count > 0)
                {
                    IList<NFDocument> docs = RepositoryService.GetDocumentsById(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, docIds);
                    
                    if (docs != null && docs.Count > 0)
                    {
                        string tempClipboardFolder = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "_NfClipboard");

                        // The folder is cleared by deleting it entirely. If deletion fails,
                        // typically because files in it are still open, the user is warned and an
                        // empty list is returned.
                        if (ZlpIOHelper.DirectoryExists(tempClipboardFolder))
                        {
                            try
                            {
                                ZlpIOHelper.DeleteDirectory(tempClipboardFolder, true);
                            }
                            catch
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format("Es werden noch Dateien aus dem Verzeichnis\n\n{0}\n\nverwendet. Bitte schließen Sie diese Dateien und versuchen Sie die Operation danach erneut.", tempClipboardFolder), Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                                return result;
                            }
                        }

                        ZlpIOHelper.CreateDirectory(tempClipboardFolder);

                        foreach (NFDocument document in docs)
                        {
                            // Exists is checked first, so Download runs only for documents whose
                            // file is present. Each document's files land in tempClipboardFolder.
                            if (DocumentService.Exists(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, document) 
                                && 
                                DocumentService.Download(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, document, tempClipboardFolder, true, true, false, false))
                            {
                                // Only the first file that is not an .xfdf is used, so a document
                                // holding only .xfdf files adds nothing to the result.
                                NFFile file = document.Files.FirstOrDefault(f => f.Extension != ".xfdf");
                                
                                if (file != null)
                                {
                                    string fileNamePlain = file.Name;

                                    // Any folder part in file.Name is removed by keeping the text
                                    // after the last backslash. Name and Extension are then
                                    // joined: Name "sub\letter" with Extension ".pdf" gives
                                    // tempClipboardFolder plus "letter.pdf".
                                    if (file.Name.LastIndexOf(@"\", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                    {
                                        fileNamePlain = file.Name.Substring(file.Name.LastIndexOf(@"\", StringComparison.InvariantCultureIgnoreCase) + 1);
                                    }

                                    string downloadedFile = ZlpPathHelper.Combine(tempClipboardFolder, fileNamePlain + file.Extension);

                                    // A path is returned only if the file actually exists. Its
                                    // attributes are reset to Normal first, which clears flags
                                    // such as read-only.
                                    if (ZlpIOHelper.FileExists(downloadedFile))
                                    {
                                        ZlpIOHelper.SetFileAttributes(downloadedFile, ZetaLongPaths.Native.FileAttributes.Normal);
                                        
                                        result.Add(downloadedFile);
                                    }
                                }
                            }
                        }
                    }
                }

                // The list can be empty when nothing was selected, no document was found, or no
                // download succeeded.
                return result;
            }
            finally
            {
                // Runs on every exit, including the early return and any exception, so the file
                // watcher and the cursor never stay in their temporary state.
                RepositoryService.EnableFileWatcher(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);
                Mouse.OverrideCursor = null;
            }
        }
    }
}
