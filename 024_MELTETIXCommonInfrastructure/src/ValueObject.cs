/*
 * Base for value objects compared by content: two instances are equal when they have the same
 * concrete type and every field that reflection returns for that type matches. Arrays compare
 * element by element. Date, time and duration fields match when less than a millisecond apart,
 * which is why the hash code skips those fields. Equals(object), the == and != operators and
 * GetHashCode all route through the same field rules, and every object carries a parent ID and
 * parent entity type that are serialized as data members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// IsReference makes the DataContractSerializer write a shared instance once and refer to it
    /// afterwards, keeping object identity across serialization.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class ValueObject<T> : IEquatable<T> where T : ValueObject<T>
    {
        // Constructor
        protected ValueObject()
        {
            // The serializer does not run constructors, so these defaults apply only to instances
            // created with new.
            ParentId = Guid.Empty;
            ParentEntityType = EntityType.Unknown;
        }

        // Constructor
        protected ValueObject(Guid parentId, EntityType parentEntityType)
        {
            ParentId = parentId;
            ParentEntityType = parentEntityType;
        }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public EntityType ParentEntityType { get; set; }


        // Public methods
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // An object of another type gives null here, which Equals(T) turns into false.
            var other = obj as T;

            return Equals(other);
        }

        /// <summary>
        /// GetHashCode in base class is overriden by combining the hash codes of all non-null field values.
        /// </summary>
        /// <returns>hash code of object</returns>
        public override int GetHashCode()
        {
            var fields = GetFields();

            // ReSharper disable NonReadonlyFieldInGetHashCode
            var startValue = 17;   // prime number
            var multiplier = 59;   // prime number

            // Starts at 17 and, for each non-null field value, multiplies by 59 and adds the
            // value's hash: field hashes 3 then 5 give (17*59+3)*59+5 = 59359. Large results wrap
            // around in the default unchecked context.
            return fields.Select(
                      field => GetHashValue(field))
                      .Where(value => value != null)
                      .Aggregate(startValue, (current, value) => (current * multiplier) + value.GetHashCode());
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        public virtual bool Equals(T other)
        {
            try
            {
                if (other == null)
                    return false;
                var t = GetType();
                var otherType = other.GetType();
                if (otherType == null)
                    throw new ArgumentNullException("otherType");
                // An instance of a subclass never equals an instance of its base type, even with
                // the same field values.
                if (t != otherType)
                    return false;
                var fields = t.GetRuntimeFields();
                foreach (var field in fields)
                {
                    var value1 = field.GetValue(other);
                    var value2 = field.GetValue(this);
                    // Two null fields match; a null field and a non-null field do not.
                    if (value1 == null)
                    {
                        if (value2 != null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (value2 == null)
                        {
                            return false;
                        }
                        else if (field.FieldType.IsArray)
                        {
                            // Arrays are equal when their elements are equal in order, not only
                            // when they are the same array.
                            if (!StructuralComparisons.StructuralEqualityComparer.Equals(value1, value2))
                            {
                                return false;
                            }
                        }
                        else if (field.FieldType == typeof(DateTimeOffset?))
                        {
                            var date1 = (DateTimeOffset?)value1;
                            var date2 = (DateTimeOffset?)value2;
                            // Both values are non-null at this point, so reading Value cannot
                            // throw. The dates match when they are under 1 ms apart, e.g. 0.4 ms
                            // apart matches but exactly 1 ms does not.
                            if (!(date1.Value > date2.Value
                                        ? (date1.Value - date2.Value) < TimeSpan.FromMilliseconds(1)
                                        : (date2.Value - date1.Value) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (field.FieldType == typeof(DateTime?))
                        {
                            var date1 = (DateTime?)value1;
                            var date2 = (DateTime?)value2;
                            if (!(date1.Value > date2.Value
                                        ? (date1.Value - date2.Value) < TimeSpan.FromMilliseconds(1)
                                        : (date2.Value - date1.Value) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (field.FieldType == typeof(DateTimeOffset))
                        {
                            var date1 = (DateTimeOffset)value1;
                            var date2 = (DateTimeOffset)value2;
                            // DateTimeOffset values compare by instant, so 10:00 +01:00 and 09:00
                            // +00:00 are equal here.
                            if (!(date1 > date2 ? (date1 - date2) < TimeSpan.FromMilliseconds(1) : (date2 - date1) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (field.FieldType == typeof(DateTime))
                        {
                            var date1 = (DateTime)value1;
                            var date2 = (DateTime)value2;
                            if (!(date1 > date2 ? (date1 - date2) < TimeSpan.FromMilliseconds(1) : (date2 - date1) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (field.FieldType == typeof(TimeSpan?))
                        {
                            var date1 = (TimeSpan?)value1;
                            var date2 = (TimeSpan?)value2;
                            if (!(date1.Value > date2.Value
                                        ? (date1.Value - date2.Value) < TimeSpan.FromMilliseconds(1)
                                        : (date2.Value - date1.Value) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (field.FieldType == typeof(TimeSpan))
                        {
                            var date1 = (TimeSpan)value1;
                            var date2 = (TimeSpan)value2;
                            if (!(date1 > date2 ? (date1 - date2) < TimeSpan.FromMilliseconds(1) : (date2 - date1) < TimeSpan.FromMilliseconds(1)))
                                return false;
                        }
                        else if (!value1.Equals(value2))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception thrown while reading or comparing fields makes the objects unequal
                // instead of propagating.
                return false;
            }
        }

        private IEnumerable<FieldInfo> GetFields()
        {
            var t = GetType();

            var fields = new List<FieldInfo>();
            // Takes the runtime fields of the object's own type, the same set that Equals compares.
            if (t != null && t != typeof(Object))
            {
                fields.AddRange(t.GetRuntimeFields());
            }
            return fields;
        }

        private object GetHashValue(FieldInfo field)
        {
            var value = field.GetValue(this);
            // Date and time fields are compared with a tolerance in Equals, so they are left out of the hash.
            var type = field.FieldType;
            if (type == typeof(DateTime) || type == typeof(DateTime?) || type == typeof(DateTimeOffset)
                || type == typeof(DateTimeOffset?) || type == typeof(TimeSpan) || type == typeof(TimeSpan?))
                return null;
            // Arrays hash by their elements, so arrays that Equals treats as equal also hash
            // alike.
            if (value != null && type.IsArray)
                return StructuralComparisons.StructuralEqualityComparer.GetHashCode(value);
            return value;
        }

        public static bool operator ==(ValueObject<T> x, ValueObject<T> y)
        {
            // Two null references are equal and a null never equals an object; otherwise y goes to
            // Equals(object) and is cast to T there.
            return (object)x == null ? (object)y == null : x.Equals(y);
        }

        /// <summary>
        /// Defined through ==, so the two operators always give opposite results.
        /// </summary>
        public static bool operator !=(ValueObject<T> x, ValueObject<T> y) => !(x == y);
    }
}
