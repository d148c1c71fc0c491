using Elvobex.Common;
using System.Data.SqlClient;
using System.IO;
using System.ServiceModel;
using ZetaLongPaths;

namespace Elvobex.DataAccessLayer
{
    #region File Controller

    /// <summary>
    /// Contract for storing and fetching document files; the same methods serve both the repository
    /// file database and project directories in the file storage.
    /// </summary>
    public interface INFDocumentDataService : INFDataService
    {
        /// <summary>
        /// Global database connection is used for the requesting object (usually an INFExportProvider object) and passed to subservices.
        /// Each requesting object can have its own database connection.
        /// </summary>
        SqlConnection GlobalConnection { get; set; }

        /// <summary>
        /// Global database transaction is used for the requesting object (usually an INFExportProvider object) and passed to subservices.
        /// Each requesting object can have its own database transaction.
        /// The global connection must be opened and a new transaction must be created. 
        /// The responsibility for committing the transaction and closing the connection lies with the requesting object (usually an INFExportProvider object).
        /// </summary>
        SqlTransaction GlobalTransaction { get; set; }

        /// <summary>
        /// Declared on the interface itself, so callers can release the service without casting to
        /// IDisposable.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Initialize the DataService with database and other connection parameters.
        /// </summary>
        void Initialize(NFRepository Repository, NFProject Project = null, string Secret = "");

        /// <summary>
        /// Uploads a document file to the repository file database or the projects directory in the file storage.
        /// The database validates file size and extension, on the client is no need to do this.
        /// </summary>
        /// <param name="Request"></param>
        void UploadFile(NFRemoteFileInfo Request);
        /// <summary>
        /// Downloads a document.
        /// </summary>
        /// <param name="Request"></param>
        NFRemoteFileInfo DownloadFile(NFDownloadRequest Request);
        /// <summary>
        /// Deletes a document file from the repository file database or the projects directory in the file storage.
        /// </summary>
        /// <param name="Request"></param>
        NFRemoteFileInfo DeleteFile(NFDownloadRequest Request);
        /// <summary>
        /// Checks whether a file exits. Returns after the first found file.
        /// </summary>
        /// <param name="Request"></param>
        NFRemoteFileInfo FileExists(NFDownloadRequest Request);
        /// <summary>
        ///  Gets the file content hash from the Db
        /// </summary>
        /// <param name="Request"></param>
        NFRemoteFileInfo GetFileContentHash(NFDownloadRequest Request);
    }
    #endregion
}
