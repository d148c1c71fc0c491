/*
 * Carries a caller's identity: client id, host id, name, a special-authorization string and an
 * optional Windows account token. IsSecurityAdmin is derived and never serialized.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public sealed class IdentityDto
    {
        [DataMember]
        public Guid ClientId { get; set; }

        [DataMember]
        public string HostId { get; set; }

        [IgnoreDataMember]
        public bool IsSecurityAdmin
        {
            get
            {
                // True only for "sa" in any letter case, so "SA" is true, while null, blank or "
                // sa" are false.
                return !string.IsNullOrWhiteSpace(SpecialAuthorization) && SpecialAuthorization.Equals("sa", StringComparison.OrdinalIgnoreCase);
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string SpecialAuthorization { get; set; }

        [DataMember]
        public IntPtr? WindowsAccountToken { get; set; }
    }
}
