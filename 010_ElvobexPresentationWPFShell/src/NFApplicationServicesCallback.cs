/*
 * Receives callbacks from a WCF duplex service and republishes them as Prism event-aggregator
 * events that the shell uses for status text and progress. MEF creates one shared instance and
 * fills the three imported properties before the callbacks can use them. Each callback only
 * publishes events, so subscribers decide how to reach the UI thread.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows.Threading;
using Elvobex.BusinessLayer.ApplicationServices;
using Microsoft.Practices.Prism.Events;
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using System;

namespace Elvobex.Presentation.WPF.Shell
{
	/// <summary>
	/// ConcurrencyMode.Single lets WCF deliver one callback at a time; with
	/// UseSynchronizationContext false, callbacks are not posted to the UI context and run on a WCF
	/// thread.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
	[Export(typeof(NFApplicationServicesCallback))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class NFApplicationServicesCallback : INFPublishingService
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IEventAggregator _EventAggregator;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private INFInfrastructureClientService _InfrastructureClientService;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFShellViewModel _ShellViewModel;

		/// <summary>
		/// Set by MEF composition after construction; the shared policy means every importer gets
		/// this same callback object.
		/// </summary>
		[Import]
		public NFShellViewModel ShellViewModel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _ShellViewModel;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_ShellViewModel = value;
			}
		}

		[Import]
		public IEventAggregator EventAggregator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _EventAggregator;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_EventAggregator = value;
			}
		}

		[Import]
		public INFInfrastructureClientService InfrastructureClientService
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _InfrastructureClientService;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_InfrastructureClientService = value;
			}
		}

		/// <summary>
		/// The Engine's message goes to the shell's status text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnOutputMessage(string Message)
		{
			// EventAggregator must already be imported, or this call throws a
			// NullReferenceException on the first callback.
			EventAggregator.GetEvent<NFStatusMessageEvent>().Publish(Message);
		}

		/// <summary>
		/// Reset and Percentage describe the progress of a server-side operation; Message is the
		/// text shown with it. The shell's progress bar shows the percentage until a Reset hides it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnProgress(string Message, bool Reset, int Percentage)
		{
			// The three events go out in this order: text, then visibility, then percentage.
			EventAggregator.GetEvent<NFStatusMessageEvent>().Publish(Message);
			// The flag is inverted: Reset=false, Percentage=40 shows the bar at 40, while
			// Reset=true hides the bar and still publishes its percentage.
			EventAggregator.GetEvent<NFProgressVisibleEvent>().Publish(!Reset);
			EventAggregator.GetEvent<NFProgressEvent>().Publish(Percentage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NFApplicationServicesCallback()
		{
		}
	}
}
