using System;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// The document data service of a repository whose files the repository database holds (file
    /// store "Elvobex"): a file's content is a row of NFFileContent beside its NFFile row.
    /// </summary>
    [Export(typeof(INFDocumentDataService))]
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NFSqlCeDocumentDataService : INFDocumentDataService, IDisposable
    {
        private NFRepositoryDataService store;

        public SqlConnection GlobalConnection { get; set; }

        public SqlTransaction GlobalTransaction { get; set; }

        public void Dispose()
        {
        }

        public void Initialize(NFRepository Repository, NFProject Project = null, string Secret = "")
        {
            store = new NFRepositoryDataService();
            store.Initialize(Repository, false, true, Secret);
        }

        /// <summary>
        /// Reads the request's stream to its end and stores it as the file's content.
        /// </summary>
        public void UploadFile(NFRemoteFileInfo Request)
        {
            if (!Request.Overwrite && store.ReadFileContent(Request.File.Id) != null)
                throw new NFException("File exists: " + Request.File.Id);
            using (var content = new MemoryStream())
            {
                Request.FileByteStream.CopyTo(content);
                store.WriteFileContent(Request.File.Id, content.ToArray());
            }
        }

        public NFRemoteFileInfo DownloadFile(NFDownloadRequest Request)
        {
            NFRemoteFileInfo result = Answer(Request);
            byte[] content = store.ReadFileContent(Request.File.Id);
            if (content == null)
                result.ErrorCode = NFRemoteFileInfoResultCode.FileNotFound;
            else
                result.FileByteStream = new MemoryStream(content, false);
            return result;
        }

        public NFRemoteFileInfo DeleteFile(NFDownloadRequest Request)
        {
            NFRemoteFileInfo result = Answer(Request);
            if (!store.DeleteFileContent(Request.File.Id))
                result.ErrorCode = NFRemoteFileInfoResultCode.FileNotFound;
            return result;
        }

        public NFRemoteFileInfo FileExists(NFDownloadRequest Request)
        {
            NFRemoteFileInfo result = Answer(Request);
            if (store.ReadFileContent(Request.File.Id) == null)
                result.ErrorCode = NFRemoteFileInfoResultCode.FileNotFound;
            return result;
        }

        /// <summary>
        /// The hash of the stored content comes back in Text.
        /// </summary>
        public NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request)
        {
            NFRemoteFileInfo result = FileExists(Request);
            if (result.ErrorCode == NFRemoteFileInfoResultCode.OK)
                using (var sha = SHA256.Create())
                    result.Text = BitConverter.ToString(sha.ComputeHash(store.ReadFileContent(Request.File.Id))).Replace("-", "");
            return result;
        }

        /// <summary>
        /// The answer's body is an empty stream until content is handed back: WCF sends no null body.
        /// </summary>
        private static NFRemoteFileInfo Answer(NFDownloadRequest Request)
        {
            return new NFRemoteFileInfo { RepositoryGuid = Request.RepositoryGuid, ProjectGuid = Request.ProjectGuid, File = Request.File, FileByteStream = Stream.Null };
        }
    }
}
