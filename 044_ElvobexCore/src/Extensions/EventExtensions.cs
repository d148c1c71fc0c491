/*
 * Path helpers for events, applied to EntityPath in the same segment format EntityDtoExtensions
 * uses for DTO paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Core.Events;

namespace Elvobex.Core.Extensions
{
    public static class EventExtensions
    {
        /// <summary>
        /// Returns the (prefix, Guid) pairs of EntityPath in order, skipping segments whose text
        /// after the first two characters is not a Guid.
        /// </summary>
        public static IList<Tuple<string, Guid>> GetPathAsEnumerable(this Event @event)
        {
            var id = Guid.Empty;

            return @event.EntityPath.Split(new[]
            {
                '|'
            }, StringSplitOptions.RemoveEmptyEntries).Where(item =>
            {
                return Guid.TryParse(item.Substring(2), out id);
            }).Select(item =>
            {
                return new Tuple<string, Guid>(item.Substring(0, 2), id);
            }).ToList();
        }

        public static void ReplaceIdInPath(this Event @event, Guid oldGuid, Guid newGuid)
        {
            // Replaces every occurrence of the old Guid's lowercase 32-digit form, the same form
            // SetPath writes.
            @event.EntityPath = @event.EntityPath.Replace(oldGuid.ToString("N").ToLower(), newGuid.ToString("N").ToLower());
        }
    }
}
