/*
 * Serves as an abstract base for values owned by a DomainObjectModel under a property name,
 * forwarding their change notifications to the owner as "PropertyName.param". Equality is
 * structural over the runtime fields, found by reflection. Both objects must have the same runtime
 * type, and a null field matches only a null field. Arrays are compared element by element,
 * DateTime, DateTimeOffset and TimeSpan fields (nullable or not) match within one millisecond, and
 * every other field uses Equals. The == and != operators route to that Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public abstract class ValueObjectModel : IEquatable<ValueObjectModel>
    {
        private DomainObjectModel _DomainObjectModel;
        private string _PropertyName;

        /// <summary>
        /// Both values are assigned through the property setters; a null name is stored, but the
        /// getter reports it as an empty string.
        /// </summary>
        protected ValueObjectModel(DomainObjectModel domainObjectModel, string propertyName)
        {
            DomainObjectModel = domainObjectModel;
            PropertyName = propertyName;
        }

        [DataMember]
        public DomainObjectModel DomainObjectModel
        {
            get { return _DomainObjectModel; }
            set
            {
                // Assigning an equal non-null owner is skipped, while assigning null always clears
                // the owner. No notification is raised either way.
                if (value != null && value.Equals(_DomainObjectModel))
                {
                    return;
                }

                _DomainObjectModel = value;
            }
        }

        [DataMember]
        public string PropertyName
        {
            get { return _PropertyName ?? string.Empty; }
            set
            {
                if (value != null && value.Equals(_PropertyName))
                {
                    return;
                }

                _PropertyName = value;
            }
        }


        /// <summary>
        /// Example: a value named "Data" reporting "Value" gives the owner "Data.Value". This reads
        /// the raw field, so a null name gives ".Value", and with no owner nothing is raised.
        /// </summary>
        protected void NotifyBeforePropertyChanged(string paramName)
        {
            _DomainObjectModel?.NotifyBeforePropertyChanged(_PropertyName + '.' + paramName);
        }


        protected void NotifyPropertyChanged(string paramName)
        {
            _DomainObjectModel?.NotifyPropertyChanged(_PropertyName + '.' + paramName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is ValueObjectModel valueObject))
            {
                return false;
            }

            return Equals(valueObject);
        }

        /// <summary>
        /// Takes the fields that Equals compares, skipping null fields and the date and time fields
        /// (equal within a millisecond) and hashing arrays by their elements; 17 * 59 + hash of each
        /// value in turn.
        /// </summary>
        public override int GetHashCode()
        {
            // Date and time fields are left out of the hash because Equals accepts them within a
            // tolerance, so equal objects still hash alike. Example: two included fields hashing
            // to 3 and then 4 give (17 * 59 + 3) * 59 + 4 = 59358.
            const int prime = 59;
            var hashCode = 17;

            IEnumerable<FieldInfo> fields = GetFields();
            foreach (FieldInfo f in fields)
            {
                object value = GetHashValue(f);
                if (value == null)
                {
                    continue;
                }

                hashCode = hashCode * prime + value.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// The runtime types must match exactly, so two different subclasses never compare equal
        /// even when their fields agree.
        /// </summary>
        public virtual bool Equals(ValueObjectModel other)
        {
            if (other == null)
            {
                return false;
            }

            Type thisType = GetType();
            Type otherType = other.GetType();
            if (thisType != otherType)
            {
                return false;
            }

            IEnumerable<FieldInfo> fields = thisType.GetRuntimeFields();
            foreach (FieldInfo fi in fields)
            {
                object otherValue = fi.GetValue(other);
                object thisValue = fi.GetValue(this);
                // Both null counts as a match, and exactly one null fails; after these checks both
                // values are non-null.
                if (otherValue == null)
                {
                    if (thisValue == null)
                    {
                        continue;
                    }

                    return false;
                }

                if (thisValue == null)
                {
                    return false;
                }

                if (fi.FieldType.IsArray)
                {
                    if (StructuralComparisons.StructuralEqualityComparer.Equals(otherValue, thisValue))
                    {
                        continue;
                    }

                    return false;
                }

                // Example: 10:00:00.0004 against 10:00:00.0000 differs by 0.4 ms and matches,
                // while exactly 1 ms fails. The tolerance is not transitive: values at 0, 0.6 and
                // 1.2 ms pair up as equal with their neighbours, but the first and the last do not
                // match.
                if (fi.FieldType == typeof(DateTimeOffset?))
                {
                    var otherOffset = (DateTimeOffset?)otherValue;
                    var thisOffset = (DateTimeOffset?)thisValue;
                    if ((otherOffset.Value > thisOffset.Value ? otherOffset.Value - thisOffset.Value : thisOffset.Value - otherOffset.Value) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                if (fi.FieldType == typeof(DateTime?))
                {
                    var otherDate = (DateTime?)otherValue;
                    var thisOffset = (DateTime?)thisValue;
                    if ((otherDate.Value > thisOffset.Value ? otherDate.Value - thisOffset.Value : thisOffset.Value - otherDate.Value) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                if (fi.FieldType == typeof(DateTimeOffset))
                {
                    var otherDto = (DateTimeOffset)otherValue;
                    var thisDto = (DateTimeOffset)thisValue;
                    if ((otherDto > thisDto ? otherDto - thisDto : thisDto - otherDto) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                // DateTime subtraction ignores Kind, so a local time and a UTC time with the same
                // ticks count as equal. DateTimeOffset subtraction, by contrast, compares the
                // actual instants.
                if (fi.FieldType == typeof(DateTime))
                {
                    var otherDate = (DateTime)otherValue;
                    var thisDate = (DateTime)thisValue;
                    if ((otherDate > thisDate ? otherDate - thisDate : thisDate - otherDate) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                if (fi.FieldType == typeof(TimeSpan?))
                {
                    var otherDate = (TimeSpan?)otherValue;
                    var thisDate = (TimeSpan?)thisValue;
                    if ((otherDate.Value > thisDate.Value ? otherDate.Value - thisDate.Value : thisDate.Value - otherDate.Value) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                if (fi.FieldType == typeof(TimeSpan))
                {
                    var otherDate = (TimeSpan)otherValue;
                    var thisDate = (TimeSpan)thisValue;
                    if ((otherDate > thisDate ? otherDate - thisDate : thisDate - otherDate) < TimeSpan.FromMilliseconds(1))
                    {
                        continue;
                    }
                    return false;
                }

                if (otherValue.Equals(thisValue))
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies nothing at this level.
        /// </summary>
        public virtual void CopyFrom(ValueObjectModel other)
        {
        }

        private IEnumerable<FieldInfo> GetFields()
        {
            Type type = GetType();
            var fieldList = new List<FieldInfo>();
            if (type != null && type != typeof(object))
            {
                fieldList.AddRange(type.GetRuntimeFields());
            }

            return fieldList;
        }

        private object GetHashValue(FieldInfo field)
        {
            object value = field.GetValue(this);
            Type type = field.FieldType;
            if (type == typeof(DateTime) || type == typeof(DateTime?) || type == typeof(DateTimeOffset)
                || type == typeof(DateTimeOffset?) || type == typeof(TimeSpan) || type == typeof(TimeSpan?))
            {
                return null;
            }

            // Arrays are hashed by their elements, matching the element-by-element comparison in
            // Equals.
            return value != null && type.IsArray ? StructuralComparisons.StructuralEqualityComparer.GetHashCode(value) : value;
        }

        public static bool operator ==(ValueObjectModel x, ValueObjectModel y)
        {
            // The "is null" pattern avoids calling this operator recursively. Two nulls are equal,
            // a null left side never equals a non-null right side, and otherwise the typed Equals
            // decides.
            if (x is null)
            {
                if (y is null)
                {
                    return true;
                }

                return false;
            }

            return x.Equals(y);
        }

        public static bool operator !=(ValueObjectModel x, ValueObjectModel y)
        {
            return !(x == y);
        }
    }
}
