/*
 * Holds the outcome of one synchronization between a local and a remote repository, each
 * identified by a Guid. It records a result code, an error message and number, applied and failed
 * change counts for each direction, and start and end times. The constructor fills in only a
 * success state and the two Guids; callers set everything else through the public setters. Being
 * [Serializable], an instance can be passed through serialization.
 */
using System;

namespace Elvobex.Common
{
    [Serializable]
    public class NFSyncResult
    {
        /// <summary>
        /// Set to NFSyncResultCode.Ok by the constructor and changed only through the ResultCode
        /// setter.
        /// </summary>
        private NFSyncResultCode _resultCode;
        private string _errorMessage;
        private int _errorCode;
        /// <summary>
        /// The constructor never assigns the four change counters, so each reads 0 until a caller
        /// sets it.
        /// </summary>
        private int _downloadChangesApplied;
        private int _downloadChangesFailed;
        private int _uploadChangesApplied;
        private int _uploadChangesFailed;
        /// <summary>
        /// The constructor leaves both times at default(DateTime), which is DateTime.MinValue, so
        /// EndTime minus StartTime means something only after both have been assigned.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        private Guid _localRepositoryGuid;
        private Guid _remoteRepositoryGuid;

        /// <summary>
        /// Parameter names match property names, so the this. qualifier is needed: without it, each
        /// Guid assignment would copy the parameter into itself and leave the property empty.
        /// </summary>
        public NFSyncResult(Guid LocalRepositoryGuid, Guid RemoteRepositoryGuid)
        {
            this.ResultCode = NFSyncResultCode.Ok;
            // An empty string rather than null, so a new result reports no message instead of
            // null.
            this.ErrorMessage = string.Empty;
            this.ErrorCode = 0;
            this.LocalRepositoryGuid = LocalRepositoryGuid;
            this.RemoteRepositoryGuid = RemoteRepositoryGuid;
        }

        public NFSyncResultCode ResultCode
        {
            get { return _resultCode; }
            // Each setter in this class stores the value directly; the bare throw; rethrows any
            // exception with its original stack trace, so callers see it unchanged.
            set
            {
                try
                {
                    _resultCode = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                try
                {
                    _errorMessage = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public int ErrorCode
        {
            get { return _errorCode; }
            set
            {
                try
                {
                    _errorCode = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        /// <summary>
        /// The counters accept any int, including negative values, because no setter validates its
        /// input.
        /// </summary>
        public int DownloadChangesApplied
        {
            get { return _downloadChangesApplied; }
            set
            {
                try
                {
                    _downloadChangesApplied = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public int DownloadChangesFailed
        {
            get { return _downloadChangesFailed; }
            set
            {
                try
                {
                    _downloadChangesFailed = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public int UploadChangesApplied
        {
            get { return _uploadChangesApplied; }
            set
            {
                try
                {
                    _uploadChangesApplied = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public int UploadChangesFailed
        {
            get { return _uploadChangesFailed; }
            set
            {
                try
                {
                    _uploadChangesFailed = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        /// <summary>
        /// Both times are stored exactly as given, with no check that EndTime falls after
        /// StartTime.
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                try
                {
                    _startTime = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                try
                {
                    _endTime = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        /// <summary>
        /// The constructor sets both Guids, but they stay writable, so a result can be re-pointed
        /// at other repositories later.
        /// </summary>
        public Guid LocalRepositoryGuid
        {
            get { return _localRepositoryGuid; }
            set
            {
                try
                {
                    _localRepositoryGuid = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        }

        public Guid RemoteRepositoryGuid
        {
            get { return _remoteRepositoryGuid; }
            set
            {
                try
                {
                    _remoteRepositoryGuid = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            } // set
        } // RemoteRepositoryGuid
    }
}
