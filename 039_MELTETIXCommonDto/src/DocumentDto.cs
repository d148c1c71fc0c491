/*
 * Document node DTO that owns an ordered list of FileDto entries, besides the annotations, custom
 * entities and tags it inherits from NodeDto. CreateClone either deep-copies the object, or
 * shallow-copies it, rebuilds its lists and, when withDependencies is true, re-adds clones of each
 * annotation, custom entity and tag. AddFile keeps SortIndex 1-based and in list order, and points
 * each added file's parent id, parent type and path at this document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elvobex.Core.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class DocumentDto : NodeDto
    {
        public DocumentDto()
        {
            EntityType = EntityType.Document;
            Files = new List<FileDto>();
        }

        [DataMember]
        public IList<FileDto> Files { get; private set; }

        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                var clone = this.DeepClone();
                if (newIds)
                {
                    clone.CreateNewId(guidProvider);
                }
                return clone;
            }
            // In the shallow path the copy's new Id is assigned before any dependents are added to
            // it.
            var result = MemberwiseClone() as DocumentDto;
            if (newIds)
            {
                result.CreateNewId(guidProvider);
            }
            // Files are not copied: the clone starts with an empty file list, even when
            // withDependencies is true.
            result.Files = new List<FileDto>();
            result.Authorizations = new System.Collections.Generic.List<Authorization>();
            foreach (var authorization in Authorizations)
            {
                result.Authorizations.Add(authorization.CreateClone());
            }
            result.ExternalReferences = new System.Collections.Generic.List<ExternalReference>();
            foreach (var item in ExternalReferences)
            {
                result.ExternalReferences.Add(item.CreateClone());
            }
            result.Annotations = new System.Collections.Generic.List<AnnotationDto>();
            if (withDependencies)
            {
                foreach (AnnotationDto annotation in Annotations)
                {
                    // deepClone is always false here because the deep path has already returned,
                    // so each annotation is shallow-cloned and gets its own new Id when newIds is
                    // true.
                    result.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }
            result.CustomEntities = new System.Collections.Generic.List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (CustomEntityDto CustomEntity in CustomEntities)
                {
                    result.AddCustomEntity(CustomEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }
            result.Tags = new System.Collections.Generic.List<TagDto>();
            if (withDependencies)
            {
                foreach (TagDto tag in Tags)
                {
                    result.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                }
            }
            return result;
        }

        public int AddFile(FileDto file, int index = -1)
        {
            if (!Files.Contains(file))
            {
                // An index from 0 to Count inserts the file there with SortIndex index+1, and each
                // later file with a non-negative SortIndex moves up by one. For example, sort
                // indexes 1,2,3 and AddFile(f, 1) give f the value 2 and the later files 3 and 4.
                // Any other index, including the default -1, appends the file with SortIndex
                // Count+1.
                if (index >= 0 && index <= Files.Count)
                {
                    if(file.SortIndex != index+1 )
                    {
                        file.SortIndex = index+1;
                    }
                    Files.Insert(index, file);
                    for (var i = index + 1; i < Files.Count; i++)
                    {
                        if (Files[i].SortIndex >= 0)
                        {
                            Files[i].SortIndex++;
                        }
                    }
                }
                else
                {
                    if(file.SortIndex != Files.Count + 1)
                    {
                        file.SortIndex = Files.Count + 1;
                    }
                    Files.Add(file);
                }
            }
            // These lines also run when the file was already in the list, so re-adding it
            // refreshes its parent and path without moving it. SetPath makes the file's path this
            // document's path plus this document's own segment.
            file.ParentId = Id;
            file.ParentEntityType = EntityType;
            file.SetPath(this);
            return Files.Count;
        }

        public void RemoveFile(FileDto file)
        {
            // Removal does not renumber the remaining files, so their SortIndex values can have
            // gaps.
            if (Files.Contains(file))
            {
                Files.Remove(file);
            }
        }

        public static DocumentDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider)
        {
            var instance = new DocumentDto() as DocumentDto;
            instance.Initialize(timeProvider, guidProvider);
            // ReferencedOn is read from the system clock, not from timeProvider as CreatedOn is in
            // Initialize.
            instance.Temporal.ReferencedOn = DateTimeOffset.Now;
            return instance;
        }
    }
}
