/*
 * Converts between entity types and two-letter codes, in both directions, through two matching
 * switch tables. Each of the fifteen codes maps back to the type it came from, so
 * GetEntityType(GetEntityTypePrefix(t)) returns t for every listed type.
 */
namespace MELTETIX.Common.Infrastructure
{
    public static class EntityTypeHelper
    {
        /// <summary>
        /// Unknown and any other type without a case yield an empty string, which GetEntityType
        /// turns into Unknown.
        /// </summary>
        public static string GetEntityTypePrefix(EntityType entityType)
        {
            switch (entityType)
            {
                // Codes must stay unique and in step with the cases of GetEntityType, or a round
                // trip lands on the wrong type.
                case EntityType.Annotation:
                    return "AN";
                case EntityType.Attachment:
                    return "AT";
                case EntityType.CustomEntity:
                    return "CE";
                case EntityType.Document:
                    return "DO";
                case EntityType.File:
                    return "FI";
                case EntityType.ListItem:
                    return "LI";
                case EntityType.Project:
                    return "PJ";
                case EntityType.TableSheet:
                    return "TS";
                case EntityType.TableRow:
                    return "TR";
                case EntityType.TableColumn:
                    return "TC";
                // TableCell uses TL because TC is taken by TableColumn.
                case EntityType.TableCell:
                    return "TL";
                case EntityType.StructureNode:
                    return "SN";
                case EntityType.Tag:
                    return "TG";
                case EntityType.System:
                    return "SY";
                case EntityType.Repository:
                    return "RP";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matches after upper-casing, so sn and Sn both give StructureNode; a null prefix throws
        /// at ToUpper, and any unlisted code gives Unknown.
        /// </summary>
        public static EntityType GetEntityType(string entityTypePrefix)
        {
            switch (entityTypePrefix.ToUpper())
            {
                case "AN":
                    return EntityType.Annotation;
                case "AT":
                    return EntityType.Attachment;
                case "CE":
                    return EntityType.CustomEntity;
                case "DO":
                    return EntityType.Document;
                case "FI":
                    return EntityType.File;
                case "LI":
                    return EntityType.ListItem;
                case "PJ":
                    return EntityType.Project;
                case "TS":
                    return EntityType.TableSheet;
                case "TR":
                    return EntityType.TableRow;
                case "TC":
                    return EntityType.TableColumn;
                case "TL":
                    return EntityType.TableCell;
                case "SN":
                    return EntityType.StructureNode;
                case "TG":
                    return EntityType.Tag;
                case "SY":
                    return EntityType.System;
                case "RP":
                    return EntityType.Repository;
                default:
                    return EntityType.Unknown;
            }
        }
    }
}
