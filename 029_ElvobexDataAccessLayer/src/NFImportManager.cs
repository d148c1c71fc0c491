/*
 * Runs imports of object lists into a target repository through import providers chosen by source.
 * Initialize must come first: it resolves the repository by Guid, prepares the system entity
 * facade and registers a filesystem provider, building the system and repository data services
 * lazily with the imported exception, trace and log managers. Import then splits the definition's
 * objects into batches of 500, hands each batch to the provider for its source on a background
 * task and polls that task once per second, returning a cancellation result if Cancel fires in the
 * meantime. Dispose releases every registered provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Instrumentation;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;
using Elvobex.DataAccessLayer.FilesystemImportProvider;

namespace Elvobex.DataAccessLayer
{
	/// <summary>
	/// Exported to MEF with a shared creation policy, so one container hands out a single instance,
	/// and its initialization state, repository and providers are shared by everyone who imports
	/// it.
	/// </summary>
	[Serializable]
	[System.ComponentModel.Composition.Export(typeof (INFImportManager))]
	[System.ComponentModel.Composition.PartCreationPolicy(CreationPolicy.Shared)]
	public class NFImportManager : INFImportManager, IDisposable
	{
		/// <summary>
		/// Set only at the end of a successful Initialize; Import refuses to run while it is false.
		/// </summary>
		private bool mIsInitialized;
		/// <summary>
		/// Replaced by each Import call and read by Cancel, so Cancel acts on the most recent
		/// import and the field stays null until the first Import.
		/// </summary>
		private CancellationTokenSource mCancellationTokenSource;

		/// <summary>
		/// Keyed by import source; Import looks up the provider with the definition's Source, and
		/// the dictionary indexer throws for a source that has no registered provider.
		/// </summary>
		readonly IDictionary<NFImportSource, INFImportProvider> ImportProviders = new Dictionary<NFImportSource, INFImportProvider>();


		private NFRepository mTargetRepository;
		private Guid mTargetRepositoryGuid;
		private INFSystemDataService mSystemDataService;
		private INFRepositoryDataService mRepositoryDataService;
		private INFDocumentDataService mDocumentDataService;
		private INFFulltextSearchDataService mFulltextSearchDataService;

		private NFImportResult mImportResult;

		#region Initialisierung

		#region MEF-Import

		private ExceptionManager mExceptionManager;

		[System.ComponentModel.Composition.Import]
		public ExceptionManager ExceptionManager
		{
			get { return mExceptionManager; }
			set { mExceptionManager = value; }
		}

		private TraceManager mTraceManager;

		[System.ComponentModel.Composition.Import]
		public TraceManager TraceManager
		{
			get { return mTraceManager; }
			set { mTraceManager = value; }
		}

		private LogWriter mLogWriter;

		[System.ComponentModel.Composition.Import]
		public LogWriter LogWriter
		{
			get { return mLogWriter; }
			set { mLogWriter = value; }
		}

		private INFCommonInfrastructureService mCommonInfrastructureService;

		[System.ComponentModel.Composition.Import]
		public INFCommonInfrastructureService CommonInfrastructureService
		{
			get { return mCommonInfrastructureService; }
			set { mCommonInfrastructureService = value; }
		}

		#endregion

		public INFSystemDataService SystemDataService
		{
			get
			{
				// Built on first access and cached; it is handed the imported managers, so it
				// should not be touched before the container has filled them in.
				if (mSystemDataService == null)
				{
					mSystemDataService = new NFSystemDataService();
					var nfeda = mSystemDataService as NFEntityDataAccess;
					nfeda.ExceptionManager = mExceptionManager;
					nfeda.TraceManager = mTraceManager;
					nfeda.LogWriter = mLogWriter;
					nfeda.CommonInfrastructureService = mCommonInfrastructureService;
					nfeda.Initialize();
				}
				return mSystemDataService;
			}
		}

		public INFRepositoryDataService RepositoryDataService
		{
			get
			{
				// The Guid is captured when the service is first built, which is why Initialize
				// assigns mTargetRepositoryGuid before reading this property. Because the instance
				// is cached, a later Initialize with another Guid keeps the service built for the
				// first one.
				if (mRepositoryDataService == null)
				{
					mRepositoryDataService = new NFRepositoryDataService(mTargetRepositoryGuid);
					var nfeda = mRepositoryDataService as NFEntityDataAccess;
					nfeda.ExceptionManager = mExceptionManager;
					nfeda.TraceManager = mTraceManager;
					nfeda.LogWriter = mLogWriter;
					nfeda.CommonInfrastructureService = mCommonInfrastructureService;
					nfeda.Initialize();
				}
				return mRepositoryDataService;
			}
		}


		public INFDocumentDataService DocumentDataService
		{
			get
			{
				if (mDocumentDataService == null)
				{
					mDocumentDataService = new NFDocumentDataService();
					var nfda = mDocumentDataService as NFDocumentDataService;
					nfda.Initialize();
				}
				return mDocumentDataService;
			}
		}



		public NFImportManager()
		{
			try
			{
				// Failures here are written to the event log as warnings and swallowed, so the
				// object is still constructed and its imported properties may be left unset.
				Elvobex.Infrastructure.NFContainerService.ProcessContainer(this);
			}
			catch (Exception e)
			{
				EventLog.WriteEntry("ElvobexREST", "NFImportManager.Exception: " + e.Message, EventLogEntryType.Warning, 905, 1);
				if ((e.InnerException != null) && ((e.InnerException.Message != null)))
				{
					EventLog.WriteEntry("ElvobexREST", "NFImportManager.InnerException: " + e.InnerException.Message, EventLogEntryType.Warning, 905, 1);
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes each registered provider and then empties the dictionary, so a second call
		/// finds nothing left to dispose.
		/// </summary>
		private void Dispose(bool aDisposing)
		{
			if (aDisposing)
			{
				foreach (var dp in ImportProviders.Values)
				{
					dp.Dispose();
				}
				ImportProviders.Clear();
			}
		}


		#endregion

		private void OutputDebugImportDefinition(
			NFImportDefinition ImportDefinition)
		{
			var inSb = "Start Import \r\n";
			inSb += "--- INPUT ----- \r\n";
			inSb += "Path: " + ImportDefinition.ImportPath + "\r\n";
			inSb += "ResultCode: " + ImportDefinition.ResultCode.ToString() + "\r\n";
			inSb += "UpdateDependingObjects: " + ImportDefinition.UpdateDependingObjects.ToString() + "\r\n";
			inSb += "UpdateOnlyExistingObjects: " + ImportDefinition.UpdateOnlyExistingObjects.ToString() + "\r\n";
			inSb += "Source: " + ImportDefinition.Source + "\r\n";
			foreach (var obj in ImportDefinition.ImportObjects)
			{
				inSb += "Object.Title: " + obj.Title + "\r\n";
				inSb += "Object.Type: " + obj.ObjectType + "\r\n";
				inSb += "Object.Guid: " + obj.Guid + "\r\n";
				inSb += "Object.Id: " + obj.Id.ToString() + "\r\n";
				inSb += "Object.ImportPath: " + obj.ImportPath + "\r\n";
				if ((obj.Documents != null) && (obj.Documents.Count > 0))
				{
					inSb += "Object.Documents.Count: " + obj.Documents.Count + "\r\n";
					foreach (var doc in obj.Documents)
					{
						inSb += "Object.Document.Guid: " + doc.Guid + "\r\n";
					}
				}
			}
		}


		public void Initialize(Guid TargetRepositoryGuid, bool FilesInFilesystem = false, String FilesBasePath = "", String Secret = "")
		{
			try
			{
				var cisService = SystemDataService.GetCISService();
				// Only ever switches the machine-wide E2A flag on; a false setting here leaves an
				// earlier value in place.
				if(cisService.IsTrue("E2A", "CustomAttributes"))
				{
					NFIntegrationContext.E2A = true;
				}
				mTargetRepositoryGuid = TargetRepositoryGuid;
				mTargetRepository = (NFRepository)RepositoryDataService.GetByGuid<NFRepository>(TargetRepositoryGuid, false);
				mImportResult = new NFImportResult();

				// Service muss bei jedem Server-Neustart erneut initialisiert werden!!
				NFSystemEntityFacade.GetInstance(mTargetRepository.Database).SetEnumerations();

				// The argument is overwritten, so the filesystem provider is registered on every
				// call regardless of what the caller passed.
				FilesInFilesystem = true;
				if (FilesInFilesystem)
				{
					var filesystemImportProvider = new NFFilesystemImportProvider();
					filesystemImportProvider.SystemEntityFacade = NFSystemEntityFacade.GetInstance(mTargetRepository.Database);
					filesystemImportProvider.RepositoryDataService = RepositoryDataService;
					filesystemImportProvider.SystemDataService = SystemDataService;
					ImportProviders[NFImportSource.Filesystem] = filesystemImportProvider;
				}

				// System muss gemerkt werden
				mIsInitialized = true;
			}
			catch (Exception e)
			{
				EventLog.WriteEntry("ElvobexRuntime", "NFPresentationEngineService.Initialize.Exception: " + e.Message, EventLogEntryType.Error, 906, 1);
				if ((e.InnerException != null))
				{
					EventLog.WriteEntry("ElvobexRuntime", "NFPresentationEngineService.Initialize.InnerException: " + e.InnerException.Message, EventLogEntryType.Error, 907, 1);
				}

				// After logging, the exception is rethrown and mIsInitialized stays false, so a
				// later Import will refuse to run.
				throw;
			}
		}

		public NFImportResult Import(NFImportDefinition ImportDefinition)
		{
			// Cancellation-Token
			mCancellationTokenSource = new CancellationTokenSource();
			// Captured in a local before the task starts, so the task keeps this call's token even
			// if a later Import replaces the source.
			CancellationToken cancellationToken = mCancellationTokenSource.Token;

			if (!mIsInitialized)
				throw new NFException(
					"The system must be initialized before calling the import-manager.");

			OutputDebugImportDefinition(ImportDefinition);

			// Passing the token to StartNew as well means a cancellation before the task starts
			// stops it from running at all and leaves it cancelled.
			var importTask = System.Threading.Tasks.Task.Factory.StartNew(
				() =>
						{
							var importedSoFar = 0;
							NFImportDefinition subImportDefinition;
							do
							{
								// Checked once per batch, so cancellation takes effect between
								// provider calls and does not interrupt a batch in progress.
								cancellationToken.ThrowIfCancellationRequested();
								subImportDefinition = new NFImportDefinition();
								subImportDefinition.Source = ImportDefinition.Source;
								subImportDefinition.DowloadUri = ImportDefinition.DowloadUri;
								subImportDefinition.ImportPath = ImportDefinition.ImportPath;
								subImportDefinition.ImportPath2 = ImportDefinition.ImportPath2;
								subImportDefinition.ImportPath3 = ImportDefinition.ImportPath3;
								subImportDefinition.TargetParentId = ImportDefinition.TargetParentId;
								subImportDefinition.TargetParentType = ImportDefinition.TargetParentType;
								subImportDefinition.Version = ImportDefinition.Version;
								subImportDefinition.OriginalId = ImportDefinition.OriginalId;
								subImportDefinition.UpdateDependingObjects = ImportDefinition.UpdateDependingObjects;
								subImportDefinition.UpdateOnlyExistingObjects = ImportDefinition.UpdateOnlyExistingObjects;
								// Takes at most 500 objects starting at importedSoFar. With 1200
								// objects the batches hold 500, 500 and 200, importedSoFar goes
								// 500, 1000, 1200, and the loop ends because 1200 is not less than
								// 1200. With no objects, one empty batch is still passed to the
								// provider.
								for (var objIdx = importedSoFar;
									 objIdx < importedSoFar + 500 && objIdx < ImportDefinition.ImportObjects.Count;
									 objIdx++)
								{
									subImportDefinition.ImportObjects.Add(ImportDefinition.ImportObjects[objIdx]);
								}
								ImportProviders[ImportDefinition.Source].Import(subImportDefinition);
							} while ((importedSoFar += subImportDefinition.ImportObjects.Count) < ImportDefinition.ImportObjects.Count);
							cancellationToken.ThrowIfCancellationRequested();
							ImportDefinition.NumOfImportedObjects = importedSoFar;
							ImportDefinition.ResultCode = NFImportResultCode.S_OK;
						}, cancellationToken
					 );

			// Async-Result
			try
			{
				// Wait returns true once the task completes; a task that fails with anything other
				// than cancellation makes Wait throw an AggregateException, which is not caught
				// here and reaches the caller.
				while (!importTask.Wait(1000))
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return NFImportResult.CancellationResult;
					}
					if (ImportDefinition.ImportObjects.Count > 0)
					{
						mCancellationTokenSource.Token.ThrowIfCancellationRequested();
					}
				}
			}
			// A task stopped by the token ends cancelled, and Wait then throws.
			catch (AggregateException) when (importTask.IsCanceled)
			{
				return NFImportResult.CancellationResult;
			}
			return ImportDefinition.Result;
		}

		public void Cancel()
		{
			// Only signals the token; the background task notices it at its next batch boundary,
			// and the polling loop in Import notices it within about a second.
			mCancellationTokenSource.Cancel();

		}
	}
}
