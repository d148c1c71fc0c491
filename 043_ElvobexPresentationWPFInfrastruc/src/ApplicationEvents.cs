using Microsoft.Practices.Prism.Events;

using Elvobex.Common;
using System;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Bei diesem Event wird ein neues Projekt in Manager asynchron geöffnet.
    /// </summary>
    public class NFOpenProjectEvent : CompositePresentationEvent<string[]>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Bei diesem Event wird ein neues Projekt in Manager asynchron auf Basis einer Importdefinition angelegt.
    /// </summary>
    public class NFCreateProjectEvent : CompositePresentationEvent<NFImportDefinition>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Bei diesem Event soll der Projekteigenschaften-Dialog gezeigt werden.
    /// </summary>
    public class NFShowPropertiesDialogEvent : CompositePresentationEvent<NFPropertiesBag>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Bevor FullTextIndexRefreshed  wird manchmal FullTextIndexRefreshSuspend  aufgerufen. Das kann nachgelesen werden durch den Inhalt:  InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Repository.SupportsFullTextIndex
    /// </summary>
    public class NFFulltextIndexRefreshedEvent : CompositePresentationEvent<NFRepository>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    ///Bei diesem Event soll der Kopiedialog gezeigt werden.  
    /// </summary>
    public class NFShowSyncCopiesDialogEvent : CompositePresentationEvent<NFNode>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Die Aktion ist abgeschlossen.
    /// </summary>
    public class NFCloseSyncCopiesDialogEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Carries a bool, presumably whether the dialog is shown.
    /// </summary>
    public class NFSyncCopiesDialogShownEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Alle Anzeigen (zB Detailview) sollen sich umstellen.
    /// </summary>
    public class NFListItemSelectedInTreeEvent : CompositePresentationEvent<NFListItem>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Das Evet soll eine Sanduhr ausblenden.
    /// </summary>
    public class NFBackgroundOperationEndedEvent : CompositePresentationEvent<string>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Das Evet soll eine Sanduhr einblenden
    /// </summary>
    public class NFBackgroundOperationStartedEvent : CompositePresentationEvent<string>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Eine langwierige Aktion soll abgebrochen werden.
    /// </summary>
    public class NFAbortAllBackgroundOperationsEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Anwender soll die Sicht auf den Tabelleninhalt heben/senken
    /// </summary>
    public class NFMoveListItemUpDownEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Anhangsdialog wurde angezeigt bzw. geschlossen.
    /// </summary>
    public class NFAttachmentDialogShownEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }


    /// <summary>
    /// Dieses Event löst aus, falls die entsprechende Schnittstelle nicht mehr verfügbar ist.
    /// </summary>
    public class NFDeleteRepositoryFromDocumentListsEvent : CompositePresentationEvent<Guid>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dieses Event löst aus, falls der Button zum aktualisieren der Dokumentenliste gedrückt wird.
    /// </summary>
    public class NFReloadDocumentListEvent : CompositePresentationEvent<Guid>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Payload is the relation column to add.
    /// </summary>
    public class NFAddRelationColumnEvent : CompositePresentationEvent<NFRelationColumn>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Öffnet ein Dokument aufgrund eines angeklickten Attachments in einem Informationsfenster. Der Übergabewert entspricht den verknüpften Informationen.
    /// </summary>
    public class NFOpenDocumentByAttachmentEvent : CompositePresentationEvent<NFAttachment>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dient zum Öffnen und Anzeigen eines Dokumentes, welches als Übergabewert die DocId enthält. 
    /// </summary>
    public class NFSelectAndShowDocumentEvent : CompositePresentationEvent<Guid>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dient zum Löschen der Bilder im Informationsfenster. Der Übergabewert beinhaltet die UniqueId.
    /// </summary>
    public class NFDeleteListItemAttachmentEvent : CompositePresentationEvent<NFAttachment>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dient zum Löschen von Bildern im Strukturbaum. Der Übergabewert beinhaltet die URI.
    /// </summary>
    public class NFDeleteStructureNodeAttachmentEvent : CompositePresentationEvent<NFAttachment>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dient zum Anzeigen der Bilder im Informationsfenster. Der Übergabewert beinhaltet die absolute URI.
    /// </summary>
    public class NFAddStructureNodeAttachmentEvent : CompositePresentationEvent<NFAttachment>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dient zum Anzeigen der Bilder im Informationsfenster. Der Übergabewert beinhaltet die URI.
    /// </summary>
    public class NFAddListItemAttachmentEvent : CompositePresentationEvent<NFAttachment>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Carries no meaningful payload; subscribers react only to the notification.
    /// </summary>
    public class NFNoRepositoryAvailableEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Eine Repository im Projektverwalter wurde ausgewählt.
    /// </summary>
    public class NFRepositoryInNavigationSelectedEvent : CompositePresentationEvent<NFRepository>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Ein Projekt wurde gelöscht.
    /// </summary>
    public class NFProjectDeletedEvent : CompositePresentationEvent<Guid[]>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }
   
    /// <summary>
    /// Carries a bool payload.
    /// </summary>
    public class NFShowStartPaneEvent : CompositePresentationEvent<bool>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Inhalt des Textviewers soll sich ändern.
    /// </summary>
    public class NFRefreshTextEditorViewEvent : CompositePresentationEvent<Object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Payload type is object; no payload shape is enforced.
    /// </summary>
    public class NFRelationTableContentModifiedEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dieses Event löst aus, falls eine Repository aus der TreeView aktualisiert werden soll.
    /// </summary>
    public class NFRefreshNavigationItemEvent : CompositePresentationEvent<NFRepository>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Dieses Event löst aus, wenn eine anderes Repository als das aktuelle geöffnet werden soll. 
    /// </summary>
    public class NFCloseAllProjectsEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Der Assistent zum Löschen einer Repository soll gezeigt werden.
    /// </summary>
    public class NFShowDeleteRepositoryWizardEvent : CompositePresentationEvent<NFRepository>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Die Navigation soll aktualisiert werden.
    /// </summary>
    public class NFRefreshNavigationEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }

    /// <summary>
    /// Aktion Neueintrag wird ausgelöst
    /// </summary>
    public class NFShowNewRepositoryWizardEvent : CompositePresentationEvent<object>
    {
        #region private und deklarative Memberdefinitionen
        #endregion // private und deklarative Memberdefinitionen
    }
}
