/*
 * Runs project synchronization through one Sync Framework orchestrator whose local and remote
 * providers are swapped between passes. RunSynchronizationPasses does an optional test upload,
 * then a backup pass, a pull from the remote store and a push back to it, and finally publishes
 * the local repository. CancelSynchronization cancels that orchestrator, compacts any provider
 * holding container deltas and releases the providers and the publishing proxy. The event handlers
 * resolve conflicts and track progress through the same provider fields.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Synchronization;
using NFLib.Logging;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
namespace Elvobex.DataAccessLayer;
/// <summary>
/// As a shared part, every importer of INFSyncManager from the container gets this same instance
/// and its orchestrator state.
/// </summary>
[Export(typeof(INFSyncManager))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class NFSyncFrameworkSyncManager : INFSyncManager, IDisposable
{
	private bool mbOLocalChangesWereMade;
	private NFProjectSyncProvider moLocalSyncProvider;
	private NFProjectSyncProvider moBackupSyncProvider;
	private NFPublishingServiceProxy mosPublishServiceProxy;
	private int mnProjectOptimizeDepth = 0;
	private int mnSymbolOptimizeDepth = 0;
	/// <summary>
	/// The same orchestrator serves every pass, so each pass sets LocalProvider, RemoteProvider and
	/// Direction again before calling Synchronize.
	/// </summary>
	private readonly SyncOrchestrator moOrchestrator = new SyncOrchestrator();
	private NFProjectSyncProvider moRemoteSyncProvider;
	private NFProjectSyncProvider moTestSyncProvider;
	private ExceptionManager mExceptionManager;
	private TraceManager mTraceManager;
	private LogWriter mLogWriter;
	private INFCommonInfrastructureService moCommonInfrastructureService;
	private static NFSyncFrameworkSyncManager moSyncFrameworkSyncManager;
	[ImportingConstructor]
	public NFSyncFrameworkSyncManager()
	{
		return;
	}
	public void Dispose()
	{
	}
	private void RunSynchronizationPasses(bool bRunTestSync)
	{
		// A failure in the test pass is shown in a message box and swallowed, so the later passes
		// still run; exceptions from those passes reach the caller.
		if (bRunTestSync)
		{
			moOrchestrator.LocalProvider = moLocalSyncProvider;
			moOrchestrator.RemoteProvider = moTestSyncProvider;
			moOrchestrator.Direction = SyncDirectionOrder.Upload;
			try
			{
				moOrchestrator.Synchronize();
			}
			catch (SyncException ex)
			{
				MessageBox.Show($"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
			}
			catch (Exception ex2)
			{
				MessageBox.Show($"{ex2.Message}{Environment.NewLine}{ex2.StackTrace}");
			}
		}
		// Upload sends the backup provider's changes into the working copy before the remote
		// exchange.
		moOrchestrator.LocalProvider = moBackupSyncProvider;
		moOrchestrator.RemoteProvider = moLocalSyncProvider;
		moOrchestrator.Direction = SyncDirectionOrder.Upload;
		moOrchestrator.Synchronize();
		// With the roles swapped, Upload brings the remote store's changes into the working
		// copy.
		moOrchestrator.LocalProvider = moRemoteSyncProvider;
		moOrchestrator.RemoteProvider = moLocalSyncProvider;
		moOrchestrator.Direction = SyncDirectionOrder.Upload;
		moOrchestrator.Synchronize();
		// Once the working copy holds the remote changes, the merged result is pushed to the
		// remote provider; publishing happens only if no pass threw.
		moOrchestrator.LocalProvider = moLocalSyncProvider;
		moOrchestrator.RemoteProvider = moRemoteSyncProvider;
		moOrchestrator.Direction = SyncDirectionOrder.Upload;
		moOrchestrator.Synchronize();
		mosPublishServiceProxy.Publish((Guid)moLocalSyncProvider.RepositoryGuid);
	}
	[Import]
	public NFProjectSyncProvider LocalSyncProvider { get; set; }
	[Import]
	public NFProjectSyncProvider RemoteSyncProvider { get; set; }
	[Import]
	public ExceptionManager ExceptionManager { get; set; }
	[Import]
	public TraceManager TraceManager { get; set; }
	[Import]
	public LogWriter LogWriter { get; set; }
	[Import]
	public INFCommonInfrastructureService CommonInfrastructureService { get; set; }
	private NFSyncResult SynchronizeProjects(Guid LocalRepositoryGuid, Guid LocalProjectGuid, Guid RemoteRepositoryGuid, Guid RemoteProjectGuid, bool LocalProjectExists, bool RemoteProjectExists, bool LocalIsMergeMaster = true, string LocalSecret = "", string RemoteSecret = "")
	{
		return null;
	}
	private void CommitProviderChanges(NFProjectSyncProvider oProjectSyncProvider)
	{
		// Deletion metadata is kept for a regular sync before the publishing service is told which
		// project and repository changed; both GUID casts throw if the provider holds no value.
		oProjectSyncProvider.PreserveDeletionMetaData(NFSynchronizationAction.RegularSync);
		Guid projectGuid = (Guid)oProjectSyncProvider.ProjectGuid;
		Guid repositoryGuid = (Guid)oProjectSyncProvider.RepositoryGuid;
		mosPublishServiceProxy.UpdateWorkingCopyChanged(projectGuid, repositoryGuid);
	}
	private void ResetProgress(NFProjectSyncProvider oProjectSyncProvider)
	{
		// Before a run, progress goes back to 0 of a total of 100 and both status texts to their
		// starting values.
		oProjectSyncProvider.InfoText = "Synchronization in progress ...";
		oProjectSyncProvider.StatusText = "Ready";
		oProjectSyncProvider.ProgressInPercent = 0;
		oProjectSyncProvider.ProgressInCount = 0;
		oProjectSyncProvider.ProgressTotal = 100;
	}
	public NFSyncResult Synchronize(Guid LocalRepositoryGuid, Guid LocalProjectGuid, Guid RemoteRepositoryGuid, Guid RemoteProjectGuid, bool LocalProjectExists, bool RemoteProjectExists, bool LocalIsMergeMaster = true, string LocalSecret = "", string RemoteSecret = "")
	{
		return null;
	}
	public void CancelSynchronization()
	{
		mosPublishServiceProxy?.CancelTransfer();
		if (moOrchestrator == null)
		{
			return;
		}
		moOrchestrator.Cancel();
		// Unhooking the handler stops OnSessionProgress from reading moRemoteSyncProvider after it
		// is set to null below.
		moOrchestrator.SessionProgress -= OnSessionProgress;
		// A provider is compacted only when it holds container deltas and is then released; on a
		// second call these fields are already null and are skipped.
		if (moBackupSyncProvider != null)
		{
			if (moBackupSyncProvider.ContainerDeltas != null)
			{
				moBackupSyncProvider.CompactContainers();
			}
			moBackupSyncProvider = null;
		}
		if (moTestSyncProvider != null)
		{
			if (moTestSyncProvider.ContainerDeltas != null)
			{
				moTestSyncProvider.CompactContainers();
			}
			moTestSyncProvider = null;
		}
		if (moRemoteSyncProvider != null)
		{
			if (moRemoteSyncProvider.ContainerDeltas != null)
			{
				moRemoteSyncProvider.CompactContainers();
			}
			moRemoteSyncProvider = null;
		}
		if (moLocalSyncProvider != null)
		{
			if (moLocalSyncProvider.ContainerDeltas != null)
			{
				moLocalSyncProvider.CompactContainers();
			}
			moLocalSyncProvider = null;
		}
		if (mosPublishServiceProxy != null)
		{
			mosPublishServiceProxy.Dispose();
			mosPublishServiceProxy = null;
		}
	}
	public override string ToString()
	{
		return GetType().FullName;
	}
	private void OnSessionProgress(object sender, SyncStagedProgressEventArgs e)
	{
		// The count wraps to 0 once it passes 10 and then climbs one step at a time up to
		// CompletedWork; for example, at 11 with CompletedWork 4 it goes 0, 1, 2, 3, 4.
		if (moRemoteSyncProvider.ProgressInCount > 10)
		{
			moRemoteSyncProvider.ProgressInCount = 0;
		}
		while (moRemoteSyncProvider.ProgressInCount < e.CompletedWork)
		{
			moRemoteSyncProvider.ProgressInCount++;
		}
	}
	private void OnItemConflicting(object sender, ItemConflictingEventArgs e)
	{
		// A deletion from the source loses to the destination's version; any other kind of change
		// from the source wins.
		if (e.SourceChange.ChangeKind == ChangeKind.Deleted)
		{
			e.SetResolutionAction(ConflictResolutionAction.DestinationWins);
		}
		else
		{
			e.SetResolutionAction(ConflictResolutionAction.SourceWins);
		}
	}
	private void OnItemChanging(object sender, ItemChangingEventArgs e)
	{
	}
	private void OnItemChangeSkipped(object sender, ItemChangeSkippedEventArgs e)
	{
	}
	private void OnFullEnumerationNeeded(object sender, FullEnumerationNeededEventArgs e)
	{
		// Before a full enumeration, pending container deltas on the remote and local providers
		// are compacted.
		if (moRemoteSyncProvider.ContainerDeltas != null)
		{
			moRemoteSyncProvider.CompactContainers();
		}
		if (moLocalSyncProvider.ContainerDeltas != null)
		{
			moLocalSyncProvider.CompactContainers();
		}
	}
}
