/*
 * Returns the outcome of purging a project: the echoed request, two counts and the usual result
 * code and error fields. The constructor presets Ok with an empty message. Both counts start at 0
 * because the constructor leaves them untouched.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class PurgeProjectResultDto
    {
        #region Constructors

        public PurgeProjectResultDto()
        {
            PurgeProjectRequest = null;
            ResultCode = PurgeProjectResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public PurgeProjectRequestDto PurgeProjectRequest
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 0; only the producer of the result fills it in.
        /// </summary>
        [DataMember]
        public int PurgedEntitiesdCount
        {
            get;
            set;
        }

        [DataMember]
        public int SnapshotsCountErasedAntecedent
        {
            get;
            set;
        }

        /// <summary>
        /// Preset to Ok, so a result nobody has updated reports success.
        /// </summary>
        [DataMember]
        public PurgeProjectResultCode ResultCode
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

        #endregion // Properties
    }
}
