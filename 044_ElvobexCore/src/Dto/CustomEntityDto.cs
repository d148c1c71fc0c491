/*
 * Holds the data transfer object for a custom entity, wrapping a CustomEntityData. The constructor
 * fixes its EntityType, CreateInstance binds it to a project and initializes it, and CreateClone
 * copies it through the DeepClone extension or by a member copy.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Constants;
using Elvobex.Core.ValueObjects;
using System.Collections.Generic;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public sealed class CustomEntityDto : EntityDto
    {
        public CustomEntityDto() : base()
        {
            EntityType = EntityType.CustomEntity;
            Data = new CustomEntityData();
        }

        /// <summary>
        /// Initialize runs last, after ProjectId is set, and gives the object a new Id and a
        /// CreatedOn time.
        /// </summary>
        public static CustomEntityDto CreateInstance(Guid projectId)
        {
            CustomEntityDto dto = new CustomEntityDto
            {
                ProjectId = projectId,
            };
            dto.Initialize();

            return dto;
        }

        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                CustomEntityDto shallowCopy = this.DeepClone();

                if (newIds)
                {
                    shallowCopy.CreateNewId();
                }

                return shallowCopy;
            }

            // The member copy shares all references, so Data and both lists are cloned item by
            // item below. Without that, adding an authorization to the clone would also change the
            // source.
            CustomEntityDto clonedDto = MemberwiseClone() as CustomEntityDto;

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

            // When newIds is false the Id is kept, and a collection holding both objects treats
            // them as one entry.
            if (newIds)
            {
                clonedDto.CreateNewId();
            }

            return clonedDto;
        }

        [DataMember]
        public CustomEntityData Data { get; set; }
    }
}
