/*
 * Declares document storage operations addressed by an engine postfix string plus repository and
 * project Guids: setting up repositories, uploading, downloading, deleting, checking and hashing
 * documents, and moving whole project, attachment or document data through files. Every method
 * takes the engine postfix as its first argument, so the engine is chosen on each call rather than
 * fixed once.
 */
using Elvobex.Common;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFDocumentClientService
    {
        string Initialize(string EnginePostfix, NFRepository Repository);

        void LoadAvailableRepositories(string EnginePostfix);

        void RemoveRepositoryInstance(string EnginePostfix, System.Guid RepositoryGuid);

        /// <summary>
        /// OverWrite defaults to true, so an upload replaces an existing document unless the caller
        /// passes false; C# compiles default values into each call site, so changing a default here
        /// means rebuilding callers.
        /// </summary>
        bool Upload(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, NFDocument Document, bool OverWrite = true,
                bool ShowErrorMessage = false, string FilesytemBasePath = "");

        bool Download(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, NFDocument Document,
            string DownloadPath, bool Force = false, bool ShowLockMessage = false, bool AcceptLockedFile = false,
            bool ShowErrorMessage = false);

        bool Delete(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, NFDocument Document);
        bool Exists(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, NFDocument Document);
        string GetFileContentHash(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, NFFile File);
        
        /// <summary>
        /// FileExists is passed by ref, so the method can report whether the stored file exists
        /// alongside the bool that says whether an upload is needed.
        /// </summary>
        bool FileUploadNeccessary(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, ZlpFileInfo FInfo, NFFile File, ref bool FileExists);

        NFProject GetAllProjectDataByDownloadFile(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid, bool OnlyStructureNodes = false);
        bool SaveProjectByUploadFile(string EnginePostfix, System.Guid RepositoryGuid, NFProject Project);

        System.Collections.Generic.IList<NFAttachment> GetAllAttachmentDataByDownloadFile(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid);


        System.Collections.Generic.IList<NFDocument> GetDocumentDataByIdByDownloadFile(string EnginePostfix, System.Guid RepositoryGuid,
            System.Collections.Generic.IList<System.Guid> DocumentGuids);
    }
}
