using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;

using Elvobex.Common;
using System;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Das öffnen eine Dokumentes wird ausgelöst.
    /// </summary>
    public class NFOpenDocumentEvent : CompositePresentationEvent<NFDocument>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Eine Ansicht hat den Fokus verloren.
    /// </summary>
    public class NFModuleViewLostFocusEvent : CompositePresentationEvent<String>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Eine Ansicht hat den Fokus erhalten.
    /// </summary>
    public class NFModuleViewGotFocusEvent : CompositePresentationEvent<String>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Das Event soll ein Project in der Projektsicht öffnen und selektieren. Ansonsten wird nichts selektiert.
    /// 1. Wenn das Projekt noch nicht offen ist, dann wird es geöffnet.
    /// 2. Wenn das Projekt schon offen ist, dann wird es nur aktiviert. 
    /// </summary>
    public class NFOpenAndSelectProjectEvent : CompositePresentationEvent<Guid[]>
    {

    }

    /// <summary>
    /// Attachments wurden geändert, der Auslöser muss nun aktualisiert werden.
    /// </summary>
    public class NFRefreshAttachmentsEvent : CompositePresentationEvent<Guid[]>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Attachments
    /// </summary>
    public class NFMultipleAttachSilentEvent : CompositePresentationEvent<IList<NFExtendedAttachmentInfo>>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Ein Projekt wurde geöffnet und ist daher aktiv.
    /// </summary>
    public class NFProjectActivatedEvent : CompositePresentationEvent<NFStructureItemViewModel>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der EigenschaftwGesetztzbereich hat sich geändert.
    /// </summary>
    public class NFListItemCategoryChangedEvent : CompositePresentationEvent<NFListItem>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Baustein hat sich geändert.
    /// </summary>
    public class NFStructureNodeCategoryChangedEvent : CompositePresentationEvent<NFStructureNode>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Anwender hat ein docking-panel geschlossen
    /// </summary>
    public class NFDockingPaneClosedEvent : CompositePresentationEvent<String>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Das Docking-Layout wurde geladen.
    /// </summary>
    public class NFDockingConfigLoadedEvent : CompositePresentationEvent<String>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Die Sichtbarkeit der Detailansicht soll geändert werden.
    /// </summary>
    public class NFDetailViewVisibilityEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Separate from NFDetailViewVisibilityEvent although both carry a bool; each has its own
    /// subscribers.
    /// </summary>
    public class NFShowDetailViewEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Import-Wizard soll sich öffnen.
    /// </summary>
    public class NFShowImportWizardEvent : CompositePresentationEvent<NFImportDefinition>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Export-Wizard soll sich öffnen.
    /// </summary>
    public class NFShowExportWizardEvent : CompositePresentationEvent<NFExportDefinition>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }
}
