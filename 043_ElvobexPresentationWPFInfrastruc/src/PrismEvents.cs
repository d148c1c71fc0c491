using System;
using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Connection to jurisPlugInMgr has been established, Elvobex-UI may startup
    /// </summary>
    public class NFStartJurisEvent : CompositePresentationEvent<object>
    {

    }

    /// <summary>
    /// Sent when UI elements scale factor has been modified externally or by the user
    /// </summary>
    public class NFUiScaleFactorChangedEvent : CompositePresentationEvent<double> { }

    /// <summary>
    /// EIP: Event wird als Antwort auf ein WindowActivate-Event des EIP-Window-Handlers gesendet
    /// </summary>
    public class NFBringZendeRelToFrontEvent : CompositePresentationEvent<object>
    {
    }


    /// <summary>
    /// EIP: Start-Event wenn in EIP-Mode versucht wird, ein bereits angehängtes Attachment zu öffnen
    /// </summary>
    public class NFOpenAttachedDocumentEvent : CompositePresentationEvent<Elvobex.Common.NFNode>
    {
    }

    /// <summary>
    /// EIP: Start-Event wenn in EIP-Mode ein neues Attachment silent in den Elvobex geladen werden soll
    /// </summary>
    public class NFAttachSilentEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
    {
    }

    /// <summary>
    /// EIP: Start-Event wenn in EIP-Mode ein neues Attachment mit Dialog-Unterstützung in den 
    /// Elvobex geladen werden soll
    /// </summary>
    public class NFAttachByDialogEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// EIP: Schließt den Dokument-Selection-Dialog
    /// </summary>
    public class NFCloseAttachmentDialogEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// EIP: Veranlasst das Tree-Control zur Einstellung des Checkstatus für den Wert false
    /// </summary>
    public class NFUnCheckTreeNodeEvent : CompositePresentationEvent<Guid[]> { }

    /// <summary>
    /// EIP: Veranlasst das Tree-Control zur Einstellung des Checkstatus für den Wert true
    /// </summary>
    public class NFCheckTreeNodeEvent : CompositePresentationEvent<Guid[]> { }

    /// <summary>
    /// EIP: Wurde in der Nomenklatur-Liste ein Knoten abgewählt, wird
    /// dieses Event ausgelöst, damit zugehörige Liste dies bekannt
    /// gemacht werden kann.
    /// </summary>
    public class NFStructureNodeUncheckedInTreeEvent : CompositePresentationEvent<Common.NFStructureNode> { }

    /// <summary>
    /// EIP: Wurde in der Nomenklatur-Liste ein Knoten ausgewählt, wird
    /// dieses Event ausgelöst, damit zugehörige Liste dies bekannt
    /// gemacht werden kann.
    /// </summary>
    public class NFStructureNodeCheckedInTreeEvent : CompositePresentationEvent<Common.NFStructureNode> { }

    /// <summary>
    /// EIP: Event zum Aktualisieren des geöffnetenn Docment-Selection-Dialoges (zum manuellen Reload aller 
    /// Inhalte: Projekte, Dokumente)
    /// </summary>
    public class NFRefreshAttachmentDialogEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// EIP: Event wird im EIP-Fall beim Initialisieren der zu den Shortcut-Kommandos gehörigen ContextMenu gefeuert
    /// und veranlasst die sogenannten globalen Kommandos zur Einstellung ihres Zustandes.
    /// WICHTIG: Nur für Kommandos, die KEINE echte IsEnabled-Rückmeldung geben!!
    /// </summary>
    public class NFRefreshGlobalCommandStatesEvent
        : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// EIP: Eventsender für das Öffnen des Document-Selection-Dialoges für den EIP-Modus
    /// </summary>
    public class NFShowAttachmentDialogEvent
        : CompositePresentationEvent<NFExtendedAttachmentInfo>
    {
    }

    /// <summary>
    /// EIP: Eventsender für das Aktivieren des Editors:
    /// - true: Suspend-Edit-Mode ist on.
    /// </summary>
    public class NFAttachModeActivatedEvent : CompositePresentationEvent<bool>
    {
    }

    /// <summary>
    /// EIP: Eventsender für Initiierung der Structure Node Selektion
    /// für angegebenen Struktur-Knoten
    /// </summary>
    public class NFTriggerStructureNodeSelectionEvent
        : CompositePresentationEvent<Guid>
    {
    }

    /// <summary>
    /// Erzwingt Schließen und Neuladen von Sekundär-Views, die von den daempfenden Daten abhängen sind 
    /// </summary>
    public class NFResetSecondaryViewsEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// Payload: the nodes to paste.
    /// </summary>
    public class NFPasteStructureNodeEvent : CompositePresentationEvent<NFNode[]>
    {
    }

    /// <summary>
    /// Payload: the nodes cut and held for a later paste.
    /// </summary>
    public class NFCutStructureNodeEvent : CompositePresentationEvent<NFNode[]>
    {
    }

    /// <summary>
    /// Payload: an ordered list of Guids naming the path to expand before selecting.
    /// </summary>
    public class NFExpandByPathAndSelectEvent : CompositePresentationEvent<System.Collections.Generic.IList<Guid>>
    {
    }

    /// <summary>
    /// Event to open a Project, that has already been opened, with the specified ProjectCaption-Property and select the
    /// </summary>
    public class NFSelectProjectWindowEvent : CompositePresentationEvent<Presentation.WPF.Infrastructure.NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: the Guid of the project to select.
    /// </summary>
    public class NFSelectProjectEvent : CompositePresentationEvent<Guid>
    {
    }

    /// <summary>
    /// Payload: a Guid carried with the request to clear every tree selection.
    /// </summary>
    public class NFUnSelectAllTreeNodesEvent : CompositePresentationEvent<Guid>
    {
    }

    /// <summary>
    /// Payload: the view model of the project just opened, with its engine and repository.
    /// </summary>
    public class NFProjectOpenedEvent : CompositePresentationEvent<Elvobex.Presentation.WPF.Infrastructure.NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Sennt reload des ausgewählten Strukturknotens 
    /// </summary>
    public class NFReloadStructureNodeEvent
        : CompositePresentationEvent<Guid>
    {
    }

    /// <summary>
    /// Payload: the text shown while the application is busy.
    /// </summary>
    public class NFApplicationBusyMessageEvent : CompositePresentationEvent<String>
    {
    }

    /// <summary>
    /// Payload: true when the RTF editor gains focus, false when it loses it.
    /// </summary>
    public class NFRtfEditorFocusEvent : CompositePresentationEvent<bool>
    {
    }

    /// <summary>
    /// Publishes the editor control instance so that other modules can act on it directly.
    /// </summary>
    public class NFSetRtfEditorControlEvent : CompositePresentationEvent<Telerik.Windows.Controls.RadRichTextBox>
    {
    }

    /// <summary>
    /// Payload: the Guids of the tree nodes to deselect.
    /// </summary>
    public class NFUnSelectTreeNodeEvent : CompositePresentationEvent<Guid[]>
    {
    }

    /// <summary>
    /// Payload: the structure node to add.
    /// </summary>
    public class NFAddStructureNodeEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    /// <summary>
    /// Payload: the list item to add.
    /// </summary>
    public class NFAddListItemEvent : CompositePresentationEvent<NFListItem>
    {
    }

    /// <summary>
    /// Payload: the relation column to delete.
    /// </summary>
    public class NFDeleteRelationColumnEvent : CompositePresentationEvent<NFRelationColumn>
    {
    }

    /// <summary>
    /// Payload: the structure node to delete.
    /// </summary>
    public class NFDeleteStructureNodeEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    /// <summary>
    /// Payload: the list item to delete.
    /// </summary>
    public class NFDeleteListItemEvent : CompositePresentationEvent<NFListItem>
    {
    }


    /// <summary>
    /// Carries no data; subscribers reload the relation view.
    /// </summary>
    public class NFRelationViewRefreshEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// Payload: the Guids of the list items to select.
    /// </summary>
    public class NFSelectListItemEvent : CompositePresentationEvent<Guid[]>
    {
    }

    /// <summary>
    /// Payload: the node whose detail value has changed.
    /// </summary>
    public class NFDetailsValueChangedEvent : CompositePresentationEvent<NFNode>
    {
    }

    /// <summary>
    /// Payload: the text of the completed protocol entry.
    /// </summary>
    public class NFProtocolCompleteItemEvent : CompositePresentationEvent<String>
    {
    }

    /// <summary>
    /// Payload: the project whose relation view is to be refreshed.
    /// </summary>
    public class NFRelationViewForProjectRefreshEvent :
        CompositePresentationEvent<NFProject>
    {
    }

    /// <summary>
    /// Payload: the structure node whose relation view is to be refreshed.
    /// </summary>
    public class NFRelationViewForStructureNodeRefreshEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    /// <summary>
    /// Payload: the newly created relation column.
    /// </summary>
    public class NFRelationColumnCreatedEvent : CompositePresentationEvent<NFRelationColumn>
    {
    }

    /// <summary>
    /// Payload: the node whose structure value has changed.
    /// </summary>
    public class NFProjectStructureValueChangedEvent
        : CompositePresentationEvent<NFNode>
    {
    }

    /// <summary>
    /// Payload: the node whose item values have changed.
    /// </summary>
    public class NFItemsValueChangedEvent
        : CompositePresentationEvent<NFNode>
    {
    }

    public class NFListItemSelectedInRelationEvent : CompositePresentationEvent<NFListItem>
    {
    }

    public class NFStructureNodeSelectedInRelationEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    public class NFAnnotationContentChangedEvent : CompositePresentationEvent<Guid>
    {
    }

    public class NFRelationColumnSelectedInRelationEvent : CompositePresentationEvent<NFRelationColumn>
    {
    }

    /// <summary>
    /// Payload: the view model identifying the project to select.
    /// </summary>
    public class NFSelectProjectByInfoEvent : CompositePresentationEvent<NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: the Guids of the tree nodes to select.
    /// </summary>
    public class NFSelectTreeNodeEvent : CompositePresentationEvent<Guid[]>
    {
    }

    /// <summary>
    /// Carries no data; subscribers re-query the undo and redo state.
    /// </summary>
    public class NFUndoRedoStateChangedEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// Payload: the text for the status bar.
    /// </summary>
    public class NFStatusMessageEvent : CompositePresentationEvent<String>
    {
    }

    /// <summary>
    /// Payload: true shows the progress display, false hides it.
    /// </summary>
    public class NFProgressVisibleEvent : CompositePresentationEvent<bool>
    {
    }

    /// <summary>
    /// Payload: the progress value as an integer.
    /// </summary>
    public class NFProgressEvent : CompositePresentationEvent<int>
    {
    }

    /// <summary>
    /// Payload: the view model of the project to reload.
    /// </summary>
    public class NFReloadProjectByItemEvent : CompositePresentationEvent<NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: the view model of the project to close.
    /// </summary>
    public class NFCloseProjectEvent : CompositePresentationEvent<NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: true when the application becomes busy, false when it becomes idle again.
    /// </summary>
    public class NFApplicationBusyChangedEvent : CompositePresentationEvent<bool>
    {
    }

    public class NFStructureNodeSelectedInTreeEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    public class NFProjectNodeSelectedInTreeEvent : CompositePresentationEvent<NFProject>
    {
    }

    /// <summary>
    /// Published when the application is ready for use; the payload carries no meaning.
    /// </summary>
    public class NFApplicationReadyEvent : CompositePresentationEvent<Object>
    {
    }

    public class NFListItemCreatedEvent : CompositePresentationEvent<NFListItem>
    {
    }

    public class NFProjectNodeSavedEvent : CompositePresentationEvent<NFProject>
    {
    }

    public class NFListItemSelectedInListEvent : CompositePresentationEvent<NFListItem>
    {
    }

    /// <summary>
    /// Carries no data; sent once no project is left open.
    /// </summary>
    public class NFAllProjectsClosedEvent : CompositePresentationEvent<object>
    {
    }

    public class NFProjectNodeSelectedInListEvent : CompositePresentationEvent<NFProject>
    {
    }

    public class NFStructureNodeSelectedInListEvent : CompositePresentationEvent<NFStructureNode>
    {
    }

    public class NFProjectCreatedEvent : CompositePresentationEvent<NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: the pane that became active.
    /// </summary>
    public class NFPanelActivatedEvent : CompositePresentationEvent<RadPane>
    {
    }

    /// <summary>
    /// Payload: the view model of the project that has been closed.
    /// </summary>
    public class NFProjectClosedEvent : CompositePresentationEvent<Elvobex.Presentation.WPF.Infrastructure.NFStructureItemViewModel>
    {
    }

    /// <summary>
    /// Payload: all panes closed in one step.
    /// </summary>
    public class NFPanelsClosedEvent : CompositePresentationEvent<System.Collections.Generic.IEnumerable<RadPane>>
    {
    }

    /// <summary>
    /// Payload: the view model of the project that is now selected.
    /// </summary>
    public class NFProjectSelectedEvent : CompositePresentationEvent<Elvobex.Presentation.WPF.Infrastructure.NFStructureItemViewModel>
    {

    }

    /// <summary>
    /// Attachment pool: a document was selected or opened. Payload: a Tuple of the project controller and the
    /// project's view model.
    /// </summary>
    public class EventPresentationWPFModuleAttachmentOnDocumentSelectedOrOpened : CompositePresentationEvent<object> { }

    /// <summary>
    /// Attachment pool: an attachment was selected. Payload: its file name.
    /// </summary>
    public class EventPresentationWPFModuleAttachmentOnInternalAttachmentSelected : CompositePresentationEvent<string> { }

    /// <summary>
    /// Attachment pool: several attachments were selected.
    /// </summary>
    public class EventPresentationWPFModuleAttachmentOnInternalAttachmentsSelected : CompositePresentationEvent<System.Collections.Generic.IList<NFAttachmentInfo>> { }

    /// <summary>
    /// A document's title was edited. Payload: the view model of its project.
    /// </summary>
    public class EventDomainModelOnDocumentTitleEdited : CompositePresentationEvent<NFStructureItemViewModel> { }

    /// <summary>
    /// Attachment pool: its file filter was reset. Payload: the file name.
    /// </summary>
    public class EventPresentationWPFModuleAttachmentOnPoolFilterReset : CompositePresentationEvent<string> { }
}
