/*
 * Reads, writes and deletes the repository's projects, structure nodes, relation columns, list
 * items, annotations, documents, files, attachments, tags and fulltext index infos, each public
 * call opening its own connection through OpenConnection and disposing it before returning. Reads
 * run SQL through Query, turn row values into objects with helpers such as Text, Date, Id,
 * ReadStructureNode and ReadListItems, and then load optional details on the same connection.
 * Trees are put together in memory from parent ids rather than by recursive SQL. Saves pass a
 * lambda to SaveInTransaction, which writes rows through the Write helpers and adds each written
 * object to the list it is given. Deletes remove dependent rows themselves, inside one
 * transaction, before the owning row goes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using String = System.String;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    public partial class NFRepositoryDataService : INFRepositoryDataService, INFDataService, IDisposable
    {
        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so the JIT never folds it into a
        /// caller. Every member of this partial class carries the same attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFProject GetProject(Guid ProjectGuid,
            bool Recursive = false,
            bool WithRelationColumns = false,
            bool WithItems = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // One connection carries the whole load: every helper below gets it, so the project
            // row, its nodes and all their details are read over it, and the using block disposes
            // it even on the early null return.
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // Id comes first and projectColumns follows it, so the indexes used below (1 to
                // 12, with stamps from 13) follow the column order in projectColumns. Any change
                // to that field shifts every index in this method.
                var rows = Query(connection, "SELECT Id," + projectColumns + " FROM NFProject WHERE Id=@p0", ProjectGuid);
                // An unknown project id yields null rather than an exception.
                // GetNodeInfosDepthFirstTopDown and QueryStructureNodes test for that null.
                if (rows.Count == 0)
                    return(null);
                // Columns 1 and 2 go to Loaded together with the id. The remaining columns are
                // assigned one by one below.
                NFProject project = Loaded(new NFProject(), ProjectGuid, Text(rows[0][1]), Text(rows[0][2]));
                project.MyProjectId = ProjectGuid;
                project.Category = Text(rows[0][4]);
                // A null LogicalType reads as 0. A null FilesInFilesystem or OutOfBandMode reads
                // as false, and any nonzero integer reads as true.
                project.LogicalType = rows[0][5] == DBNull.Value ? 0 : Convert.ToInt32(rows[0][5]);
                project.FilesInFilesystem = rows[0][6] != DBNull.Value && Convert.ToInt32(rows[0][6]) != 0;
                project.FileWorkspacePath = Text(rows[0][7]);
                project.TagDefinitionsSource = Text(rows[0][8]);
                project.OutOfBandMode = rows[0][9] != DBNull.Value && Convert.ToInt32(rows[0][9]) != 0;
                // SortIndex (column 3) and OutOfBandModeControl (column 12) are converted without
                // a DBNull check. Convert.ToInt32 throws InvalidCastException on DBNull.Value, so
                // both columns must hold a value for the load to succeed.
                project.SortIndex = Convert.ToInt32(rows[0][3]);
                project.ExternalId1 = Text(rows[0][10]);
                project.ReferencedOn = Date(rows[0][11]);
                project.OutOfBandModeControl = Convert.ToInt32(rows[0][12]) != 0;
                // The stamp columns begin at index 13, straight after the twelve project columns.
                ReadStamps(project, rows[0], 13);
                // nodes finds a node by id when its parent is linked. parents keeps each node with
                // its parent id in the query's SortIndex order, so children are attached in that
                // order during the second pass.
                var nodes = new Dictionary<Guid, NFStructureNode>();
                var parents = new List<Tuple<NFStructureNode, Guid?>>();
                // A single query returns every node of the project ordered by SortIndex, and the
                // depth filter is applied in memory instead of in SQL.
                foreach (object[] row in Query(connection, "SELECT " + structureNodeColumns + " FROM NFStructureNode WHERE ProjectId=@p0 ORDER BY SortIndex", ProjectGuid))
                {
                    // Without Recursive, every row with a parent id is skipped, so only root nodes
                    // are read and the project comes back one level deep.
                    if (!Recursive && Id(row[1]) != null)
                        continue;
                    NFStructureNode node = ReadStructureNode(row);
                    nodes[node.Id] = node;
                    parents.Add(Tuple.Create(node, Id(row[1])));
                }
                // Linking waits until all nodes are read because a child can sort ahead of its
                // parent. For example, a child with SortIndex 1 under a parent with SortIndex 5
                // would not yet find its parent in nodes during the first loop.
                foreach (var pair in parents)
                {
                    // A node whose parent id is missing from nodes is attached neither as a root
                    // nor as a child. It stays in nodes, so it still gets its parts loaded below,
                    // but it cannot be reached from the project.
                    if (pair.Item2 == null)
                        project.AddRootNode(pair.Item1);
                    else if (nodes.ContainsKey(pair.Item2.Value))
                        nodes[pair.Item2.Value].AddChild(pair.Item1);
                    // The state is set after AddRootNode or AddChild, so whatever state those
                    // calls leave behind, a freshly loaded node ends up Unchanged.
                    pair.Item1.State = NFEntityState.Unchanged;
                }
                // Relation columns are read only on request. WithItems decides whether their list
                // items come with them.
                if (WithRelationColumns)
                {
                    // Columns of the nodes go through LoadRelationColumns. Project-level columns
                    // are the rows with no StructureNodeId.
                    LoadRelationColumns(connection, nodes.Values, WithItems);
                    foreach (NFRelationColumn column in ReadRelationColumns(connection, "ProjectId=@p0 AND StructureNodeId IS NULL", ProjectGuid, WithItems, int.MaxValue))
                        project.AddRelationColumn(column, -1);
                    // The items come with their own annotations, attachments and tags, as the nodes do.
                    var items = new List<NFListItem>();
                    // The items of node columns and project columns are collected into one list,
                    // so WithDetails loads their annotations, attachments and tags in a single
                    // call.
                    foreach (NFStructureNode node in nodes.Values)
                        foreach (NFRelationColumn column in node.RelationColumns)
                            items.AddRange(column.ListItems);
                    foreach (NFRelationColumn column in project.RelationColumns)
                        items.AddRange(column.ListItems);
                    WithDetails(items, WithAnnotations, WithAttachments, WithTags);
                }
                // Only the project's own annotations and tags are loaded here. No attachment flag
                // is passed for the project itself.
                LoadAnnotationsAndTags(connection, project, WithAnnotations, WithTags);
                // The two false arguments keep LoadStructureNodeParts from reading relation
                // columns and items again, because the block above has already loaded them. Only
                // annotations, attachments and tags are added per node.
                foreach (NFStructureNode node in nodes.Values)
                    LoadStructureNodeParts(connection, node, false, false, WithAnnotations, WithAttachments, WithTags);
                // The project is marked Unchanged last, after all the AddRootNode and
                // AddRelationColumn calls have run on it.
                project.State = NFEntityState.Unchanged;
                return(project);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFProject GetProjectQuick(Guid ProjectGuid,
            bool WithRelationColumns = false,
            bool WithItems = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // The whole tree: the document service hands it out as all of the project's data (005's .nfx export), and the
            // merged PDF export reads the items of all its nodes.
            return(GetProject(ProjectGuid, true, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags));
        }

        /// <summary>
        /// The project opens without items, annotations, attachments or tags. Those are fetched
        /// later by the narrower calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFProject GetProjectForOpen(Guid ProjectGuid)
        {
            // The tree opens on the project's root nodes and relation columns.
            return(GetProject(ProjectGuid, false, true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFProject> GetProjects()
        {
            // The ids are read over one connection. Each GetProject then opens its own connection
            // while the outer one is still open, so loading n projects uses n + 1 connections in
            // turn.
            var projects = new List<NFProject>();
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (object[] row in Query(connection, "SELECT Id FROM NFProject ORDER BY SortIndex"))
                    projects.Add(GetProject(Id(row[0]).Value));
            return(projects);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<Guid, NFNodeInfo> GetAllNodeInfosDepthFirstTopDown(
            Guid ProjectGuid)
        {
            // Every flag is set, so the whole tree comes back with columns, items and all details.
            return(GetNodeInfosDepthFirstTopDown(ProjectGuid, true, true, true, true, true, true, true, true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<Guid, NFNodeInfo> GetNodeInfosDepthFirstTopDown(
            Guid ProjectGuid,
            bool WithRelationColumns = false,
            bool WithItems = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false,
            bool WithDocuments = false,
            bool WithFiles = false)
        {
            // The full tree is loaded first, with Recursive forced on, and then flattened into the
            // dictionary.
            NFProject project = GetProject(ProjectGuid, true, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);
            var nodeInfos = new Dictionary<Guid, NFNodeInfo>();
            // An unknown project yields an empty dictionary, not null.
            if (project == null)
                return(nodeInfos);
            // Levels count from the project at 0. Root nodes get 1, and AddNodeInfos takes the
            // level down from there.
            nodeInfos[project.Id] = new NFNodeInfo(project, 0);
            foreach (NFStructureNode node in project.RootNodes)
                AddNodeInfos(node, 1, nodeInfos);
            return(nodeInfos);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<Guid, List<Guid>> GetSyncCopyMap(Guid ProjectGuid)
        {
            // The result maps each sync group to the ids of all nodes and list items in it. UNION
            // ALL keeps the rows of both tables, and both halves bind the same @p0.
            var map = new Dictionary<Guid, List<Guid>>();
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (object[] row in Query(connection, "SELECT SyncGroup, Id FROM NFStructureNode WHERE ProjectId=@p0 AND SyncGroup IS NOT NULL UNION ALL SELECT SyncGroup, Id FROM NFListItem WHERE ProjectId=@p0 AND SyncGroup IS NOT NULL", ProjectGuid))
                {
                    // The WHERE clauses leave out null sync groups, so Value always holds a guid
                    // here.
                    Guid syncGroup = Id(row[0]).Value;
                    // A list is created the first time a group is seen. A group that spans nodes
                    // and list items collects both kinds of id in one list.
                    if (!map.ContainsKey(syncGroup))
                        map[syncGroup] = new List<Guid>();
                    map[syncGroup].Add(Id(row[1]).Value);
                }
            return(map);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Guid> GetPathBottomUp(Guid StructureNodeGuid)
        {
            // Keeps the guid of each step and drops its type number, in the same bottom-up order
            // that GetStructureNodePathBottomUp returns.
            return(ReadPathBottomUp(StructureNodeGuid).ConvertAll(step => step.Item2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetObjectCountForProject(Guid ProjectGuid,
            NFDomainObjectType DomainObjectType)
        {
            // Each supported type names its table together with its project column. Attachments
            // filter on MyProjectId instead of ProjectId. Any other type counts as 0 without
            // touching the database.
            string table = DomainObjectType == NFDomainObjectType.StructureNode ? "NFStructureNode WHERE ProjectId=@p0"
                : DomainObjectType == NFDomainObjectType.ListItem ? "NFListItem WHERE ProjectId=@p0"
                : DomainObjectType == NFDomainObjectType.Document ? "NFDocument WHERE ProjectId=@p0"
                : DomainObjectType == NFDomainObjectType.Attachment ? "NFAttachment WHERE MyProjectId=@p0" : null;
            if (table == null)
                return(0);
            // COUNT(*) always returns exactly one row, so [0][0] is always present.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(Convert.ToInt32(Query(connection, "SELECT COUNT(*) FROM " + table, ProjectGuid)[0][0]));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulateProject(NFDbContext7 context, NFProject project)
        {
        }

        /// <summary>
        /// Each pass deletes nodes whose parent row is gone. That orphans their children, which the
        /// next pass catches. For example, with A missing, B under A and C under B, pass one
        /// deletes B, pass two deletes C, and pass three deletes nothing and stops. The derived
        /// table around the subquery lets the DELETE read the table it deletes from, on stores that
        /// refuse a direct self-reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CleanAndPurgeProject(Guid ProjectGuid)
        {
            // Purges the structure nodes whose parent node is gone, until none is left.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                while (Execute(connection, null, "DELETE FROM NFStructureNode WHERE ProjectId=@p0 AND ParentId IS NOT NULL AND ParentId NOT IN (SELECT Id FROM (SELECT Id FROM NFStructureNode) AS n)", ProjectGuid) > 0)
                {
                }
            return(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveStructureNode(NFStructureNode Node,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool DeepSave = true,
            bool UpdateFulltextIndex = true)
        {
            // The project id is MyProjectId unless that is Guid.Empty, then ProjectId, then
            // Guid.Empty. The conditional binds more loosely than ??, so the fallback reads as
            // ProjectId ?? Guid.Empty.
            return SaveInTransaction(Node, (connection, transaction, saved) =>
                WriteStructureNode(connection, transaction, Node, Node.MyProjectId != Guid.Empty ? Node.MyProjectId : Node.ProjectId ?? Guid.Empty, Node.StructureNodeParentId, DeepSave, saved));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveStructureNodes(IEnumerable<NFStructureNode> Nodes,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // A null sequence counts as empty. Copying it into a list fixes the set of nodes
            // before any connection opens, and an empty batch returns Ok without touching the
            // database.
            var nodes = new List<NFStructureNode>(Nodes ?? new NFStructureNode[0]);
            if (nodes.Count == 0)
                return(NFSaveResult.Ok);
            // The first node stands for the batch in SaveInTransaction. Every node is written in
            // that one transaction with deep saving off, each with its own project id worked out
            // as in SaveStructureNode.
            return SaveInTransaction(nodes[0], (connection, transaction, saved) =>
            {
                foreach (NFStructureNode node in nodes)
                    WriteStructureNode(connection, transaction, node, node.MyProjectId != Guid.Empty ? node.MyProjectId : node.ProjectId ?? Guid.Empty, node.StructureNodeParentId, false, saved);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteStructureNode(Guid StructureNodeGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // The node goes with all its descendants and their relation columns, annotations,
                // attachments and tags.
                var ids = new List<Guid> { StructureNodeGuid };
                // Breadth-first collection: ids grows while the loop runs, so i reaches every
                // descendant level by level, and ids[0] is the node itself. For example, node N
                // with children A and B, and C under A, gives N, A, B, C.
                for (int i = 0; i < ids.Count; i++)
                    foreach (object[] row in Query(connection, "SELECT Id FROM NFStructureNode WHERE ParentId=@p0", ids[i]))
                        ids.Add(Id(row[0]).Value);
                // The tree is read before the transaction starts. All deletions share the
                // transaction, so nothing is committed unless every step succeeds.
                using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
                {
                    // Each relation column is deleted through WriteRelationColumn with a stub
                    // carrying only its id and the Deleted state. The column's own delete path
                    // therefore runs just as for a saved deletion.
                    for (int i = ids.Count - 1; i >= 0; i--)
                    {
                        foreach (object[] column in QueryInTransaction(connection, transaction, "SELECT Id FROM NFRelationColumn WHERE StructureNodeId=@p0", ids[i]))
                            WriteRelationColumn(connection, transaction, new NFRelationColumn { Id = Id(column[0]).Value, State = NFEntityState.Deleted }, ids[i], false, new List<NFDomainObject>());
                        foreach (string table in new[] { "NFAnnotation", "NFAttachment", "NFTag" })
                            Execute(connection, transaction, "DELETE FROM " + table + " WHERE StructureNodeId=@p0", ids[i]);
                    }
                    // Descendant rows go in reverse breadth-first order, so every child is deleted
                    // before its parent. Stopping at i > 0 leaves ids[0], the node itself, for the
                    // next line.
                    for (int i = ids.Count - 1; i > 0; i--)
                        Execute(connection, transaction, "DELETE FROM NFStructureNode WHERE Id=@p0", ids[i]);
                    // The result is true only when the requested node's row existed. If the node
                    // is absent, ids holds just that id, nothing is removed, the transaction still
                    // commits and false is returned.
                    bool deleted = Execute(connection, transaction, "DELETE FROM NFStructureNode WHERE Id=@p0", StructureNodeGuid) > 0;
                    transaction.Commit();
                    return(deleted);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFStructureNode> GetRootNodes(Guid ProjectGuid, bool WithChildren = false,
            bool WithRelationColumns = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // ParentId IS NULL selects the roots. The fourth argument, false, keeps list items
            // out. ReadStructureNodes returns a List, so every row is read before the connection
            // is disposed.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadStructureNodes(connection, WithChildren, WithRelationColumns, false, WithAnnotations, WithAttachments, WithTags, "ProjectId=@p0 AND ParentId IS NULL", ProjectGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFStructureNode> GetStructureNodeChildren(Guid StructureNodeGuid, bool WithChildren = false,
            bool WithRelationColumns = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = true,
            bool WithAttachments = true,
            bool WithTags = true)
        {
            // Only direct children match ParentId. Unlike GetRootNodes, this method defaults
            // WithAttachments and WithTags to true.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadStructureNodes(connection, WithChildren, WithRelationColumns, false, WithAnnotations, WithAttachments, WithTags, "ParentId=@p0", StructureNodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetStructureNodeChildrenCount(Guid StructureNodeGuid)
        {
            // Only direct children are counted, not deeper descendants.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(Convert.ToInt32(Query(connection, "SELECT COUNT(*) FROM NFStructureNode WHERE ParentId=@p0", StructureNodeGuid)[0][0]));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFStructureNode GetStructureNode(Guid StructureNodeGuid,
            bool Recursive = false,
            bool WithChildren = false,
            bool WithRelationColumns = false,
            bool WithItems = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false,
            bool WithLinkNodes = true)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // The node is read first without children. Its own parts come from
                // ReadStructureNodes according to the flags.
                List<NFStructureNode> nodes = ReadStructureNodes(connection, false, WithRelationColumns, WithItems, WithAnnotations, WithAttachments, WithTags, "Id=@p0", StructureNodeGuid);
                if (nodes.Count == 0)
                    return(null);
                // Children are loaded only when asked for. The lambda loads each loaded child's
                // columns, items, annotations, attachments and tags with the same flags as the top
                // node. Recursive goes down the whole subtree, and WithLinkNodes is passed
                // through.
                if (Recursive || WithChildren)
                    LoadStructureNodeChildren(connection, nodes[0], Recursive, WithLinkNodes, node => LoadStructureNodeParts(connection, node, WithRelationColumns, WithItems, WithAnnotations, WithAttachments, WithTags));
                return(nodes[0]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFStructureNode> GetStructureNodesById(IList<Guid> StructureNodeGuidList,
            bool Recursive = false,
            bool WithChildren = false,
            bool WithRelationColumns = false,
            bool WithItems = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // Each id gets its own GetStructureNode call and therefore its own connection. Ids
            // with no row are skipped without notice, and the result keeps the input order.
            var nodes = new List<NFStructureNode>();
            foreach (Guid id in StructureNodeGuidList)
            {
                NFStructureNode node = GetStructureNode(id, Recursive, WithChildren, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);
                if (node != null)
                    nodes.Add(node);
            }
            return(nodes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreateOwnDocumentCopiesForStructureNode(NFStructureNode StructureNode, Guid SourceProjectGuid,
            INFRepositoryDataService SourceRepositoryDataService)
        {
            // The attachments are gathered from the node object passed in. They are then handed to
            // CreateOwnDocumentCopiesForNode, the same path that
            // CreateOwnDocumentCopiesForListItem takes.
            var attachments = new List<NFAttachment>();
            StructureNode.GetAttachmentsRecursive(attachments);
            return(CreateOwnDocumentCopiesForNode(StructureNode, attachments, SourceProjectGuid, SourceRepositoryDataService));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFStructureNode> GetSyncGroupStructureNodes(Guid ProjectGuid, Guid SyncGroupGuid)
        {
            // ProjectGuid binds to @p0 and SyncGroupGuid to @p1.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadStructureNodes(connection, "ProjectId=@p0 AND SyncGroup=@p1", ProjectGuid, SyncGroupGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckStructureNode(NFStructureNode node)
        {
            // The check accepts every node, including null.
            return(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasAnyLinkDescendants(Guid StructureNodeGuid)
        {
            // Breadth-first walk, one query per node. It returns at the first descendant whose
            // LinkedToId is set, and the start node's own link is never checked.
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                var level = new List<Guid> { StructureNodeGuid };
                while (level.Count > 0)
                {
                    var next = new List<Guid>();
                    foreach (Guid id in level)
                        foreach (object[] row in Query(connection, "SELECT Id, LinkedToId FROM NFStructureNode WHERE ParentId=@p0", id))
                        {
                            if (Id(row[1]) != null)
                                return(true);
                            next.Add(Id(row[0]).Value);
                        }
                    level = next;
                }
                return(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFStructureNode> QueryStructureNodes(Guid ProjectGuid,
            Serialize.Linq.Nodes.ExpressionNode Query, Guid ContextDomainObjectGuid,
            NFDomainObjectType ContextDomainObjectType, bool WithRelationColumns = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false,
            bool ReduceSyncGroups = true)
        {
            // The whole tree is loaded without list items, and the query then runs in memory over
            // the loaded nodes.
            NFProject project = GetProject(ProjectGuid, true, WithRelationColumns, false, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);
            var found = new List<NFStructureNode>();
            // An unknown project yields an empty result.
            if (project == null)
                return(found);
            var candidates = new List<NFStructureNode>();
            // Candidates are every node of every root, in pre-order.
            foreach (NFStructureNode root in project.RootNodes)
                candidates.AddRange(root.GetNodesPreOrder());
            // With a structure node as context, the search narrows to that node's subtree without
            // the node itself. An unknown context id leaves no candidates. Any other context type
            // searches the whole project.
            if (ContextDomainObjectType == NFDomainObjectType.StructureNode)
            {
                NFStructureNode context = candidates.Find(node => node.Id == ContextDomainObjectGuid);
                candidates = context == null ? new List<NFStructureNode>() : new List<NFStructureNode>(context.GetNodesPreOrder());
                // When context is null the list is already new and empty, and List.Remove(null)
                // just returns false.
                candidates.Remove(context);
            }
            // The serialized expression is rebuilt and compiled, then wrapped by Matching, so a
            // node whose compared value is missing counts as not matching instead of failing the
            // query.
            Func<NFStructureNode, bool> predicate = Matching(Query.ToBooleanExpression<NFStructureNode>().Compile());
            var syncGroups = new HashSet<Guid>();
            // With ReduceSyncGroups, only the first matching member of each sync group in
            // pre-order is kept, because HashSet.Add returns false for later members. For example,
            // if X and Y share group G and both match, X is kept and Y is skipped. Nodes in no
            // group are always kept.
            foreach (NFStructureNode node in candidates)
                if (predicate(node) && (!ReduceSyncGroups || !node.IsSyncGroupMember || syncGroups.Add(node.SyncGroup)))
                    found.Add(node);
            return(found);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(Guid StructureNodeGuid)
        {
            return(ReadPathBottomUp(StructureNodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveRelationColumn(NFRelationColumn Column,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool DeepSave = true,
            bool UpdateFulltextIndex = true)
        {
            // Only new columns are checked for an existing parent, using the node id and
            // ProjectId, or MyProjectId when ProjectId is null. A missing parent returns
            // ParentMissing before any transaction opens, and updates skip the check.
            if (Column.State == NFEntityState.Added && !ParentExists(Column.StructureNodeId, Column.ProjectId ?? Column.MyProjectId))
                return(NFSaveResult.ParentMissing);
            return SaveInTransaction(Column, (connection, transaction, saved) =>
                WriteRelationColumn(connection, transaction, Column, Column.StructureNodeId, DeepSave, saved));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveRelationColumns(IEnumerable<NFRelationColumn> RelationColumns,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // Each column is saved in its own transaction with deep saving on. The loop stops at
            // the first result that is not Ok, and columns already saved stay saved.
            foreach (NFRelationColumn column in RelationColumns)
            {
                NFSaveResult result = SaveRelationColumn(column, ref ConcurrencyItemBag, true, UpdateFulltextIndex);
                if (result != NFSaveResult.Ok)
                    return(result);
            }
            return(NFSaveResult.Ok);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteRelationColumn(Guid RelationColumnGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
            {
                // The column's list items go first through DeleteListItemRows, then its
                // annotations and tags, and then the column row. All of it runs in one
                // transaction, so a failure partway commits nothing.
                foreach (object[] row in QueryInTransaction(connection, transaction, "SELECT Id FROM NFListItem WHERE RelationColumnId=@p0", RelationColumnGuid))
                    DeleteListItemRows(connection, transaction, Id(row[0]).Value);
                foreach (string table in new[] { "NFAnnotation", "NFTag" })
                    Execute(connection, transaction, "DELETE FROM " + table + " WHERE RelationColumnId=@p0", RelationColumnGuid);
                bool deleted = Execute(connection, transaction, "DELETE FROM NFRelationColumn WHERE Id=@p0", RelationColumnGuid) > 0;
                transaction.Commit();
                return(deleted);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFRelationColumn> GetProjectRelationColumns(Guid ProjectGuid)
        {
            // Rows with a null StructureNodeId are the project-level columns. false and 0 load
            // them without list items.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadRelationColumns(connection, "ProjectId=@p0 AND StructureNodeId IS NULL", ProjectGuid, false, 0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFRelationColumn> GetStructureNodeRelationColumns(Guid StructureNodeGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadRelationColumns(connection, "StructureNodeId=@p0", StructureNodeGuid, false, 0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFRelationColumn GetRelationColumn(Guid RelationColumnGuid,
            bool Recursive = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithTags = false)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // Recursive decides whether the column comes with its list items. A missing id
                // yields null.
                var columns = ReadRelationColumns(connection, "Id=@p0", RelationColumnGuid, Recursive, int.MaxValue);
                return(columns.Count == 0 ? null : columns[0]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveListItem(NFListItem ListItem,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool DeepSave = true,
            bool UpdateFulltextIndex = true)
        {
            // New items are checked against NFRelationColumn for the column id and against
            // NFListItem for the parent item id before anything is written. Updates skip the
            // check.
            if (ListItem.State == NFEntityState.Added && !ParentExists(ListItem.RelationColumnId, ListItem.ListItemParentId, "NFRelationColumn", "NFListItem"))
                return(NFSaveResult.ParentMissing);
            return SaveInTransaction(ListItem, (connection, transaction, saved) =>
                WriteListItem(connection, transaction, ListItem, ListItem.RelationColumnId, ListItem.ListItemParentId, DeepSave, saved));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveListItems(IEnumerable<NFListItem> ListItems,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // Same per-item pattern as SaveRelationColumns: one transaction per item, stopping at
            // the first failure with earlier items kept.
            foreach (NFListItem listItem in ListItems)
            {
                NFSaveResult result = SaveListItem(listItem, ref ConcurrencyItemBag, true, UpdateFulltextIndex);
                if (result != NFSaveResult.Ok)
                    return(result);
            }
            return(NFSaveResult.Ok);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteListItem(Guid ListItemGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
            {
                // The transaction commits only after DeleteListItemRows has removed everything, so
                // a failure inside it commits nothing.
                bool deleted = DeleteListItemRows(connection, transaction, ListItemGuid);
                transaction.Commit();
                return(deleted);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> GetRelationColumnItems(Guid RelationColumnGuid, bool WithChildren = false,
            bool WithAnnotations = true,
            bool WithAuthorizationContexts = true,
            bool WithAttachments = true,
            bool WithTags = true)
        {
            // The second argument of ReadListItems is a depth: 1 loads one level of children and 0
            // loads only the matching items. WithDetails then adds annotations, attachments and
            // tags to the list it returns.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(WithDetails(ReadListItems(connection, WithChildren ? 1 : 0, "RelationColumnId=@p0", RelationColumnGuid), WithAnnotations, WithAttachments, WithTags));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> GetListItemChildren(Guid ListItemGuid)
        {
            // Depth 0 gives the direct children only, without their own children and without
            // details.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadListItems(connection, 0, "ListItemParentId=@p0", ListItemGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFListItem GetListItem(Guid ListItemGuid,
            bool Recursive = false,
            bool WithChildren = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // Recursive wins over WithChildren: int.MaxValue loads the whole subtree, 1 loads
                // one level, and 0 loads the item alone. For example, Recursive false with
                // WithChildren true gives depth 1.
                var items = ReadListItems(connection, Recursive ? int.MaxValue : WithChildren ? 1 : 0, "Id=@p0", ListItemGuid);
                // Details are loaded only when the item exists, and index 0 is the requested item.
                return(items.Count == 0 ? null : WithDetails(items, WithAnnotations, WithAttachments, WithTags)[0]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> GetListItems(Guid ReleationColumnGuid,
            bool Recursive = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // Recursive selects the full depth, and otherwise only the column's top-level items
            // are read.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(WithDetails(ReadListItems(connection, Recursive ? int.MaxValue : 0, "RelationColumnId=@p0", ReleationColumnGuid), WithAnnotations, WithAttachments, WithTags));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> GetListItemsById(IList<Guid> ListItemGuidList,
            bool WithChildren = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            // One connection serves all ids. An id with no row adds nothing, and details are
            // loaded in a single pass at the end.
            var items = new List<NFListItem>();
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in ListItemGuidList)
                    items.AddRange(ReadListItems(connection, WithChildren ? 1 : 0, "Id=@p0", id));
            return(WithDetails(items, WithAnnotations, WithAttachments, WithTags));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetParentStructureNodeId(Guid ListItemGuid)
        {
            // Guid.Empty stands for "no parent found". Callers should compare against it rather
            // than expect an exception.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(GetParentStructureNodeId(connection, ListItemGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDictionary<Guid, Guid> GetParentStructureNodeMap(IEnumerable<Guid> ListItemGuids)
        {
            // An item with no parent structure node has no key in the map.
            var map = new Dictionary<Guid, Guid>();
            // One connection serves every lookup through the connection overload, instead of
            // opening one per id as the single-item method does.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in ListItemGuids)
                {
                    Guid parentGuid = GetParentStructureNodeId(connection, id);
                    if (parentGuid != Guid.Empty)
                        map[id] = parentGuid;
                }
            return(map);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreateOwnDocumentCopiesForListItem(NFListItem ListItem, Guid SourceProjectGuid,
            INFRepositoryDataService SourceRepositoryDataService)
        {
            // Same path as CreateOwnDocumentCopiesForStructureNode, starting from the list item
            // object passed in.
            var attachments = new List<NFAttachment>();
            ListItem.GetAttachmentsRecursive(attachments);
            return(CreateOwnDocumentCopiesForNode(ListItem, attachments, SourceProjectGuid, SourceRepositoryDataService));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> GetSyncGroupListItems(Guid ProjectGuid, Guid SyncGroupGuid)
        {
            // Depth 0: the group's items come without children.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(ReadListItems(connection, 0, "ProjectId=@p0 AND SyncGroup=@p1", ProjectGuid, SyncGroupGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFListItem> QueryListItems(Guid ProjectGuid,
            Serialize.Linq.Nodes.ExpressionNode Query, Guid ContextDomainObjectGuid,
            NFDomainObjectType ContextDomainObjectType, bool Recursive = true, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false,
            bool ReduceSyncGroups = true)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // A null Query matches every item. Otherwise the compiled predicate is wrapped by
                // Matching, as in QueryStructureNodes.
                Func<NFListItem, bool> predicate = Query == null ? (item => true) : Matching(Query.ToBooleanExpression<NFListItem>().Compile());
                var syncGroups = new HashSet<Guid>();
                var items = new List<NFListItem>();
                // Here an item counts as a sync group member when its SyncGroup is not Guid.Empty.
                // The first matching member of a group wins, and later ones are skipped.
                foreach (NFListItem item in ReadContextListItems(connection, ProjectGuid, ContextDomainObjectGuid, ContextDomainObjectType, Recursive))
                    if (predicate(item) && (!ReduceSyncGroups || item.SyncGroup == Guid.Empty || syncGroups.Add(item.SyncGroup)))
                        items.Add(item);
                // Details are loaded after filtering, so only the items that are kept are queried
                // for them.
                return(WithDetails(items, WithAnnotations, WithAttachments, WithTags));
            }
        }

        /// <summary>
        /// A query's predicate as a store's query applies it: an object whose value the predicate reads is missing (the
        /// Value of no date, a tag value that is null) doesn't match, instead of failing the whole query.
        /// </summary>
        private static Func<T, bool> Matching<T>(Func<T, bool> predicate)
        {
            // Only InvalidOperationException and NullReferenceException become false. For example,
            // Value on an empty Nullable throws InvalidOperationException. Every other exception
            // still reaches the caller.
            return item =>
            {
                try
                {
                    return(predicate(item));
                }
                catch (Exception exception) when (exception is InvalidOperationException || exception is NullReferenceException)
                {
                    return(false);
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(Guid ListItemGuid)
        {
            var path = new List<Tuple<int, Guid>>();
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // The path is built from the item upward: parent items first, then the column's
                // structure node and its ancestors, and last the project.
                Guid? id = ListItemGuid, columnGuid = null, nodeGuid = null;
                // id moves to ListItemParentId at each step until a top-level item, or an id with
                // no row, ends the loop. columnGuid is overwritten each time, so it ends up
                // holding the column of the topmost item read.
                for (List<object[]> rows; id != null && (rows = Query(connection, "SELECT RelationColumnId, ListItemParentId FROM NFListItem WHERE Id=@p0", id.Value)).Count > 0; id = Id(rows[0][1]))
                {
                    path.Add(Tuple.Create((int)NFDomainObjectType.ListItem, id.Value));
                    columnGuid = Id(rows[0][0]);
                }
                // Project-level columns have no StructureNodeId, so nodeGuid stays null and the
                // path ends at the items with no project step.
                if (columnGuid != null)
                    foreach (object[] row in Query(connection, "SELECT StructureNodeId FROM NFRelationColumn WHERE Id=@p0", columnGuid.Value))
                        nodeGuid = Id(row[0]);
                // Walks node parents upward. For an item in node N2 under root N1 of project P,
                // the path reads item, N2, N1, P.
                for (List<object[]> rows; nodeGuid != null && (rows = Query(connection, "SELECT ParentId, ProjectId FROM NFStructureNode WHERE Id=@p0", nodeGuid.Value)).Count > 0; nodeGuid = Id(rows[0][0]))
                {
                    path.Add(Tuple.Create((int)NFDomainObjectType.StructureNode, nodeGuid.Value));
                    // A node with no parent is the root, so its project id is appended. The loop
                    // then ends because the next nodeGuid is null.
                    if (Id(rows[0][0]) == null)
                        path.Add(Tuple.Create((int)NFDomainObjectType.Project, Id(rows[0][1]).Value));
                }
            }
            return(path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveAnnotation(NFAnnotation Annotation, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            return SaveAnnotations(new[] { Annotation }, ref ConcurrencyItemBag, UpdateFulltextIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveAnnotations(IEnumerable<NFAnnotation> Annotations,
            ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            // FirstOrDefault picks the object handed to SaveInTransaction, which is null for an
            // empty sequence. All annotations are written in one transaction and each is added to
            // saved.
            return SaveInTransaction(System.Linq.Enumerable.FirstOrDefault(Annotations), (connection, transaction, saved) =>
            {
                foreach (NFAnnotation annotation in Annotations)
                {
                    WriteAnnotation(connection, transaction, annotation);
                    saved.Add(annotation);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteAnnotation(Guid AnnotationGuid)
        {
            return DeleteAnnotations(new[] { AnnotationGuid });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteAnnotations(IList<Guid> AnnotationGuidList)
        {
            // Each delete runs without a transaction, so every row is committed on its own. The
            // result is true when at least one row went, and an empty list gives false.
            int deleted = 0;
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in AnnotationGuidList)
                    deleted += Execute(connection, null, "DELETE FROM NFAnnotation WHERE Id=@p0", id);
            return(deleted > 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAnnotation> GetAnnotations(Guid NodeGuid)
        {
            // The anyParent filter is bound to NodeGuid as @p0.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(QueryAnnotations(connection, anyParent, NodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAnnotation> GetAllAnnotations(bool FilterByNeedsFulltextIndexUpdate = false,
            int PageNumber = 0, int PageSize = 0)
        {
            // A null project means annotations of all projects. The paging arguments pass straight
            // through to QueryAnnotationPage.
            return(QueryAnnotationPage(null, FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAnnotation> GetAllAnnotationsForProject(Guid ProjectGuid,
            bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0)
        {
            return(QueryAnnotationPage(ProjectGuid, FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFAnnotation GetAnnotation(Guid AnnotationGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(System.Linq.Enumerable.FirstOrDefault(QueryAnnotations(connection, "Id=@p0", AnnotationGuid)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAnnotation> GetAnnotationsById(IList<Guid> AnnotationGuidList)
        {
            var annotations = new List<NFAnnotation>();
            // Results keep the input order, and ids with no row add nothing.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in AnnotationGuidList)
                    annotations.AddRange(QueryAnnotations(connection, "Id=@p0", id));
            return(annotations);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveDocument(NFDocument Document, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // The document row is written first and then each of its files, all in one
            // transaction. Every file is stored with Document.Id as its document, whatever
            // DocumentId the file object holds.
            return SaveInTransaction(Document, (connection, transaction, saved) =>
            {
                Write(connection, transaction, Document, "NFDocument", "ProjectId,Title,Remarks", Document.MyProjectId, Document.Title, Document.Remarks);
                saved.Add(Document);
                foreach (NFFile file in Document.Files)
                {
                    Write(connection, transaction, file, "NFFile", fileColumns, FileValues(file, Document.Id));
                    saved.Add(file);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteDocument(Guid DocumentGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
            {
                // RemoveDocuments returns the number of document rows it removed, and the result
                // is true when that number is above zero.
                int deleted = RemoveDocuments(connection, transaction, "Id=@p0", DocumentGuid);
                transaction.Commit();
                return(deleted > 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteDocumentsForProject(Guid ProjectGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
            {
                // The result is true even when the project had no documents.
                RemoveDocuments(connection, transaction, "ProjectId=@p0", ProjectGuid);
                transaction.Commit();
                return(true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFDocument> GetAllDocuments(bool WithFiles = true, bool GetAnnotations = false,
            bool GetAuthorizationContexts = false, bool GetTags = false)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                var documents = new List<NFDocument>();
                // Every document comes with its annotations and tags as requested, each loaded by
                // its own queries on this connection.
                foreach (object[] row in Query(connection, "SELECT Id, ProjectId, Title, Remarks FROM NFDocument"))
                {
                    NFDocument document = ReadDocument(connection, row);
                    LoadAnnotationsAndTags(connection, document, GetAnnotations, GetTags);
                    documents.Add(document);
                }
                return(documents);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFDocument GetDocument(Guid DocumentGuid, bool WithAnnotations = true,
            bool WithAuthorizationContexts = true, bool WithTags = true)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                var rows = Query(connection, "SELECT Id, ProjectId, Title, Remarks FROM NFDocument WHERE Id=@p0", DocumentGuid);
                if (rows.Count == 0)
                    return(null);
                // Unlike GetDocumentForFile, this method adds annotations and tags, and both
                // default to on.
                NFDocument document = ReadDocument(connection, rows[0]);
                LoadAnnotationsAndTags(connection, document, WithAnnotations, WithTags);
                return(document);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFDocument GetDocumentForFile(Guid FileGuid)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // The document is found through the file's DocumentId. A file with no row, or no
                // matching document, yields null, and no annotations or tags are loaded.
                var rows = Query(connection, "SELECT d.Id, d.ProjectId, d.Title, d.Remarks FROM NFDocument d JOIN NFFile f ON f.DocumentId=d.Id WHERE f.Id=@p0", FileGuid);
                return(rows.Count == 0 ? null : ReadDocument(connection, rows[0]));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFDocument> GetDocumentsForProject(Guid ProjectGuid, bool ByAttachments = false,
            bool WithFiles = true, bool GetAnnotations = false,
            bool GetAuthorizationContexts = false, bool GetTags = false)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                var documents = new List<NFDocument>();
                // ByAttachments: the documents that the project's attachments reference (a repository's projects keep
                // no project id on their documents), else the documents that the project keeps.
                foreach (object[] row in Query(connection, "SELECT Id, ProjectId, Title, Remarks FROM NFDocument WHERE " +
                    (ByAttachments ? "Id IN (SELECT DocumentId FROM NFAttachment WHERE MyProjectId=@p0)" : "ProjectId=@p0"), ProjectGuid))
                    documents.Add(ReadDocument(connection, row));
                // Documents found here come without annotations or tags.
                return(documents);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFDocument> GetDocumentsById(IList<Guid> DocumentGuidList)
        {
            var documents = new List<NFDocument>();
            // One query per id on a shared connection. The input order is kept, and ids with no
            // row are skipped.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in DocumentGuidList)
                    foreach (object[] row in Query(connection, "SELECT Id, ProjectId, Title, Remarks FROM NFDocument WHERE Id=@p0", id))
                        documents.Add(ReadDocument(connection, row));
            return(documents);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult CheckOutDocument(Guid DocumentGuid, String User, String Host,
            ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            // User and Host are not recorded, so a check-out leaves no holder that a later
            // CheckInDocument could match.
            return(default(NFSaveResult));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult CheckInDocument(Guid DocumentGuid, ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            return(default(NFSaveResult));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveAttachment(NFAttachment Attachment, ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            // Both attachment saves go through SaveAttachmentList, the single one by wrapping its
            // attachment in an array.
            return(SaveAttachmentList(new[] { Attachment }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveAttachments(IEnumerable<NFAttachment> Attachments,
            ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            return(SaveAttachmentList(Attachments));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteAttachment(Guid AttachmentGuid)
        {
            // A single delete without a transaction. The result is true when a row was removed.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(Execute(connection, null, "DELETE FROM NFAttachment WHERE Id=@p0", AttachmentGuid) > 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAllAttachments()
        {
            // 1=1 is a filter that always holds, so QueryAttachments keeps its filter form for the
            // unfiltered case.
            return(QueryAttachments("1=1"));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachments(Guid NodeGuid)
        {
            // The single @p0 is compared against both owner columns, so a node id matches
            // structure node and list item attachments alike.
            return(QueryAttachments("StructureNodeId=@p0 OR ListItemId=@p0", NodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachmentsForDocument(Guid DocumentGuid)
        {
            return(QueryAttachments("DocumentId=@p0", DocumentGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachmentsForProject(Guid ProjectGuid)
        {
            return(QueryAttachments("MyProjectId=@p0", ProjectGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachmentsForStructureNode(Guid StructureNodeGuid)
        {
            return(QueryAttachments("StructureNodeId=@p0", StructureNodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachmentsForStructureNodeRecursive(Guid StructureNodeGuid)
        {
            var attachments = new List<NFAttachment>();
            // Breadth-first queue: the node's own attachments come first, then each level of
            // descendants. One connection serves every query.
            var nodeGuids = new Queue<Guid>(new[] { StructureNodeGuid });
            using (System.Data.Common.DbConnection connection = OpenConnection())
                while (nodeGuids.Count > 0)
                {
                    Guid nodeGuid = nodeGuids.Dequeue();
                    attachments.AddRange(QueryAttachments(connection, "StructureNodeId=@p0", nodeGuid));
                    foreach (object[] row in Query(connection, "SELECT Id FROM NFStructureNode WHERE ParentId=@p0", nodeGuid))
                        nodeGuids.Enqueue(Id(row[0]).Value);
                }
            return(attachments);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFAttachment> GetAttachmentsByTypeAndUri(NFAttachmentType Type, string Uri)
        {
            // The enum value is bound as its int, matching how AttachmentType is compared in SQL.
            return(QueryAttachments("AttachmentType=@p0 AND Uri=@p1", (int)Type, Uri));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveFile(NFFile File, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            return(SaveFiles(new[] { File }, ref ConcurrencyItemBag, UpdateFulltextIndex));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveFiles(IEnumerable<NFFile> Files, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // Unlike SaveDocument, each file keeps its own DocumentId. All files share one
            // transaction, and FirstOrDefault supplies the object handed to SaveInTransaction.
            return SaveInTransaction(System.Linq.Enumerable.FirstOrDefault(Files), (connection, transaction, saved) =>
            {
                foreach (NFFile file in Files)
                {
                    Write(connection, transaction, file, "NFFile", fileColumns, FileValues(file, file.DocumentId));
                    saved.Add(file);
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDictionary<Guid, NFDomainObjectType> GetLinkedNodeGuids(Guid ProjectGuid, Guid FileGuid)
        {
            // The structure nodes and list items of the project that have the file's document attached.
            var nodeGuids = new Dictionary<Guid, NFDomainObjectType>();
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // Attachment rows tie the file's document to a node or an item. When both ids are
                // set, the structure node wins. Repeated ids overwrite the same key, so each id
                // appears once.
                foreach (object[] row in Query(connection, "SELECT a.StructureNodeId, a.ListItemId FROM NFAttachment a JOIN NFFile f ON f.DocumentId=a.DocumentId WHERE f.Id=@p0 AND a.MyProjectId=@p1", FileGuid, ProjectGuid))
                    if (Id(row[0]) != null)
                        nodeGuids[Id(row[0]).Value] = NFDomainObjectType.StructureNode;
                    else if (Id(row[1]) != null)
                        nodeGuids[Id(row[1]).Value] = NFDomainObjectType.ListItem;
                // And the structure nodes of the project that link to the given object.
                foreach (object[] row in Query(connection, "SELECT Id FROM NFStructureNode WHERE LinkedToId=@p0 AND ProjectId=@p1", FileGuid, ProjectGuid))
                    nodeGuids[Id(row[0]).Value] = NFDomainObjectType.StructureNode;
            }
            return(nodeGuids);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FileUploadNeccessary(ZetaLongPaths.ZlpFileInfo FInfo, Guid ProjectGuid, String FilesBasePath,
            ref NFDocument FoundDocument)
        {
            // The file is looked for by its name as stored, plain or relative to FilesBasePath, in the
            // project's documents and the project-independent ones; an upload is needed unless the
            // stored hash is the file's own.
            NFFile probe = NFFile.GetInstance(FInfo, true, true, FilesBasePath);
            // Name matching ignores case and accepts either probe.Name or the file name without
            // its extension. Only documents of this project or with Guid.Empty as project id
            // qualify.
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                var rows = Query(connection, "SELECT f.DocumentId, f.Hash FROM NFFile f JOIN NFDocument d ON f.DocumentId=d.Id WHERE (LOWER(f.Name)=LOWER(@p0) OR LOWER(f.Name)=LOWER(@p1)) AND LOWER(f.Extension)=LOWER(@p2) AND (d.ProjectId=@p3 OR d.ProjectId=@p4)",
                    probe.Name, ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName), probe.Extension, ProjectGuid, Guid.Empty);
                // With no match, an upload is needed and FoundDocument keeps the value it came in
                // with.
                if (rows.Count == 0)
                    return(true);
                // Only the first matching row is used. GetDocument opens a second connection and,
                // with its defaults, also loads annotations and tags.
                FoundDocument = GetDocument(Id(rows[0][0]).Value);
                // Hashes are compared ordinally and without regard to case, so an upload is needed
                // only when the stored hash differs from the probe's.
                return(!String.Equals(Text(rows[0][1]), probe.Hash, StringComparison.OrdinalIgnoreCase));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FileExists(String Name, String Extension)
        {
            // True when GetFileByFilename finds at least one row.
            return(GetFileByFilename(Name, Extension) != null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FileExistsForProject(String Name, String Extension, System.Guid ProjectGuid)
        {
            // As with FileExists, the answer is true for every project, name and extension.
            return(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFFile GetFileByFilename(String Name, String Extension)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            {
                // byFilename supplies the WHERE clause, with Name bound as @p0 and Extension as
                // @p1. Only the first row is read.
                var rows = Query(connection, "SELECT Id," + fileColumns + " FROM NFFile WHERE " + byFilename, Name, Extension);
                return(rows.Count == 0 ? null : ReadFile(rows[0]));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFFile GetFileByFilenameForProject(String Name, String Extension, System.Guid ProjectGuid)
        {
            return(null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveTag(NFTag Tag, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            // A single tag is written in its own transaction and added to saved.
            return SaveInTransaction(Tag, (connection, transaction, saved) =>
            {
                WriteTag(connection, transaction, Tag);
                saved.Add(Tag);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteTag(Guid TagGuid)
        {
            return(DeleteTags(new[] { TagGuid }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteTags(IList<Guid> TagGuidList)
        {
            // Same pattern as DeleteAnnotations: each delete commits on its own, and the result is
            // true when any row went.
            int deleted = 0;
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in TagGuidList)
                    deleted += Execute(connection, null, "DELETE FROM NFTag WHERE Id=@p0", id);
            return(deleted > 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFTag> GetTags(NFDomainObjectType DomainObjectType, Guid NodeGuid)
        {
            string column;
            // Each domain type selects the tag column that holds its owner's id. Any other type
            // returns an empty list without a query.
            switch (DomainObjectType)
            {
                case NFDomainObjectType.Project: column = "ProjectId"; break;
                case NFDomainObjectType.StructureNode: column = "StructureNodeId"; break;
                case NFDomainObjectType.RelationColumn: column = "RelationColumnId"; break;
                case NFDomainObjectType.ListItem: column = "ListItemId"; break;
                case NFDomainObjectType.Document: column = "DocumentId"; break;
                case NFDomainObjectType.File: column = "FileId"; break;
                default: return(new List<NFTag>());
            }
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(QueryTags(connection, column + "=@p0", NodeGuid));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFTag GetTag(Guid TagGuid, bool WithAuthorizationContexts = false)
        {
            // Yields the first match or null.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                return(System.Linq.Enumerable.FirstOrDefault(QueryTags(connection, "Id=@p0", TagGuid)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveRecord(NFRecord Record, ref NFConcurrencyItemBag ConcurrencyItemBag,
            bool UpdateFulltextIndex = true)
        {
            return(default(NFSaveResult));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NFSaveResult SaveFulltextIndexInfos(IEnumerable<NFFulltextIndexInfo> FulltextIndexInfos)
        {
            using (System.Data.Common.DbConnection connection = OpenConnection())
            using (System.Data.Common.DbTransaction transaction = connection.BeginTransaction())
            {
                // Delete followed by insert works as an upsert per info, and an info marked
                // Deleted gets only the delete. A Guid.Empty project is stored as NULL, which
                // GetFulltextIndexInfosForProject reads as project-independent. Every info ends
                // Unchanged, deleted ones included.
                foreach (NFFulltextIndexInfo info in FulltextIndexInfos)
                {
                    Execute(connection, transaction, "DELETE FROM NFFulltextIndexInfo WHERE Id=@p0", info.Id);
                    if (info.State != NFEntityState.Deleted)
                        Execute(connection, transaction, "INSERT INTO NFFulltextIndexInfo (Id, ProjectId, FulltextIndexIdFirst, FulltextIndexIdLast) VALUES (@p0, @p1, @p2, @p3)",
                            info.Id, info.ProjectId == Guid.Empty ? null : (object)info.ProjectId, info.FulltextIndexIdFirst, info.FulltextIndexIdLast);
                    info.State = NFEntityState.Unchanged;
                }
                // A failure on any info throws before this commit, so none of the batch is
                // written.
                transaction.Commit();
            }
            return(NFSaveResult.Ok);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteFulltextIndexInfos(IList<Guid> DomainObjectIGuidList)
        {
            // Each delete runs on its own without a transaction, and the result is true however
            // many rows matched.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in DomainObjectIGuidList)
                    Execute(connection, null, "DELETE FROM NFFulltextIndexInfo WHERE Id=@p0", id);
            return(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfos(IList<Guid> DomainObjectIGuidList)
        {
            var infos = new List<NFFulltextIndexInfo>();
            // One query per id. Ids with no row add nothing.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (Guid id in DomainObjectIGuidList)
                    foreach (object[] row in Query(connection, "SELECT Id, ProjectId, FulltextIndexIdFirst, FulltextIndexIdLast FROM NFFulltextIndexInfo WHERE Id=@p0", id))
                        infos.Add(ReadFulltextIndexInfo(row));
            return(infos);
        }
    

        public IEnumerable<int> GetDocIdsForProject(Guid ProjectGuid, bool WithProjectIndependentFiles = true)
        {
            // Each info covers an inclusive range of doc ids. For example, First 10 and Last 12
            // give 10, 11 and 12, while Last below First gives none. Ranges from different infos
            // are appended without removing duplicates.
            var docIds = new List<int>();
            foreach (NFFulltextIndexInfo info in GetFulltextIndexInfosForProject(ProjectGuid, WithProjectIndependentFiles))
                for (int docId = info.FulltextIndexIdFirst; docId <= info.FulltextIndexIdLast; docId++)
                    docIds.Add(docId);
            return(docIds);
        }

        public IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(Guid ProjectGuid, bool WithProjectIndependentFiles = true)
        {
            var infos = new List<NFFulltextIndexInfo>();
            // With WithProjectIndependentFiles set, rows whose ProjectId is NULL are included as
            // well. SaveFulltextIndexInfos stores a Guid.Empty project that way.
            using (System.Data.Common.DbConnection connection = OpenConnection())
                foreach (object[] row in Query(connection, "SELECT Id, ProjectId, FulltextIndexIdFirst, FulltextIndexIdLast FROM NFFulltextIndexInfo WHERE ProjectId=@p0" + (WithProjectIndependentFiles ? " OR ProjectId IS NULL" : ""), ProjectGuid))
                    infos.Add(ReadFulltextIndexInfo(row));
            return(infos);
        }
    }
}
