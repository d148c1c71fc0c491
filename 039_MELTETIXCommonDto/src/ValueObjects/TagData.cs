/*
 * Holds one typed tag as a sealed value object: descriptive strings (name, title, remarks, type,
 * context and context value) plus one value slot for each kind (string, Guid, long, double, bool,
 * date, blob). Each string getter returns string.Empty for a null field. The two non-empty
 * constructors replace a null blob with a zero-length array. The ValueBlob setter does not do
 * this, and the parameterless constructor leaves the blob null. CreateClone and the copy
 * constructor both share the same blob array with the source.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class TagData : ValueObject<TagData>
    {
        #region Constructors

        public TagData()
        {
        }

        /// <summary>
        /// Only the six descriptive strings are required, and the value arguments default to "",
        /// Guid.Empty, 0, 0.0, false, null and null. For example, new TagData("n", "t", null, "x",
        /// "c", "v") reads back Remarks as "", ValueGuid as Guid.Empty and ValueBlob as a
        /// zero-length array.
        /// </summary>
        public TagData(
            string name, string title, string remarks, string type, string context, string contextValue,
            string valueString = "", Guid valueGuid = default(Guid), long valueLong = 0, double valueDouble = 0.0, bool valueBool = false, DateTimeOffset? valueDateTime = null, byte[] valueBlob = null)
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
            this.ValueBlob = valueBlob != null ? valueBlob : new byte[0];
        }

        /// <summary>
        /// Throws NullReferenceException for a null tagData. ValueBlob is assigned by reference,
        /// not copied, so changing a byte through one instance changes the other.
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
            this.ValueBlob = tagData.ValueBlob != null ? tagData.ValueBlob : new byte[0];
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public string Name
        {
            get
            {
                return this.name != null ? this.name : string.Empty;
            }

            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public string Title
        {
            get
            {
                return this.title != null ? this.title : string.Empty;
            }

            set
            {
                this.title = value;
            }
        }

        [DataMember]
        public string Remarks
        {
            get
            {
                return this.remarks != null ? this.remarks : string.Empty;
            }

            set
            {
                this.remarks = value;
            }
        }

        [DataMember]
        public string Context
        {
            get
            {
                return this.context != null ? this.context : string.Empty;
            }

            set
            {
                this.context = value;
            }
        }

        [DataMember]
        public string ContextValue
        {
            get
            {
                return this.contextValue != null ? this.contextValue : string.Empty;
            }

            set
            {
                this.contextValue = value;
            }
        }

        /// <summary>
        /// Type is a free string; the class does not check it against which value slot is filled.
        /// </summary>
        [DataMember]
        public string Type
        {
            get
            {
                return this.type != null ? this.type : string.Empty;
            }

            set
            {
                this.type = value;
            }
        }

        [DataMember]
        public string ValueString
        {
            get
            {
                return this.valueString != null ? this.valueString : string.Empty;
            }

            set
            {
                this.valueString = value;
            }
        }

        [DataMember]
        public Guid ValueGuid
        {
            get;
            set;
        }

        [DataMember]
        public long ValueLong
        {
            get;
            set;
        }
        [DataMember]
        public double ValueDouble
        {
            get;
            set;
        }
        [DataMember]
        public bool ValueBool
        {
            get;
            set;
        }

        [DataMember]
        public DateTimeOffset? ValueDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// The constructors guarantee a non-null array, but a later assignment of null is stored as
        /// is, so readers of an instance built with the parameterless constructor or updated later
        /// may see null.
        /// </summary>
        [DataMember]
        public byte[] ValueBlob
        {
            get;
            set;
        }

        #endregion // Properties

        #region Public methodss

        /// <summary>
        /// MemberwiseClone shares the ValueBlob array with the original; the strings are immutable
        /// and need no separate copy.
        /// </summary>
        public TagData CreateClone()
        {
            return MemberwiseClone() as TagData;
        }

        #endregion // Public methods

        #region Private fields

        /// <summary>
        /// Backing fields for the null-to-empty string getters; the value properties other than
        /// ValueString use auto-properties.
        /// </summary>
        private string name;
        private string title;
        private string remarks;
        private string context;
        private string contextValue;
        private string type;
        private string valueString;

        #endregion // Private fields
    }
}
