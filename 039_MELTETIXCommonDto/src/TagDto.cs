/*
 * Defines the tag entity transfer object. The constructor sets the entity type and gives the tag
 * empty data. CreateInstance also sets a project id and runs the base Initialize with the given
 * providers. CreateClone either delegates to DeepClone or makes a shallow copy whose mutable parts
 * are replaced with copies.
 */
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class TagDto : EntityDto
    {
        public TagDto()
        {
            EntityType = EntityType.Tag;

            // The shallow path of CreateClone calls Data.CreateClone directly, so Data must stay
            // non-null.
            Data = new TagData();
        }

        public static TagDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
        {
            var instance = new TagDto
            {
                ProjectId = projectId
            };

            instance.Initialize(timeProvider, guidProvider, true);

            return instance;
        }

        #region props

        [DataMember]
        public TagData Data { get; set; }

        #endregion

        #region public methods

        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false,
            bool withDependencies = true, bool newIds = true)
        {
            if (deepClone)
            {
                var clone = this.DeepClone();

                if (newIds)
                    clone.CreateNewId(guidProvider);

                return clone;
            }

            // MemberwiseClone copies every field, inherited ones included, so reference members
            // stay shared with the original unless replaced below. Only Data, Authorizations and
            // ExternalReferences get fresh copies. Each list is rebuilt item by item with
            // CreateClone, which requires both source lists to be non-null.
            var selfClone = (TagDto)MemberwiseClone();

            selfClone.Data = Data.CreateClone();

            selfClone.Authorizations = new List<Authorization>();
            foreach (var autorization in Authorizations)
            {
                selfClone.Authorizations.Add(autorization.CreateClone());
            }

            selfClone.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
            {
                selfClone.ExternalReferences.Add(externalReference.CreateClone());
            }

            // With newIds false the clone keeps the same id as the original.
            if (newIds)
                selfClone.CreateNewId(guidProvider);

            return selfClone;
        }

        #endregion
    }
}
