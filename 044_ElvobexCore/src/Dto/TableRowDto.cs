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
    /// Table row node; cloning follows the same rules as TableColumnDto.
    /// </summary>
    [DataContract]
    public sealed class TableRowDto : NodeDto
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public new static TableRowDto CreateInstance(Guid projectId)
        {
            TableRowDto tableRowDto = new TableRowDto
            {
                Category = "TableRow_Standard",
                ProjectId = projectId
            };

            tableRowDto.Initialize(true);

            // Set after Initialize so it is not overwritten by it.
            tableRowDto.Temporal.ReferencedOn = DateTimeOffset.Now;

            return tableRowDto;
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TableRowDto()
            : base()
        {
            // ** set entity type **
            EntityType = EntityType.TableRow;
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
            var clonedInstance = MemberwiseClone() as TableRowDto;

            if (newIds)
                clonedInstance.CreateNewId();

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.Authorizations = new List<Authorization>();
            // Authorizations and external references are copied whatever withDependencies says.
            foreach (var authorization in Authorizations)
                clonedInstance.Authorizations.Add(authorization.CreateClone());

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
                clonedInstance.ExternalReferences.Add(externalReference.CreateClone());

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Annotations = new List<AnnotationDto>();
            // Without dependencies the clone keeps empty annotation, custom entity and tag lists
            // rather than the source's lists.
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
