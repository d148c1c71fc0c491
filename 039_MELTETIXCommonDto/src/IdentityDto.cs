/*
 * Serializable caller identity with client and host ids, a name, an optional Windows account token
 * and a special authorization string, from which the admin flag is derived.
 */
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto
{
    #region IdentityDto

    [DataContract]
    public sealed class IdentityDto
    {
        [DataMember]
        public Guid ClientId { get; set; }

        [DataMember]
        public string HostId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IntPtr? WindowsAccountToken { get; set; }

        [DataMember]
        public string SpecialAuthorization { get; set; }

        /// <summary>
        /// This flag is not serialized and is true only for "sa" in any casing, so null, blank or "
        /// sa" give false.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSecurityAdmin
        {
            get
            {
                return !String.IsNullOrWhiteSpace(SpecialAuthorization) && SpecialAuthorization.Equals(
                    "sa", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
    #endregion IdentityDto
} // Namespace
