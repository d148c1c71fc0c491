/*
 * Holds one list item as a serializable node that owns an ordered list of child list items, a list
 * of attachments and ten numbered tag slots, each with a class, a value and a sort index. AddChild
 * and RemoveChild keep each child's list position and its 1-based SortIndex in step by shifting
 * the SortIndex of later siblings. AddChild and AddAttachment both stamp the parent id, parent
 * entity type and path onto the added object. CreateClone makes either a deep copy or a shallow
 * copy whose collections are all new lists, so the copy shares no list with the source.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Core.Dto
{
    [DataContract()]
    public sealed class ListItemDto : NodeDto
    {
        /// <summary>
        /// Every collection and tag string gets a non-null starting value here, so callers can add
        /// to Children or Attachments and read any tag string without a null check. The ten
        /// TagValueSortIndex slots are not set and keep the int default of 0.
        /// </summary>
        public ListItemDto()
        {
            this.EntityType = EntityType.ListItem;
            this.Children = new List<ListItemDto>();

            this.Attachments = new List<AttachmentDto>();

            this.TagClass1 = string.Empty;
            this.TagValue1 = string.Empty;
            this.TagClass2 = string.Empty;
            this.TagValue2 = string.Empty;
            this.TagClass3 = string.Empty;
            this.TagValue3 = string.Empty;
            this.TagClass4 = string.Empty;
            this.TagValue4 = string.Empty;
            this.TagClass5 = string.Empty;
            this.TagValue5 = string.Empty;
            this.TagClass6 = string.Empty;
            this.TagValue6 = string.Empty;
            this.TagClass7 = string.Empty;
            this.TagValue7 = string.Empty;
            this.TagClass8 = string.Empty;
            this.TagValue8 = string.Empty;
            this.TagClass9 = string.Empty;
            this.TagValue9 = string.Empty;
            this.TagClass10 = string.Empty;
            this.TagValue10 = string.Empty;
        }

        /// <summary> 
        /// The Attachments property gets the collection of Attachments.
        /// </summary>
        [DataMember()]
        public IList<AttachmentDto> Attachments { get; private set; }

        /// <summary> 
        /// The Children property gets the collection of Children nodes.
        /// </summary>
        [DataMember()]
        public IList<ListItemDto> Children { get; private set; }

        [DataMember()]
        public string TagClass1 { get; set; }

        [DataMember()]
        public string TagClass10 { get; set; }

        [DataMember()]
        public string TagClass2 { get; set; }

        [DataMember()]
        public string TagClass3 { get; set; }

        [DataMember()]
        public string TagClass4 { get; set; }

        [DataMember()]
        public string TagClass5 { get; set; }

        [DataMember()]
        public string TagClass6 { get; set; }

        [DataMember()]
        public string TagClass7 { get; set; }

        [DataMember()]
        public string TagClass8 { get; set; }

        [DataMember()]
        public string TagClass9 { get; set; }

        [DataMember()]
        public string TagValue1 { get; set; }
        [DataMember()]
        public string TagValue10 { get; set; }

        [DataMember()]
        public string TagValue2 { get; set; }

        [DataMember()]
        public string TagValue3 { get; set; }

        [DataMember()]
        public string TagValue4 { get; set; }

        [DataMember()]
        public string TagValue5 { get; set; }

        [DataMember()]
        public string TagValue6 { get; set; }

        [DataMember()]
        public string TagValue7 { get; set; }

        [DataMember()]
        public string TagValue8 { get; set; }

        [DataMember()]
        public string TagValue9 { get; set; }

        [DataMember()]
        public int TagValueSortIndex1 { get; set; }

        [DataMember()]
        public int TagValueSortIndex10 { get; set; }

        [DataMember()]
        public int TagValueSortIndex2 { get; set; }

        [DataMember()]
        public int TagValueSortIndex3 { get; set; }

        [DataMember()]
        public int TagValueSortIndex4 { get; set; }

        [DataMember()]
        public int TagValueSortIndex5 { get; set; }

        [DataMember()]
        public int TagValueSortIndex6 { get; set; }

        [DataMember()]
        public int TagValueSortIndex7 { get; set; }

        [DataMember()]
        public int TagValueSortIndex8 { get; set; }

        [DataMember()]
        public int TagValueSortIndex9 { get; set; }

        public static ListItemDto CreateInstance(Guid projectId)
        {
            var i = new ListItemDto() { Category = "ListItem_Standard", ProjectId = projectId };
            // Initialize(true) runs before ReferencedOn is set, so the local current time written
            // on the next line is the value left in Temporal.ReferencedOn.
            i.Initialize(true);
            i.Temporal.ReferencedOn = DateTimeOffset.Now;
            return i;
        }

        /// <summary> 
        /// The AddAttachment method adds an attachment to the Attachments and sets its
        /// relationship attributes.
        /// </summary>
        public Int32 AddAttachment(AttachmentDto annotation)
        {
            // Contains uses the list's equality check, so passing an attachment that is already
            // present changes none of its fields. The return value is the count after the call,
            // not the position of the new item.
            if (!this.Attachments.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);
                this.Attachments.Add(annotation);
            }
            return this.Attachments.Count;
        }

        /// <summary> 
        /// The AddChild method adds a ListItem to the Children collection and sets its
        /// relationship attributes.
        /// </summary>
        public Int32 AddChild(ListItemDto item, Int32 index = -1)
        {
            // A duplicate is not inserted again, but unlike AddAttachment the parent id, parent
            // entity type and path below are written even for an item already in the list, so a
            // repeated call re-stamps those fields.
            if (!this.Children.Contains(item))
            {
                // Only an index inside the current list inserts; -1, an index equal to Count or
                // any larger value appends. Example: with siblings at SortIndex 1, 2, 3,
                // AddChild(x, 1) sets x.SortIndex to 2 and inserts x at position 1, and the loop
                // below raises the old 2 and 3 to 3 and 4.
                if ((index >= 0) && (index < this.Children.Count))
                {
                    if (item.SortIndex != index + 1)
                    {
                        item.SortIndex = index + 1;
                    }
                    this.Children.Insert(index, item);
                    // The loop starts after the inserted item, so only later siblings shift. A
                    // sibling with a negative SortIndex keeps its value, so the shifting applies
                    // only to non-negative indices.
                    for (var i = index + 1; i < this.Children.Count; i++)
                    {
                        // The order of nodes could have changed; eg. if the user has manually ordered or dragged and dropped the nodes.
                        if (this.Children[i].SortIndex >= 0)
                        {
                            this.Children[i].SortIndex += 1;
                        }
                    }
                }
                else
                {
                    // An appended item is numbered one past the current count, for example 4 when
                    // three children are already present.
                    if (item.SortIndex != this.Children.Count + 1)
                    {
                        item.SortIndex = this.Children.Count + 1;
                    }
                    this.Children.Add(item);
                }
            }
            item.ParentId = this.Id;
            item.ParentEntityType = this.EntityType;
            item.SetPath(this);
            return this.Children.Count;
        }

        /// <summary>
        /// With deepClone set, the whole copy comes from DeepClone and only the id is replaced
        /// afterwards. The shallow path below copies fields with MemberwiseClone and then replaces
        /// every collection reference, because the memberwise copy would otherwise share the
        /// source's lists and changes to one would show in the other.
        /// </summary>
        public override IEntityDto CreateClone(Boolean deepClone = false, Boolean withDependencies = true, Boolean newIds = true)
        {
            if (deepClone)
            {
                var listItem = this.DeepClone();
                if (newIds)
                {
                    listItem.CreateNewId();
                }
                return listItem;
            }

            var clone = this.MemberwiseClone() as ListItemDto;

            if (newIds)
            {
                // The new id is assigned before dependencies are re-added, so AddAttachment below
                // stamps the clone's new id as ParentId on each copied attachment.
                clone.CreateNewId();
            }

            // Children are not copied in the shallow path: the clone always starts with an empty
            // child list, whatever withDependencies is.
            clone.Children = new List<ListItemDto>();

            // Authorizations and external references are copied item by item whether or not
            // withDependencies is set.
            clone.Authorizations = new List<Authorization>();
            foreach (var a in this.Authorizations)
            {
                clone.Authorizations.Add(a.CreateClone());
            }

            clone.ExternalReferences = new List<ExternalReference>();
            foreach (var er in this.ExternalReferences)
            {
                clone.ExternalReferences.Add(er.CreateClone());
            }

            // Annotations, custom entities, tags and attachments are copied only when
            // withDependencies is true; otherwise the clone keeps empty lists. deepClone is always
            // false on this path, so each nested CreateClone receives false.
            clone.Annotations = new List<AnnotationDto>();
            if (withDependencies)
            {
                foreach (var a in this.Annotations)
                {
                    clone.AddAnnotation(a.CreateClone(deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }

            clone.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (var c in this.CustomEntities)
                {
                    clone.AddCustomEntity(c.CreateClone(deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }

            clone.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (var t in this.Tags)
                {
                    clone.AddTag(t.CreateClone(deepClone, withDependencies, newIds) as TagDto);
                }
            }

            clone.Attachments = new List<AttachmentDto>();
            if (withDependencies)
            {
                foreach (var a in this.Attachments)
                {
                    clone.AddAttachment(a.CreateClone(deepClone, withDependencies, newIds) as AttachmentDto);
                }
            }

            return clone;
        }

        /// <summary> 
        /// The RemoveAttachment method removes an attachment from the Attachments.
        /// </summary>
        public void RemoveAttachment(AttachmentDto annotation)
        {
            // Only removes the attachment; its ParentId, ParentEntityType and path keep the values
            // AddAttachment gave it. An attachment that is not in the list is ignored.
            if (this.Attachments.Contains(annotation))
            {
                this.Attachments.Remove(annotation);
            }
        }

        /// <summary> 
        /// The RemoveChild method removes a ListItem from the Children collection and clears its
        /// relationship attributes.
        /// </summary>
        public void RemoveChild(ListItemDto item)
        {
            if (this.Children.Contains(item))
            {
                // The position is read before removal so the loop can renumber from the slot the
                // item left. Example: with siblings 1, 2, 3, 4, removing the one at position 1
                // turns the former 3 and 4 into 2 and 3.
                var index = this.Children.IndexOf(item);
                this.Children.Remove(item);
                for (var i = index; i < this.Children.Count; i++)
                {
                    // The order of nodes could have changed; eg. if the user has manually ordered or dragged and dropped the nodes.
                    if (this.Children[i].SortIndex >= 0)
                    {
                        this.Children[i].SortIndex -= 1;
                    }
                }
                // Only ParentId is cleared here; ParentEntityType and the path set by AddChild
                // keep their old values.
                item.ParentId = Guid.Empty;
            }
        }
    }
}
