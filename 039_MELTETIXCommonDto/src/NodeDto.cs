/*
 * Provides the abstract base for tree nodes. It owns the Temporal and Description value objects, a
 * visibility flag and three collections of dependents: annotations, custom entities and tags. Each
 * Add method attaches a dependent by copying this node's Id and EntityType into it and calling
 * SetPath before adding it. Derived nodes such as list items and projects call these methods when
 * they rebuild dependents in CreateClone.
 */
namespace MELTETIX.Common.Dto
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using MELTETIX.Common.Dto.ValueObjects;

    [DataContract]
    public abstract class NodeDto : EntityDto
    {
        /// <summary>
        /// Fills every collection and value object, so derived constructors and the Add methods can
        /// use them without null checks; IsVisible starts true. DataContractSerializer skips this
        /// constructor when deserializing.
        /// </summary>
        protected NodeDto()
        {
            this.Temporal = new Temporal();
            this.Description = new Description();
            this.Annotations = new List<AnnotationDto>();
            this.CustomEntities = new List<CustomEntityDto>();
            this.Tags = new List<TagDto>();
            this.IsVisible = true;
        }

        #region Public Properties

        [DataMember]
        public Temporal Temporal { get; set; }

        [DataMember]
        public Description Description { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Public setters let the derived CreateClone methods assign fresh lists after
        /// MemberwiseClone.
        /// </summary>
        [DataMember]
        public ICollection<AnnotationDto> Annotations { get; set; }

        [DataMember]
        public ICollection<CustomEntityDto> CustomEntities { get; set; }

        [DataMember]
        public ICollection<TagDto> Tags { get; set; }

        #endregion Public Properties

        #region Public Members

        /// <summary>
        /// Attaches the annotation only when Contains reports it absent, so a duplicate keeps its
        /// existing parent fields. The return value is the collection count after the call.
        /// AddCustomEntity and AddTag follow the same steps.
        /// </summary>
        public int AddAnnotation(AnnotationDto annotation)
        {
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
        /// Removal does not clear the annotation's ParentId or path, and the same holds for
        /// RemoveCustomEntity and RemoveTag.
        /// </summary>
        public void RemoveAnnotation(AnnotationDto annotation)
        {
            if (this.Annotations.Contains(annotation))
            {
                this.Annotations.Remove(annotation);
            }
        }

        public int AddCustomEntity(CustomEntityDto annotation)
        {
            if (!this.CustomEntities.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);
                this.CustomEntities.Add(annotation);
            }

            return this.CustomEntities.Count;
        }

        public void RemoveCustomEntity(CustomEntityDto annotation)
        {
            if (this.CustomEntities.Contains(annotation))
            {
                this.CustomEntities.Remove(annotation);
            }
        }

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

        public void RemoveTag(TagDto annotation)
        {
            if (this.Tags.Contains(annotation))
            {
                this.Tags.Remove(annotation);
            }
        }

        #endregion Public Members

        #region Object-Overrides

        /// <summary>
        /// Produces a four-line text of type, title, Id and SortIndex, with the lines separated by
        /// newline characters.
        /// </summary>
        public override string ToString()
        {
            return $"Type: {this.GetType()} \nTitle: {this.Description.Title} \nGUID: {this.Id} \nSortIndex: {this.SortIndex}";
        }

        #endregion Object-Overrides
    }
}
