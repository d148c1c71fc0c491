/*
 * Resolves categories and routes export requests for one repository, and is offered to the
 * composition container as the single shared INFExportManager. Initialize must run first: it loads
 * the repository for the definition's GUID and then caches that repository's categories, which
 * both GetCategory overloads search. Export hands the definition to the provider registered for
 * its target and otherwise returns null. Dispose releases the cancellation source created by
 * Export, and Cancel only writes a trace event.
 */
#region using

using System.Threading;

#endregion

#region Elvobex.DataAccessLayer

namespace Elvobex.DataAccessLayer
{
	#region using

    using Elvobex.DataAccessProviderInterfaces;

    using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Runtime.CompilerServices;

	using DataAccessObjects;

	using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
	using Microsoft.Practices.EnterpriseLibrary.Logging;

	using Elvobex.Common;
	using Elvobex.Common.Properties;
	using Elvobex.Tools;

	#endregion

	/// <summary>
	/// With CreationPolicy.Shared, MEF gives every importer the same instance, so the repository
	/// and categories set by Initialize are seen by all of them.
	/// </summary>
	[Serializable]
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(INFExportManager))]
	public class NFExportManager : INFExportManager, IDisposable
	{
		#region Private Fields

		/// <summary>
		/// Makes a second Dispose call return at once.
		/// </summary>
		private bool IsDisposed;

		private CancellationTokenSource mCancellationTokenSource;

		/// <summary>
		/// Created empty in the constructor and never reassigned, so lookups on it never hit null;
		/// Export checks it before anything else.
		/// </summary>
		private readonly IDictionary<NFExportTarget, INFExportProvider> ExportProviders;

		private NFRepository mFDERepository;

		private INFSystemDataService mFDESystemDataService;

		private INFRepositoryDataService mFDERepositoryDataService;

		private INFDocumentDataService mFDEDocumentDataService;

		private NFExportResult mExportResult;

		private ExceptionManager mExceptionHandlingManager;

		private TraceManager mTraceEventManager;

		private LogWriter mLoggingWriter;

		[Import]
		public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

		/// <summary>
		/// Stays null until Initialize has run SetCategoriesProperty.
		/// </summary>
		public NFCategory UnknownCategory { get; private set; }

		public NFCategory ProjectCategory { get; private set; }

		public IEnumerable<NFCategory> Categories { get; private set; }

		#endregion

		#region Constructor

		public NFExportManager()
		{
			ExportProviders = new Dictionary<NFExportTarget, INFExportProvider>();
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the Dispose(true) path releases the cancellation source, and the field is cleared
		/// so it is not disposed twice.
		/// </summary>
		private void Dispose(bool Disposing)
		{
			if(IsDisposed) { return; }

			if(Disposing && mCancellationTokenSource != null)
			{
				mCancellationTokenSource.Dispose();
				mCancellationTokenSource = null;
			}

			IsDisposed = true;
		}

		#endregion

		#region INFExportManager Members

		#region Properties

		#region Service

		#region INFPortalExportService

		[Import]
		public ExceptionManager ExceptionManager
		{
			get { return mExceptionHandlingManager; }
			set { mExceptionHandlingManager = value; }
		}

		[Import]
		public TraceManager TraceManager
		{
			get { return mTraceEventManager; }
			set { mTraceEventManager = value; }
		}

		[Import]
		public LogWriter LogWriter
		{
			get { return mLoggingWriter; }
			set { mLoggingWriter = value; }
		}

		#endregion

		#region INFSystemDataService

		[Import]
		public INFSystemDataService SystemDataService
		{
			[DebuggerStepThrough]
			get { return mFDESystemDataService; }
			set { mFDESystemDataService = value; }
		}

		#endregion

		#region INFRepositoryDataService

		public INFRepositoryDataService RepositoryDataService
		{
			[DebuggerStepThrough]
			get { return mFDERepositoryDataService; }
		}

		#endregion

		#region INFDocumentDataService

		public INFDocumentDataService DocumentDataService
		{
			[DebuggerStepThrough]
			get { return mFDEDocumentDataService; }
		}

		#endregion

		#endregion

		#region NFExportManager

		public NFRepository Repository
		{
			[DebuggerStepThrough]
			get { return mFDERepository; }
		}

		#endregion

		#endregion

		#region Methoden

		#region Lokal

		/// <summary>
		/// Repository must already be set, which is why Initialize assigns it first; First throws
		/// InvalidOperationException if the categories lack an Unknown or a Project entry, so
		/// Initialize fails for such a repository.
		/// </summary>
		[DebuggerStepThrough]
		private void SetCategoriesProperty(NFExportDefinition e)
		{
			// Set default Categories
			Categories = Repository.GetCategories(e.DomainObjectType);
			UnknownCategory = Categories.First(n => n.DomainObjectClassifier == NFDomainObjectClassification.Unknown);
			ProjectCategory = Categories.First(n => n.DomainObjectClassifier == NFDomainObjectClassification.Project);
		}

		#endregion

		/// <summary>
		/// Returns null when no identifier matches; before Initialize, Categories is null and
		/// FirstOrDefault throws ArgumentNullException.
		/// </summary>
		[DebuggerStepThrough]
		public NFCategory GetCategory(NFDomainObject DomainObject)
		{
			return Categories.FirstOrDefault(n => n.Identifier.Equals(DomainObject.PortalCategoryIdentifier));
		}

		/// <summary>
		/// Both the type and the key must match, with the key compared ordinally ignoring case, so
		/// "Project" matches "PROJECT" but not "Projekt".
		/// </summary>
		[DebuggerStepThrough]
		public NFCategory GetCategory(int DomainObjectType, string CategoryName)
		{
			return Categories.FirstOrDefault(n => n.DomainObjectType == DomainObjectType && n.AlternativeProviderKey.Equals(CategoryName, StringComparison.OrdinalIgnoreCase));
		}

		#endregion

		#region System.Object

		[DebuggerStepThrough]
		public override string ToString()
		{
			return GetType().FullName;
		}

		#endregion

		#region INFExportManager

		/// <summary>
		/// The order matters: the repository lookup by RepositoryGuid must finish before the
		/// categories are read from it.
		/// </summary>
		public void Initialize(NFExportDefinition ExportDefinition, bool FilesInFilesystem = false, string FilesBasePath = "")
		{
			mFDERepository = SystemDataService.GetRepository(ExportDefinition.RepositoryGuid);
			SetCategoriesProperty(ExportDefinition);
		}

		/// <summary>
		/// When a provider is registered for the target, its result is returned directly, so
		/// neither the new cancellation source nor the disposed check is reached on that path;
		/// otherwise the check may throw ObjectDisposedException, and if it does not, null is
		/// returned.
		/// </summary>
		public NFExportResult Export(NFExportDefinition ExportDefinition)
		{
            INFExportProvider ExportProvider;
            if (ExportProviders.TryGetValue(ExportDefinition.ExportTarget, out ExportProvider)) { return ExportProvider.Export(ExportDefinition); }

            mCancellationTokenSource = new CancellationTokenSource();
			if(IsDisposed) { throw new ObjectDisposedException(GetType().Name); }

			return null;
		}
		#endregion

		public void Cancel()
		{
			ObjectTraceEvent<bool> LocalTraceEvent;

			// The assignment inside the condition creates the event; it is printed with the
			// current time only when a trace manager is present and connected.
			if(mTraceEventManager != null && mTraceEventManager.IsConnected() && (LocalTraceEvent = new ObjectTraceEvent<bool>(true)) != null)
			{
				LocalTraceEvent.Print(NFEventIdType.Debug, NFDebugView.CancelCall, DateTime.Now);
			}
		}

		#endregion
	}
}

#endregion
