/*
 * Annotation entity DTO whose content lives in an AnnotationData value. CreateClone either
 * deep-copies the whole object or makes a shallow copy whose Data, Authorizations and
 * ExternalReferences are rebuilt from per-item clones, then optionally gives the copy a new Id.
 * CreateInstance builds an annotation with default rich-text content and then calls Initialize.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class AnnotationDto : EntityDto
    {
        public AnnotationDto()
        {
            EntityType = EntityType.Annotation;
            Data = new AnnotationData();
        }

        [DataMember]
        public AnnotationData Data { get; set; }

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
            // MemberwiseClone shares every reference field with the source. The Data and the two
            // lists below are rebuilt so that edits to the copy do not reach the original; other
            // reference fields stay shared.
            var result = MemberwiseClone() as AnnotationDto;
            result.Data = Data.CreateClone();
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
            if (newIds)
            {
                result.CreateNewId(guidProvider);
            }
            return result;
        }

        public static AnnotationDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
        {
            // The properties are set in the initializer before Initialize, which then assigns the
            // new Id and CreatedOn. The RTF body and media type strings are stored exactly as
            // given.
            var instance = new AnnotationDto() { 
                Data = new AnnotationData(string.Empty, "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}", null, "application/nfrtf", string.Empty, "application/nfrtf", false, AnnotationType.NoteIcon),
                ProjectId = projectId, 
                LogicalType = (int)LogicType.User_Annotation 
            };
            instance.Initialize(timeProvider, guidProvider);
            return instance;
        }
    }
}
