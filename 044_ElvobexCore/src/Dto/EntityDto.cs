/*
 * Forms the shared base for every entity transfer object: ids, path, audit strings, versioning and
 * the authorization and external-reference lists. Identity rests on Id alone: Equals and
 * GetHashCode compare and hash only Id, so any two instances with the same Id count as equal. An
 * instance starts with Guid.Empty as its Id until CreateNewId or Initialize runs; Initialize also
 * stamps CreatedOn. Subclasses override CreateClone and call Initialize from their factory
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Core.ValueObjects;
using Elvobex.Core.Constants;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// Defines the <see cref="EntityDto" />.
    /// </summary>
    [DataContract]
    public abstract class EntityDto : IEntityDto, IEquatable<EntityDto>
    {
        #region Fields

        /// <summary>
        /// These backing fields serve the string properties below, whose getters turn null into an
        /// empty string. A property set to null therefore reads back as "". The same holds if the
        /// DataContractSerializer leaves a field unset, since it does not run constructors.
        /// </summary>
        private string category;
        private string createdAt;
        private string createdBy;
        private string culture;
        private string path;
        private string status;
        private string updatedAt;
        private string updatedBy;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets every Guid to Guid.Empty, the strings to empty, Version to -1 and the three lists
        /// to new empty ones. These defaults apply only to objects built through a constructor.
        /// </summary>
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

        #endregion Constructor

        #region Properties

        /// <summary>
        /// This list and ExternalReferences have public setters, and the subclasses' CreateClone
        /// loops over both without a null check.
        /// </summary>
        [DataMember]
        public ICollection<Authorization> Authorizations { get; set; }

        [DataMember]
        public string Category
        {
            get
            {
                return category ?? string.Empty;
            }

            set
            {
                category = value;
            }
        }

        [DataMember]
        public string CreatedAt
        {
            get
            {
                return createdAt ?? string.Empty;
            }

            set
            {
                createdAt = value;
            }
        }

        [DataMember]
        public string CreatedBy
        {
            get
            {
                return createdBy ?? string.Empty;
            }

            set
            {
                createdBy = value;
            }
        }

        [DataMember]
        public DateTimeOffset? CreatedOn { get; set; }

        [DataMember]
        public string Culture
        {
            get
            {
                return culture ?? string.Empty;
            }

            set
            {
                culture = value;
            }
        }

        [DataMember]
        public bool Done { get; set; }

        [DataMember]
        public EntityType EntityType { get; set; }

        [DataMember]
        public ICollection<ExternalReference> ExternalReferences { get; set; }

        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid LinkedToId { get; set; }

        [DataMember]
        public int LogicalType { get; set; }

        [DataMember]
        public Guid OldGroupId { get; set; }

        [DataMember]
        public EntityType ParentEntityType { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public string Path
        {
            get
            {
                return path ?? string.Empty;
            }

            set
            {
                path = value;
            }
        }

        /// <summary>
        /// The member copy in the subclasses' CreateClone does not rebuild this list, so a clone
        /// and its source share it.
        /// </summary>
        [DataMember]
        public IList<Tuple<string, Guid>> PathAsList { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public int SortIndex { get; set; }

        [DataMember]
        public string Status
        {
            get
            {
                return status ?? string.Empty;
            }

            set
            {
                status = value;
            }
        }

        [DataMember]
        public bool TestMode { get; set; }

        [DataMember]
        public string UpdatedAt
        {
            get
            {
                return updatedAt ?? string.Empty;
            }

            set
            {
                updatedAt = value;
            }
        }

        [DataMember]
        public string UpdatedBy
        {
            get
            {
                return updatedBy ?? string.Empty;
            }

            set
            {
                updatedBy = value;
            }
        }

        [DataMember]
        public DateTimeOffset? UpdatedOn { get; set; }

        [DataMember]
        public int Version { get; set; }

        #endregion

        /// <summary>
        /// The CreateClone.
        /// </summary>
        /// <param name="deepClone">The deepClone<see cref="bool"/>.</param>
        /// <param name="withDependencies">The withDependencies<see cref="bool"/>.</param>
        /// <param name="newIds">The newIds<see cref="bool"/>.</param>
        /// <returns>The <see cref="IEntityDto"/>.</returns>
        public virtual IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // The base returns null; AnnotationDto, AttachmentDto and CustomEntityDto override it.
            return null;
        }

        /// <summary>
        /// IEntityDto's form with a guid provider: hands on to the clone above.
        /// </summary>
        public virtual IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            return CreateClone(deepClone, withDependencies, newIds);
        }

        /// <summary>
        /// Takes its id from the given provider, while the parameterless overload below uses
        /// Guid.NewGuid with the Comb extension.
        /// </summary>
        public void CreateNewId(IGuidProvider guidProvider)
        {
            Id = guidProvider.CreateGuidComb();
        }

        /// <summary>
        /// Passing newId false keeps the current Id but still overwrites CreatedOn with the
        /// provider's NowOffset.
        /// </summary>
        public virtual void Initialize(ITimeProvider timeProvider, IGuidProvider guidProvider, bool newId = true)
        {
            if (newId)
            {
                CreateNewId(guidProvider);
            }
            CreatedOn = timeProvider.NowOffset;
        }

        /// <summary>
        /// The CreateNewId.
        /// </summary>
        public void CreateNewId()
        {
            Id = Guid.NewGuid().Comb();
        }

        /// <summary>
        /// The Equals.
        /// </summary>
        /// <param name="other">The other<see cref="EntityDto"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool Equals(EntityDto other)
        {
            // Only Id is compared. Two objects that have never been initialized both carry
            // Guid.Empty and so compare equal whatever their other fields hold.
            if (other == null)
            {
                return false;
            }

            return Id == other.Id;
        }

        /// <summary>
        /// The Equals.
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an EntityDto, including null, gives false. Different
            // subclasses with the same Id count as equal.
            EntityDto entityDto = obj as EntityDto;
            if (entityDto == null)
            {
                return false;
            }

            return Id == entityDto.Id;
        }

        /// <summary>
        /// The GetHashCode.
        /// </summary>
        /// <returns>The <see cref="int"/>.</returns>
        public override int GetHashCode()
        {
            // Because the hash follows Id, an object whose Id changes after it enters a HashSet or
            // a dictionary key can no longer be found there.
            return Id.GetHashCode();
        }

        /// <summary>
        /// The Initialize.
        /// </summary>
        /// <param name="newId">The newId<see cref="bool"/>.</param>
        public virtual void Initialize(bool newId = true)
        {
            // This form uses the system clock and Guid.NewGuid; the provider form above does the
            // same steps.
            if (newId)
            {
                CreateNewId();
            }
            CreatedOn = DateTimeOffset.Now;
        }
    }
}
