using System;
using System.Collections.Generic;
using Elvobex.Common;
using Elvobex.Tools;
using ZetaLongPaths;

using TXTextControl;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Tracks the last copy or cut so that a paste can treat cut nodes differently from copied
    /// ones.
    /// </summary>
    public interface INFCutCopyPasteManager
    {
        bool LastCopyOperationForCut { get; set; }
        /// <summary>
        /// Records which project structure view the last cut came from.
        /// </summary>
        Infrastructure.INFProjectStructureViewModel LastCopyOperationForCutProjectStructureViewModel { get; set; }

        List<NFNode> LastCopiedNodeList { get; set; }
        List<NFNode> LastCopiedNodeLinkList { get; set; }

        Dictionary<Guid, string> ListItemGuidRelationColumnTitleMap { get; set; }


        /// <summary>
        /// AsLinks and Cut both default to false, giving a plain copy.
        /// </summary>
        bool CopyNodesToClipboard(Guid RepositoryGuid, Guid ProjectGuid, IEnumerable<NFNode> Nodes,
            bool AsLinks = false, bool Cut = false);

        bool CopyNodeLinksToClipboard(Guid RepositoryGuid, Guid ProjectGuid, IList<NFNode> Nodes);
        bool CopyFilenamesToClipboard(IList<string> Filenames);

        NFClipboardDataFormat GetClipboardDataForStructureNodes();
        NFClipboardDataFormat GetClipboardDataForListItems();
        NFClipboardDataFormat GetClipboardDataForFiles();
        NFClipboardDataFormat GetClipboardDataForStructureNodeLinks();
        NFClipboardDataFormat GetClipboardDataForListItemLinks();
        IList<string> GetClipboardDataForFilenames();

        void ClearClipboard();

        /// <summary>
        ///     Liefert true, wenn die StructureNode der StructureNodeList im Clipboard vorhanden sind, die dem uebergebenen
        ///     Projekt-Guid zugeordnet sind.
        /// </summary>
        bool StructureNodesDataForProject(Guid ProjectGuid);

        /// <summary>
        ///     Liefert true, wenn das StructureNodeLink der StructureNodeLinkList im Clipboard liegt
        /// </summary>
        bool StructureNodeLinksData();

        /// <summary>
        ///     Liefert true, wenn die ListItem der ListItemList im Clipboard vorhanden sind, die dem uebergebenen
        ///     Projekt-Guid zugeordnet sind.
        /// </summary>
        bool ListItemsDataForProject(Guid ProjectGuid);

        /// <summary>
        ///     Liefert true, wenn das ListItemLink der ListItemLinkList im Clipboard liegt
        /// </summary>
        bool ListItemLinksData();

        /// <summary>
        ///     Liefert true, wenn eine uebergebene domainObjectList dem selben Typ wie die angegebene ist und im Clipboard liegt.
        /// </summary>
        bool DomainObjectListInClipboard(NFDomainObjectType Type);

        /// <summary>
        /// NewSortIndex defaults to -1; CreateOwnDocumentCopy defaults to false unless the caller
        /// requests a separate document copy.
        /// </summary>
        NFStructureNode InsertAsStructureNode(NFCutCopyPasteOperation Operation,
            Guid SourceNodeGuid,
            Guid SourceRepositoryGuid,
            Guid SourceProjectGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject,
            int NewSortIndex = -1, bool CreateOwnDocumentCopy = false);

        /// <summary>
        /// Same parameters and defaults as InsertAsStructureNode, but the result is a list item.
        /// </summary>
        NFListItem InsertAsListItem(NFCutCopyPasteOperation Operation,
            Guid SourceNodeGuid,
            Guid SourceRepositoryGuid,
            Guid SourceProjectGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject,
            int NewSortIndex = -1, bool CreateOwnDocumentCopy = false);
    }
}
