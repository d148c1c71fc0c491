/*
 * Declares the Prism event types that publishers and subscribers in the WPF shell exchange through
 * the event aggregator. Each class only derives from CompositePresentationEvent<T> and has a
 * parameterless constructor. Its type is the key passed to GetEvent<T>(), and T fixes what Publish
 * sends and what Subscribe handlers receive. A publisher and its subscribers share nothing but the
 * class and its payload type. Changing a payload type therefore breaks every caller at compile
 * time, while changing how a payload is filled shows up only at runtime.
 */
using System;
using System.Collections.Generic;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Common;
using Microsoft.Practices.Prism.Events;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// The payload pairs a string in Item1 with a bool in Item2, and both sides read the tuple by
	/// position, so the order of the two values is part of the contract.
	/// </summary>
	public class NFChangedModuleVisibilityEvent : CompositePresentationEvent<Tuple<String, bool>>
	{
		/// <summary>
		/// The explicit base() call is the same as the implicit one; the class needs no state of
		/// its own because the Prism base class keeps the subscription list.
		/// </summary>
		public NFChangedModuleVisibilityEvent()
			: base() { }
	}

	public class NFAddTextInTextEditorEvent : CompositePresentationEvent<string>
	{
		public NFAddTextInTextEditorEvent()
			: base() { }
	}

	/// <summary>
	/// Carries a whole list in one publish, so subscribers get every attachment info of a batch at
	/// once; the same list reference reaches the publisher and every handler.
	/// </summary>
	public class NFAddToAttachmentPoolEvent : CompositePresentationEvent<IList<NFAttachmentInfo>>
	{
		public NFAddToAttachmentPoolEvent()
			: base() { }
	}

	public class NFCloseFileInViewerEvent : CompositePresentationEvent<String>
	{
		public NFCloseFileInViewerEvent()
			: base() { }
	}

	/// <summary>
	/// Shares the string payload type with the two protocol events below, but the aggregator keeps
	/// one instance per event class, so a line published on one never reaches handlers subscribed
	/// to another.
	/// </summary>
	public class NFProtocolLineWithDateTimeStampEvent : CompositePresentationEvent<string>
	{
		public NFProtocolLineWithDateTimeStampEvent()
			: base() { }
	}

	public class NFProtocolLineEvent : CompositePresentationEvent<string>
	{
		public NFProtocolLineEvent()
			: base() { }
	}

	public class NFProtocolAppendTextEvent : CompositePresentationEvent<string>
	{
		public NFProtocolAppendTextEvent()
			: base() { }
	}

	/// <summary>
	/// Events with an object payload carry no typed data: Publish accepts null or any object, so
	/// the event acts as a bare signal unless both sides agree on a value.
	/// </summary>
	public class NFRefreshFilePoolViewEvent : CompositePresentationEvent<object>
	{
		public NFRefreshFilePoolViewEvent()
			: base() { }
	}

	public class NFRelationColumnConfigurationChangedEvent : CompositePresentationEvent<NFTreeNodeViewModel>
	{
		public NFRelationColumnConfigurationChangedEvent()
			: base() { }
	}


	/// <summary>
	/// Füge StructureNodes aus dem ClipBoard hinzu
	/// </summary>
	public class NFAddStructureNodesEvent : CompositePresentationEvent<List<NFStructureNode>>
	{
		public NFAddStructureNodesEvent()
			: base() { }
	}

	/// <summary>
	/// Füge ListItems aus dem ClipBoard hinzu
	/// </summary>
	public class NFAddListItemsEvent : CompositePresentationEvent<List<NFListItem>>
	{
		public NFAddListItemsEvent()
			: base() { }
	}

	/// <summary>
	/// The three global-shortcut events below all carry object payloads; a subscription is made per
	/// event class, so which class is published is the only thing that tells them apart.
	/// </summary>
	public class NFGlobalShortcutAttachToStructureEvent : CompositePresentationEvent<object>
	{
		public NFGlobalShortcutAttachToStructureEvent()
			: base() { }
	}

	public class NFGlobalShortcutAttachToListEvent : CompositePresentationEvent<object>
	{
		public NFGlobalShortcutAttachToListEvent()
			: base() { }
	}

	public class NFGlobalShortcutAttachByDialogEvent : CompositePresentationEvent<object>
	{
		public NFGlobalShortcutAttachByDialogEvent()
			: base() { }
	}

	public class NFRelationRowCreatedEvent : CompositePresentationEvent<string>
	{
		public NFRelationRowCreatedEvent()
			: base() { }
	}

	public class NFSettingsOkEvent : CompositePresentationEvent<object>
	{
		public NFSettingsOkEvent()
			: base() { }
	}

	public class NFRecentProjectsListClearedEvent : CompositePresentationEvent<object>
	{
		public NFRecentProjectsListClearedEvent()
			: base() { }
	}

	public class NFProjectOpenedByContextEvent : CompositePresentationEvent<NFStructureItemViewModel>
	{
		public NFProjectOpenedByContextEvent()
			: base() { }
	}

	public class NFAllAccessibleRepositoriesLoadedEvent : CompositePresentationEvent<object>
	{
		public NFAllAccessibleRepositoriesLoadedEvent()
			: base() { }
	}

	/// <summary>
	/// Unlike its neighbours, the class name has no Event suffix, so callers must look it up as
	/// GetEvent&lt;NFShellReady&gt;().
	/// </summary>
	public class NFShellReady : CompositePresentationEvent<object>
	{
		public NFShellReady()
			: base() { }
	}

	public class NFRelationColumnCategoryChangedEvent : CompositePresentationEvent<NFRelationColumn>
	{
		public NFRelationColumnCategoryChangedEvent()
			: base() { }
	}

	/// <summary>
	/// Guid payloads are value types, so each handler receives its own copy of the id and never
	/// null; Guid.Empty is still delivered like any other value.
	/// </summary>
	public class NFReloadProjectEvent : CompositePresentationEvent<Guid>
	{
		public NFReloadProjectEvent()
			: base() { }
	}

	public class NFExecuteExportEvent : CompositePresentationEvent<NFExportDefinition>
	{
		public NFExecuteExportEvent()
			: base() { }
	}

	/// <summary>
	/// Boolean payloads are value types as well, so handlers always receive true or false and never
	/// null.
	/// </summary>
	public class NFShowProtocolViewEvent : CompositePresentationEvent<Boolean>
	{
		public NFShowProtocolViewEvent()
			: base() { }
	}

	public class NFViewDocumentByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFViewDocumentByAttachmentInfoEvent()
			: base() { }
	}

	public class NFViewFileByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFViewFileByAttachmentInfoEvent()
			: base() { }
	}

	public class NFViewFileEvent : CompositePresentationEvent<string>
	{
		public NFViewFileEvent()
			: base() { }
	}

	public class NFExecuteHyperlinkNodeEvent : CompositePresentationEvent<NFNode>
	{
		public NFExecuteHyperlinkNodeEvent()
			: base() { }
	}

	/// <summary>
	/// The string[] payload has no declared element layout, so publisher and subscriber must agree
	/// on which index holds which value; every handler gets the same array, so a write by one
	/// handler is visible to handlers run after it.
	/// </summary>
	public class NFSetTagForListItemEvent : CompositePresentationEvent<string[]>
	{
		public NFSetTagForListItemEvent()
			: base() { }
	}

	public class NFChangeRelationColumnEvent : CompositePresentationEvent<Guid>
	{
		public NFChangeRelationColumnEvent()
			: base() { }
	}

	public class NFRefreshPropertiesViewEvent : CompositePresentationEvent<object>
	{
		public NFRefreshPropertiesViewEvent()
			: base() { }
	}

	public class NFChangeListItemCategoryEvent : CompositePresentationEvent<String>
	{
		public NFChangeListItemCategoryEvent()
			: base() { }
	}

	public class NFChangeStructureNodeCategoryEvent : CompositePresentationEvent<String>
	{
		public NFChangeStructureNodeCategoryEvent()
			: base() { }
	}

	/// <summary>
	/// IEnumerable payloads may be deferred sequences; each handler that enumerates one runs it
	/// again unless the publisher passes a materialized collection.
	/// </summary>
	public class NFItemRowsSelectedEvent : CompositePresentationEvent<IEnumerable<NFListItem>>
	{
		public NFItemRowsSelectedEvent()
			: base() { }
	}

	public class NFItemRowsUnSelectedEvent : CompositePresentationEvent<IEnumerable<NFListItem>>
	{
		public NFItemRowsUnSelectedEvent()
			: base() { }
	}

	/// <summary>
	/// Paired with NFTreeNodesSelectedEvent further down; the two are separate channels, so code
	/// tracking both selection and deselection subscribes to both.
	/// </summary>
	public class NFTreeNodesUnSelectedEvent : CompositePresentationEvent<IEnumerable<NFTreeNodeViewModel>>
	{
		public NFTreeNodesUnSelectedEvent()
			: base() { }
	}

	public class NFPlayAudioByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFPlayAudioByAttachmentInfoEvent()
			: base() { }
	}

	public class NFPlayVideoByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFPlayVideoByAttachmentInfoEvent()
			: base() { }
	}

	public class NFCheckLicenseEvent : CompositePresentationEvent<object>
	{
		public NFCheckLicenseEvent()
			: base() { }
	}

	public class NFDownloadAndInstallUpdateEvent : CompositePresentationEvent<string[]>
	{
		public NFDownloadAndInstallUpdateEvent()
			: base() { }
	}

	public class NFOpenEipAttachmentEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFOpenEipAttachmentEvent()
			: base() { }
	}

	/// <summary>
	/// With Prism's default ThreadOption.PublisherThread, handlers of this event run synchronously
	/// on the publishing thread before Publish returns; a subscriber can choose UIThread or
	/// BackgroundThread instead.
	/// </summary>
	public class NFShutDownEvent : CompositePresentationEvent<NFProcessExitCode>
	{
		public NFShutDownEvent()
			: base() { }
	}
	/// <summary>
	/// Füge einem StructureNode einen neuen Tag hinzu
	/// </summary>

	public class NFSetTagForStructureNodeEvent : CompositePresentationEvent<string[]>
	{
		public NFSetTagForStructureNodeEvent()
			: base() { }
	}

	/// <summary>
	/// Plural counterpart of NFSetTagForListItemEvent: the payload holds one string[] per entry, so
	/// a single publish carries the arrays for several items.
	/// </summary>
	public class NFSetTagForListItemsEvent : CompositePresentationEvent<IList<string[]>>
	{
		public NFSetTagForListItemsEvent()
			: base() { }
	}


	public class NFDeleteValvariaAttachmentEvent : CompositePresentationEvent<string>
	{
		public NFDeleteValvariaAttachmentEvent()
			: base() { }
	}

	public class NFClearViewerEvent : CompositePresentationEvent<object>
	{
		public NFClearViewerEvent()
			: base() { }
	}

	public class NFExecuteImportEvent : CompositePresentationEvent<NFImportDefinition>
	{
		public NFExecuteImportEvent()
			: base() { }
	}

	public class NFListItemDeletedEvent : CompositePresentationEvent<NFListItem>
	{
		public NFListItemDeletedEvent()
			: base() { }
	}

	public class NFGuiResetEvent : CompositePresentationEvent<Object>
	{
		public NFGuiResetEvent()
			: base() { }
	}

	public class NFTagConfigurationChangedEvent : CompositePresentationEvent<Object>
	{
		public NFTagConfigurationChangedEvent()
			: base() { }
	}

	public class NFRefreshItemsViewEvent : CompositePresentationEvent<Guid>
	{
		public NFRefreshItemsViewEvent()
			: base() { }
	}

	public class NFTreeNodesSelectedEvent : CompositePresentationEvent<IEnumerable<NFTreeNodeViewModel>>
	{
		public NFTreeNodesSelectedEvent()
			: base() { }
	}

	public class NFAttachmentProcessFinishedEvent : CompositePresentationEvent<Boolean>
	{
		public NFAttachmentProcessFinishedEvent()
			: base() { }
	}

	public class NFTextEditorHasFocusEvent : CompositePresentationEvent<Boolean>
	{
		public NFTextEditorHasFocusEvent()
			: base() { }
	}

	public class NFViewAttachedDocumentEvent : CompositePresentationEvent<NFNode>
	{
		public NFViewAttachedDocumentEvent()
			: base() { }
	}

	public class NFViewBitmapByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFViewBitmapByAttachmentInfoEvent()
			: base() { }
	}

	/// <summary>
	/// Differs from NFViewDocumentByAttachmentInfoEvent only in its payload, NFAttachment instead
	/// of NFExtendedAttachmentInfo; handlers of one never receive publishes of the other.
	/// </summary>
	public class NFViewDocumentByAttachmentEvent : CompositePresentationEvent<NFAttachment>
	{
		public NFViewDocumentByAttachmentEvent()
			: base() { }
	}

	public class NFViewDocumentEvent : CompositePresentationEvent<NFDocument>
	{
		public NFViewDocumentEvent()
			: base() { }
	}

	public class NFViewPdfByAttachmentInfoEvent : CompositePresentationEvent<NFExtendedAttachmentInfo>
	{
		public NFViewPdfByAttachmentInfoEvent()
			: base() { }
	}

	public class NFWinFormControlsVisibilityEvent : CompositePresentationEvent<Boolean>
	{
		public NFWinFormControlsVisibilityEvent()
			: base() { }
	}

	public class NFOpenProjectAsFileEvent : CompositePresentationEvent<string>
	{
		public NFOpenProjectAsFileEvent()
			: base() { }
	}

	public class NFReloadCurrentListItemsEvent : CompositePresentationEvent<object>
	{
		public NFReloadCurrentListItemsEvent()
			: base() { }
	}

	public class NFClearRecentProjectsListSelectionEvent : CompositePresentationEvent<object>
	{
		public NFClearRecentProjectsListSelectionEvent()
			: base() { }
	}

	/// <summary>
	/// Like NFDeleteValvariaAttachmentEvent, it carries a bare string, so an open and a delete for
	/// the same string are told apart only by their event class.
	/// </summary>
	public class NFOpenValvariaAttachmentEvent : CompositePresentationEvent<string>
	{
		public NFOpenValvariaAttachmentEvent()
			: base() { }
	}
}
