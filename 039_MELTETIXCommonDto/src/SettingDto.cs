/*
 * Carries one named setting within a context, with a Type string and separate slots for string,
 * Guid, long, double, bool, date and binary values. Nothing here ties Type to a slot, and unused
 * slots keep their defaults, with ValueDateTime left null.
 */
namespace MELTETIX.Common.Dto
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class SettingDto
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Context { get; set; }

        [DataMember]
        public string ContextValue { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string ValueString { get; set; }

        [DataMember]
        public Guid ValueGuid { get; set; }

        [DataMember]
        public long ValueLong { get; set; }

        [DataMember]
        public double ValueDouble { get; set; }

        [DataMember]
        public bool ValueBool { get; set; }

        [DataMember]
        public DateTimeOffset? ValueDateTime { get; set; }

        [DataMember]
        public byte[] ValueBlob { get; set; }
    }
}
