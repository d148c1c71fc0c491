/*
 * Walks a project or structure-node tree depth-first and raises DomainObjectParsed once for each
 * object it visits, in visiting order. Each event carries a running index and two depth counters,
 * which are instance fields reset by each Parse call. For each node it emits the node, then side
 * objects (the latest annotation, authorization contexts and attachments), then recurses through
 * the ParseRecursive overloads. A structure node yields its relation columns with their list
 * items, then its child nodes; a list item yields its child items. Sibling order comes from
 * GetSortedList. Links are emitted without descending, and hyperlinks get side objects but no
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvobex.Common
{
    /// <summary>
    /// Carries the counter values at the moment the object was emitted: Index is the zero-based
    /// visit position.
    /// </summary>
    public class NFDomainObjectParsedEventArgs : EventArgs
    {
        public NFDomainObjectParsedEventArgs(NFDomainObject DomainObject,
                                             int Index,
                                             int PhysicalDepth,
                                             int LogicalDepth)
        {
            this.DomainObject = DomainObject;
            this.Index = Index;
            this.PhysicalDepth = PhysicalDepth;
            this.LogicalDepth = LogicalDepth;
        }

        public NFDomainObject DomainObject { get; set; }

        public int Index { get; set; }

        public int PhysicalDepth { get; set; }

        public int LogicalDepth { get; set; }
    }

    [Serializable()]
    public class NFObjectGraphParser : IDisposable
    {
        private bool _Disposed;
        /// <summary>
        /// Visit position; it is read into each event before being incremented.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Counts structural levels. MaxDepth is compared against this value.
        /// </summary>
        private int _LogicalDepth;
        /// <summary>
        /// Counts nesting including the extra level given to side objects and relation columns.
        /// </summary>
        private int _PhysicalDepth;
        private bool _RelationColumnIsLogicalLevel;

        /// <summary>
        /// By default there is no sorting and MaxDepth is -1, which means unlimited.
        /// </summary>
        public NFObjectGraphParser(bool SortBySortIndex = false,
                                   bool SortByTitle = false,
                                   bool SortByReferencedOn = false,
                                   bool SortAscending = true,
                                   int MaxDepth = -1)
        {
            this.SortBySortIndex = SortBySortIndex;
            this.SortByTitle = SortByTitle;
            this.SortByReferencedOn = SortByReferencedOn;
            this.SortAscending = SortAscending;
            this.MaxDepth = MaxDepth;
        }

        public event EventHandler<NFDomainObjectParsedEventArgs> DomainObjectParsed;

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// No resources are held, so disposing only sets the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        // Destructor
        ~NFObjectGraphParser()
        {
            // In case the client forgets to call Dispose, destructor will be invoked for normal GC
            Dispose(false);
        }

        public bool SortAscending { get; set; }

        public bool SortByReferencedOn { get; set; }

        /// <summary>
        /// Sort by SortIndex? If false, at least one of the other sorting params should be true
        /// </summary>
        public bool SortBySortIndex { get; set; }

        /// <summary>
        /// Sort by Title? If false, at least one of the other sorting params should be true
        /// </summary>
        public bool SortByTitle { get; set; }

        /// <summary>
        /// Max depth in the object graph. If om object is at this depth, all child objects will be ignored. -1 for unlimited depth.
        /// </summary>
        public int MaxDepth { get; set; }

        /// <summary>
        /// The priority order is SortIndex, then Title, then ReferencedOn, and SortAscending is
        /// ignored for SortIndex. SortedSet drops any item its comparer reports equal to one
        /// already added, so the result can be shorter than the input. With no flag set, the input
        /// is returned in its own order.
        /// </summary>
        private IEnumerable<T> GetSortedList<T>(IEnumerable<T> UnsortedList, bool ForcedSortBySortIndex = false) where T : NFNode
        {
            if (ForcedSortBySortIndex || SortBySortIndex)
            {
                return new SortedSet<T>(UnsortedList, new NFNodeSortIndexComparer());
            }

            if (SortByTitle)
            {
                if (SortAscending)
                {
                    return new SortedSet<T>(UnsortedList, new NFNodeTitleAscendingComparer());
                }
                return new SortedSet<T>(UnsortedList, new NFNodeTitleDescendingComparer());
            }

            if (SortByReferencedOn)
            {
                if (SortAscending)
                {
                    return new SortedSet<T>(UnsortedList, new NFNodeReferencedOnAscendingComparer());
                }
                return new SortedSet<T>(UnsortedList, new NFNodeReferencedOnDescendingComparer());
            }
            return UnsortedList;
        }

        private void SendParsedEvent(NFDomainObject DomainObject)
        {
            // The event sees the index before the increment, so the first emitted object gets 0.
            OnDomainObjectParsed(new NFDomainObjectParsedEventArgs(DomainObject, _Index, _PhysicalDepth, _LogicalDepth));
            _Index += 1;
        }

        /// <summary>
        /// Emits a structure node's contents: relation columns first, each followed by its side
        /// objects and list items, then child structure nodes. Every raise of the depth counters is
        /// undone before the method returns.
        /// </summary>
        private void ParseRecursive(NFStructureNode ParentNode)
        {
            _PhysicalDepth += 1;
            foreach (var relation in
                GetSortedList(ParentNode.RelationColumns.ToList<NFRelationColumn>(), ForcedSortBySortIndex: true))
            {
                SendParsedEvent(relation);

                _PhysicalDepth += 1;

                // Latest annotation
                var latestAnnotation =
                    relation.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                if (latestAnnotation != null)
                {
                    SendParsedEvent(latestAnnotation);
                }

                // authorisation contexts
                foreach (var authcontext in relation.AuthorizationContexts.ToList<NFAuthorizationContext>())
                {
                    SendParsedEvent(authcontext);
                }

                // List items sit one logical level below the parent node, while the relation
                // column shares the parent's logical level.
                _LogicalDepth += 1;

                foreach (var listitem in
                    GetSortedList(relation.ListItems.ToList<NFListItem>()))
                {
                    SendParsedEvent(listitem);

                    // A link item is emitted, but its side objects and children are not.
                    if (!listitem.IsLink)
                    {
                        _PhysicalDepth += 1;

                        // Latest annotation
                        latestAnnotation =
                            listitem.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                        if (latestAnnotation != null)
                        {
                            SendParsedEvent(latestAnnotation);
                        }

                        // authorisation contexts
                        foreach (var authcontext in listitem.AuthorizationContexts.ToList<NFAuthorizationContext>())
                        {
                            SendParsedEvent(authcontext);
                        }

                        foreach (var attachment in listitem.Attachments.ToList<NFAttachment>())
                        {
                            SendParsedEvent(attachment);
                        }

                        _PhysicalDepth -= 1;

                        // Recursing adds another logical level. For example, with the parent node
                        // at level L, the items are at L+1 and their child items at L+2.
                        if (!listitem.IsHyperlink)
                        {
                            _LogicalDepth += 1;
                            ParseRecursive(listitem);
                            _LogicalDepth -= 1;
                        }
                    }
                }
                _LogicalDepth -= 1;
                _PhysicalDepth -= 1;
            }

            // Only child structure nodes are limited by MaxDepth. For example, with MaxDepth 1,
            // Parse(project) emits the root nodes at level 1 and recurses into them at level 2.
            // Their relation columns and list items still appear, but their child nodes are
            // skipped.
            if ((MaxDepth < 0) || (_LogicalDepth <= MaxDepth))
            {
                foreach (
                var node in GetSortedList(ParentNode.Children.ToList<NFStructureNode>()))
                {
                    SendParsedEvent(node);

                    if (!node.IsLink)
                    {
                        _PhysicalDepth += 1;

                        // Latest annotation
                        var latestAnnotation =
                            node.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                        if (latestAnnotation != null)
                        {
                            SendParsedEvent(latestAnnotation);
                        }

                        // authorisation contexts
                        foreach (var authcontext in node.AuthorizationContexts.ToList<NFAuthorizationContext>())
                        {
                            SendParsedEvent(authcontext);
                        }

                        foreach (var attachment in node.Attachments.ToList<NFAttachment>())
                        {
                            SendParsedEvent(attachment);
                        }

                        _PhysicalDepth -= 1;


                        if (!node.IsHyperlink)
                        {
                            _LogicalDepth += 1;
                            ParseRecursive(node);
                            _LogicalDepth -= 1;
                        }
                    }
                }
            }
            _PhysicalDepth -= 1;
        }

        /// <summary>
        /// Emits a list item's child items with the same side-object pattern. MaxDepth is not
        /// checked here.
        /// </summary>
        private void ParseRecursive(NFListItem ParentItem)
        {
            _PhysicalDepth += 1;

            foreach (var listitem in
                GetSortedList(ParentItem.Children.ToList<NFListItem>()))
            {
                SendParsedEvent(listitem);

                if (!listitem.IsLink)
                {
                    _PhysicalDepth += 1;

                    // Latest annotation
                    var latestAnnotation =
                        listitem.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                    if (latestAnnotation != null)
                    {
                        SendParsedEvent(latestAnnotation);
                    }

                    // authorisation contexts
                    foreach (var authcontext in listitem.AuthorizationContexts.ToList<NFAuthorizationContext>())
                    {
                        SendParsedEvent(authcontext);
                    }

                    foreach (var attachment in listitem.Attachments.ToList<NFAttachment>())
                    {
                        SendParsedEvent(attachment);
                    }

                    _PhysicalDepth -= 1;

                    if (!listitem.IsHyperlink)
                    {
                        _LogicalDepth += 1;
                        ParseRecursive(listitem);
                        _LogicalDepth -= 1;
                    }
                }
            }
            _PhysicalDepth -= 1;
        }

        /// <summary>
        /// Handlers run synchronously. An exception thrown by a handler leaves Parse through the
        /// rethrowing catch.
        /// </summary>
        protected virtual void OnDomainObjectParsed(NFDomainObjectParsedEventArgs Args)
        {
            if (DomainObjectParsed != null)
            {
                DomainObjectParsed(this, Args);
            }
        }

        /// <summary>
        /// Always returns true; an exception is rethrown rather than turned into false. The project
        /// itself emits its latest annotation and authorization contexts but no attachments.
        /// </summary>
        public bool Parse(NFProject Project)
        {
            try
            {
                _Index = 0;
                _PhysicalDepth = 0;
                _LogicalDepth = 0;
                SendParsedEvent(Project);
                _PhysicalDepth += 1;

                // Latest annotation
                var latestAnnotation =
                    Project.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                if (latestAnnotation != null)
                {
                    SendParsedEvent(latestAnnotation);
                }

                // authorisation contexts
                foreach (var authcontext in Project.AuthorizationContexts)
                {
                    SendParsedEvent(authcontext);
                }
                _LogicalDepth += 1;
                // The root nodes are at logical level 1, so MaxDepth 0 emits only the project and
                // its side objects.
                if ((MaxDepth < 0) || (_LogicalDepth <= MaxDepth))
                {
                    foreach (
                        var node in GetSortedList(Project.RootNodes))
                    {
                        SendParsedEvent(node);
                        if (!node.IsLink)
                        {
                            _PhysicalDepth += 1;

                            // Latest annotation
                            latestAnnotation =
                                node.Annotations.OrderByDescending(an => an.UpdatedOn.GetValueOrDefault()).FirstOrDefault();
                            if (latestAnnotation != null)
                            {
                                SendParsedEvent(latestAnnotation);
                            }

                            // authorisation contexts
                            foreach (var authcontext in node.AuthorizationContexts.ToList<NFAuthorizationContext>())
                            {
                                SendParsedEvent(authcontext);
                            }

                            foreach (var attachment in node.Attachments.ToList<NFAttachment>())
                            {
                                SendParsedEvent(attachment);
                            }

                            _PhysicalDepth -= 1;
                            if (!node.IsHyperlink)
                            {
                                _LogicalDepth += 1;
                                ParseRecursive(node);
                                _LogicalDepth -= 1;
                            }
                        }
                    }
                }
                _PhysicalDepth -= 1;
                _LogicalDepth -= 1;
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the other paths, the root node emits every annotation, not just the latest one.
        /// Its side objects sit at physical depth 1. Physical depth is reset to 0 before
        /// ParseRecursive, which raises it again for the node's contents. MaxDepth 0 emits only the
        /// root and its side objects.
        /// </summary>
        public bool Parse(NFStructureNode RootNode)
        {
            try
            {
                _Index = 0;
                _PhysicalDepth = 0;
                _LogicalDepth = 0;
                SendParsedEvent(RootNode);
                _PhysicalDepth += 1;
                foreach (var annotation in RootNode.Annotations.ToList<NFAnnotation>())
                {
                    SendParsedEvent(annotation);
                }

                // authorisation contexts
                foreach (var authcontext in RootNode.AuthorizationContexts.ToList<NFAuthorizationContext>())
                {
                    SendParsedEvent(authcontext);
                }

                foreach (var attachment in RootNode.Attachments.ToList<NFAttachment>())
                {
                    SendParsedEvent(attachment);
                }

                _PhysicalDepth -= 1;
                _LogicalDepth += 1;
                if ((MaxDepth < 0) || (_LogicalDepth <= MaxDepth))
                {
                    ParseRecursive(RootNode);
                }
                _LogicalDepth -= 1;
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
