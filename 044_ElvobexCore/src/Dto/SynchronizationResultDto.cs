/*
 * Reports the result of one synchronization with a result code, error message and code, a file
 * name, repository and project ids, the file names not found and the originating request. The
 * result code is the type aliased from NFSyncResultCode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using SyncResultCode = Elvobex.Common.NFSyncResultCode;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class SynchronizationResultDto 
    {
        /// <summary>
        /// A fresh instance reports ResultCode Ok with ErrorCode 0 and an empty message until a
        /// caller changes these; strings start empty rather than null and the list starts empty.
        /// </summary>
        public SynchronizationResultDto()
        {
            SynchronizationRequest = null;
            ResultCode = SyncResultCode.Ok;
            ErrorMessage = "";
            ErrorCode = 0;
            Filename = "";
            RepositoryGuid = Guid.Empty;
            ProjectGuid = Guid.Empty;
            FilenamesNotFound = new List<string>();
        }

        [DataMember]
        public IList<string> FilenamesNotFound
        {
            get;
            set;
        }

        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        [DataMember]
        public int ErrorCode
        {
            get;
            set;
        }

        [DataMember]
        public string Filename
        {
            get;
            set;
        }

        [DataMember]
        public Guid RepositoryGuid
        {
            get;
            set;
        }

        [DataMember]
        public Guid ProjectGuid
        {
            get;
            set;
        }

        [DataMember]
        public SyncResultCode ResultCode
        {
            get;
            set;
        }

        [DataMember]
        public SynchronizationRequestDto SynchronizationRequest
        {
            get;
            set;
        }
    }
}
