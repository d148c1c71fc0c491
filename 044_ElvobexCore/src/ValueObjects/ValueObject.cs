/*
 * Gives derived value objects structural equality through reflection. Equals walks each runtime
 * field of the object's own type and compares values: arrays by their elements, date and time
 * fields within one millisecond, everything else with Equals. GetHashCode uses the same fields but
 * skips the date and time ones, so objects equal within the tolerance still hash alike. Both
 * operators route to Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Elvobex.Core.Constants;

namespace Elvobex.Core.ValueObjects
{
  [DataContract(IsReference = true)]
  public abstract class ValueObject<T> : IEquatable<T> where T : ValueObject<T>
  {
    private IEnumerable<FieldInfo> GetFields()
    {
      var type = GetType();

      var fields = new List<FieldInfo>();

      // Takes the runtime fields of the object's own type, the same set that Equals compares.
      if (type != null && type != typeof(object))
      {        
        fields.AddRange(type.GetRuntimeFields());
      }

      return fields;
    }

    /// <summary>
    /// Returns the value that a field adds to the hash, or null to leave the field out.
    /// </summary>
    private object GetHashValue(FieldInfo field)
    {
      var value = field.GetValue(this);
      // Date and time fields are compared with a tolerance in Equals, so they are left out of the hash.
      var type = field.FieldType;
      if (type == typeof(DateTime) || type == typeof(DateTime?) || type == typeof(DateTimeOffset)
          || type == typeof(DateTimeOffset?) || type == typeof(TimeSpan) || type == typeof(TimeSpan?))
        return null;
      // Arrays are hashed by their elements to match the element-wise comparison in Equals.
      if (value != null && type.IsArray)
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(value);
      return value;
    }

    /// <summary>
    /// A value object built without a parent gets Guid.Empty and EntityType.Unknown.
    /// </summary>
    protected ValueObject()
    {
      ParentId = Guid.Empty;
      ParentEntityType = EntityType.Unknown;
    }

    protected ValueObject(Guid parentId, EntityType parentEntityType)
    {
      ParentId = parentId;
      ParentEntityType = parentEntityType;
    }

    [DataMember]
    public EntityType ParentEntityType { get; set; }

    [DataMember]
    public Guid ParentId { get; set; }

    public static bool operator !=(ValueObject<T> x, ValueObject<T> y)
    {
      return !(x == y);
    }   
    /// <summary>
    /// Two null operands are equal; a null left operand against a non-null right is not.
    /// </summary>
    public static bool operator ==(ValueObject<T> x, ValueObject<T> y)
    {
      if (ReferenceEquals(x, null))
      {
        return ReferenceEquals(y, null);
      }

      return x.Equals(y);
    }    

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      else
        return Equals(obj as T);
    }

    public virtual bool Equals(T other)
    {
      try
      {

        // Check for null values
        if (other == null)
        {
          return false;
        }

        Type myType = this.GetType();
        Type otherType = other.GetType();

        if (otherType == null)
        {
          throw new ArgumentNullException("otherType");
        }

        // If not equal exit.
        if (myType != otherType)
        {
          // Objects of different runtime types are never equal, even when their fields match.
          return false;
        }             

        // Compare each field for value equality.
        foreach (var info in myType.GetRuntimeFields())
        {
          var value1 = info.GetValue(other);
          var value2 = info.GetValue(this);

          // Both null counts as equal for the field; exactly one null makes the objects unequal.
          if (value1 == null)
          {
            if (value2 != null)
              return false;

            continue;
          }

          if (value2 == null)
          {
            return false;
          }

          if (info.FieldType.IsArray)
          {
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(value1, value2))
            {
              return false;
            }

            continue;
          }


          // Both values are non-null here, so Value is safe. For example, times 0.4 ms apart give
          // a difference under 1 ms and continue; times exactly 1 ms apart fail.
          if (info.FieldType == typeof(DateTimeOffset?))
          { 
              var val1 = ((DateTimeOffset?)value1);
              var val2 = ((DateTimeOffset?) value2);

              if (val1 > val2 ? val1.Value - val2.Value < TimeSpan.FromMilliseconds(1) : val2.Value - val1.Value < TimeSpan.FromMilliseconds(1))
            {
                     continue;
            }

            return false;
          }

          if (info.FieldType == typeof(DateTime?))
          {
            var val1 = ((DateTime?)value1);
            var val2 = ((DateTime?)value2);

            if (val1 > val2 ? val1.Value - val2.Value < TimeSpan.FromMilliseconds(1) : val2.Value - val1.Value < TimeSpan.FromMilliseconds(1))
            {
                continue;
            }

            return false;
          }

          if (info.FieldType == typeof(DateTimeOffset))
          {
              var val1 = ((DateTimeOffset)value1);
              var val2 = ((DateTimeOffset)value2);

              if (val1 > val2 ? val1 - val2 < TimeSpan.FromMilliseconds(1) : val2 - val1 < TimeSpan.FromMilliseconds(1))
              {
                  continue;
              }

              return false;
          }

          if (info.FieldType == typeof(DateTime))
          {
              var val1 = ((DateTime)value1);
              var val2 = ((DateTime)value2);

              if (val1 > val2 ? val1 - val2 < TimeSpan.FromMilliseconds(1) : val2 - val1 < TimeSpan.FromMilliseconds(1))
              {
                  continue;
              }

              return false;
          }

          if (info.FieldType == typeof(TimeSpan?))
          {
            var val1 = (TimeSpan?)value1;
            var val2 = (TimeSpan?)value2;

            if (val1 > val2 ? val1.Value - val2.Value < TimeSpan.FromMilliseconds(1) : val2.Value - val1.Value < TimeSpan.FromMilliseconds(1))
            {
              continue;
            }

            return false;
          }

          if (info.FieldType == typeof(TimeSpan))
          {
            var val1 = (TimeSpan)value1;
            var val2 = (TimeSpan)value2;

            if (val1 > val2 ? val1 - val2 < TimeSpan.FromMilliseconds(1) : val2 - val1 < TimeSpan.FromMilliseconds(1))
            {
              continue;
            }

            return false;
          }

          // Falls back to the field type's own Equals, so reference-type fields without value
          // equality compare by reference.
          if (!value1.Equals(value2))
          {
            return false;
          }
        }

        return true;
      }
      catch (Exception)
      {
        // Any exception thrown while reading or comparing fields is reported as not equal instead
        // of propagating.
        return false;
      }
    }

    public override int GetHashCode()
    {
      // Hashes the fields that Equals compares exactly (arrays by their elements); the date and
      // time fields, equal within a millisecond, are left out.
      unchecked // Overflow is fine, just wrap
      {
        // Starts at 17 and folds each hash as current*59 + hash. For field hashes 3 and 5: (17*59
        // + 3)*59 + 5 = 1006*59 + 5 = 59359.
        return GetFields()
          .Select(field => GetHashValue(field))
          .Where(value => value != null)
          .Aggregate(17, (current, value) => current*59 + value.GetHashCode());
      }
    }    
  }
}
