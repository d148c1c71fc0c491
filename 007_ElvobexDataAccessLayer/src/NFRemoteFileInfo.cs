using System;
using System.IO;
using System.ServiceModel;
using Elvobex.Common;
using ZetaLongPaths;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Implement a file transfer object.
    /// </summary>
    // The message contract defines several headers and one body. The header fields are
    // marked with this attribute, and specify that the header fields must be
    // understood by the service type that receives the SOAP messages.
    [MessageContract()]
    public class NFRemoteFileInfo : IDisposable
    {
        /// <summary>
        /// The transfer object for upload, download, delete and existence checks; results come back
        /// in ErrorCode, ErrorText and Text.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public Guid RepositoryGuid;
        [MessageHeader(MustUnderstand = true)]
        public Guid ProjectGuid;
        [MessageHeader(MustUnderstand = true)]
        public NFFile File;
        [MessageHeader(MustUnderstand = true)]
        public bool Overwrite;
        /// <summary>
        /// Base path of the file storage when the file lives on disk instead of in the file
        /// database.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string FilesytemBasePath;
        [MessageHeader(MustUnderstand = true)]
        public NFRemoteFileInfoResultCode ErrorCode;
        [MessageHeader(MustUnderstand = true)]
        public string ErrorText; // null if no error, not null if error occured
        // The body is written in the message body.
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream;
        [MessageHeader(MustUnderstand = true)]
        public string Text; // usefulltext for some calls, for example: GetFileContentHash
        [MessageHeader(MustUnderstand = true)]
        public bool DeleteFile; // same as file.obsolete = true
        [MessageHeader(MustUnderstand = true)]
        public bool DeleteDirectory; // delete parent directory of this file and all other files in this directory
        /// <summary>
        /// Closes the stream and, when DeleteFile or DeleteDirectory is set and the stream is a
        /// FileStream, removes the file or its whole directory from disk.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                // The stream is closed before deleting, because the file cannot be removed while
                // this handle is still open.
                FileByteStream.Close();
                if (DeleteDirectory || DeleteFile)
                {
                    // Only a FileStream has a path on disk; other streams are only closed and
                    // disposed.
                    if (FileByteStream is FileStream)
                    {
                        ZlpFileInfo filepath = null;
                        try
                        {
                            // A failure here leaves filepath null; the delete below then throws
                            // and that exception is swallowed as well.
                            filepath = new ZlpFileInfo((FileByteStream as FileStream).Name);
                        }
                        catch { }
                        // DeleteDirectory wins over DeleteFile: it removes the parent directory
                        // recursively, together with every other file in it.
                        if (DeleteDirectory)
                        {
                            try
                            {
                                ZlpIOHelper.DeleteDirectory(filepath.DirectoryName, true);
                            }
                            catch
                            {
                                // If the directory cannot be removed, at least the file itself is
                                // deleted.
                                try
                                {
                                    ZlpIOHelper.DeleteFile(filepath.FullName);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            try
                            {
                                ZlpIOHelper.DeleteFile(filepath.FullName);
                            }
                            catch { }
                        }
                    }
                }
                // Setting the field to null makes a second Dispose call do nothing.
                FileByteStream.Dispose();
                FileByteStream = null;
            }
        }
    }
}
