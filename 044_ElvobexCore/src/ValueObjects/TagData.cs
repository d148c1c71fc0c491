/*
 * Holds one tag: name, title, remarks, type and context strings, plus a value kept in whichever
 * typed slot applies, whether string, Guid, long, double, bool, date or byte array. String
 * properties read null fields as empty strings. The typed value members have no null handling,
 * apart from ValueBlob, which both non-default constructors set to an empty array when given null.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public sealed class TagData : ValueObject<TagData>
    {
        private string context;

        private string contextValue;

        private string name;

        private string remarks;

        private string title;

        private string type;

        private string valueString;

        /// <summary>
        /// Leaves ValueBlob null, unlike the other constructors, so code reading it after this
        /// constructor must allow for null.
        /// </summary>
        public TagData()
        {
        }

        /// <summary>
        /// Only name through contextValue are required; the value slots default to empty,
        /// Guid.Empty, zero, false and null, and a null valueBlob is replaced by an empty array.
        /// </summary>
        public TagData(string name,
            string title,
            string remarks,
            string type,
            string context,
            string contextValue,
            string valueString = "",
            Guid valueGuid = new Guid(),
            long valueLong = 0,
            double valueDouble = 0.0,
            bool valueBool = false,
            DateTimeOffset? valueDateTime = null,
            byte[] valueBlob = null)
        {
            this.Name = name;
            this.Title = title;
            this.Remarks = remarks;
            this.Type = type;
            this.Context = context;
            this.ContextValue = contextValue;
            this.ValueString = valueString;
            this.ValueGuid = valueGuid;
            this.ValueLong = valueLong;
            this.ValueDouble = valueDouble;
            this.ValueBool = valueBool;
            this.ValueDateTime = valueDateTime;
            this.ValueBlob = valueBlob ?? new byte[0];
        }

        /// <summary>
        /// Copies ValueBlob by reference, so the copy and tagData share one array and changing its
        /// bytes affects both; only a null array is replaced with a new empty one.
        /// </summary>
        public TagData(TagData tagData)
        {
            this.Name = tagData.Name;
            this.Title = tagData.Title;
            this.Remarks = tagData.Remarks;
            this.Type = tagData.Type;
            this.Context = tagData.Context;
            this.ContextValue = tagData.ContextValue;
            this.ValueString = tagData.ValueString;
            this.ValueGuid = tagData.ValueGuid;
            this.ValueLong = tagData.ValueLong;
            this.ValueDouble = tagData.ValueDouble;
            this.ValueBool = tagData.ValueBool;
            this.ValueDateTime = tagData.ValueDateTime;
            this.ValueBlob = tagData.ValueBlob ?? new byte[0];
        }

        [DataMember]
        public string Context
        {
            get => this.context ?? string.Empty;
            set => this.context = value;
        }

        [DataMember]
        public string ContextValue
        {
            get => this.contextValue ?? string.Empty;
            set => this.contextValue = value;
        }

        [DataMember]
        public string Name
        {
            get => this.name ?? string.Empty;
            set => this.name = value;
        }

        [DataMember]
        public string Remarks
        {
            get => this.remarks ?? string.Empty;
            set => this.remarks = value;
        }

        [DataMember]
        public string Title
        {
            get => this.title ?? string.Empty;
            set => this.title = value;
        }

        [DataMember]
        public string Type
        {
            get => this.type ?? string.Empty;
            set => this.type = value;
        }

        [DataMember]
        public byte[] ValueBlob { get; set; }

        [DataMember]
        public bool ValueBool { get; set; }

        [DataMember]
        public DateTimeOffset? ValueDateTime { get; set; }

        [DataMember]
        public double ValueDouble { get; set; }

        [DataMember]
        public Guid ValueGuid { get; set; }

        [DataMember]
        public long ValueLong { get; set; }

        [DataMember]
        public string ValueString
        {
            get => this.valueString ?? string.Empty;
            set => this.valueString = value;
        }

        /// <summary>
        /// MemberwiseClone also shares the ValueBlob array, and it keeps null string fields null
        /// where the copy constructor would store empty strings.
        /// </summary>
        public TagData CreateClone()
        {
            return this.MemberwiseClone() as TagData;
        }
    }
}
