using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using Elvobex.Core.ValueObjects;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// Represents a data transfer object for tags (also general thesaurus entries.).
    /// </summary>
    [DataContract]
    public sealed class TagDto : EntityDto
    {
        #region Properties, Indexers
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [DataMember]
        public TagData Data { get; set; }
        #endregion
        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the TagDto class.
        /// </summary>
        public TagDto()
        {
            EntityType = EntityType.Tag;
            Data = new TagData();
        }        

        /// <summary>
        /// Creates a new instance of TagDto.
        /// </summary>
        /// <param name="projectId">The id of the parent project.</param>
        /// <returns></returns>
        public static TagDto CreateInstance(Guid projectId)
        {
            TagDto result = new TagDto
            {
                ProjectId = projectId
            };

            // Initialize runs after ProjectId is set, so it sees the owning project.
            result.Initialize(true);
            return result;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Creates a clone of the dto object.
        /// Authorizations, External References and Children will be preserved always.
        /// </summary>
        /// <param name="deepClone">True if a deep clone should be created. Dependencies and subnodes will be cloned, too.</param>
        /// <param name="withDependencies">
        /// True if the dependencies should be cloned, too.
        /// Only for deep clone. With False Attachments, Annotations, CustomEntities and Tags will be empty.
        /// </param>
        /// <param name="newIds">
        /// True if new IDs should be generated for the cloned object and all dependencies.
        /// Only for deep clone.
        /// </param>
        /// <returns>The clone.</returns>
        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // A deep clone copies everything; withDependencies has no effect on this path.
            if (deepClone)
            {
                TagDto result = this.DeepClone();
                if (newIds)
                {
                    result.CreateNewId();
                }
                return result;
            }
            TagDto clone = this.MemberwiseClone() as TagDto;
            // Data is cloned so that edits to the clone's tag data do not reach this tag.
            clone.Data = Data.CreateClone();
            // Authorizations and external references are cloned entry by entry, so the clone never
            // shares these lists.
            clone.Authorizations = new List<Authorization>();
            foreach (Authorization a in Authorizations)
            {
                clone.Authorizations.Add(a.CreateClone());
            }

            clone.ExternalReferences = new List<ExternalReference>();

            foreach (ExternalReference er in ExternalReferences)
            {
                clone.ExternalReferences.Add(er.CreateClone());
            }
            // New ids are created last, after all copies are made, on the shallow path.
            if (newIds)
            {
                clone.CreateNewId();
            }
            return clone;
        }
        #endregion
    }
}
