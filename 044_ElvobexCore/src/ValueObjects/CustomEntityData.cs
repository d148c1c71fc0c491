/*
 * Holds a fixed set of typed slots: a string key, a long key, ten Guids, thirty strings, twenty
 * longs, twenty doubles, twenty bools, ten optional DateTimeOffsets, five optional TimeSpans and
 * two byte arrays. Values come in through the long positional constructor, the public setters, or
 * data-contract deserialization. Copies are made either through the copy constructor or through
 * CreateClone. Each string slot keeps a nullable backing field, but its getter turns null into an
 * empty string, so readers and the serializer never see a null string. The other slots report
 * their raw values, and every property has a public setter, so an instance can change after
 * construction.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    /// <summary>
    /// Only properties marked DataMember are serialized. No DataMember sets a Name or an Order, so
    /// the element names are the property names, and DataContractSerializer writes them in
    /// alphabetical order after any base-class members. Renaming a property therefore changes the
    /// serialized form.
    /// </summary>
    [DataContract]
    public sealed class CustomEntityData : ValueObject<CustomEntityData>
    {
        /// <summary>
        /// Only the string slots have explicit backing fields, because their getters must replace
        /// null with "". The fields themselves may hold null, for example after the parameterless
        /// constructor or after deserializing a payload that omits the member. Only CreateClone
        /// copies these raw fields as they are.
        /// </summary>
        private string keyString;
        private string string1;
        private string string2;
        private string string3;
        private string string4;
        private string string5;
        private string string6;
        private string string7;
        private string string8;
        private string string9;
        private string string10;
        private string string11;
        private string string12;
        private string string13;
        private string string14;
        private string string15;
        private string string16;
        private string string17;
        private string string18;
        private string string19;
        private string string20;
        private string string21;
        private string string22;
        private string string23;
        private string string24;
        private string string25;
        private string string26;
        private string string27;
        private string string28;
        private string string29;
        private string string30;

        /// <summary>
        /// Leaves every slot at its type default: string fields are null and read back as "",
        /// numbers are 0, bools are false, the nullable dates, time spans and blobs are null, and
        /// the Guids are Guid.Empty.
        /// </summary>
        public CustomEntityData()
        {
            }

        /// <summary>
        /// KeyString, KeyLong and all ten Guids are required positional arguments; every later slot
        /// is optional. A caller can set, say, Long1 without listing thirty strings by using a
        /// named argument. For example, new CustomEntityData("k", 7, g, g, g, g, g, g, g, g, g, g,
        /// string3: "x", long1: 42) gives String3 "x" and Long1 42, while String1 reads "" and
        /// Double1 reads 0. No argument is checked, so null for keyString or any string slot is
        /// accepted and later reads back as "".
        /// </summary>
        public CustomEntityData(string keyString, long keyLong, Guid guid1, Guid guid2, Guid guid3, Guid guid4, Guid guid5, Guid guid6, Guid guid7, Guid guid8, Guid guid9, Guid guid10, string string1 = "", string string2 = "", string string3 = "", string string4 = "", string string5 = "", string string6 = "", string string7 = "", string string8 = "", string string9 = "", string string10 = "", string string11 = "", string string12 = "", string string13 = "", string string14 = "", string string15 = "", string string16 = "", string string17 = "", string string18 = "", string string19 = "", string string20 = "", string string21 = "", string string22 = "", string string23 = "", string string24 = "", string string25 = "", string string26 = "", string string27 = "", string string28 = "", string string29 = "", string string30 = "", long long1 = 0L, long long2 = 0L, long long3 = 0L, long long4 = 0L, long long5 = 0L, long long6 = 0L, long long7 = 0L, long long8 = 0L, long long9 = 0L, long long10 = 0L, long long11 = 0L, long long12 = 0L, long long13 = 0L, long long14 = 0L, long long15 = 0L, long long16 = 0L, long long17 = 0L, long long18 = 0L, long long19 = 0L, long long20 = 0L, double double1 = 0, double double2 = 0, double double3 = 0, double double4 = 0, double double5 = 0, double double6 = 0, double double7 = 0, double double8 = 0, double double9 = 0, double double10 = 0, double double11 = 0, double double12 = 0, double double13 = 0, double double14 = 0, double double15 = 0, double double16 = 0, double double17 = 0, double double18 = 0, double double19 = 0, double double20 = 0, bool bool1 = false, bool bool2 = false, bool bool3 = false, bool bool4 = false, bool bool5 = false, bool bool6 = false, bool bool7 = false, bool bool8 = false, bool bool9 = false, bool bool10 = false, bool bool11 = false, bool bool12 = false, bool bool13 = false, bool bool14 = false, bool bool15 = false, bool bool16 = false, bool bool17 = false, bool bool18 = false, bool bool19 = false, bool bool20 = false, DateTimeOffset? dateTime1 = null, DateTimeOffset? dateTime2 = null, DateTimeOffset? dateTime3 = null, DateTimeOffset? dateTime4 = null, DateTimeOffset? dateTime5 = null, DateTimeOffset? dateTime6 = null, DateTimeOffset? dateTime7 = null, DateTimeOffset? dateTime8 = null, DateTimeOffset? dateTime9 = null, DateTimeOffset? dateTime10 = null, TimeSpan? timeSpan1 = null, TimeSpan? timeSpan2 = null, TimeSpan? timeSpan3 = null, TimeSpan? timeSpan4 = null, TimeSpan? timeSpan5 = null, byte[] blob1 = null, byte[] blob2 = null)
        {
            // Each parameter goes through its property setter, one assignment per slot. A new slot
            // needs a parameter, an assignment here and a line in the copy constructor; if any of
            // these is left out, that slot silently stays at its default.
            KeyString = keyString;
            KeyLong = keyLong;
            // The Guid parameters have no defaults, so a caller must pass all ten. A caller with
            // no value has to pass something such as Guid.Empty, which is stored like any other
            // value.
            Guid1 = guid1;
            Guid2 = guid2;
            Guid3 = guid3;
            Guid4 = guid4;
            Guid5 = guid5;
            Guid6 = guid6;
            Guid7 = guid7;
            Guid8 = guid8;
            Guid9 = guid9;
            Guid10 = guid10;
            // A null argument is stored as null in the backing field, but the getter returns ""
            // for it. Explicitly passing null and leaving the argument out therefore look the same
            // to anyone reading the property.
            String1 = string1;
            String2 = string2;
            String3 = string3;
            String4 = string4;
            String5 = string5;
            String6 = string6;
            String7 = string7;
            String8 = string8;
            String9 = string9;
            String10 = string10;
            String11 = string11;
            String12 = string12;
            String13 = string13;
            String14 = string14;
            String15 = string15;
            String16 = string16;
            String17 = string17;
            String18 = string18;
            String19 = string19;
            String20 = string20;
            String21 = string21;
            String22 = string22;
            String23 = string23;
            String24 = string24;
            String25 = string25;
            String26 = string26;
            String27 = string27;
            String28 = string28;
            String29 = string29;
            String30 = string30;
            // Long slots default to 0, so a stored 0 cannot be told apart from a slot that was
            // never set.
            Long1 = long1;
            Long2 = long2;
            Long3 = long3;
            Long4 = long4;
            Long5 = long5;
            Long6 = long6;
            Long7 = long7;
            Long8 = long8;
            Long9 = long9;
            Long10 = long10;
            Long11 = long11;
            Long12 = long12;
            Long13 = long13;
            Long14 = long14;
            Long15 = long15;
            Long16 = long16;
            Long17 = long17;
            Long18 = long18;
            Long19 = long19;
            Long20 = long20;
            // Doubles are stored exactly as given, including NaN or infinity; no range is
            // enforced.
            Double1 = double1;
            Double2 = double2;
            Double3 = double3;
            Double4 = double4;
            Double5 = double5;
            Double6 = double6;
            Double7 = double7;
            Double8 = double8;
            Double9 = double9;
            Double10 = double10;
            Double11 = double11;
            Double12 = double12;
            Double13 = double13;
            Double14 = double14;
            Double15 = double15;
            Double16 = double16;
            Double17 = double17;
            Double18 = double18;
            Double19 = double19;
            Double20 = double20;
            // Bool slots default to false, which has the same ambiguity as the numeric slots:
            // false and "never set" look alike.
            Bool1 = bool1;
            Bool2 = bool2;
            Bool3 = bool3;
            Bool4 = bool4;
            Bool5 = bool5;
            Bool6 = bool6;
            Bool7 = bool7;
            Bool8 = bool8;
            Bool9 = bool9;
            Bool10 = bool10;
            Bool11 = bool11;
            Bool12 = bool12;
            Bool13 = bool13;
            Bool14 = bool14;
            Bool15 = bool15;
            Bool16 = bool16;
            Bool17 = bool17;
            Bool18 = bool18;
            Bool19 = bool19;
            Bool20 = bool20;
            // Unlike the numeric and bool slots, the date and time-span slots are nullable, so
            // null can mark "not set". A DateTimeOffset keeps the offset it was passed with.
            DateTime1 = dateTime1;
            DateTime2 = dateTime2;
            DateTime3 = dateTime3;
            DateTime4 = dateTime4;
            DateTime5 = dateTime5;
            DateTime6 = dateTime6;
            DateTime7 = dateTime7;
            DateTime8 = dateTime8;
            DateTime9 = dateTime9;
            DateTime10 = dateTime10;
            TimeSpan1 = timeSpan1;
            TimeSpan2 = timeSpan2;
            TimeSpan3 = timeSpan3;
            TimeSpan4 = timeSpan4;
            TimeSpan5 = timeSpan5;
            // The byte arrays are stored by reference, so the caller's array becomes this slot's
            // content. Writing into that array afterwards changes what this instance holds.
            Blob1 = blob1;
            Blob2 = blob2;
        }

        /// <summary>
        /// Reads every slot of another instance through its public getters. The argument is
        /// dereferenced without a check, so passing null throws NullReferenceException at the first
        /// read. Only this class's own properties are copied; any state in the ValueObject base
        /// comes from the base's parameterless constructor, not from the source.
        /// </summary>
        public CustomEntityData(CustomEntityData customEntityData)
        {
            // The string getters replace null with "", so a source field that holds null becomes
            // "" in the copy's field. Both instances still read "", but the copy's raw field
            // differs from what CreateClone produces, since CreateClone keeps the null.
            KeyString = customEntityData.KeyString;
            KeyLong = customEntityData.KeyLong;
            Guid1 = customEntityData.Guid1;
            Guid2 = customEntityData.Guid2;
            Guid3 = customEntityData.Guid3;
            Guid4 = customEntityData.Guid4;
            Guid5 = customEntityData.Guid5;
            Guid6 = customEntityData.Guid6;
            Guid7 = customEntityData.Guid7;
            Guid8 = customEntityData.Guid8;
            Guid9 = customEntityData.Guid9;
            Guid10 = customEntityData.Guid10;
            String1 = customEntityData.String1;
            String2 = customEntityData.String2;
            String3 = customEntityData.String3;
            String4 = customEntityData.String4;
            String5 = customEntityData.String5;
            String6 = customEntityData.String6;
            String7 = customEntityData.String7;
            String8 = customEntityData.String8;
            String9 = customEntityData.String9;
            String10 = customEntityData.String10;
            String11 = customEntityData.String11;
            String12 = customEntityData.String12;
            String13 = customEntityData.String13;
            String14 = customEntityData.String14;
            String15 = customEntityData.String15;
            String16 = customEntityData.String16;
            String17 = customEntityData.String17;
            String18 = customEntityData.String18;
            String19 = customEntityData.String19;
            String20 = customEntityData.String20;
            String21 = customEntityData.String21;
            String22 = customEntityData.String22;
            String23 = customEntityData.String23;
            String24 = customEntityData.String24;
            String25 = customEntityData.String25;
            String26 = customEntityData.String26;
            String27 = customEntityData.String27;
            String28 = customEntityData.String28;
            String29 = customEntityData.String29;
            String30 = customEntityData.String30;
            Long1 = customEntityData.Long1;
            Long2 = customEntityData.Long2;
            Long3 = customEntityData.Long3;
            Long4 = customEntityData.Long4;
            Long5 = customEntityData.Long5;
            Long6 = customEntityData.Long6;
            Long7 = customEntityData.Long7;
            Long8 = customEntityData.Long8;
            Long9 = customEntityData.Long9;
            Long10 = customEntityData.Long10;
            Long11 = customEntityData.Long11;
            Long12 = customEntityData.Long12;
            Long13 = customEntityData.Long13;
            Long14 = customEntityData.Long14;
            Long15 = customEntityData.Long15;
            Long16 = customEntityData.Long16;
            Long17 = customEntityData.Long17;
            Long18 = customEntityData.Long18;
            Long19 = customEntityData.Long19;
            Long20 = customEntityData.Long20;
            Double1 = customEntityData.Double1;
            Double2 = customEntityData.Double2;
            Double3 = customEntityData.Double3;
            Double4 = customEntityData.Double4;
            Double5 = customEntityData.Double5;
            Double6 = customEntityData.Double6;
            Double7 = customEntityData.Double7;
            Double8 = customEntityData.Double8;
            Double9 = customEntityData.Double9;
            Double10 = customEntityData.Double10;
            Double11 = customEntityData.Double11;
            Double12 = customEntityData.Double12;
            Double13 = customEntityData.Double13;
            Double14 = customEntityData.Double14;
            Double15 = customEntityData.Double15;
            Double16 = customEntityData.Double16;
            Double17 = customEntityData.Double17;
            Double18 = customEntityData.Double18;
            Double19 = customEntityData.Double19;
            Double20 = customEntityData.Double20;
            Bool1 = customEntityData.Bool1;
            Bool2 = customEntityData.Bool2;
            Bool3 = customEntityData.Bool3;
            Bool4 = customEntityData.Bool4;
            Bool5 = customEntityData.Bool5;
            Bool6 = customEntityData.Bool6;
            Bool7 = customEntityData.Bool7;
            Bool8 = customEntityData.Bool8;
            Bool9 = customEntityData.Bool9;
            Bool10 = customEntityData.Bool10;
            Bool11 = customEntityData.Bool11;
            Bool12 = customEntityData.Bool12;
            Bool13 = customEntityData.Bool13;
            Bool14 = customEntityData.Bool14;
            Bool15 = customEntityData.Bool15;
            Bool16 = customEntityData.Bool16;
            Bool17 = customEntityData.Bool17;
            Bool18 = customEntityData.Bool18;
            Bool19 = customEntityData.Bool19;
            Bool20 = customEntityData.Bool20;
            // DateTimeOffset? and TimeSpan? are value types, so they are copied as values, null
            // included. The copy is independent of the source for these slots.
            DateTime1 = customEntityData.DateTime1;
            DateTime2 = customEntityData.DateTime2;
            DateTime3 = customEntityData.DateTime3;
            DateTime4 = customEntityData.DateTime4;
            DateTime5 = customEntityData.DateTime5;
            DateTime6 = customEntityData.DateTime6;
            DateTime7 = customEntityData.DateTime7;
            DateTime8 = customEntityData.DateTime8;
            DateTime9 = customEntityData.DateTime9;
            DateTime10 = customEntityData.DateTime10;
            TimeSpan1 = customEntityData.TimeSpan1;
            TimeSpan2 = customEntityData.TimeSpan2;
            TimeSpan3 = customEntityData.TimeSpan3;
            TimeSpan4 = customEntityData.TimeSpan4;
            TimeSpan5 = customEntityData.TimeSpan5;
            // Blob1 and Blob2 copy only the array reference, so the copy and the source share the
            // same byte arrays. If source.Blob1 is {1, 2} and copy.Blob1[0] = 9 runs,
            // source.Blob1[0] also becomes 9. Assigning a new array to one instance's property
            // does not affect the other instance.
            Blob1 = customEntityData.Blob1;
            Blob2 = customEntityData.Blob2;
        }

        /// <summary>
        /// Never returns null: a null or never-set field reads as "", so callers can compare or
        /// concatenate it without a null check. The serializer, which reads through this getter,
        /// writes "" rather than a nil element. The setter stores null as it is.
        /// </summary>
        [DataMember]
        public string KeyString { get => keyString ?? string.Empty; set => keyString = value; }

        /// <summary>
        /// A plain auto-property with no validation; 0 is its value when nothing was assigned.
        /// </summary>
        [DataMember]
        public long KeyLong { get; set; }

        /// <summary>
        /// Guid1 to Guid10 are value types, so they are never null, and each read returns a copy.
        /// An unset slot holds Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid Guid1 { get; set; }

        [DataMember]
        public Guid Guid2 { get; set; }

        [DataMember]
        public Guid Guid3 { get; set; }

        [DataMember]
        public Guid Guid4 { get; set; }

        [DataMember]
        public Guid Guid5 { get; set; }

        [DataMember]
        public Guid Guid6 { get; set; }

        [DataMember]
        public Guid Guid7 { get; set; }

        [DataMember]
        public Guid Guid8 { get; set; }

        [DataMember]
        public Guid Guid9 { get; set; }

        [DataMember]
        public Guid Guid10 { get; set; }

        /// <summary>
        /// String1 to String30 repeat the KeyString pattern: a private nullable field behind a
        /// getter that substitutes "", so assigning null and then reading returns "", not null.
        /// </summary>
        [DataMember]
        public string String1 { get => string1 ?? string.Empty; set => string1 = value; }

        [DataMember]
        public string String2 { get => string2 ?? string.Empty; set => string2 = value; }

        [DataMember]
        public string String3 { get => string3 ?? string.Empty; set => string3 = value; }

        [DataMember]
        public string String4 { get => string4 ?? string.Empty; set => string4 = value; }

        [DataMember]
        public string String5 { get => string5 ?? string.Empty; set => string5 = value; }

        [DataMember]
        public string String6 { get => string6 ?? string.Empty; set => string6 = value; }

        [DataMember]
        public string String7 { get => string7 ?? string.Empty; set => string7 = value; }

        [DataMember]
        public string String8 { get => string8 ?? string.Empty; set => string8 = value; }

        [DataMember]
        public string String9 { get => string9 ?? string.Empty; set => string9 = value; }

        [DataMember]
        public string String10 { get => string10 ?? string.Empty; set => string10 = value; }

        [DataMember]
        public string String11 { get => string11 ?? string.Empty; set => string11 = value; }

        [DataMember]
        public string String12 { get => string12 ?? string.Empty; set => string12 = value; }

        [DataMember]
        public string String13 { get => string13 ?? string.Empty; set => string13 = value; }

        [DataMember]
        public string String14 { get => string14 ?? string.Empty; set => string14 = value; }

        [DataMember]
        public string String15 { get => string15 ?? string.Empty; set => string15 = value; }

        [DataMember]
        public string String16 { get => string16 ?? string.Empty; set => string16 = value; }

        [DataMember]
        public string String17 { get => string17 ?? string.Empty; set => string17 = value; }

        [DataMember]
        public string String18 { get => string18 ?? string.Empty; set => string18 = value; }

        [DataMember]
        public string String19 { get => string19 ?? string.Empty; set => string19 = value; }

        [DataMember]
        public string String20 { get => string20 ?? string.Empty; set => string20 = value; }

        [DataMember]
        public string String21 { get => string21 ?? string.Empty; set => string21 = value; }

        [DataMember]
        public string String22 { get => string22 ?? string.Empty; set => string22 = value; }

        [DataMember]
        public string String23 { get => string23 ?? string.Empty; set => string23 = value; }

        [DataMember]
        public string String24 { get => string24 ?? string.Empty; set => string24 = value; }

        [DataMember]
        public string String25 { get => string25 ?? string.Empty; set => string25 = value; }

        [DataMember]
        public string String26 { get => string26 ?? string.Empty; set => string26 = value; }

        [DataMember]
        public string String27 { get => string27 ?? string.Empty; set => string27 = value; }

        [DataMember]
        public string String28 { get => string28 ?? string.Empty; set => string28 = value; }

        [DataMember]
        public string String29 { get => string29 ?? string.Empty; set => string29 = value; }

        [DataMember]
        public string String30 { get => string30 ?? string.Empty; set => string30 = value; }

        /// <summary>
        /// Long1 to Long20 pass values through unchanged. Their default is 0 both from the
        /// constructor and after deserializing a payload that lacks the member.
        /// </summary>
        [DataMember]
        public long Long1 { get; set; }

        [DataMember]
        public long Long2 { get; set; }

        [DataMember]
        public long Long3 { get; set; }

        [DataMember]
        public long Long4 { get; set; }

        [DataMember]
        public long Long5 { get; set; }

        [DataMember]
        public long Long6 { get; set; }

        [DataMember]
        public long Long7 { get; set; }

        [DataMember]
        public long Long8 { get; set; }

        [DataMember]
        public long Long9 { get; set; }

        [DataMember]
        public long Long10 { get; set; }

        [DataMember]
        public long Long11 { get; set; }

        [DataMember]
        public long Long12 { get; set; }

        [DataMember]
        public long Long13 { get; set; }

        [DataMember]
        public long Long14 { get; set; }

        [DataMember]
        public long Long15 { get; set; }

        [DataMember]
        public long Long16 { get; set; }

        [DataMember]
        public long Long17 { get; set; }

        [DataMember]
        public long Long18 { get; set; }

        [DataMember]
        public long Long19 { get; set; }

        [DataMember]
        public long Long20 { get; set; }

        /// <summary>
        /// Double1 to Double20 keep whatever was assigned, with 0 as the constructor default.
        /// </summary>
        [DataMember]
        public double Double1 { get; set; }

        [DataMember]
        public double Double2 { get; set; }

        [DataMember]
        public double Double3 { get; set; }

        [DataMember]
        public double Double4 { get; set; }

        [DataMember]
        public double Double5 { get; set; }

        [DataMember]
        public double Double6 { get; set; }

        [DataMember]
        public double Double7 { get; set; }

        [DataMember]
        public double Double8 { get; set; }

        [DataMember]
        public double Double9 { get; set; }

        [DataMember]
        public double Double10 { get; set; }

        [DataMember]
        public double Double11 { get; set; }

        [DataMember]
        public double Double12 { get; set; }

        [DataMember]
        public double Double13 { get; set; }

        [DataMember]
        public double Double14 { get; set; }

        [DataMember]
        public double Double15 { get; set; }

        [DataMember]
        public double Double16 { get; set; }

        [DataMember]
        public double Double17 { get; set; }

        [DataMember]
        public double Double18 { get; set; }

        [DataMember]
        public double Double19 { get; set; }

        [DataMember]
        public double Double20 { get; set; }

        /// <summary>
        /// Bool1 to Bool20 have false as both the constructor default and the type default.
        /// </summary>
        [DataMember]
        public bool Bool1 { get; set; }

        [DataMember]
        public bool Bool2 { get; set; }

        [DataMember]
        public bool Bool3 { get; set; }

        [DataMember]
        public bool Bool4 { get; set; }

        [DataMember]
        public bool Bool5 { get; set; }

        [DataMember]
        public bool Bool6 { get; set; }

        [DataMember]
        public bool Bool7 { get; set; }

        [DataMember]
        public bool Bool8 { get; set; }

        [DataMember]
        public bool Bool9 { get; set; }

        [DataMember]
        public bool Bool10 { get; set; }

        [DataMember]
        public bool Bool11 { get; set; }

        [DataMember]
        public bool Bool12 { get; set; }

        [DataMember]
        public bool Bool13 { get; set; }

        [DataMember]
        public bool Bool14 { get; set; }

        [DataMember]
        public bool Bool15 { get; set; }

        [DataMember]
        public bool Bool16 { get; set; }

        [DataMember]
        public bool Bool17 { get; set; }

        [DataMember]
        public bool Bool18 { get; set; }

        [DataMember]
        public bool Bool19 { get; set; }

        [DataMember]
        public bool Bool20 { get; set; }

        /// <summary>
        /// DateTime1 to DateTime10 are typed DateTimeOffset?, so each value carries its UTC offset,
        /// and null marks an empty slot.
        /// </summary>
        [DataMember]
        public DateTimeOffset? DateTime1 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime2 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime3 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime4 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime5 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime6 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime7 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime8 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime9 { get; set; }

        [DataMember]
        public DateTimeOffset? DateTime10 { get; set; }

        /// <summary>
        /// TimeSpan1 to TimeSpan5 are nullable durations, null by default from either constructor.
        /// </summary>
        [DataMember]
        public TimeSpan? TimeSpan1 { get; set; }

        [DataMember]
        public TimeSpan? TimeSpan2 { get; set; }

        [DataMember]
        public TimeSpan? TimeSpan3 { get; set; }

        [DataMember]
        public TimeSpan? TimeSpan4 { get; set; }

        [DataMember]
        public TimeSpan? TimeSpan5 { get; set; }

        /// <summary>
        /// Blob1 and Blob2 return the stored array itself, so code reading the property can change
        /// its bytes in place. Null is the default.
        /// </summary>
        [DataMember]
        public byte[] Blob1 { get; set; }

        [DataMember]
        public byte[] Blob2 { get; set; }

        /// <summary>
        /// Makes a shallow copy through MemberwiseClone. Every field is copied as it is, including
        /// the raw string fields and the ValueObject base's state, so null strings stay null and
        /// both byte arrays are shared with the original. The as cast always succeeds, because
        /// MemberwiseClone creates an object of this same runtime type.
        /// </summary>
        public CustomEntityData CreateClone() => MemberwiseClone() as CustomEntityData;
    }
}
