/*
 * Serializable record of how to reach a file source: its type, a login URI and a file-access URI,
 * a login and password, and an integrated-security flag.
 */
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto
{
    #region FileSourceDto

    [DataContract]
    public sealed class FileSourceDto
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string UriHomeLogin { get; set; }

        [DataMember]
        public string UriFileAccess { get; set; }

        [DataMember]
        public bool IntegratedSecurity { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
    #endregion FileSourceDto
} // Namespace
