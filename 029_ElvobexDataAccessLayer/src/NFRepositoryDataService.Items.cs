/*
 * Writes and reads relation columns and their list-item trees. Writes run inside a caller's
 * transaction and walk each column or item depth first, adding every written object to a saved
 * list. Deleting a column or item first removes all list items beneath it together with their
 * annotations, tags and attachments. Reads sort by SortIndex, nest children at position SortIndex
 * - 1 up to a given depth and mark each object Unchanged. Further helpers check that a parent is
 * stored, collect the items in a query's context, and walk up from an item to its column and
 * structure node.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    // Relation columns and their list items over the plain schema of NFRepositoryDataService.Store.cs:
    // a column hangs on a structure node (StructureNodeId) or, without one, on its project; a list item
    // hangs on a column (RelationColumnId) or on a parent item (ListItemParentId).
    public partial class NFRepositoryDataService
    {
        /// <summary>
        /// The order must match the row[0]..row[8] indices in ReadRelationColumn.
        /// </summary>
        private const string RelationColumnFields = "Id, ProjectId, StructureNodeId, Title, Remarks, SortIndex, RelationColumnType, Category, IsVisible";
        /// <summary>
        /// The order must match ReadListItem: indices 0 to 26 are the named fields, and
        /// stampColumns begins at index 27, where ReadStamps starts reading.
        /// </summary>
        private const string ListItemFields = "Id, ProjectId, RelationColumnId, ListItemParentId, Title, Remarks, SortIndex, Category, LogicalType, LinkedToId, Hyperlink, SyncGroup, RelationRowIndex, ReferencedOn, ExternalId1, "
            + "TagValue1, TagValue2, TagValue3, TagValue4, TagValue5, TagValue6, TagValueSortIndex1, TagValueSortIndex2, TagValueSortIndex3, TagValueSortIndex4, TagValueSortIndex5, TagValueSortIndex6, " + stampColumns;

        /// <summary>
        /// structureNodeGuid is passed in rather than read from the column; null leaves the column
        /// on its project. For a deleted column the list items (each with its descendants) are
        /// removed before Write, and its annotations and tags after it; deep writes also the
        /// details and every top-level item.
        /// </summary>
        private static void WriteRelationColumn(DbConnection connection, DbTransaction transaction, NFRelationColumn column, Guid? structureNodeGuid, bool deep, List<NFDomainObject> saved)
        {
            if (column.State == NFEntityState.Deleted)
                foreach (object[] row in QueryInTransaction(connection, transaction, "SELECT Id FROM NFListItem WHERE RelationColumnId=@p0", column.Id))
                    DeleteListItemRows(connection, transaction, Id(row[0]).Value);
            // The ProjectId column takes MyProjectId, and ReadRelationColumn copies it back into
            // ProjectId only when StructureNodeId is NULL.
            Write(connection, transaction, column, "NFRelationColumn", "ProjectId,StructureNodeId,Title,Remarks,SortIndex,RelationColumnType,Category,IsVisible",
                column.MyProjectId, structureNodeGuid, column.Title, column.Remarks, column.SortIndex, column.RelationColumnType, column.Category, column.IsVisible ? 1 : 0);
            saved.Add(column);
            if (column.State == NFEntityState.Deleted)
                foreach (string table in new[] { "NFAnnotation", "NFTag" })
                    Execute(connection, transaction, "DELETE FROM " + table + " WHERE RelationColumnId=@p0", column.Id);
            else if (deep)
            {
                // Relation columns carry no attachments, so an empty array stands in for them.
                WriteDetails(connection, transaction, column.Annotations, column.Tags, new NFAttachment[0], saved);
                foreach (NFListItem item in column.ListItems)
                    WriteListItem(connection, transaction, item, column.Id, null, true, saved);
            }
        }

        /// <summary>
        /// Each sequence is enumerated twice, once to write and once to add to saved.
        /// </summary>
        private static void WriteDetails(DbConnection connection, DbTransaction transaction, IEnumerable<NFAnnotation> annotations, IEnumerable<NFTag> tags, IEnumerable<NFAttachment> attachments, List<NFDomainObject> saved)
        {
            foreach (NFAnnotation annotation in annotations)
                WriteAnnotation(connection, transaction, annotation);
            foreach (NFTag tag in tags)
                WriteTag(connection, transaction, tag);
            foreach (NFAttachment attachment in attachments)
                WriteAttachment(connection, transaction, attachment);
            saved.AddRange(annotations);
            saved.AddRange(tags);
            saved.AddRange(attachments);
        }

        /// <summary>
        /// A top-level item gets columnGuid and a null parentGuid, a child the reverse. A deleted
        /// item is removed with its whole subtree by DeleteListItemRows instead of Write, yet still
        /// lands in saved.
        /// </summary>
        private static void WriteListItem(DbConnection connection, DbTransaction transaction, NFListItem item, Guid? columnGuid, Guid? parentGuid, bool deep, List<NFDomainObject> saved)
        {
            if (item.State == NFEntityState.Deleted)
                DeleteListItemRows(connection, transaction, item.Id);
            else
                Write(connection, transaction, item, "NFListItem", "ProjectId,RelationColumnId,ListItemParentId,Title,Remarks,SortIndex,Category,LogicalType,LinkedToId,Hyperlink,SyncGroup,RelationRowIndex,ReferencedOn,ExternalId1,TagValue1,TagValue2,TagValue3,TagValue4,TagValue5,TagValue6,TagValueSortIndex1,TagValueSortIndex2,TagValueSortIndex3,TagValueSortIndex4,TagValueSortIndex5,TagValueSortIndex6,"
                    + stampColumns, item.MyProjectId, columnGuid, parentGuid, item.Title, item.Remarks, item.SortIndex, item.Category, item.LogicalType, item.IsLink ? (object)item.LinkedToId : null, item.Hyperlink, item.IsSyncGroupMember ? (object)item.SyncGroup : null, item.RelationRowIndex, item.ReferencedOn,
                    item.ExternalId1, item.TagValue1, item.TagValue2, item.TagValue3, item.TagValue4, item.TagValue5, item.TagValue6, item.TagValueSortIndex1, item.TagValueSortIndex2, item.TagValueSortIndex3, item.TagValueSortIndex4, item.TagValueSortIndex5, item.TagValueSortIndex6,
                    item.CreatedOn, item.CreatedBy, item.CreatedAt, item.UpdatedOn, item.UpdatedBy, item.UpdatedAt);
            saved.Add(item);
            if (item.State != NFEntityState.Deleted)
            {
                // Details and children are written only for items that remain; children always go
                // deep, with no column and this item as their parent.
                WriteDetails(connection, transaction, item.Annotations, item.Tags, item.Attachments, saved);
                if (deep)
                    foreach (NFListItem child in item.Children)
                        WriteListItem(connection, transaction, child, null, item.Id, true, saved);
            }
        }

        /// <summary>
        /// Removes a list item with all its descendants; answers whether the item itself was there.
        /// </summary>
        private static bool DeleteListItemRows(DbConnection connection, DbTransaction transaction, Guid listItemGuid)
        {
            // Depth first: for item A with child B and grandchild C, C's annotations, tags,
            // attachments and row are deleted first, then B's, then A's. The result is true only
            // when A's own row was deleted.
            foreach (object[] row in QueryInTransaction(connection, transaction, "SELECT Id FROM NFListItem WHERE ListItemParentId=@p0", listItemGuid))
                DeleteListItemRows(connection, transaction, Id(row[0]).Value);
            foreach (string table in new[] { "NFAnnotation", "NFTag", "NFAttachment" })
                Execute(connection, transaction, "DELETE FROM " + table + " WHERE ListItemId=@p0", listItemGuid);
            return Execute(connection, transaction, "DELETE FROM NFListItem WHERE Id=@p0", listItemGuid) > 0;
        }

        /// <summary>
        /// Whether the parent of a new object is stored: the first id in its table when it is set,
        /// else the second id in its table (a column's structure node or project, an item's column
        /// or parent item).
        /// </summary>
        private bool ParentExists(Guid? firstGuid, Guid? secondGuid, string firstTable = "NFStructureNode", string secondTable = "NFProject")
        {
            // firstGuid takes precedence: when set, only firstTable is searched even if secondGuid
            // is set too; when both are null the answer is false without a query. Example: a
            // column with no structure node and project p is checked against NFProject for p.
            using (DbConnection connection = OpenConnection())
            {
                Guid? id = firstGuid ?? secondGuid;
                return id != null && Query(connection, "SELECT Id FROM " + (firstGuid != null ? firstTable : secondTable) + " WHERE Id=@p0", id.Value).Count > 0;
            }
        }

        private static NFRelationColumn ReadRelationColumn(object[] row)
        {
            // Loaded receives the id, Title and Remarks; the remaining fields are set below.
            NFRelationColumn column = Loaded(new NFRelationColumn(), Id(row[0]).Value, Text(row[3]), Text(row[4]));
            column.MyProjectId = Id(row[1]) ?? Guid.Empty;
            column.StructureNodeId = Id(row[2]);
            // ProjectId is set only for a column without a structure node, which mirrors how
            // WriteRelationColumn stores it.
            if (column.StructureNodeId == null)
                column.ProjectId = Id(row[1]);
            column.SortIndex = Convert.ToInt32(row[5]);
            column.RelationColumnType = Convert.ToInt32(row[6]);
            column.Category = Text(row[7]);
            // A NULL IsVisible reads as visible.
            column.IsVisible = row[8] == DBNull.Value || Convert.ToBoolean(row[8]);
            column.State = NFEntityState.Unchanged;
            return column;
        }

        private static NFListItem ReadListItem(object[] row)
        {
            NFListItem item = Loaded(new NFListItem(), Id(row[0]).Value, Text(row[4]), Text(row[5]));
            // LinkedToId and SyncGroup read NULL as Guid.Empty; SortIndex, LogicalType,
            // RelationRowIndex and the six TagValueSortIndex columns must be non-null, as
            // Convert.ToInt32 throws on DBNull.
            item.MyProjectId = Id(row[1]) ?? Guid.Empty;
            item.RelationColumnId = Id(row[2]);
            item.ListItemParentId = Id(row[3]);
            item.SortIndex = Convert.ToInt32(row[6]);
            item.Category = Text(row[7]);
            item.LogicalType = Convert.ToInt32(row[8]);
            item.LinkedToId = Id(row[9]) ?? Guid.Empty;
            item.Hyperlink = Text(row[10]);
            item.SyncGroup = Id(row[11]) ?? Guid.Empty;
            item.RelationRowIndex = Convert.ToInt32(row[12]);
            // A text date is parsed with the invariant culture; NULL stays null.
            item.ReferencedOn = row[13] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row[13], CultureInfo.InvariantCulture);
            item.ExternalId1 = Text(row[14]);
            item.TagValue1 = Text(row[15]);
            item.TagValue2 = Text(row[16]);
            item.TagValue3 = Text(row[17]);
            item.TagValue4 = Text(row[18]);
            item.TagValue5 = Text(row[19]);
            item.TagValue6 = Text(row[20]);
            item.TagValueSortIndex1 = Convert.ToInt32(row[21]);
            item.TagValueSortIndex2 = Convert.ToInt32(row[22]);
            item.TagValueSortIndex3 = Convert.ToInt32(row[23]);
            item.TagValueSortIndex4 = Convert.ToInt32(row[24]);
            item.TagValueSortIndex5 = Convert.ToInt32(row[25]);
            item.TagValueSortIndex6 = Convert.ToInt32(row[26]);
            ReadStamps(item, row, 27);
            item.State = NFEntityState.Unchanged;
            return item;
        }

        private static List<NFRelationColumn> ReadRelationColumns(DbConnection connection, string where, Guid id, bool withItems, int depth)
        {
            var columns = new List<NFRelationColumn>();
            // The where fragment binds id as @p0; columns come in SortIndex order.
            foreach (object[] row in Query(connection, "SELECT " + RelationColumnFields + " FROM NFRelationColumn WHERE " + where + " ORDER BY SortIndex", id))
            {
                NFRelationColumn column = ReadRelationColumn(row);
                if (withItems)
                    foreach (NFListItem item in ReadListItems(connection, depth, "RelationColumnId=@p0", column.Id))
                    {
                        // SortIndex counts from 1, so an item with SortIndex 3 goes to position 2.
                        column.AddListItem(item, item.SortIndex - 1, false);
                        item.State = NFEntityState.Unchanged;
                    }
                columns.Add(column);
            }
            return columns;
        }

        /// <summary>
        /// Reads the list items that match; depth is how many levels of children come with each.
        /// </summary>
        private static List<NFListItem> ReadListItems(DbConnection connection, int depth, string where, params object[] values)
        {
            var items = new List<NFListItem>();
            // Each item read with depth above 0 costs one more query per level; depth 0 reads no
            // children at all, and int.MaxValue reads the whole subtree.
            foreach (object[] row in Query(connection, "SELECT " + ListItemFields + " FROM NFListItem WHERE " + where + " ORDER BY SortIndex", values))
            {
                NFListItem item = ReadListItem(row);
                if (depth > 0)
                    foreach (NFListItem child in ReadListItems(connection, depth - 1, "ListItemParentId=@p0", item.Id))
                    {
                        // Children are placed at SortIndex - 1 under the same 1-based rule as
                        // items in their columns.
                        item.AddChild(child, child.SortIndex - 1, false);
                        child.State = NFEntityState.Unchanged;
                    }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Adds the relation columns, and with them their list items, to nodes read from the store.
        /// </summary>
        private static void LoadRelationColumns(DbConnection connection, IEnumerable<NFStructureNode> structureNodes, bool withItems)
        {
            foreach (NFStructureNode node in structureNodes)
            {
                // int.MaxValue depth brings the complete item tree of every column; the node is
                // marked Unchanged once all its columns are added.
                foreach (NFRelationColumn column in ReadRelationColumns(connection, "StructureNodeId=@p0", node.Id, withItems, int.MaxValue))
                {
                    node.AddRelationColumn(column, -1);
                    column.State = NFEntityState.Unchanged;
                }
                node.State = NFEntityState.Unchanged;
            }
        }

        /// <summary>
        /// The list items in a query's context: a structure node's items (with recursive, also their
        /// children and the items of its descendant nodes), a list item's children (with recursive,
        /// all its descendants), else every item of the project.
        /// </summary>
        private static List<NFListItem> ReadContextListItems(DbConnection connection, Guid projectGuid, Guid contextGuid, NFDomainObjectType contextType, bool recursive)
        {
            var items = new List<NFListItem>();
            // The depth passed to the readers: int.MaxValue for recursive, otherwise 0, so only
            // the top level is read.
            int depth = recursive ? int.MaxValue : 0;
            if (contextType == NFDomainObjectType.StructureNode)
            {
                var nodeGuids = new List<Guid> { contextGuid };
                // The index loop walks the list while it grows, gathering nodes breadth first:
                // node N with children N1 and N2, where N1 has N11, yields N, N1, N2, N11. A
                // foreach would throw once the list changes; without recursive only the context
                // node is used.
                for (int i = 0; recursive && i < nodeGuids.Count; i++)
                    foreach (object[] row in Query(connection, "SELECT Id FROM NFStructureNode WHERE ParentId=@p0", nodeGuids[i]))
                        nodeGuids.Add(Id(row[0]).Value);
                foreach (Guid nodeGuid in nodeGuids)
                    foreach (NFRelationColumn column in ReadRelationColumns(connection, "StructureNodeId=@p0", nodeGuid, true, depth))
                        foreach (NFListItem item in column.ListItems)
                            AddWithDescendants(item, items);
            }
            else if (contextType == NFDomainObjectType.ListItem && contextGuid != projectGuid)
                foreach (NFListItem item in ReadListItems(connection, depth, "ListItemParentId=@p0", contextGuid))
                    AddWithDescendants(item, items);
            else
                items.AddRange(ReadListItems(connection, 0, "ProjectId=@p0", projectGuid));
            return items;
        }

        /// <summary>
        /// Pre-order walk: an item is added before its children, and siblings keep the order of
        /// Children.
        /// </summary>
        private static void AddWithDescendants(NFListItem item, List<NFListItem> items)
        {
            items.Add(item);
            foreach (NFListItem child in item.Children)
                AddWithDescendants(child, items);
        }

        /// <summary>
        /// Adds the annotations, attachments and tags that the flags ask for to items read from the
        /// store and to their children.
        /// </summary>
        private List<NFListItem> WithDetails(List<NFListItem> items, bool withAnnotations, bool withAttachments, bool withTags)
        {
            foreach (NFListItem item in items)
            {
                if (withAnnotations)
                    foreach (NFAnnotation annotation in GetAnnotations(item.Id) ?? new NFAnnotation[0])
                        item.AddAnnotation(annotation);
                if (withAttachments)
                    foreach (NFAttachment attachment in GetAttachments(item.Id) ?? new NFAttachment[0])
                        item.AddAttachment(attachment);
                if (withTags)
                    foreach (NFTag tag in GetTags(NFDomainObjectType.ListItem, item.Id) ?? new NFTag[0])
                        item.AddTag(tag);
                // Recurses over a copy of the children, then marks the item Unchanged after its
                // details and subtree are done.
                WithDetails(new List<NFListItem>(item.Children), withAnnotations, withAttachments, withTags);
                item.State = NFEntityState.Unchanged;
            }
            return items;
        }

        /// <summary>
        /// The relation column of a list item or of its topmost parent item.
        /// </summary>
        private static Guid? GetListItemColumnId(DbConnection connection, Guid listItemGuid)
        {
            // Walks up ListItemParentId until a row has a RelationColumnId. Example: C under B
            // under A, with A in column K: C and B have no column, A answers K. A missing row, or
            // a topmost item without a column, gives null.
            for (Guid? id = listItemGuid; id != null;)
            {
                var rows = Query(connection, "SELECT RelationColumnId, ListItemParentId FROM NFListItem WHERE Id=@p0", id.Value);
                if (rows.Count == 0)
                    return null;
                if (Id(rows[0][0]) != null)
                    return Id(rows[0][0]);
                id = Id(rows[0][1]);
            }
            return null;
        }

        private static Guid GetParentStructureNodeId(DbConnection connection, Guid listItemGuid)
        {
            // Guid.Empty stands for no structure node: no column found, the column row missing, or
            // a column that hangs on its project with a NULL StructureNodeId.
            Guid? columnGuid = GetListItemColumnId(connection, listItemGuid);
            if (columnGuid == null)
                return Guid.Empty;
            var rows = Query(connection, "SELECT StructureNodeId FROM NFRelationColumn WHERE Id=@p0", columnGuid.Value);
            return rows.Count == 0 ? Guid.Empty : Id(rows[0][0]) ?? Guid.Empty;
        }
    }
}
