using System;
using System.Collections.Generic;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System.Runtime.Serialization;
using ExtensionMethods = MELTETIX.Common.Infrastructure.ExtensionMethods;

namespace MELTETIX.Common.Dto
{
	/// <summary>
	/// The table row DTO.
	/// </summary>
	/// <seealso cref="NodeDto" />
	[DataContract]
	public sealed class TableRowDto : NodeDto
	{
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="timeProvider">The time provider.</param>
		/// <param name="guidProvider">The unique identifier provider.</param>
	    /// <param name="projectId">The project id.</param>
	    /// <returns>The <see>
		///         <cref>TableRowDto</cref>
		///     </see>
		/// </returns>
		public static TableRowDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
		{
			// The category string marks this as the standard row kind, set before Initialize.
			var instance = new TableRowDto()
			{
				Category = "TableRow_Standard",
				ProjectId = projectId
			};
			instance.Initialize(timeProvider, guidProvider);
			// The timestamp comes from the system clock, not from timeProvider.
			instance.Temporal.ReferencedOn = DateTimeOffset.Now;
			return instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableRowDto"/> class.
		/// </summary>
		public TableRowDto()
		{
			EntityType = EntityType.TableRow;
		}

	    /// <summary>
	    /// Creates a deep or shallow clone particular <see cref="T:MELTETIX.Common.Infrastructure.IEntityDto"/> object.
	    /// </summary>
	    /// <param name="guidProvider">The unique identifier provider.</param>
	    /// <param name="deepClone">indicates if a deep or shallow clone should be created.</param>
	    /// <param name="withDependencies">indicates if dependent entities should be cloned as well.</param>
	    /// <param name="newIds">indicates if the clone gets new ids.</param>
	    /// <returns>
	    /// The cloned <see cref="T:MELTETIX.Common.Infrastructure.IEntityDto"/>.
	    /// </returns>
	    public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
	    {
	        // The deep path copies everything through DeepClone. Only the root gets a new Id when
	        // newIds is set.
	        if (deepClone)
	        {
	            var clone = ExtensionMethods.DeepClone(this);
                if (newIds)
                {
                    clone.CreateNewId(guidProvider);
                }
	            return clone;
	        }

	        // A row has no child lists of its own. Only the inherited lists are rebuilt so that
	        // the clone does not share them.
	        var shallowClone = MemberwiseClone() as TableRowDto;
            if (newIds)
            {
                // The new Id is set first, so re-parented dependents point at the clone.
                shallowClone.CreateNewId(guidProvider);
            }

		    // But attributes/tags etc. need to be re-created
		    shallowClone.Authorizations = new List<Authorization>();
		    // Authorizations and ExternalReferences are copied even when withDependencies is
		    // false.
		    foreach (var authorization in Authorizations)
		    {
		        
                shallowClone.Authorizations.Add(authorization.CreateClone());
		        
		    }
		    shallowClone.ExternalReferences = new List<ExternalReference>();
		    foreach (var externalReference in ExternalReferences)
		    {
		        
                shallowClone.ExternalReferences.Add(externalReference.CreateClone());
		        
		    }
		    // Annotations, custom entities and tags are copied only with withDependencies, each
		    // carrying the same flags down.
		    shallowClone.Annotations = new List<AnnotationDto>();
		    if (withDependencies)
		    {
		        foreach (var annotation in Annotations)
		        {
		            shallowClone.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
		        }
		    }
            shallowClone.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (var customEntity in CustomEntities)
                {
                    shallowClone.AddCustomEntity(customEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }
            shallowClone.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (var tag in Tags)
                {
                    shallowClone.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                }
            }

	        return shallowClone;
	    }
	}
}
