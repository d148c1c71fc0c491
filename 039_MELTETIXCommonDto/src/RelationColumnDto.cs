/*
 * Defines a relation-column node that adds a list of list items, starting empty, to the NodeDto
 * base. No method here maintains their SortIndex or parent fields.
 */
namespace MELTETIX.Common.Dto
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using MELTETIX.Common.Infrastructure;
    using Elvobex.Core.Dto;

    [DataContract]
    public sealed class RelationColumnDto : NodeDto
    {
        public RelationColumnDto()
        {
            this.EntityType = EntityType.RelationColumn;
            this.ListItems = new List<ListItemDto>();
        }

        [DataMember]
        public IList<ListItemDto> ListItems { get; private set; }
    }
}
