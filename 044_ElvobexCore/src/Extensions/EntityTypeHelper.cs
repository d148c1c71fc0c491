/*
 * Maps between EntityType values and the two-letter prefixes used in path segments; the two
 * switches mirror each other, so a new type needs a case in both.
 */
using Elvobex.Core.Constants;

namespace Elvobex.Core.Extensions
{
    public static class EntityTypeHelper
    {
        /// <summary>
        /// Upper-cases the prefix first, so "pj" and "PJ" both give Project; a null prefix throws
        /// on ToUpper.
        /// </summary>
        public static EntityType GetEntityType(string entityTypePrefix)
        {
            switch (entityTypePrefix.ToUpper())
            {
                case "AN": return EntityType.Annotation;
                case "AT": return EntityType.Attachment;
                case "CE": return EntityType.CustomEntity;
                case "DO": return EntityType.Document;
                case "FI": return EntityType.File;
                case "LI": return EntityType.ListItem;
                case "PJ": return EntityType.Project;
                case "TS": return EntityType.TableSheet;
                case "TR": return EntityType.TableRow;
                case "TC": return EntityType.TableColumn;
                case "TL": return EntityType.TableCell;
                case "SN": return EntityType.StructureNode;
                case "TG": return EntityType.Tag;
                case "SY": return EntityType.System;
                case "RP": return EntityType.Repository;

                // Any prefix without a case, including an empty one, maps to EntityType.Unknown.
                default: return EntityType.Unknown;
            }
        }

        /// <summary>
        /// Returns upper-case prefixes only; Unknown and any type without a case give an empty
        /// string, which SetPath would then write with no prefix before the Guid.
        /// </summary>
        public static string GetEntityTypePrefix(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Annotation: return "AN";
                case EntityType.Attachment: return "AT";
                case EntityType.CustomEntity: return "CE";
                case EntityType.Document: return "DO";
                case EntityType.File: return "FI";
                case EntityType.ListItem: return "LI";
                case EntityType.Project: return "PJ";
                case EntityType.TableSheet: return "TS";
                case EntityType.TableRow: return "TR";
                case EntityType.TableColumn: return "TC";
                case EntityType.TableCell: return "TL";
                case EntityType.StructureNode: return "SN";
                case EntityType.Tag: return "TG";
                case EntityType.System: return "SY";
                case EntityType.Repository: return "RP";
                default: return string.Empty;
            }
        }
    }
}
