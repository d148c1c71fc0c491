/*
 * Reads and writes an entity DTO's ancestor path, a chain of segments each made of a two-letter
 * type prefix, a 32-digit lowercase hex Guid and a closing '|'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Extensions
{
    public static class EntityDtoExtensions
    {
        public static IList<Tuple<string, Guid>> GetPathAsEnumerable(this IEntityDto entityDto)
        {
            var id = Guid.Empty;

            return entityDto.Path.Split(new[]
            {
                '|'
            }, StringSplitOptions.RemoveEmptyEntries).Where(item =>
            {
                // id is shared by both lambdas; Select reads the value Where just parsed, because
                // LINQ passes each item through both before taking the next. A segment whose tail
                // is not a Guid is dropped.
                return Guid.TryParse(item.Substring(2), out id);
            }).Select(item =>
            {
                return new Tuple<string, Guid>(item.Substring(0, 2), id);
            }).ToList();
        }

        /// <summary>
        /// Appends the parent's own segment to the parent's path: a Project parent with an empty
        /// Path gives "PJ" + its id + "|".
        /// </summary>
        public static void SetPath(this IEntityDto entityDto, IEntityDto parentEntityDto)
        {
            entityDto.Path = parentEntityDto.Path + EntityTypeHelper.GetEntityTypePrefix(parentEntityDto.EntityType) +
                             parentEntityDto.Id.ToString("N").ToLower() + "|";
        }
    }
}
