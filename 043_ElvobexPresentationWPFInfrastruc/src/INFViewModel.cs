/*
 * Declares two view model contracts. The full one carries Prism region and event services,
 * Enterprise Library exception handling, tracing and logging, client services, and UI state such
 * as title, visibility, busy progress and read-only or editable flags. The light one exposes only
 * the structure item view model and node. Almost every member is a settable property.
 */
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	public interface INFViewModel
	{
		IRegionManager RegionManager { get; set; }
		IEventAggregator EventAggregator { get; set; }
		ExceptionManager ExceptionManager { get; set; }
		TraceManager TraceManager { get; set; }
		LogWriter LogWriter { get; set; }
		INFCommonInfrastructureService CommonInfrastructureService { get; set; }
		INFProjectController ProjectController { get; set; }
		INFInfrastructureController InfrastructureController { get; set; }
		INFCommandManager CommandManager { get; set; }
		INFCutCopyPasteManager CutCopyPasteManager { get; set; }
		
		INFInfrastructureClientService InfrastructureClientService { get; set; }
		INFSystemClientService SystemService { get; set; }
		INFRepositoryClientService RepositoryService { get; set; }
		INFDocumentClientService DocumentService { get; set; }
		INFProjectClientService ProjectService { get; set; }
		INFFulltextSearchClientService FulltextSearchService { get; set; }
		
		INFStringLocalizer Localizer { get; set; }
		string Title { get; set; }
		bool IsEnabled { get; set; }
		bool IsVisible { get; set; }
		bool IsBusy { get; set; }
		bool BusyIsIndeterminate { get; set; }
		bool IsReadOnly { get; set; } 
		bool IsEditable { get; set; }
		string BusyMessage { get; set; }
		int BusyProgressValue { get; set; }
		NFDomainObject DomainObject { get; set; }
		NFNode Node { get; set; }
		NFCategory Category { get; set; }
		NFStructureItemViewModel MyStructureItemViewModel { get; set; }
		string ViewName { get; set; }
		
		void UpdateCommandStates();
	}
	
	/// <summary>
	/// Has the same two members, with the same names and types, as INFViewModel. The full interface
	/// does not inherit this one, so a view model counts as an INFViewModelLight only when it
	/// declares both.
	/// </summary>
	public interface INFViewModelLight
	{
		NFStructureItemViewModel MyStructureItemViewModel { get; set; }
		NFNode Node { get; set; }
	}
}
