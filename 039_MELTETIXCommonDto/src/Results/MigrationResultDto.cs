/*
 * Returns a migration result: the echoed request, a result code, error details, a file name, the
 * repository and project ids, and a list of file names not found. The constructor presets success,
 * empty strings, Guid.Empty ids and an empty list, so callers can add missing names at once. A
 * deserialized instance skips that constructor, and its list may be null if the sender sent none.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Dto.Requests;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class MigrationResultDto
    {
        #region Constructors

        public MigrationResultDto()
        {
            this.MigrationRequest = null;
            this.ResultCode = MigrationResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
            this.Filename = "";
            // Guid.Empty is already the default value for a Guid; these assignments only make the
            // starting state explicit.
            this.RepositoryGuid = Guid.Empty;
            this.ProjectGuid = Guid.Empty;
            this.FilenamesNotFound = new List<String>();
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public MigrationRequestDto MigrationRequest
        {
            get;
            set;
        }

        [DataMember]
        public MigrationResultCode ResultCode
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

        /// <summary>
        /// Accepts duplicates; nothing here removes repeated names.
        /// </summary>
        [DataMember]
        public IList<string> FilenamesNotFound
        {
            get;
            set;
        }

        #endregion // Properties
    }
}
