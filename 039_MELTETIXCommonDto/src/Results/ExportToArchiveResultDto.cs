/*
 * Returns the result of an export to an archive: it echoes the request and adds a result code,
 * error text and code, a target URI, an import root id and a text payload. The constructor presets
 * a success state with empty strings, so a new instance reads as Ok until a failure is recorded.
 * ImportRootGuid is not set there and stays Guid.Empty.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class ExportToArchiveResultDto
    {
        #region Constructors

        public ExportToArchiveResultDto()
        {
            this.ExportRequest = null;
            this.ResultCode = ExportResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
            this.TargetUri = "";
            this.TextPayload = "";
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Null by default; the producer can attach the request it handled.
        /// </summary>
        [DataMember]
        public ExportToArchiveRequestDto ExportRequest
        {
            get;
            set;
        }

        [DataMember]
        public ExportResultCode ResultCode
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
        public String TargetUri
        {
            get;
            set;
        }

        /// <summary>
        /// Never assigned in the constructor, so it stays Guid.Empty until set.
        /// </summary>
        [DataMember]
        public Guid ImportRootGuid
        {
            get;
            set;
        }

        [DataMember]
        public String TextPayload
        {
            get;
            set;
        }

        #endregion // Properties
    }
}
