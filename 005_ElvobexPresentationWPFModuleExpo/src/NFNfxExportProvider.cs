/*
 * Exports either a project or a structure node, taken from the first entry of RootNodes, into one
 * zip archive at ExportDefinition.TargetUri. Execute first deletes leftover JSON and zip files
 * that use fixed names in the temp directory, and recreates an empty _NfDownload folder. When
 * files are requested, it downloads each related document there, copies every checked-out file to
 * a name prefixed with its Id, and packs those files into files.zip. It then writes the root node
 * and the document list as indented JSON with one shared serializer, bundles these files with
 * files.zip into the final archive, and removes the intermediates. Progress and errors go to the
 * protocol through the export manager's event aggregator. Exceptions raised inside the try block
 * come back as an Error result instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    [Serializable]
    // ReSharper disable once InconsistentNaming
    public class NFNfxExportProvider : NFExportProvider, INFExportProvider, IDisposable
    {
        //..........................................................

        #region Constructor, Destructor

        //------------------------------------------------
        public NFNfxExportProvider(INFExportManager ExportManager)
            : base(ExportManager)
        {
        }

        /// <summary>
        /// Dispose(bool) sets this flag at the end of its first call, whether that call comes from
        /// Dispose or from the finalizer, so the guarded release block runs at most once per
        /// instance.
        /// </summary>
        private bool _Disposed;
        //.............................................................
        public override void Dispose()
        {
            // The base class is disposed first, and on every call of Dispose, because the
            // _Disposed flag only guards this class's own block.
            base.Dispose();

            Dispose(true);
            // Once Dispose has run, the finalizer has nothing left to do, so the runtime is told
            // to skip it for this instance.
            GC.SuppressFinalize(this);
        }

        //.............................................................
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                // disposing is true only on the explicit Dispose path, where other managed objects
                // may still be touched; from the finalizer it is false.
                if (disposing)
                {
                }

                // helploser Speicher ...
            }

            _Disposed = true;
        }

        //............................................................
        // ReSharper disable once RedundantOverriddenMember
        public override string ToString()
        {
            return base.ToString();
        }

        //............................................................
        ~NFNfxExportProvider()
        {
            Dispose(false); // mit false aurufen sonst passiert ggf. nichts weil _Disposed bereits true ist
        }

        #endregion Constructor, Destructor

        //..........................................................

        #region interface INFExportProvider

        //---------------------------------------------
        public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
        {
            // The result starts as Ok and can only be downgraded. A serializer error, a failed
            // final delete of the download folder or any caught exception switches it to Error.
            NFExportResult Result = new NFExportResult();
            Result.ResultCode = NFExportResultCode.Ok;
            // TargetUri and the definition are copied in before the try block, so a failed export
            // still reports where it was meant to go.
            Result.TargetUri = ExportDefinition.TargetUri;
            Result.ExportDefinition = ExportDefinition;

            try
            {
                // All intermediate files use fixed names in the temp directory and are shared by
                // both branches. projectinfo.json and projectdata.json are written only for a
                // project, and substructuredata.json only for a structure node.
                string ProjectInfoFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                    "projectinfo.json");

                string ProjectDataFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                    "projectdata.json");

                string SubstructureDataFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                    "substructuredata.json");

                string DocumentDataFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                    "documentdata.json");

                // files.zip holds the downloaded document files and is later added as a single
                // entry of the final archive, so it ends up as a zip inside the zip.
                string FilesZipFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "files.zip");

                // Leftovers from an earlier run must go first, because the final archive adds each
                // of these files whenever it exists. A stale files.zip would otherwise end up
                // inside an export made without files.
                _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                    .Publish(NFDokChaStrings.Exp_ExportImport_Generate_ProtocolFiles_Start);

                // A failure to delete here throws and ends the export in the outer catch, unlike
                // the ignored failures on the download folder below.
                if (ZlpIOHelper.FileExists(ProjectInfoFilePath))
                    // ggf. vorhanden
                {
                    ZlpIOHelper.DeleteFile(ProjectInfoFilePath);
                }

                if (ZlpIOHelper.FileExists(ProjectDataFilePath))
                    // ggf. vorhanden
                {
                    ZlpIOHelper.DeleteFile(ProjectDataFilePath);
                }

                if (ZlpIOHelper.FileExists(SubstructureDataFilePath))
                    // ggf. vorhanden
                {
                    ZlpIOHelper.DeleteFile(SubstructureDataFilePath);
                }

                if (ZlpIOHelper.FileExists(DocumentDataFilePath))
                    // ggf. vorhanden
                {
                    ZlpIOHelper.DeleteFile(DocumentDataFilePath);
                }

                if (ZlpIOHelper.FileExists(FilesZipFilePath))
                    // ggf. vorhanden
                {
                    ZlpIOHelper.DeleteFile(FilesZipFilePath);
                }

                _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                    .Publish(NFDokChaStrings.Exp_ExportImport_Generate_ProtocolFiles_End);

                // Downloads go to a fixed _NfDownload folder under temp, which is emptied and
                // recreated so that each export starts without the files of the previous one.
                string DownloadDestinationPath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                    "_NfDownload");

                if (ZlpIOHelper.DirectoryExists(DownloadDestinationPath))
                {
                    // Each file's attributes are reset to Normal first, because a read-only file
                    // would make the recursive delete fail. A file whose attributes cannot be
                    // changed is simply passed over.
                    foreach (ZlpFileInfo NfdFile in ZlpIOHelper.GetFiles(DownloadDestinationPath, "*.*",
                                 SearchOption.AllDirectories))
                    {
                        try
                        {
                            ZlpIOHelper.SetFileAttributes(NfdFile.FullName, ZetaLongPaths.Native.FileAttributes.Normal);
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        // A failed delete is ignored and the export carries on with the folder as
                        // it is.
                        ZlpIOHelper.DeleteDirectory(DownloadDestinationPath, true);
                    }
                    catch
                    {
                    }
                }

                ZlpIOHelper.CreateDirectory(DownloadDestinationPath);

                // One serializer is shared by all JSON files of this run. IsoDateTimeConverter
                // writes DateTime values as ISO 8601 text, and NullValueHandling.Ignore leaves out
                // null properties, so absent values appear as missing keys rather than as null.
                JsonSerializer Serializer = new JsonSerializer();
                Serializer.Converters.Add(new IsoDateTimeConverter());
                Serializer.NullValueHandling = NullValueHandling.Ignore;
                // Every error is marked handled, so the serializer skips the failing member and
                // keeps writing. An error is raised for each enclosing object as well, and the
                // comparison admits only the call for the object where it arose, so each error is
                // recorded once: Error with code 100 and the message on its own line. The archive
                // is still written.
                Serializer.Error += delegate(object Sender, Newtonsoft.Json.Serialization.ErrorEventArgs Args)
                {
                    if (Args.CurrentObject == Args.ErrorContext.OriginalObject) // nur für Root-Datensatz
                    {
                        Result.ResultCode = NFExportResultCode.Error;
                        Result.ErrorCode = 100;
                        Result.ErrorMessage += Args.ErrorContext.Error.Message;
                        Result.ErrorMessage += Environment.NewLine;
                    }

                    Args.ErrorContext.Handled = true;
                };

                // Cancellation is checked between the expensive steps. A cancel throws here, and
                // the outer catch returns it as an Error result carrying the exception text.
                CancelToken.ThrowIfCancellationRequested();

                // Only Project and StructureNode roots are handled; any other SourceRootType skips
                // the switch and returns Ok without writing an archive. Both branches export
                // RootNodes[0] only, and an empty list throws into the outer catch.
                switch (ExportDefinition.SourceRootType)
                {
                    case NFDomainObjectType.Project:

                        // If the first node is not an NFProject, nothing is exported, but the
                        // cleanup after this block still runs and the result stays Ok.
                        if (RootNodes[0] is NFProject currentProject)
                        {
                            // The list stays empty when OnlyStructureNodes is set. In that case no
                            // files are downloaded and documentdata.json holds an empty JSON
                            // array.
                            List<NFDocument> documentsOfProject = new List<NFDocument>();

                            if (!ExportDefinition.OnlyStructureNodes)
                            {
                                _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                    .Publish(NFDokChaStrings.Exp_ExportImport_Generate_ProtocolFiles_EnterBgFunction);

                                // The project's attachments supply the document ids. The loop
                                // keeps each id once, in first-seen order, so attachments pointing
                                // to documents A, B, A give [A, B] and each document is loaded and
                                // downloaded once.
                                List<NFAttachment> attachmentsOfProject = _ExportManager.DocumentService
                                    .GetAllAttachmentDataByDownloadFile(ExportDefinition.EnginePostfix,
                                        ExportDefinition.RepositoryGuid, currentProject.Id).ToList();

                                List<Guid> DocumentIds = new List<Guid>();

                                foreach (NFAttachment Attachment in attachmentsOfProject)
                                {
                                    if (!DocumentIds.Contains(Attachment.DocumentId))
                                    {
                                        DocumentIds.Add(Attachment.DocumentId);
                                    }
                                }

                                _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                    .Publish(NFDokChaStrings.Exp_ExportImport_Generate_ProtocolFiles_ExitBgFunction);

                                // The full document data for those ids is loaded. This list is
                                // both the download set and the content of documentdata.json.
                                documentsOfProject = _ExportManager.DocumentService
                                    .GetDocumentDataByIdByDownloadFile(ExportDefinition.EnginePostfix,
                                        ExportDefinition.RepositoryGuid, DocumentIds).ToList();

                                CancelToken.ThrowIfCancellationRequested();

                                // The flag stays false when no file could be copied. files.zip is
                                // then never saved, and the final archive has no files.zip entry.
                                bool AtLeastOneFile = false;
                                if (ExportDefinition.WithFiles)
                                {
                                    // This protocol line reports the number of documents, not
                                    // files. The append events below start a new line and then add
                                    // one dot per document as a progress trail.
                                    _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                        .Publish(string.Format(
                                            NFDokChaStrings.Exp_ExportImport_Generate_ProtocolFiles_Files,
                                            documentsOfProject.Count));

                                    // Entry names are encoded as UTF-8. Zip64 is used only when
                                    // the archive needs it, for example past 4 GB or 65535
                                    // entries. A ParallelDeflateThreshold of -1 turns parallel
                                    // deflating off, and both buffers are 1,000,000 bytes.
                                    using (ZipFile zip = new ZipFile(Encoding.UTF8))
                                    {
                                        zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                        zip.ParallelDeflateThreshold = -1; // immer ganze Datei(en) komprimiert dann
                                        zip.BufferSize = 1000000;
                                        zip.CodecBufferSize = 1000000;

                                        _ExportManager.EventAggregator.GetEvent<NFProtocolAppendTextEvent>()
                                            .Publish("\n");

                                        foreach (NFDocument Document in documentsOfProject)
                                        {
                                            CancelToken.ThrowIfCancellationRequested();

                                            _ExportManager.EventAggregator.GetEvent<NFProtocolAppendTextEvent>()
                                                .Publish(".");

                                            // The document's files are looked at only when
                                            // Download returns true. A false return skips the
                                            // document silently, with no protocol line and no
                                            // change to the Ok result.
                                            if (_ExportManager.DocumentService.Download(ExportDefinition.EnginePostfix,
                                                    ExportDefinition.RepositoryGuid, currentProject.Id, Document,
                                                    DownloadDestinationPath,
                                                    true, false, true, false))
                                            {
                                                foreach (NFFile File in Document.Files)
                                                {
                                                    // FilenameCheckedOut is where the downloaded copy
                                                    // should be. A file whose copy does not exist there
                                                    // is left out of the archive without any notice.
                                                    string FileToCopy = File.FilenameCheckedOut;

                                                    if (ZlpIOHelper.FileExists(FileToCopy))
                                                    {
                                                        string FilenameWithoutPath = File.Name;
                                                        string TargetFilepath = string.Empty;
                                                        // With FilesInFilesystem, only the part of the
                                                        // stored name after its last backslash is used. For
                                                        // example, a Name of Site\Plans\Floor1 gives Floor1.
                                                        if (currentProject.FilesInFilesystem)
                                                        {
                                                            int Position = File.Name.LastIndexOf("\\",
                                                                StringComparison.InvariantCulture);
                                                            if (Position >= 0)
                                                            {
                                                                FilenameWithoutPath =
                                                                    File.Name.Substring(Position + 1);
                                                            }

                                                            // The target name is the file's Id, two underscores,
                                                            // the short name, and then File.Extension appended
                                                            // as it stands with no separator added. Name Floor1
                                                            // with extension .pdf gives <Id>__Floor1.pdf.
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id.ToString() + "__" + FilenameWithoutPath +
                                                                File.Extension);

                                                            // Two characters at a time are cut from the end of
                                                            // the short name until IsValidFilename accepts the
                                                            // whole target path. The guard only checks File.Name
                                                            // for being blank, and this branch never changes
                                                            // File.Name.
                                                            while (!string.IsNullOrWhiteSpace(File.Name) &&
                                                                   !NFSystemTools.IsValidFilename(TargetFilepath, true,
                                                                       true))
                                                            {
                                                                if (FilenameWithoutPath.Length <= 2)
                                                                {
                                                                    break;
                                                                }

                                                                // Each pass rebuilds the path from the cut name; a
                                                                // 7-character name that stays invalid goes 7, 5, 3,
                                                                // 1 and then breaks.
                                                                FilenameWithoutPath = FilenameWithoutPath.Substring(0,
                                                                    FilenameWithoutPath.Length - 2);
                                                                TargetFilepath = ZlpPathHelper.Combine(
                                                                    DownloadDestinationPath,
                                                                    File.Id + "__" + FilenameWithoutPath +
                                                                    File.Extension);
                                                            }

                                                            // The name part is replaced by a fresh GUID when the
                                                            // stored name is blank, or when the short name is
                                                            // two characters or fewer, whether it was that short
                                                            // to begin with or was cut down to it. The GUID is
                                                            // new on every run, so such a file gets a different
                                                            // entry name in each export.
                                                            if (string.IsNullOrWhiteSpace(File.Name) ||
                                                                FilenameWithoutPath.Length <= 2)
                                                            {
                                                                /// wie in NFDataServiceApi, wenn Filename im FileSystem mal fehlt, - evtl. weil Dateiname so lang ...
                                                                TargetFilepath = ZlpPathHelper.Combine(
                                                                    DownloadDestinationPath,
                                                                    File.Id + "__" + Guid.NewGuid() + File.Extension);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Without FilesInFilesystem, the whole stored name
                                                            // is used, backslashes included, and the shortening
                                                            // below works on File.Name itself.
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id.ToString() + "__" + File.Name +
                                                                File.Extension);

                                                            while (!string.IsNullOrWhiteSpace(File.Name) &&
                                                                   !NFSystemTools.IsValidFilename(TargetFilepath, true,
                                                                       true))
                                                            {
                                                                // The guard tests File.Name, which this branch
                                                                // shortens, so it stops at two characters or fewer.
                                                                if (File.Name.Length <= 2)
                                                                {
                                                                    break;
                                                                }

                                                                // This assignment writes into the NFFile object
                                                                // owned by the document, so the name stays shortened
                                                                // for the rest of this export.
                                                                File.Name = File.Name.Substring(0,
                                                                    File.Name.Length - 2);
                                                                TargetFilepath = ZlpPathHelper.Combine(
                                                                    DownloadDestinationPath,
                                                                    File.Id + "__" + File.Name + File.Extension);
                                                            }

                                                            // The GUID rule is the same as in the other branch.
                                                            // Here, though, the test reads File.Name after it
                                                            // may have been shortened.
                                                            if (string.IsNullOrWhiteSpace(File.Name) ||
                                                                File.Name.Length <= 2)
                                                            {
                                                                /// wie in NFDataServiceApi, wenn Filename im FileSystem mal fehlt, - evtl. weil Dateiname so lang ...
                                                                TargetFilepath = ZlpPathHelper.Combine(
                                                                    DownloadDestinationPath,
                                                                    File.Id + "__" + Guid.NewGuid() + File.Extension);
                                                            }
                                                        }

                                                        // The checked-out file is copied to the target name,
                                                        // overwriting any file already there, and the
                                                        // original is deleted, so only the renamed copy
                                                        // remains for the zip.
                                                        ZlpIOHelper.CopyFile(FileToCopy, TargetFilepath, true);
                                                        ZlpIOHelper.DeleteFile(FileToCopy);

                                                        // AddFile with an empty directory path puts the
                                                        // entry at the archive root under its own file name.
                                                        // DotNetZip reads the content only at Save, so the
                                                        // copied file must still exist at that point. This
                                                        // is why _NfDownload is deleted only after the final
                                                        // archive is saved.
                                                        AtLeastOneFile = true;

                                                        //------ 
                                                        //Zippe Datei ein ...
                                                        //------ 
                                                        zip.AddFile(TargetFilepath, "");
                                                    }
                                                }
                                            }
                                        }

                                        // files.zip is saved only when at least one file was
                                        // added, which keeps an empty archive out of the final
                                        // zip.
                                        if (AtLeastOneFile)
                                        {
                                            _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                                .Publish("Files.zip anlegen ...");
                                            zip.Save(FilesZipFilePath);
                                            _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                                .Publish("... OK.");
                                        }
                                    }
                                }
                            }

                            _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                .Publish(NFDokChaStrings
                                    .Exp_ExportImport_Generate_ProtocolFiles_Data_Project_Serialize_Start);

                            // projectinfo.json holds a clone made with CreateClone(false, false,
                            // true, true). The clone's Id is set to the source project's Id so
                            // that it matches the Id in projectdata.json.
                            using (StreamWriter ProjectInfoStreamWriter = new StreamWriter(ProjectInfoFilePath))
                            using (JsonWriter writer = new JsonTextWriter(ProjectInfoStreamWriter))
                            {
                                writer.Formatting = Formatting.Indented;
                                NFNode clone = currentProject.CreateClone(false, false, true, true);
                                clone.Id = currentProject.Id;
                                Serializer.Serialize(writer, clone);
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            // projectdata.json holds the full project object, reusing the same
                            // serializer and its error handler.
                            using (StreamWriter StructureStreamWriter = new StreamWriter(ProjectDataFilePath))
                            using (JsonWriter writer = new JsonTextWriter(StructureStreamWriter))
                            {
                                writer.Formatting = Formatting.Indented;
                                Serializer.Serialize(writer, currentProject);
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            // Each JSON file is flushed and closed when its using blocks end,
                            // before FinalZip reads it during Save.
                            using (StreamWriter DocumentStreamWriter = new StreamWriter(DocumentDataFilePath))
                            using (JsonWriter writer = new JsonTextWriter(DocumentStreamWriter))
                            {
                                writer.Formatting = Formatting.Indented;
                                // When OnlyStructureNodes was set, this is the empty list from
                                // above and the file contains an empty array.
                                Serializer.Serialize(writer, documentsOfProject);
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                .Publish(NFDokChaStrings
                                    .Exp_ExportImport_Generate_ProtocolFiles_Data_Project_Serialize_End);

                            _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                                .Publish(NFDokChaStrings.Exp_ExportImport_Generate_FromFiles_Start);

                            // Entries go to the archive root, and each is added only if it exists.
                            // A project export has no substructuredata.json. TargetUri is used as
                            // the output file path.
                            using (ZipFile FinalZip = new ZipFile(Encoding.UTF8))
                            {
                                FinalZip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                FinalZip.ParallelDeflateThreshold = -1; // immer ganze Datei(en) komprimiert dann
                                FinalZip.BufferSize = 1000000;
                                FinalZip.CodecBufferSize = 1000000;

                                if (ZlpIOHelper.FileExists(ProjectInfoFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(ProjectInfoFilePath, "");
                                }

                                if (ZlpIOHelper.FileExists(ProjectDataFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(ProjectDataFilePath, "");
                                }

                                if (ZlpIOHelper.FileExists(DocumentDataFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(DocumentDataFilePath, "");
                                }

                                if (ZlpIOHelper.FileExists(FilesZipFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(FilesZipFilePath, "");
                                }

                                FinalZip.Save(ExportDefinition.TargetUri);
                            }
                        }

                        // A cancel here throws before the cleanup below runs. The files left
                        // behind are removed by the deletions at the start of the next run.
                        CancelToken.ThrowIfCancellationRequested();

                        try
                        {
                            // Unlike the early cleanup, a failure here is reported: the result
                            // becomes Error and the message is appended, even though the archive
                            // has already been saved.
                            ZlpIOHelper.DeleteDirectory(DownloadDestinationPath, true);
                        }
                        catch (Exception Exc)
                        {
                            Result.ResultCode = NFExportResultCode.Error;
                            Result.ErrorMessage += Exc.Message;
                        }

                        // The intermediates are deleted once the archive is saved. These checks
                        // also run when RootNodes[0] was not a project and nothing was written.
                        if (ZlpIOHelper.FileExists(ProjectInfoFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(ProjectInfoFilePath);
                        }

                        if (ZlpIOHelper.FileExists(ProjectDataFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(ProjectDataFilePath);
                        }

                        if (ZlpIOHelper.FileExists(DocumentDataFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(DocumentDataFilePath);
                        }

                        if (ZlpIOHelper.FileExists(FilesZipFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(FilesZipFilePath);
                        }

                        break;
                    case NFDomainObjectType.StructureNode:

                        // This branch works like the project branch, with four differences.
                        // Attachments come from the node through GetAttachmentsRecursive,
                        // OnlyStructureNodes is not checked, documents are loaded through
                        // RepositoryService, and substructuredata.json replaces the two project
                        // files.
                        if (RootNodes[0] is NFStructureNode currentStructureNode)
                        {
                            List<NFAttachment> StructureNodeAttachments = new List<NFAttachment>();
                            currentStructureNode.GetAttachmentsRecursive(StructureNodeAttachments);

                            // As in the project branch, each document id is kept once, in
                            // first-seen order.
                            List<Guid> DocumentIds = new List<Guid>();

                            foreach (NFAttachment Attachment in StructureNodeAttachments)
                            {
                                if (!DocumentIds.Contains(Attachment.DocumentId))
                                {
                                    DocumentIds.Add(Attachment.DocumentId);
                                }
                            }

                            // Even without WithFiles, this list is loaded and written to
                            // documentdata.json.
                            List<NFDocument> documentsOfProject = _ExportManager.RepositoryService
                                .GetDocumentsById(ExportDefinition.EnginePostfix,
                                    ExportDefinition.RepositoryGuid, DocumentIds).ToList();

                            CancelToken.ThrowIfCancellationRequested();

                            bool AtLeastOneFile = false;
                            // No protocol lines or progress dots are published in this branch.
                            // Only the outer catch reports to the protocol.
                            if (ExportDefinition.WithFiles)
                            {
                                using (ZipFile zip = new ZipFile(Encoding.UTF8))
                                {
                                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                    zip.ParallelDeflateThreshold = -1; // immer ganze Datei(en) komprimiert dann
                                    zip.BufferSize = 1000000;
                                    zip.CodecBufferSize = 1000000;

                                    foreach (NFDocument Document in documentsOfProject)
                                    {
                                        CancelToken.ThrowIfCancellationRequested();

                                        // The download uses the node's MyProjectId as the project
                                        // id. A false return skips the document without notice.
                                        if (_ExportManager.DocumentService.Download(ExportDefinition.EnginePostfix,
                                                ExportDefinition.RepositoryGuid, currentStructureNode.MyProjectId,
                                                Document,
                                                DownloadDestinationPath,
                                                true, false, true, false))
                                        {
                                            foreach (NFFile File in Document.Files)
                                            {
                                                string FileToCopy = File.FilenameCheckedOut;

                                                if (ZlpIOHelper.FileExists(FileToCopy))
                                                {
                                                    string TargetFilepath = string.Empty;
                                                    
                                                    string FilenameWithoutPath = File.Name;
                                                    // The project is fetched again for every file, only
                                                    // to read FilesInFilesystem, with all the boolean
                                                    // options passed as false.
                                                    if (_ExportManager.RepositoryService.GetProject(ExportDefinition.EnginePostfix,
                                                        ExportDefinition.RepositoryGuid, currentStructureNode.MyProjectId,
                                                        false, false, false, false, false, false,
                                                        false).FilesInFilesystem)
                                                    {
                                                        int Position = File.Name.LastIndexOf("\\",
                                                            StringComparison.InvariantCulture);
                                                        if (Position >= 0)
                                                        {
                                                            // The part after the last backslash is kept, so
                                                            // Site\Plans\Floor1 gives Floor1.
                                                            FilenameWithoutPath = File.Name.Substring(Position + 1);
                                                        }

                                                        TargetFilepath = ZlpPathHelper.Combine(
                                                            DownloadDestinationPath,
                                                            File.Id + "__" + FilenameWithoutPath + File.Extension);

                                                        while (!string.IsNullOrWhiteSpace(File.Name) &&
                                                               !NFSystemTools.IsValidFilename(TargetFilepath, true,
                                                                   true))
                                                        {
                                                            // Like the other truncation loops, this one stops
                                                            // once the name is two characters or fewer.
                                                            if (FilenameWithoutPath.Length <= 2)
                                                            {
                                                                break;
                                                            }

                                                            FilenameWithoutPath = FilenameWithoutPath.Substring(0,
                                                                FilenameWithoutPath.Length - 2);
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id + "__" + FilenameWithoutPath +
                                                                File.Extension);
                                                        }

                                                        // The GUID fallback here covers an empty name and a
                                                        // name cut down to two characters or fewer.
                                                        if (string.IsNullOrWhiteSpace(File.Name) ||
                                                            FilenameWithoutPath.Length <= 2)
                                                        {
                                                            /// wie in NFDataServiceApi, wenn Filename im FileSystem mal fehlt, - evtl. weil Dateiname so lang ...
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id + "__" + Guid.NewGuid() + File.Extension);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The naming is the same as in the project branch:
                                                        // Id, two underscores, File.Name, then
                                                        // File.Extension.
                                                        TargetFilepath = ZlpPathHelper.Combine(
                                                            DownloadDestinationPath,
                                                            File.Id + "__" + File.Name + File.Extension);

                                                        while (!string.IsNullOrWhiteSpace(File.Name) &&
                                                               !NFSystemTools.IsValidFilename(TargetFilepath, true,
                                                                   true))
                                                        {
                                                            // Same as above but on File.Name itself; the
                                                            // shortened name is written back
                                                            // into the NFFile object, so the later
                                                            // documentdata.json carries the truncated name.
                                                            if (File.Name.Length <= 2)
                                                            {
                                                                break;
                                                            }

                                                            File.Name = File.Name.Substring(0, File.Name.Length - 2);
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id + "__" + File.Name + File.Extension);
                                                        }

                                                        // A blank name, or one of two characters or fewer,
                                                        // whether original or cut, is replaced by a fresh
                                                        // GUID.
                                                        if (string.IsNullOrWhiteSpace(File.Name) ||
                                                            File.Name.Length <= 2)
                                                        {
                                                            /// wie in NFDataServiceApi, wenn Filename im FileSystem mal fehlt, - evtl. weil Dateiname so lang ...
                                                            TargetFilepath = ZlpPathHelper.Combine(
                                                                DownloadDestinationPath,
                                                                File.Id + "__" + Guid.NewGuid() + File.Extension);
                                                        }
                                                    }

                                                    // The file is copied with overwrite and the
                                                    // checked-out original is deleted, leaving only the
                                                    // renamed copy for the zip.
                                                    ZlpIOHelper.CopyFile(FileToCopy, TargetFilepath, true);
                                                    ZlpIOHelper.DeleteFile(FileToCopy);

                                                    AtLeastOneFile = true;

                                                    //------ 
                                                    //Zippe Datei ein ...
                                                    //------ 
                                                    zip.AddFile(TargetFilepath, "");
                                                }
                                            }
                                        }
                                    }

                                    // As in the project branch, files.zip exists only if at least
                                    // one file was copied.
                                    if (AtLeastOneFile)
                                    {
                                        zip.Save(FilesZipFilePath);
                                    }
                                }
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            // substructuredata.json holds the node as the serializer writes it, in
                            // place of projectinfo.json and projectdata.json.
                            using (StreamWriter StructureNodeWriter = new StreamWriter(SubstructureDataFilePath))
                            using (JsonWriter writer = new JsonTextWriter(StructureNodeWriter))
                            {
                                writer.Formatting = Formatting.Indented;
                                Serializer.Serialize(writer, currentStructureNode);
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            // Any File.Name values shortened in the loop above are the ones
                            // written to this file.
                            using (StreamWriter DocumentWriter = new StreamWriter(DocumentDataFilePath))
                            using (JsonWriter writer = new JsonTextWriter(DocumentWriter))
                            {
                                writer.Formatting = Formatting.Indented;
                                Serializer.Serialize(writer, documentsOfProject);
                            }

                            CancelToken.ThrowIfCancellationRequested();

                            // The entries here are substructuredata.json, documentdata.json and
                            // files.zip. An archive from this branch therefore has no
                            // projectinfo.json or projectdata.json.
                            using (ZipFile FinalZip = new ZipFile(Encoding.UTF8))
                            {
                                FinalZip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                FinalZip.ParallelDeflateThreshold = -1; // immer ganze Datei(en) komprimiert dann
                                FinalZip.BufferSize = 1000000;
                                FinalZip.CodecBufferSize = 1000000;

                                if (ZlpIOHelper.FileExists(SubstructureDataFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(SubstructureDataFilePath, "");
                                }

                                if (ZlpIOHelper.FileExists(DocumentDataFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(DocumentDataFilePath, "");
                                }

                                if (ZlpIOHelper.FileExists(FilesZipFilePath))
                                    // ggf. vorhanden
                                {
                                    FinalZip.AddFile(FilesZipFilePath, "");
                                }

                                FinalZip.Save(ExportDefinition.TargetUri);
                            }
                        }

                        // A cancel here leaves the temp files to the deletions at the start of the
                        // next run.
                        CancelToken.ThrowIfCancellationRequested();

                        try
                        {
                            // A failed delete sets Error and appends the message, although the
                            // archive was already saved.
                            ZlpIOHelper.DeleteDirectory(DownloadDestinationPath, true);
                        }
                        catch (Exception Exc)
                        {
                            Result.ResultCode = NFExportResultCode.Error;
                            Result.ErrorMessage += Exc.Message;
                        }

                        // The same intermediates are removed as in the project branch, with
                        // substructuredata.json in place of the project files.
                        if (ZlpIOHelper.FileExists(SubstructureDataFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(SubstructureDataFilePath);
                        }

                        if (ZlpIOHelper.FileExists(DocumentDataFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(DocumentDataFilePath);
                        }

                        if (ZlpIOHelper.FileExists(FilesZipFilePath)) // ggf. vorhanden
                        {
                            ZlpIOHelper.DeleteFile(FilesZipFilePath);
                        }

                        break;
                }

                // The result is Ok unless a serializer error or a failed folder delete set Error
                // along the way.
                return Result;
            }
            catch (Exception Ex)
            {
                // Every exception thrown inside the try ends here, including a cancel and an empty
                // RootNodes. The detailed text from GetExceptionMessage is appended, so earlier
                // messages are kept. The whole accumulated ErrorMessage is then published as one
                // protocol line.
                Result.ResultCode = NFExportResultCode.Error;
                Result.ErrorMessage += NFDebugTools.GetExceptionMessage(Ex, true, true, true, -1);

                _ExportManager.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>()
                    .Publish(Result.ErrorMessage);

                return Result;
            }
        }

        #endregion interface INFExportProvider

        //..........................................................
    }
}
