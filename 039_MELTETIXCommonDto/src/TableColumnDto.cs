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
	/// The table column DTO.
	/// </summary>
	/// <seealso cref="NodeDto" />
	[DataContract]
	public sealed class TableColumnDto : NodeDto
	{
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="timeProvider">The time provider.</param>
		/// <param name="guidProvider">The unique identifier provider.</param>
	    /// <param name="projectId">The project id.</param>
	    /// <returns>A new instance.</returns>
		public static TableColumnDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
		{
			// The category string marks this as the standard column kind, set before Initialize.
			var instance = new TableColumnDto()
			{
				Category = "TableColumn_Standard",
				ProjectId = projectId
			};
			instance.Initialize(timeProvider, guidProvider);
			// The timestamp comes from the system clock, not from timeProvider.
			instance.Temporal.ReferencedOn = DateTimeOffset.Now;
			return instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableColumnDto"/> class.
		/// </summary>
		public TableColumnDto()
		{
			// A column holds no collections of its own beyond those inherited from NodeDto.
			EntityType = EntityType.TableColumn;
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

	        // A column has no child lists to drop. The shallow path only rebuilds the inherited
	        // lists so they are not shared with the original.
	        var shallowClone = MemberwiseClone() as TableColumnDto;
            if (newIds)
            {
                // The Id is replaced before dependents are attached, so their ParentId refers to
                // the clone.
                shallowClone.CreateNewId(guidProvider);
            }


            // But attributes/tags etc. need to be re-created
		    shallowClone.Authorizations = new List<Authorization>();
		    // Authorizations and ExternalReferences are always copied, whatever withDependencies
		    // says.
		    foreach (var authorization in Authorizations)
		    {
		        
                shallowClone.Authorizations.Add(authorization.CreateClone());
		        
		    }
		    shallowClone.ExternalReferences = new List<ExternalReference>();
		    foreach (var externalReference in ExternalReferences)
		    {
		        
                shallowClone.ExternalReferences.Add(externalReference.CreateClone());
		        
		    }
		    // Annotations, custom entities and tags are cloned with the same flags, and only when
		    // withDependencies is true.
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
