/*
 * Builds and reads the ancestor path kept on entity DTOs and graph links. The path is a string of
 * segments, each a two-character entity-type prefix from EntityTypeHelper followed by a lowercase
 * 32-digit "N" Guid and closed by '|'. The writers append or replace segments, and the readers
 * split the string back into prefix or EntityType plus Guid pairs. Every writer formats ids the
 * same lowercase way, which the readers and ReplaceIdInPath rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELTETIX.Common.Infrastructure;
using System.Runtime.CompilerServices;

namespace MELTETIX.Common.Dto
{
    public static class AncestorPathHelperExtensions
    {
        public static IList<Tuple<string, Guid>> GetPathAsEnumerable(this IEntityDto entityDto)
        {
            // Both lambdas capture id: Where stores the parsed Guid and Select reads it for the
            // same item. This works because the query passes each item through both steps before
            // the next, and ToList forces it before return. Segments whose tail does not parse as
            // a Guid are dropped.
            var id = Guid.Empty;
            var enumerable = entityDto.Path.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out id))
                .Select(item => new Tuple<string, Guid>(item.Substring(0, 2), id));
            return enumerable.ToList();
        }

        public static void SetPath(this IEntityDto entityDto, IEntityDto parentEntityDto)
        {
            // The child's path is the parent's full path plus the parent's own segment, so a
            // parent with n segments gives a child with n+1. The child's previous Path is
            // discarded.
            entityDto.Path = parentEntityDto.Path + EntityTypeHelper.GetEntityTypePrefix(parentEntityDto.EntityType) +
                             parentEntityDto.Id.ToString("N").ToLower() + "|";
        }

        public static void AddToPath(this IEntityDto entityDto, EntityType parentEntityType, Guid parentEntityId)
        {
            // Appends onto the entity's own Path, so that Path must be empty or already end in
            // '|'.
            entityDto.Path = entityDto.Path + EntityTypeHelper.GetEntityTypePrefix(parentEntityType) +
                             parentEntityId.ToString("N").ToLower() + "|";
        }

        public static void ChangeParentInPath(this IEntityDto entityDto, Guid parentGuid, EntityType parentEntityType)
        {
            if (entityDto.Path.Length < 2)
            {
                return;
            }
            // Drops the trailing '|' and cuts after the previous '|', so only the last segment is
            // replaced: "a|b|" gives "a|" plus the new segment. A one-segment path has no earlier
            // '|' and is left unchanged.
            var newPath = entityDto.Path.Substring(0, entityDto.Path.Length - 1);
            var idx = newPath.LastIndexOf("|", StringComparison.OrdinalIgnoreCase);
            if (idx >= 0)
            {
                newPath = newPath.Substring(0, idx + 1);
                entityDto.Path = newPath + EntityTypeHelper.GetEntityTypePrefix(parentEntityType) +
                                 parentGuid.ToString("N").ToLower() + "|";
            }
        }

        public static void ReplaceIdInPath(this IEntityDto entityDto, Guid oldGuid, Guid newGuid)
        {
            // Replaces every occurrence, and it matches only because paths store ids in the
            // lowercase "N" form.
            entityDto.Path = entityDto.Path.Replace(oldGuid.ToString("N").ToLower(), newGuid.ToString("N").ToLower());
        }

        public static IList<Tuple<EntityType, Guid>> GetSourcePathAsEnumerable(this GraphLinkDto graphLinkDto)
        {
            var id = Guid.Empty;
            // Same parsing as GetPathAsEnumerable, except the prefix is mapped to an EntityType.
            // The two readers below repeat it for TargetPath and LinkObjectPath.
            var enumerable = graphLinkDto.SourcePath.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out id))
                .Select(item => new Tuple<EntityType, Guid>(EntityTypeHelper.GetEntityType(item.Substring(0, 2)), id));
            return enumerable.ToList();
        }

        public static IList<Tuple<EntityType, Guid>> GetTargetPathAsEnumerable(this GraphLinkDto graphLinkDto)
        {
            var id = Guid.Empty;
            var enumerable = graphLinkDto.TargetPath.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out id))
                .Select(item => new Tuple<EntityType, Guid>(EntityTypeHelper.GetEntityType(item.Substring(0, 2)), id));
            return enumerable.ToList();
        }

        public static IList<Tuple<EntityType, Guid>> GetLinkObjectPathAsEnumerable(this GraphLinkDto graphLinkDto)
        {
            var id = Guid.Empty;
            var enumerable = graphLinkDto.LinkObjectPath.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(item => Guid.TryParse(item.Substring(2), out id))
                .Select(item => new Tuple<EntityType, Guid>(EntityTypeHelper.GetEntityType(item.Substring(0, 2)), id));
            return enumerable.ToList();
        }
    }
}
