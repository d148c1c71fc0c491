/*
 * Two AutoMapper profiles map the project and structure-node DTOs to their client models and back,
 * through ReverseMap. SimpleInjectorContainerHelper picks up both profiles in its assembly scan.
 * The model members marked Ignore are not filled when mapping from the DTOs; they are still mapped
 * on the way back, wherever the names match.
 */
using AutoMapper;
using Elvobex.Client.Core.Models;
using Elvobex.Core.Dto;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Elvobex.Client.Core.Mapping
{
    public class ProjectModelProfile : Profile
    {
        public ProjectModelProfile()
        {
            // CustomEntities through CreatedOn are skipped on the project model.
            CreateMap<ProjectDto, ProjectModel>()
                .ForMember(dest => dest.CustomEntities, opts => opts.Ignore())
                .ForMember(dest => dest.Annotations, opts => opts.Ignore())
                .ForMember(dest => dest.Authorizations, opts => opts.Ignore())
                .ForMember(dest => dest.TableSheets, opts => opts.Ignore())
                .ForMember(dest => dest.Tags, opts => opts.Ignore())
                .ForMember(dest => dest.ExternalReferences, opts => opts.Ignore())
                .ForMember(dest => dest.Temporal, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
                .ReverseMap();
        }
    }

    public class StructureNodeProfile : Profile
    {
        public StructureNodeProfile()
        {
            // Skips the same members as the project map, plus UpdatedOn.
            CreateMap<StructureNodeDto, StructureNodeModel>()
                .ForMember(dest => dest.CustomEntities, opts => opts.Ignore())
                .ForMember(dest => dest.Annotations, opts => opts.Ignore())
                .ForMember(dest => dest.Authorizations, opts => opts.Ignore())
                .ForMember(dest => dest.TableSheets, opts => opts.Ignore())
                .ForMember(dest => dest.Tags, opts => opts.Ignore())
                .ForMember(dest => dest.ExternalReferences, opts => opts.Ignore())
                .ForMember(dest => dest.Temporal, opts => opts.Ignore())
                .ForMember(dest => dest.CreatedOn, opts => opts.Ignore())
                .ForMember(dest => dest.UpdatedOn, opts => opts.Ignore())
                .ReverseMap();
        }
    }
}
