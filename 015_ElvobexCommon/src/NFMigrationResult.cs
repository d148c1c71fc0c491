/*
 * Carries the outcome of one migration run: the import definition, a result code with error text
 * and number, the filename involved, the target repository and project, and the filenames that
 * could not be found. The constructor starts a result as Ok, with empty strings, empty Guids and
 * an empty FilenamesNotFound list, so callers can add missing names without a null check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elvobex.Common
{
    [Serializable()]
    [DataContract]
    public class NFMigrationResult
    {
        public NFMigrationResult()
        {
            ImportDefinition = null;
            ResultCode = NFMigrationResultCode.Ok;
            ErrorMessage = "";
            ErrorCode = 0;
            Filename = "";

            RepositoryGuid = Guid.Empty;
            ProjectGuid = Guid.Empty;
            FilenamesNotFound = new List<string>();
        }

        [DataMember]
        public NFImportDefinition ImportDefinition { get; set; }
        [DataMember]
        public NFMigrationResultCode ResultCode { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public int ErrorCode { get; set; }
        [DataMember]
        public string Filename { get; set; }
        [DataMember]
        public Guid RepositoryGuid { get; set; }
        [DataMember]
        public Guid ProjectGuid { get; set; }
        [DataMember]
        public System.Collections.Generic.IList<string> FilenamesNotFound { get; set; }
    }
}
