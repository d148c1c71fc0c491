/*
 * Maps project data, description and temporal value objects to their client models in both
 * directions. On Temporal to TemporalModel, ReferencedOn and RemindOn are not filled.
 */
using AutoMapper;

using Elvobex.Client.Core.Models;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Client.Core.Mapping
{
    public class ValueObjectsProfile : Profile
    {
        public ValueObjectsProfile()
        {
            CreateMap<ProjectData, ProjectDataModel>()
                .ReverseMap();
            CreateMap<Description, DescriptionModel>()
                .ReverseMap();
            CreateMap<Temporal, TemporalModel>()
                .ForMember(dest => dest.ReferencedOn, opts => opts.Ignore())
                .ForMember(dest => dest.RemindOn, opts => opts.Ignore())
                .ReverseMap();
        }
    }
}
