/*
 * Attachment entity DTO whose AttachmentData ties it to a document. CreateClone follows the same
 * two paths as the other entity DTOs: a deep copy, or a shallow copy with Data, Authorizations and
 * ExternalReferences cloned item by item. Either path can end with a new Id.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class AttachmentDto : EntityDto
    {
        public AttachmentDto()
        {
            EntityType = EntityType.Attachment;
            Data = new AttachmentData();
        }

        [DataMember]
        public AttachmentData Data { get; set; }

        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                // The deep path returns right after the optional new Id, so nothing below runs for
                // it.
                var clone = this.DeepClone();
                if (newIds)
                {
                    clone.CreateNewId(guidProvider);
                }
                return clone;
            }
            var result = MemberwiseClone() as AttachmentDto;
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

        public static AttachmentDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId, Guid documentId)
        {
            // Data = { DocumentId = ... } sets the property on the AttachmentData the constructor
            // created, rather than assigning a new one. Initialize then assigns Id and CreatedOn.
            var instance = new AttachmentDto() { ProjectId = projectId, Data = { DocumentId = documentId } };
            instance.Initialize(timeProvider, guidProvider);
            return instance;
        }
    }
}
