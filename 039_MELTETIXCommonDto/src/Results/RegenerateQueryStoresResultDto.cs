/*
 * Returns the outcome of regenerating query stores as the echoed request, a result code, an error
 * message and an error code. The constructor presets Ok, an empty message and code 0, so only
 * failures need to change fields.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class RegenerateQueryStoresResultDto
    {
        public RegenerateQueryStoresResultDto()
        {
            RegenerateQueryStoresRequest = null;
            ResultCode = RegenerateQueryStoresResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
        }

        #region Properties

        [DataMember]
        public RegenerateQueryStoresRequestDto RegenerateQueryStoresRequest
        {
            get;
            set;
        }

        [DataMember]
        public RegenerateQueryStoresResultCode ResultCode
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
