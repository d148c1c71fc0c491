/*
 * Custom entity DTO carrying a CustomEntityData value. CreateClone either deep-copies the object,
 * or shallow-copies it and replaces Data, Authorizations and ExternalReferences with item-by-item
 * clones so the copy shares none of them. Either way the copy gets a new Id from guidProvider when
 * newIds is true.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class CustomEntityDto : EntityDto
    {
        public CustomEntityDto()
        {
            EntityType = EntityType.CustomEntity;
            Data = new CustomEntityData();
        }

        [DataMember]
        public CustomEntityData Data { get; set; }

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
            var result = MemberwiseClone() as CustomEntityDto;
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
                // The new Id is set only on the copy, so the original keeps its Id and Id-based
                // Equals no longer matches the two.
                result.CreateNewId(guidProvider);
            }
            return result;
        }

        public static CustomEntityDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
        {
            // ProjectId is set before Initialize, which assigns Id and CreatedOn.
            var instance = new CustomEntityDto() { ProjectId = projectId };
            instance.Initialize(timeProvider, guidProvider);
            return instance;
        }
    }
}
