/*
 * Cross-checks three copies of a project's node structure: the tree view models, the
 * ProjectManager's node list and a copy freshly loaded from the data store. It can also repair
 * stored link and sort index errors. Check runs the comparisons selected by ConsistencyCheckOptons
 * plus a structure check, while Fix deletes links whose target is gone and renumbers sort indices
 * through the repository client service. Every message goes through Write into Log, the LogWriter
 * and LogEntryAdded; Check clears Log first, while Fix appends to it.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Elvobex.Client.Core.DomainManagers;
    using Elvobex.Common;
    using Elvobex.Client.Core.DomainModelExtensions;

    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    /// <summary>
    /// Values are distinct powers of two, so they can be OR-combined and each tested with a bit
    /// mask; for example, ViewModel | ProjectManager is 9.
    /// </summary>
    [Flags]
    public enum ConsistencyCheckOptons
    {
        ViewModel = 1,
        DbOrphanedNodes = 2,
        DbSortOrder = 4,
        ProjectManager = 8
    }

    internal class ProjectConsistencyChecker
    {
        /// <summary>
        /// Combines to 7: every option except ProjectManager, the same set that Check uses by
        /// default.
        /// </summary>
        private const ConsistencyCheckOptons AllOptions = ConsistencyCheckOptons.ViewModel | ConsistencyCheckOptons.DbOrphanedNodes | ConsistencyCheckOptons.DbSortOrder;
        private readonly List<string> _log = new List<string>();

        private readonly ProjectManager _projectManager;
        private readonly LogWriter _logWriter;
        private readonly NFProjectStructureViewModel _vm;

        private bool _hasInconsistency;

        public event EventHandler LogEntryAdded;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProjectConsistencyChecker"></see> Klasse.
        /// </summary>
        public ProjectConsistencyChecker(NFProjectStructureViewModel vm)
        {
            // The LogWriter is resolved from the current Enterprise Library container during
            // construction, so the container must be configured before a checker is created.
            _logWriter = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();

            _vm = vm;
            // The ProjectManager is looked up once, from the project, repository and endpoint
            // postfix of the view model's own structure item, and every later check and fix uses
            // this same instance.
            _projectManager = vm.ProjectTreeManager.GetProject(vm.MyStructureItemViewModel.Project.Id, vm.MyStructureItemViewModel.Repository.Id, vm.MyStructureItemViewModel.Engine.EndpointNamePostfix);
        }

        public IReadOnlyList<string> Log
        {
            get
            {
                return this._log;
            }
        }

        /// <summary>
        /// The ProjectManager checks run only when that flag is passed explicitly, because the
        /// default leaves it out.
        /// </summary>
        public void Check(ConsistencyCheckOptons options = ConsistencyCheckOptons.ViewModel | ConsistencyCheckOptons.DbOrphanedNodes | ConsistencyCheckOptons.DbSortOrder)
        {
            bool vmInconsistencyFound = false;
            bool pmInconsistencyFound = false;
            bool dbInconsistencyFound = false;
            bool checkPmDbConsistencyFound = false;

            _log.Clear();
            this._hasInconsistency = false;

            Write("Überprüfung läuft...");

            // The project is loaded before any check because the structure check below runs
            // whatever options are given.
            NFProject projectDto = this.LoadProject();

            if ((options & ConsistencyCheckOptons.ViewModel) == ConsistencyCheckOptons.ViewModel)
            {
                var result = CheckViewModelConsistency();
                vmInconsistencyFound = result.Count > 0;

                if (vmInconsistencyFound)
                {
                    var sb = new StringBuilder();
                    result.ForEach(s => sb.AppendLine(s));

                    Write(string.Format("View Model Check: {0}", sb));
                }
            }

            // This check is not guarded by a flag. The cast keeps the numeric value, so the
            // default options arrive as 7, and the ViewModel and ProjectManager bits are passed
            // along too.
            List<string> dbResult = projectDto.CheckStructureConsistency((ProjectStructureChecks)options);
            dbInconsistencyFound = dbResult.Count > 0;
            if (dbInconsistencyFound)
            {
                var sb = new StringBuilder();
                dbResult.ForEach(s => sb.AppendLine(s));
                Write(string.Format("Structure Check: {0}", sb));
            }

            if ((options & ConsistencyCheckOptons.ProjectManager) == ConsistencyCheckOptons.ProjectManager)
            {
                // The ProjectManager flag enables two checks: the manager's own check, then the
                // two-way comparison of its nodes with the stored tree.
                var pmResult = _projectManager.CheckProjectManagerConsistency();
                pmInconsistencyFound = pmResult.Count > 0;

                if (pmInconsistencyFound)
                {
                    var sb = new StringBuilder();
                    pmResult.ForEach(s => sb.AppendLine(s));
                    Write(string.Format("PM Check: {0}", sb));
                }

                var result = CheckProjectManagerAgainstDbConsistency(projectDto);
                checkPmDbConsistencyFound = result.Count > 0;

                if (checkPmDbConsistencyFound)
                {
                    var sb = new StringBuilder();
                    result.ForEach(s => sb.AppendLine(s));

                    Write(string.Format("PM against DB Check: {0}", sb));
                }
            }

            this._hasInconsistency = vmInconsistencyFound || pmInconsistencyFound || dbInconsistencyFound || checkPmDbConsistencyFound;

            if (this._hasInconsistency)
            {
                Write("Test abgeschlossen. Inkonsistenzen gefunden!");
            }
            else
            {
                Write("Test abgeschlossen. Keine Inkonsistenzen gefunden");
            }
        }

        private NFProject LoadProject()
        {
            var vm = this._vm.InfrastructureClientService.ActiveOpenStructureItemViewModel;
            string endpointNamePostfix = vm.Engine.EndpointNamePostfix;
            return _projectManager.ProjectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.GetProject(endpointNamePostfix, vm.Repository.Id, vm.Project.Id);
        }

        private List<string> CheckProjectManagerAgainstDbConsistency(NFProject projectDto)
        {
            var retList = new List<string>();

            List<NFStructureNode> pmNodes = this._projectManager.GetNodes();
            // The stored tree is flattened depth-first, so both sides are plain lists that can be
            // compared by Id.
            List<NFStructureNode> dbNodes = CollectAllDbNodes(projectDto.RootNodes);

            // Compares the two sets by Id in both directions. For example, manager nodes {A, B}
            // and stored nodes {B, C} give one alert for A and one for C. Each lookup scans the
            // other list, so the cost grows with the product of both sizes.
            foreach (NFStructureNode node in pmNodes)
            {
                if (!dbNodes.Any(n => n.Id == node.Id))
                {
                    retList.Add(string.Format("ALERT: DB does not know node {0}", node.Id));
                }
            }

            foreach (NFStructureNode node in dbNodes)
            {
                if (!pmNodes.Any(n => n.Id == node.Id))
                {
                    retList.Add(string.Format("ALERT: PM does not know DB node {0}", node.Id));
                }
            }

            return retList;
        }

        private List<string> CheckViewModelConsistency()
        {
            // Starts at the children of the first root view model, so the root itself is not
            // compared and at least one root must exist.
            return CheckViewModelNodes(this._vm.RootNodes[0].Children);
        }

        private List<string> CheckViewModelNodes(System.Collections.ObjectModel.ObservableCollection<NFTreeNodeViewModel> viewModelNodes)
        {
            var retList = new List<string>();

            List<NFStructureNode> pmNodes = this._projectManager.GetNodes();

            foreach (NFTreeNodeViewModel vm in viewModelNodes)
            {
                var id = vm.GetNode().Id;
                // A view model node is flagged when no manager node has its Id; otherwise the
                // first manager node with that Id must be the very object the view model holds.
                if (!pmNodes.Any(n => n.Id == id))
                {
                    retList.Add(string.Format("ALERT: Cannot find VM node {0} in project manager.", id));
                }
                else if (vm.GetNode() != pmNodes.First(n => n.Id == id))
                {
                    retList.Add(string.Format("ALERT: VM node {0} reference not same as in project manager.", id));
                }

                // Only expanded nodes get the child count comparison and the recursive descent, so
                // children of collapsed nodes are never checked. The cast throws if the node
                // behind an expanded view model is not an NFStructureNode.
                if (vm.IsExpanded)
                {
                    if (vm.Children.Count != ((NFStructureNode)vm.GetNode()).Children.Count)
                    {
                        retList.Add(string.Format("ALERT: VM node {0}: children out of sync.", id));
                    }

                    retList.AddRange(CheckViewModelNodes(vm.Children));
                }
            }

            return retList;
        }

        /// <summary>
        /// Attempts to fix orphaned links and corrupt sort indices in the stored project.
        /// It will return a list of all actions performed to remedy the problem.
        /// </summary>
        public List<string> Fix(INFRepositoryClientService repositoryClientService)
        {
            // Works on the stored project only. It deletes orphaned links, then reloads the
            // project and renumbers sort indices, and returns one message per deletion or save it
            // performed.
            Write("Behebung läuft...");

            var retList = new List<string>();

            string endpointNamePostfix = this._vm.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
            NFProject projectDto = this.LoadProject();

            // Both lists come from this one snapshot and are not updated after deletes, so a link
            // whose target is deleted in this same pass survives until Fix runs again.
            List<NFListItem> listItems = projectDto.CollectListItems();
            List<NFStructureNode> structureNodes = projectDto.CollectStructureNodes();

            // -------------------------------------------
            // Delete orphaned list items
            foreach (NFListItem linkItem in listItems.Where(i => i.IsLink).ToList())
            {
                // A link is orphaned when its LinkedToId matches the Id of no list item and no
                // structure node, since the target may be of either kind.
                if (!listItems.Any(itm => itm.Id == linkItem.LinkedToId)
                    && !structureNodes.Any(itm => itm.Id == linkItem.LinkedToId))
                {
                    retList.Add(string.Format("Delete linked list item {0} where target {1} does not exist.", linkItem.Id, linkItem.LinkedToId));
                    repositoryClientService.DeleteListItem(endpointNamePostfix, this._projectManager.RepositoryId, linkItem.Id);
                }
            }

            // -------------------------------------------
            // Delete orphaned structure nodes
            foreach (NFStructureNode linkNode in structureNodes.Where(n => n.IsLink).ToList())
            {
                if (!listItems.Any(itm => itm.Id == linkNode.LinkedToId)
                    && !structureNodes.Any(itm => itm.Id == linkNode.LinkedToId))
                {
                    retList.Add(string.Format("Delete linked node {0} where target {1} does not exist.", linkNode.Id, linkNode.LinkedToId));
                    // Deletions go to the ProjectManager's repository, using the endpoint postfix
                    // of the active open item read at the start of Fix.
                    repositoryClientService.DeleteStructureNode(endpointNamePostfix, this._projectManager.RepositoryId, linkNode.Id);
                }
            }

            // -----------------------------------------
            // Refresh structure nodes and list items
            projectDto = this.LoadProject();

            // -------------------------------------------
            // Fix nodes sort index
            List<NFStructureNode> nodesWithSortErrors = projectDto.CollectStructureNodesWithCorruptSortIndex();
            // Children of each affected parent are renumbered 1, 2, 3 in their current order, and
            // only those whose index differs are saved. For example, indices 1, 3, 3 change only
            // the second child to 2, giving one save and one message.
            foreach (NFStructureNode node in nodesWithSortErrors)
            {
                var sortInd = 1;

                foreach (NFStructureNode n in node.Children)
                {
                    if (n.SortIndex != sortInd)
                    {
                        n.State = NFEntityState.Modified;
                        n.SortIndex = sortInd;

                        retList.Add(string.Format("Correct sort index on node {0}", n.Id));
                        repositoryClientService.SaveStructureNode(endpointNamePostfix, this._projectManager.RepositoryId, n, false, null, true, true);
                    }

                    sortInd++;
                }
            }

            // -------------------------------------------
            // Fix relation Columns
            List<NFRelationColumn> relColsWithSortErrors = projectDto.CollectRelationColsWithCorruptSortIndex();
            // List items of each affected relation column get the same 1-based renumbering as
            // structure node children.
            foreach (NFRelationColumn nfRelationColumn in relColsWithSortErrors)
            {
                var sortInd = 1;

                foreach (NFListItem li in nfRelationColumn.ListItems)
                {
                    if (li.SortIndex != sortInd)
                    {
                        li.State = NFEntityState.Modified;
                        li.SortIndex = sortInd;

                        retList.Add(string.Format("Correct sort index on item {0}", li.Id));
                        repositoryClientService.SaveListItem(endpointNamePostfix, this._projectManager.RepositoryId, li, false, null, true, true);
                    }

                    sortInd++;
                }
            }

            // The count is the number of actions recorded, deletions and sort index saves
            // together.
            Write(string.Format("Behebung abgeschlossen. {0} Fehler korrigiert", retList.Count));
            return retList;
        }

        private List<NFStructureNode> CollectAllDbNodes(System.Collections.ObjectModel.ObservableCollection<NFStructureNode> rootNodes)
        {
            var result = new List<NFStructureNode>();
            WalkDbTree(rootNodes, result);

            return result;
        }

        private List<NFStructureNode> CollectAllNodeVmNodes(System.Collections.ObjectModel.ObservableCollection<NFTreeNodeViewModel> rootNodes)
        {
            var result = new List<NFStructureNode>();
            WalkVmTreeNodes(rootNodes, result);

            return result;
        }

        private List<NFTreeNodeViewModel> CollectAllNodeVms(System.Collections.ObjectModel.ObservableCollection<NFTreeNodeViewModel> rootNodes)
        {
            var result = new List<NFTreeNodeViewModel>();
            WalkVmTree(rootNodes, result);

            return result;
        }

        private void WalkDbTree(IList<NFStructureNode> nodes, List<NFStructureNode> result)
        {
            // Walks depth-first in pre-order: each node is added before its children, and a null
            // Children collection ends that branch.
            foreach (NFStructureNode n in nodes)
            {
                result.Add(n);

                if (n.Children != null)
                {
                    WalkDbTree(n.Children, result);
                }
            }
        }

        private void WalkVmTree(System.Collections.ObjectModel.ObservableCollection<NFTreeNodeViewModel> nodes, List<NFTreeNodeViewModel> result)
        {
            foreach (NFTreeNodeViewModel n in nodes)
            {
                result.Add(n);

                if (n.Children != null)
                {
                    WalkVmTree(n.Children, result);
                }
            }
        }

        private void WalkVmTreeNodes(System.Collections.ObjectModel.ObservableCollection<NFTreeNodeViewModel> nodes, List<NFStructureNode> result)
        {
            foreach (NFTreeNodeViewModel n in nodes)
            {
                // View models whose node is not an NFStructureNode add nothing, but their children
                // are still walked; link view models contribute their LinkNode instead of Node.
                if (n.Node is NFStructureNode)
                {
                    if (n.IsLink)
                    {
                        result.Add((NFStructureNode)n.LinkNode);
                    }
                    else
                    {
                        result.Add((NFStructureNode)n.Node);
                    }
                }

                if (n.Children != null)
                {
                    WalkVmTreeNodes(n.Children, result);
                }
            }
        }

        private void Write(string v)
        {
            // The message goes to Log, then to the LogWriter under the General category, then to
            // subscribers, in that order.
            this._log.Add(v);

            this._logWriter.Write(v, "General");

            // Without a subscriber the event is null and raising it would throw, so the method
            // returns early.
            if (LogEntryAdded == null)
            {
                return;
            }

            this.LogEntryAdded(this, System.EventArgs.Empty);
        }
    }
}
