using System;
using System.Collections.Generic;
using System.Data.Common;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    // Reading the structure nodes of the plain schema (NFRepositoryDataService.Store.cs): one row a
    // node, ParentId null for a project's root nodes.
    public partial class NFRepositoryDataService
    {
        private const string structureNodeColumns = "Id, ParentId, Title, Remarks, SortIndex, ProjectId, LogicalType, Category, LinkedToId, SyncGroup, Hyperlink, ReferencedOn, ExternalId1, " + stampColumns;

        private static NFStructureNode ReadStructureNode(object[] row)
        {
            NFStructureNode node = Loaded(new NFStructureNode(), Id(row[0]).Value, Text(row[2]), Text(row[3]));
            node.SortIndex = Convert.ToInt32(row[4]);
            node.MyProjectId = Id(row[5]) ?? Guid.Empty;
            if (Id(row[1]) == null)
                node.ProjectId = node.MyProjectId;
            else
                node.StructureNodeParentId = Id(row[1]);
            node.LogicalType = row[6] == DBNull.Value ? 0 : Convert.ToInt32(row[6]);
            node.Category = Text(row[7]);
            node.LinkedToId = Id(row[8]) ?? Guid.Empty;
            node.SyncGroup = Id(row[9]) ?? Guid.Empty;
            node.Hyperlink = Text(row[10]);
            node.ReferencedOn = row[11] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row[11], System.Globalization.CultureInfo.InvariantCulture);
            node.ExternalId1 = Text(row[12]);
            ReadStamps(node, row, 13);
            node.State = NFEntityState.Unchanged;
            return node;
        }

        private static List<NFStructureNode> ReadStructureNodes(DbConnection connection, string where, params object[] values)
        {
            return Query(connection, "SELECT " + structureNodeColumns + " FROM NFStructureNode WHERE " + where + " ORDER BY SortIndex", values).ConvertAll(ReadStructureNode);
        }

        /// <summary>
        /// Hangs the node's children under it, and theirs when recursive, each with the parts that
        /// loadParts hangs on; withLinkNodes false leaves out the children that are links.
        /// </summary>
        private static void LoadStructureNodeChildren(DbConnection connection, NFStructureNode node, bool recursive, bool withLinkNodes, Action<NFStructureNode> loadParts)
        {
            foreach (NFStructureNode child in ReadStructureNodes(connection, "ParentId=@p0", node.Id))
            {
                if (!withLinkNodes && child.IsLink)
                    continue;
                node.AddChild(child);
                loadParts(child);
                if (recursive)
                    LoadStructureNodeChildren(connection, child, true, withLinkNodes, loadParts);
                child.State = NFEntityState.Unchanged;
            }
            node.State = NFEntityState.Unchanged;
        }

        /// <summary>
        /// Hangs a node's relation columns (withItems, with their list items), annotations,
        /// attachments and tags on it, as the With... flags ask.
        /// </summary>
        private void LoadStructureNodeParts(DbConnection connection, NFStructureNode node, bool withRelationColumns, bool withItems, bool withAnnotations, bool withAttachments, bool withTags)
        {
            if (withRelationColumns)
                LoadRelationColumns(connection, new[] { node }, withItems);
            LoadAnnotationsAndTags(connection, node, withAnnotations, withTags);
            if (withAttachments)
                foreach (NFAttachment attachment in QueryAttachments(connection, "StructureNodeId=@p0", node.Id))
                {
                    node.AddAttachment(attachment);
                    attachment.State = NFEntityState.Unchanged;
                }
            node.State = NFEntityState.Unchanged;
        }

        /// <summary>
        /// The nodes that the where clause selects, each with its parts and, withChildren, its
        /// children.
        /// </summary>
        private List<NFStructureNode> ReadStructureNodes(DbConnection connection, bool withChildren, bool withRelationColumns, bool withItems, bool withAnnotations, bool withAttachments, bool withTags, string where, params object[] values)
        {
            Action<NFStructureNode> loadParts = node => LoadStructureNodeParts(connection, node, withRelationColumns, withItems, withAnnotations, withAttachments, withTags);
            List<NFStructureNode> nodes = ReadStructureNodes(connection, where, values);
            foreach (NFStructureNode node in nodes)
            {
                loadParts(node);
                if (withChildren)
                    LoadStructureNodeChildren(connection, node, false, true, loadParts);
            }
            return nodes;
        }

        /// <summary>
        /// The node, its ancestors and last its project, each with its domain object type; empty for
        /// an unknown node.
        /// </summary>
        private List<Tuple<int, Guid>> ReadPathBottomUp(Guid structureNodeGuid)
        {
            var path = new List<Tuple<int, Guid>>();
            using (DbConnection connection = OpenConnection())
            {
                Guid? id = structureNodeGuid;
                while (id != null)
                {
                    var rows = Query(connection, "SELECT ParentId, ProjectId FROM NFStructureNode WHERE Id=@p0", id.Value);
                    if (rows.Count == 0)
                        break;
                    path.Add(Tuple.Create((int)NFDomainObjectType.StructureNode, id.Value));
                    id = Id(rows[0][0]);
                    if (id == null)
                        path.Add(Tuple.Create((int)NFDomainObjectType.Project, Id(rows[0][1]).Value));
                }
            }
            return path;
        }

        /// <summary>
        /// The node, its relation columns with their list items, then its children, as loaded.
        /// </summary>
        private static void AddNodeInfos(NFStructureNode node, int level, Dictionary<Guid, NFNodeInfo> nodeInfos)
        {
            nodeInfos[node.Id] = new NFNodeInfo(node, level);
            foreach (NFRelationColumn column in node.RelationColumns)
            {
                nodeInfos[column.Id] = new NFNodeInfo(column, level + 1);
                foreach (NFListItem item in column.ListItems)
                    AddNodeInfos(item, level + 2, nodeInfos);
            }
            foreach (NFStructureNode child in node.Children)
                AddNodeInfos(child, level + 1, nodeInfos);
        }

        private static void AddNodeInfos(NFListItem item, int level, Dictionary<Guid, NFNodeInfo> nodeInfos)
        {
            nodeInfos[item.Id] = new NFNodeInfo(item, level);
            foreach (NFListItem child in item.Children)
                AddNodeInfos(child, level + 1, nodeInfos);
        }
    }
}
