/*
 * Forms the abstract base for tree nodes. On top of EntityDto it adds a Description, a Temporal, a
 * visibility flag and three child lists: annotations, custom entities and tags. The Add methods
 * attach a child only when no equal child is already present. Before adding, they point the
 * child's ParentId and ParentEntityType at this node and set its path through SetPath. Since
 * equality is by Id, the node should have its final Id before children are added, or their
 * ParentId will hold the old value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;
using Elvobex.Core.Constants;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public abstract class NodeDto : EntityDto
    {
        /// <summary>
        /// Creates the Description and Temporal objects, so ToString and callers can read
        /// Description.Title on a newly built node.
        /// </summary>
        protected NodeDto() : base()
        {
            Temporal = new Temporal();
            Description = new Description();

            Annotations = new List<AnnotationDto>();
            CustomEntities = new List<CustomEntityDto>();
            Tags = new List<TagDto>();

            IsVisible = true;
        }

        /// <summary>
        /// The AddAnnotation.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="AnnotationDto"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int AddAnnotation(AnnotationDto annotation)
        {
            // With the default lists, Contains compares by Id through EntityDto.Equals. If a child
            // with Id X is already present, a second object with Id X is skipped, and two
            // uninitialized children with Guid.Empty also clash. The return value is the count
            // either way, so an unchanged count shows the child was not added.
            if (!this.Annotations.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);

                this.Annotations.Add(annotation);
            }

            return this.Annotations.Count;
        }

        /// <summary>
        /// The AddCustomEntity.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="CustomEntityDto"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int AddCustomEntity(CustomEntityDto annotation)
        {
            // Same rule as AddAnnotation: the child's parent fields and path change only when it
            // is actually added.
            if (!this.CustomEntities.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);

                this.CustomEntities.Add(annotation);
            }

            return this.CustomEntities.Count;
        }

        /// <summary>
        /// The AddTag.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="TagDto"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int AddTag(TagDto annotation)
        {
            if (!this.Tags.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);

                this.Tags.Add(annotation);
            }

            return this.Tags.Count;
        }

        /// <summary>
        /// The RemoveAnnotation.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="AnnotationDto"/>.</param>
        public void RemoveAnnotation(AnnotationDto annotation)
        {
            // Remove also matches by Id, so passing a different instance with the same Id removes
            // the stored one. The removed child keeps its ParentId and path.
            if (this.Annotations.Contains(annotation))
            {
                this.Annotations.Remove(annotation);
            }
        }

        /// <summary>
        /// The RemoveCustomEntity.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="CustomEntityDto"/>.</param>
        public void RemoveCustomEntity(CustomEntityDto annotation)
        {
            if (this.CustomEntities.Contains(annotation))
            {
                this.CustomEntities.Remove(annotation);
            }
        }

        /// <summary>
        /// The RemoveTag.
        /// </summary>
        /// <param name="annotation">The annotation<see cref="TagDto"/>.</param>
        public void RemoveTag(TagDto annotation)
        {
            if (this.Tags.Contains(annotation))
            {
                this.Tags.Remove(annotation);
            }
        }

        /// <summary>
        /// The ToString.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            // Reads Description.Title without a null check, so a node whose Description was set to
            // null throws here.
            return $"Type: {this.GetType()} \nTitle: {Description.Title} \nGUID: {this.Id} \nSortIndex: {this.SortIndex}";
        }

        /// <summary>
        /// The three child lists have public setters; the Add and Remove methods use whatever
        /// collection is assigned.
        /// </summary>
        [DataMember]
        public ICollection<AnnotationDto> Annotations { get; set; }

        [DataMember]
        public ICollection<CustomEntityDto> CustomEntities { get; set; }

        [DataMember]
        public Description Description { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember]
        public ICollection<TagDto> Tags { get; set; }

        [DataMember]
        public Temporal Temporal { get; set; }
    }
}
