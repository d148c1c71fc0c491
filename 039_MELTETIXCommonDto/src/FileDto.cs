/*
 * Represents a file node whose FileData payload is created with every instance. CreateInstance
 * builds a ready-to-use file through the time and id providers. CreateClone copies a file in one
 * of two ways: a full deep clone, or a member-wise copy whose payload and lists are rebuilt from
 * cloned items, so that copy shares no list with its source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elvobex.Core.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto
{

    #region FileDto

    [DataContract]
    public sealed class FileDto : NodeDto
    {
        /// <summary>
        /// forceUpload is copied into the payload, and inFilesystem picks which of the two
        /// SourceType strings is stored.
        /// </summary>
        public static FileDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider,
            bool forceUpload = true, bool inFilesystem = false)
        {
            var newFile = new FileDto();
            newFile.Initialize(timeProvider, guidProvider, true);
            newFile.Temporal.ReferencedOn = DateTimeOffset.Now;
            newFile.Data.ForceUpload = forceUpload;
            newFile.Data.SourceType = inFilesystem ? "FileSystem" : "Elvobex";
            return newFile;
        }

        public FileDto()
        {
            EntityType = EntityType.File;
            Data = new FileData();
        }

        [DataMember]
        public FileData Data { get; set; }

        /// <summary>
        /// Cloning with support for optional deep cloning and referenced complex member new cloning.
        /// </summary>
        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                // The deep path returns at once, so withDependencies has no effect on it, and
                // newIds only adds a CreateNewId call on the copy.
                var deepResult = this.DeepClone<FileDto>();
                if (newIds)
                {
                    deepResult.CreateNewId(guidProvider);
                }
                return deepResult;
            }

            // MemberwiseClone copies references, so Data and every list are replaced below to keep
            // the clone from sharing them with the source.
            var result = MemberwiseClone() as FileDto;
            result.Data = Data.CreateClone();
            if (newIds)
            {
                result.CreateNewId(guidProvider);
            }

            // Authorizations and external references are cloned whatever withDependencies says.
            result.Authorizations = new List<Authorization>();
            foreach (var authorization in Authorizations)
            {
                result.Authorizations.Add(authorization.CreateClone());
            }

            result.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
            {
                result.ExternalReferences.Add(externalReference.CreateClone());
            }

            // Annotations, custom entities and tags start empty and are filled only when
            // withDependencies is true, and all three flags are passed on to each child's
            // CreateClone.
            result.Annotations = new List<AnnotationDto>();
            if (withDependencies)
            {
                foreach (var annotation in Annotations)
                {
                    result.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }

            result.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (var customEntity in CustomEntities)
                {
                    result.AddCustomEntity(customEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }

            result.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (var tag in Tags)
                {
                    result.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                }
            }

            return result;
        }
    }
    #endregion FileDto
} // Namespace
