using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Collections.Generic;

namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Data carrier shared by all entity types. EntityType and ParentEntityType say what kind of
    /// entity Id and ParentId refer to.
    /// </summary>
    public interface IEntityDto
    {
        Guid Id { get; set; }
        string Path { get; set; }
        Guid ParentId { get; set; }
        Guid ProjectId { get; set; }
        int Version { get; set; }
        EntityType EntityType { get; set; }
        EntityType ParentEntityType { get; set; }
        int LogicalType { get; set; }
        DateTimeOffset? CreatedOn { get; set; }
        DateTimeOffset? UpdatedOn { get; set; }
        string CreatedBy { get; set; }
        string UpdatedBy { get; set; }
        string CreatedAt { get; set; }
        string UpdatedAt { get; set; }

        /// <summary>
        /// Just a helper property to store further information on a search result item node, 
        /// items contain, parent (text of node)-id and grandparent ids. 
        /// We should, according to the general ideology, not include search properties in entity dto.
        /// </summary>
        IList<Tuple<string, Guid>> PathAsList { get; set; }

        void CreateNewId(IGuidProvider guidProvider);
        /// <summary>
        /// When newId is false the existing Id is kept, so an entity can be initialized without
        /// being given a new identity.
        /// </summary>
        void Initialize(ITimeProvider timeProvider, IGuidProvider guidProvider, bool newId = true);
        /// <summary>
        /// With newIds set, the clone and its dependencies get fresh ids from guidProvider.
        /// Otherwise they keep the source ids.
        /// </summary>
        IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true);
    }
}
