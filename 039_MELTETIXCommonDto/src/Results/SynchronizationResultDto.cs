/*
 * Returns a synchronization result: the echoed request, a result code, error details, a file name,
 * the repository and project ids, and names of files not found. The constructor presets success
 * (SyncResultCode.OK), empty strings, Guid.Empty ids and an empty list. A deserialized instance
 * skips that constructor, so FilenamesNotFound may arrive null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Dto.Requests;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class SynchronizationResultDto
    {
        #region Constructors

        public SynchronizationResultDto()
        {
            this.SynchronizationRequest = null;
            this.ResultCode = SyncResultCode.OK;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
            this.Filename = "";
            this.RepositoryGuid = Guid.Empty;
            this.ProjectGuid = Guid.Empty;
            // An empty list lets the producer add missing names without a null check.
            this.FilenamesNotFound = new List<String>();
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public SynchronizationRequestDto SynchronizationRequest
        {
            get;
            set;
        }

        /// <summary>
        /// Preset to OK, so an unchanged instance reports success.
        /// </summary>
        [DataMember]
        public SyncResultCode ResultCode
        {
            get;
            set;
        }

        [DataMember]
        public String ErrorMessage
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
        public String Filename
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
        public IList<string> FilenamesNotFound
        {
            get;
            set;
        }

        #endregion // Properties
    }
}
