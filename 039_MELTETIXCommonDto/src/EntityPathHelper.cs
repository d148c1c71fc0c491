/*
 * Builds a path from parallel lists: each entity type prefix is followed by its matching id as 32
 * hex digits and a pipe.
 */
using System;
using System.Collections.Generic;
using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto
{
    public class EntityPathHelper
    {
        public static string GetPathAsString(IList<EntityType> entityTypes, IList<Guid> ids)
        {
            var result = string.Empty;
            // Lists of unequal length give an empty string.
            if (entityTypes.Count == ids.Count)
            {
                for (int i = 0; i < entityTypes.Count; i++)
                {
                    result = result + EntityTypeHelper.GetEntityTypePrefix(entityTypes[i]) + ids[i].ToString("N").ToLower() + "|";
                }
            }
            return result;
        }
    }
}
