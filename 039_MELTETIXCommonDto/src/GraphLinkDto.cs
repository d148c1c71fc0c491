/*
 * Describes one graph link from a source to a target entity, optionally carried by a link object,
 * with paths and a label. Its string members never read back as null. Equality looks only at the
 * project, source, target and link-object ids and at the link type.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto
{
    #region GraphLinkDto

    [DataContract]
    public class GraphLinkDto
    {
        public GraphLinkDto()
        {
            SourcePath = String.Empty;
            TargetPath = String.Empty;
            LinkObjectId = Guid.Empty;
            LinkObjectEntityType = EntityType.NotSpecified;
            LinkObjectPath = String.Empty;
            Label = String.Empty;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public EntityType SourceEntityType { get; set; }

        /// <summary>
        /// The getter turns null into an empty string, which also covers values set to null or left
        /// null after deserialization.
        /// </summary>
        private string sourcePath;
        [DataMember]
        public string SourcePath
        {
            get { return sourcePath ?? String.Empty; }
            set { sourcePath = value; }
        }

        [DataMember]
        public Guid TargetId { get; set; }

        [DataMember]
        public EntityType TargetEntityType { get; set; }

        private string targetPath;
        [DataMember]
        public string TargetPath
        {
            get { return targetPath ?? String.Empty; }
            set { targetPath = value; }
        }

        [DataMember]
        public GraphLinkType LinkType { get; set; }

        [DataMember]
        public Guid LinkObjectId { get; set; }

        [DataMember]
        public EntityType LinkObjectEntityType { get; set; }

        private string linkObjectPath;
        [DataMember]
        public string LinkObjectPath
        {
            get { return linkObjectPath ?? String.Empty; }
            set { linkObjectPath = value; }
        }

        private string label;
        [DataMember]
        public string Label
        {
            get { return label ?? String.Empty; }
            set { label = value; }
        }

        // The Equals and GetHashCode methods are useful for HashSets and HashTables
        public override bool Equals(object obj)
        {
            // Id, the entity types, the paths and the label are ignored, so two links with
            // different Ids but the same project, endpoints, link object and type count as equal
            // and collapse into one HashSet entry.
            var p = obj as GraphLinkDto;
            if (p == null)
                return false;
            return (ProjectId == p.ProjectId &&
                SourceId == p.SourceId &&
                TargetId == p.TargetId &&
                LinkObjectId == p.LinkObjectId &&
                LinkType == p.LinkType);
        }

        public override int GetHashCode()
        {
            // The hash sums the same members that Equals compares, so equal links hash alike; the
            // sum ignores order, so swapping SourceId and TargetId keeps the hash but breaks
            // equality.
            return ProjectId.GetHashCode() + SourceId.GetHashCode() + TargetId.GetHashCode() + LinkObjectId.GetHashCode() + (int)LinkType;
        }
    }
    #endregion GraphLinkDto
} // Namespace
