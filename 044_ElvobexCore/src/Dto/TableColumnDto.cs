using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using Elvobex.Core.Extensions;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// Table column node. It has no children of its own, only the shared annotations, custom
    /// entities and tags.
    /// </summary>
    [DataContract]
    public sealed class TableColumnDto : NodeDto
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TableColumnDto()
            : base()
        {
            // ** set entity type **
            EntityType = EntityType.TableColumn;
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public new static TableColumnDto CreateInstance(Guid projectId)
        {
            TableColumnDto tableColumnDto = new TableColumnDto
            {
                Category = "TableColumn_Standard",
                ProjectId = projectId
            };

            tableColumnDto.Initialize(true);

            // Set after Initialize so it is not overwritten by it.
            tableColumnDto.Temporal.ReferencedOn = DateTimeOffset.Now;

            return tableColumnDto;
        }
        
        /// <summary>
        /// Creates a clone of the dto instance.
        /// <param name="deepClone">Flag determining whether to create a deep clone or not</param>
        /// <param name="withDependencies">Flag determining whether to to create a clone including dependencies or not</param>
        /// <param name="newIds">When set to true new ids are reinitialized otherwise not</param>
        /// </summary>
        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // A deep clone returns at once; only the id changes when newIds is true.
            if (deepClone)
            {
                var cloned = this.DeepClone();
                
                if (newIds)
                    cloned.CreateNewId();
                
                return cloned;
            }

            // MemberwiseClone shares list references with the source; each list is replaced below
            // so that changes to the clone do not reach the original.
            var clonedInstance = MemberwiseClone() as TableColumnDto;

            if (newIds)
                clonedInstance.CreateNewId();

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.Authorizations = new List<Authorization>();
            // Authorizations and external references are copied even when withDependencies is
            // false.
            foreach (var authorization in Authorizations)
                clonedInstance.Authorizations.Add(authorization.CreateClone());

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
                clonedInstance.ExternalReferences.Add(externalReference.CreateClone());

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Annotations = new List<AnnotationDto>();
            // AddAnnotation, AddCustomEntity and AddTag attach the cloned dependencies to the
            // clone rather than the original.
            if (withDependencies)
                foreach (var item in Annotations)
                    clonedInstance.AddAnnotation(item.CreateClone(deepClone, withDependencies, newIds) as AnnotationDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
                foreach (var item in CustomEntities)
                    clonedInstance.AddCustomEntity(item.CreateClone(deepClone, withDependencies, newIds) as CustomEntityDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Tags = new List<TagDto>();
            if (withDependencies)
                foreach (var item in Tags)
                    clonedInstance.AddTag(item.CreateClone(deepClone, withDependencies, newIds) as TagDto);

            return clonedInstance;
        }
    }
}
