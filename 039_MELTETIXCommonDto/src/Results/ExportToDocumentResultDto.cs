/*
 * Returns the result of an export to a document: the echoed request, a result code, error details,
 * a download file name and the id of a created node. The constructor presets Ok with an empty
 * message and code 0.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class ExportToDocumentResultDto
    {
        #region Constructors

        public ExportToDocumentResultDto()
        {
            this.ExportRequest = null;
            this.ResultCode = ExportResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public ExportToDocumentRequestDto ExportRequest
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

        /// <summary>
        /// Not preset by the constructor, so unlike ErrorMessage it is null until assigned.
        /// </summary>
        [DataMember]
        public String DownloadFilename
        {
            get;
            set;
        }

        /// <summary>
        /// Stays Guid.Empty when no node id has been set.
        /// </summary>
        [DataMember]
        public Guid NewNodeId
        {
            get;
            set;
        }

        #endregion // Properties
    }
}
