using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Checks and prepares the folders of the file-system document store.
    /// </summary>
    public class NFFilesystemDocumentHelper
    {
        /// <summary>
        /// Whether the folder of the repository's project files can be reached.
        /// </summary>
        public bool IsFileServerConnected(NFRepository Repository)
        {
            return Directory.Exists(Repository.CompleteProjectFilesBasePath);
        }

        /// <summary>
        /// Whether the folder of the file exists; a missing one is created.
        /// </summary>
        public bool DirectoryExists(string File)
        {
            string Folder = Path.GetDirectoryName(Path.GetFullPath(File));
            Directory.CreateDirectory(Folder);
            return Directory.Exists(Folder);
        }

        /// <summary>
        /// Whether the folder of the file may be written (is not read-only); a read-only one is logged,
        /// or reported when ThrowException is set.
        /// </summary>
        public bool CanWriteRemoteDirectory(string File, bool ThrowException, LogWriter LogWriter, TraceManager TraceManager)
        {
            string Folder = Path.GetDirectoryName(Path.GetFullPath(File));
            if ((new DirectoryInfo(Folder).Attributes & FileAttributes.ReadOnly) == 0)
                return true;
            NFLog.ToLog(LogWriter, TraceManager, "Verzeichnis ist schreibgeschützt: " + Folder);
            if (ThrowException)
                NFLog.LogExceptionMessageAndReport("Verzeichnis ist schreibgeschützt: " + Folder);
            return false;
        }

        /// <summary>
        /// Whether the file exists.
        /// </summary>
        public bool FileExists(string File)
        {
            return System.IO.File.Exists(File);
        }
    }
}
