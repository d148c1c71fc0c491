/*
 * Holds a name, type and value that read back as non-null strings. A parent id and entity type are
 * passed to the ValueObject base, and because the setters are private, only code inside the class
 * can change the values after construction.
 */
using MELTETIX.Common.Infrastructure;
using System;
using System.Runtime.Serialization;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public class ExternalReference : ValueObject<ExternalReference>
    {
        private string name;
        private string type;
        private string value;

        #region Constructors

        public ExternalReference() { }

        public ExternalReference(Guid parentId, EntityType parentEntityType, string name, string type, string value) :base(parentId, parentEntityType)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Copies Name, Type and Value from another instance but takes the parent id and entity
        /// type from its own arguments.
        /// </summary>
        public ExternalReference(Guid parentId, EntityType parentEntityType, ExternalReference externalReference) : base(parentId, parentEntityType)
        {
            Name = externalReference.Name;
            Type = externalReference.Type;
            Value = externalReference.Value;
        }
        #endregion Constructors

        [DataMember]
        public string Name { get => name ?? string.Empty; private set => name = value; }

        [DataMember]
        public string Type { get => type ?? string.Empty; private set => type = value; }

        /// <summary>
        /// The field is written as this.value because, inside a setter, value means the incoming
        /// argument.
        /// </summary>
        [DataMember]
        public string Value { get => this.value ?? string.Empty; private set => this.value = value; }

        public ExternalReference CreateClone() => MemberwiseClone() as ExternalReference;
    }
}
