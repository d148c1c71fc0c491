/*
 * Holds the data transfer object for an attachment, wrapping an AttachmentData. CreateInstance
 * ties a new attachment to a project and a document id and then initializes it. CreateClone copies
 * it either through the DeepClone extension or by a member copy with fresh Data and list contents.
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
    public sealed class AttachmentDto : EntityDto
    {
        public AttachmentDto() : base()
        {
            EntityType = EntityType.Attachment;
            Data = new AttachmentData();
        }

        /// <summary>
        /// DocumentId is written into the Data created by the constructor, so it must come after
        /// the object initializer. Initialize then replaces the empty Id and sets CreatedOn.
        /// </summary>
        public static AttachmentDto CreateInstance(Guid projectId, Guid documentId)
        {
            AttachmentDto dto = new AttachmentDto
            {
                ProjectId = projectId,
            };
            dto.Data.DocumentId = documentId;
            dto.Initialize();

            return dto;
        }

        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                AttachmentDto shallowCopy = this.DeepClone();

                if (newIds)
                {
                    shallowCopy.CreateNewId();
                }

                return shallowCopy;
            }

            // After the member copy, Data, Authorizations and ExternalReferences are rebuilt from
            // per-item clones, so edits to the clone's lists leave the source untouched. Other
            // reference members, such as PathAsList, are still shared.
            AttachmentDto clonedDto = MemberwiseClone() as AttachmentDto;

            clonedDto.Data = this.Data.CreateClone();

            clonedDto.Authorizations = new List<Authorization>();
            foreach (Authorization accessControl in this.Authorizations)
            {
                clonedDto.Authorizations.Add(accessControl.CreateClone());
            }

            clonedDto.ExternalReferences = new List<ExternalReference>();
            foreach (ExternalReference externalReferenceModel in this.ExternalReferences)
            {
                clonedDto.ExternalReferences.Add(externalReferenceModel.CreateClone());
            }

            // Skipping this keeps the source Id, so the clone and the source hash and compare as
            // equal.
            if (newIds)
            {
                clonedDto.CreateNewId();
            }

            return clonedDto;
        }

        [DataMember]
        public AttachmentData Data { get; set; }
    }
}
