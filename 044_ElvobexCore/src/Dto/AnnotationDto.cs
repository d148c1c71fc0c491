/*
 * Holds the data transfer object for an annotation. The constructor tags the object as an
 * annotation and gives it an empty AnnotationData. CreateInstance builds a ready annotation with
 * preset RTF content and a fresh Id. CreateClone copies it either through the DeepClone extension
 * or member by member. Identity, equality and the shared fields come from EntityDto.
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
    public sealed class AnnotationDto : EntityDto
    {

        public AnnotationDto() : base()
        {
            EntityType = EntityType.Annotation;
            Data = new AnnotationData();
        }

        /// <summary>
        /// A caller that omits projectId gets Guid.Empty. Data receives preset constructor values,
        /// among them an RTF literal, the same MIME-type string twice, false and
        /// AnnotationType.NodeCommentRtf. LogicalType becomes 0, and Initialize then sets a new Id
        /// and CreatedOn.
        /// </summary>
        public static AnnotationDto CreateInstance(Guid projectId = default(Guid))
        {
            AnnotationDto dto = new AnnotationDto
            {
                Data = new AnnotationData(
                    string.Empty,
                    "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}" +
                    "\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}",
                    null,
                    "application/nfrtf",
                    string.Empty,
                    "application/nfrtf",
                    false,
                    AnnotationType.NodeCommentRtf),
                ProjectId = projectId,
                LogicalType = 0
            };
            dto.Initialize();

            return dto;
        }

        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // The deepClone path returns whatever the DeepClone extension yields and only swaps
            // its Id when newIds is true.
            if (deepClone)
            {
                AnnotationDto shallowCopy = this.DeepClone();

                if (newIds)
                {
                    shallowCopy.CreateNewId();
                }

                return shallowCopy;
            }

            // MemberwiseClone shares every reference member with the original, so Data and both
            // lists are replaced below; PathAsList stays shared.
            AnnotationDto clonedDto = MemberwiseClone() as AnnotationDto;

            clonedDto.Data = this.Data.CreateClone();

            clonedDto.Authorizations = new List<Authorization>();
            // Throws if Authorizations was set to null, as does the ExternalReferences loop if
            // that list is null.
            foreach (Authorization accessControl in this.Authorizations)
            {
                clonedDto.Authorizations.Add(accessControl.CreateClone());
            }

            clonedDto.ExternalReferences = new List<ExternalReference>();
            foreach (ExternalReference externalReferenceModel in this.ExternalReferences)
            {
                clonedDto.ExternalReferences.Add(externalReferenceModel.CreateClone());
            }

            // With newIds false the clone keeps the original Id, so EntityDto.Equals reports the
            // two as equal.
            if (newIds)
            {
                clonedDto.CreateNewId();
            }

            return clonedDto;
        }

        [DataMember]
        public AnnotationData Data { get; set; }
    }
}
