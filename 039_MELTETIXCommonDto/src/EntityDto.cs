/*
 * Abstract base of the entity DTOs. It holds the identity, type, parent and project ids, version,
 * ancestor path, bookkeeping strings and timestamps, plus external references and authorizations.
 * The constructor gives every member a non-null default, and the string properties fall back to
 * empty when their field is null. Initialize gives a fresh entity its Id and CreatedOn, and the
 * subclasses' CreateInstance methods call it after setting their own fields. Equality and hashing
 * use Id alone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public abstract class EntityDto : IEntityDto, IEquatable<EntityDto>
    {
        /// <summary>
        /// These are the backing fields for the null-coalescing string properties.
        /// DataContractSerializer does not run constructors, so a field missing from the serialized
        /// data stays null, and its getter turns it into an empty string.
        /// </summary>
        private string path;
        private string category;
        private string status;
        private string culture;
        private string createdBy;
        private string updatedBy;
        private string createdAt;
        private string updatedAt;

        protected EntityDto()
        {
            Path = string.Empty;
            ProjectId = Guid.Empty;
            ParentId = Guid.Empty;
            Id = Guid.Empty;
            GroupId = Guid.Empty;
            LinkedToId = Guid.Empty;
            Category = string.Empty;
            Status = string.Empty;
            Done = false;
            CreatedBy = string.Empty;
            UpdatedBy = string.Empty;
            CreatedAt = string.Empty;
            UpdatedAt = string.Empty;
            Version = -1;
            PathAsList = new List<Tuple<string, Guid>>();
            ExternalReferences = new List<ExternalReference>();
            Authorizations = new List<Authorization>();
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public EntityType EntityType { get; set; }

        [DataMember]
        public int LogicalType { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public EntityType ParentEntityType { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public Guid OldGroupId { get; set; }

        [DataMember]
        public Guid LinkedToId { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public string Path
        {
            // Path holds '|'-closed segments, each a two-character type prefix and a lowercase "N"
            // Guid; the path extension methods build and parse it.
            get { return path ?? string.Empty; }
            set { path = value; }
        }

        /// <summary>
        /// PathAsList has the same shape as the result of GetPathAsEnumerable, but nothing in this
        /// class fills it from Path; it starts empty.
        /// </summary>
        [DataMember]
        public IList<Tuple<string, Guid>> PathAsList { get; set; }

        [DataMember]
        public string Category
        {
            get { return category ?? string.Empty; }
            set { category = value; }
        }

        [DataMember]
        public string Status
        {
            get { return status ?? string.Empty; }
            set { status = value; }
        }

        [DataMember]
        public bool Done { get; set; }

        [DataMember]
        public string Culture
        {
            get { return culture ?? string.Empty; }
            set { culture = value; }
        }

        [DataMember]
        public int SortIndex { get; set; }

        [DataMember]
        public DateTimeOffset? CreatedOn { get; set; }

        [DataMember]
        public DateTimeOffset? UpdatedOn { get; set; }

        [DataMember]
        public string CreatedBy
        {
            get { return createdBy ?? string.Empty; }
            set { createdBy = value; }
        }

        [DataMember]
        public string UpdatedBy
        {
            get { return updatedBy ?? string.Empty; }
            set { updatedBy = value; }
        }

        [DataMember]
        public string CreatedAt
        {
            get { return createdAt ?? string.Empty; }
            set { createdAt = value; }
        }

        [DataMember]
        public string UpdatedAt
        {
            get { return updatedAt ?? string.Empty; }
            set { updatedAt = value; }
        }

        [DataMember]
        public bool TestMode { get; set; }

        [DataMember]
        public ICollection<ExternalReference> ExternalReferences { get; set; }

        [DataMember]
        public ICollection<Authorization> Authorizations { get; set; }

        public void CreateNewId(IGuidProvider guidProvider)
        {
            // This replaces Id in place. Because equality is by Id, the entity stops equalling
            // copies that still carry the old Id.
            Id = guidProvider.CreateGuidComb();
        }

        /// <summary>
        /// With newId false, an Id that is already set is kept. CreatedOn is taken from
        /// timeProvider on every call, replacing any earlier value.
        /// </summary>
        public virtual void Initialize(ITimeProvider timeProvider, IGuidProvider guidProvider, bool newId = true)
        {
            if(newId)
            {
                CreateNewId(guidProvider);
            }
            CreatedOn = timeProvider.NowOffset;
        }

        public virtual IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // Subclasses override this. A type that does not, such as ClientDto, returns null from
            // CreateClone.
            return null;
        }

        /// <summary>
        /// Two entities are equal when their Ids match, whatever their subclass or other fields. So
        /// two entities whose Id is still Guid.Empty, e.g. before Initialize, compare equal.
        /// </summary>
        public bool Equals(EntityDto other)
        {
            if (other == null)
            {
                return false;
            }
            return this.Id == other.Id;
        }

        public override bool Equals(Object obj)
        {
            EntityDto entity = obj as EntityDto;
            if (entity == null)
            {
                return false;
            }
            return this.Id == entity.Id;
        }

        public override int GetHashCode()
        {
            // Hashing on Id matches Equals. If CreateNewId changes Id while the entity is in a
            // hash-based set or is a dictionary key, it stays filed under its old hash.
            return this.Id.GetHashCode();
        }
    }
}
