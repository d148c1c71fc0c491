/*
 * MEF creates one shared instance of this controller and passes in the region manager, event
 * aggregator, Enterprise Library exception manager and project navigation view model through its
 * constructor. The constructor keeps them in read-only fields and subscribes to the navigation
 * view model's PropertyChanged event.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	[Export(typeof(INFBaseController))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFBaseController : INFBaseController
	{
		readonly NFProjectNavigationViewModel _ProjectNavigationViewModel;
		readonly IRegionManager _RegionManager;
		readonly IEventAggregator _EventAggregator;
		readonly ExceptionManager _EntLibExceptionManager;

		#region Constructor
		[ImportingConstructor]
		public NFBaseController(
			IRegionManager regionManager,
			IEventAggregator eventAggregator,
			ExceptionManager exceptionManager,
			NFProjectNavigationViewModel ProjectNavigationViewModel)
		{
			_RegionManager = regionManager;
			_EventAggregator = eventAggregator;
			_EntLibExceptionManager = exceptionManager;
			_ProjectNavigationViewModel = ProjectNavigationViewModel;

			// This subscription makes the navigation view model hold a reference to this
			// controller for as long as the handler stays attached.
			_ProjectNavigationViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ProjectNavigationViewModel_PropertyChanged);
		}

		void ProjectNavigationViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}
		#endregion Constructor
	}
}
