/*
 * Client-side gateway to the project service for syncing, migrating, exporting and importing
 * projects, exported to MEF as one shared instance. Each method builds a fresh
 * NFProjectServiceProxy for the given engine postfix, forwards its arguments in order, closes the
 * proxy on success and returns the service's result object. On any exception, including one thrown
 * by Close, the proxy is aborted and the exception rethrown, so callers handle the service's
 * errors themselves.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Elvobex.Presentation.WPF.Module.Services
{
  /// <summary>
  /// Holds no per-call state, so one shared instance can serve all importers.
  /// </summary>
  [Export(typeof(INFProjectClientService))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class NFProjectClientService : INFProjectClientService, IDisposable
  {
    #region Properties
    private readonly ExceptionManager _EntLibExceptionManager;
    private readonly IEventAggregator _EventAggregator;
    private readonly INFSystemClientService _SystemClientService;

    /// <summary>
    /// Guard flag for Dispose(Boolean); it is set on the finalizer path as well.
    /// </summary>
    private bool _Disposed;
    #endregion

    #region Constructor and Destructor

    [ImportingConstructor]
    public NFProjectClientService(IEventAggregator eventAggregator, ExceptionManager exceptionManager,
                                  INFSystemClientService systemClientService)
    {
      _EventAggregator = eventAggregator;
      _EntLibExceptionManager = exceptionManager;
      _SystemClientService = systemClientService;
    }

    public void Dispose()
    {
      Dispose(true);
      // Keeps the finalizer from running after an explicit Dispose.
      GC.SuppressFinalize(this);
    }

    private void Dispose(Boolean disposing)
    {
      if (!_Disposed)
      {
        //Clean up the managed resources
      }

      _Disposed = true;
    }

    ~NFProjectClientService()
    {
      Dispose(false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// LocalIsMergeMaster defaults to true; the exists flags and both secrets are forwarded to the
    /// service unchanged.
    /// </summary>
    public NFSyncResult SyncProjects(string EnginePostfix, Guid LocalRepositoryGuid, Guid LocalProjectGuid, Guid RemoteRepositoryGuid,
                                     Guid RemoteProjectGuid, Boolean LocalProjectExists, Boolean RemoteProjectExists,
                                     Boolean LocalIsMergeMaster = true,
                                     String LocalSecret = "", String RemoteSecret = "")
    {
      var ProjectProxy = new NFProjectServiceProxy(EnginePostfix, null);
      try
      {
        NFSyncResult Result = ProjectProxy.ProjectService.SyncProjects(LocalRepositoryGuid, LocalProjectGuid, RemoteRepositoryGuid,
                                                           RemoteProjectGuid, LocalProjectExists, RemoteProjectExists,
                                                           LocalIsMergeMaster, LocalSecret, RemoteSecret);
        // Close is inside the try, so a failed close is also handled by Abort.
        ProjectProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        // Abort is used instead of Close after a failure; the bare throw preserves the original
        // exception.
        ProjectProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Uses its own proxy, separate from the one MigrateProjectFromPreVersion6 opens for the same
    /// definition.
    /// </summary>
    public NFMigrationResult GetObjectCountFromOldNfProject(string EnginePostfix, NFImportDefinition ImportDefinition)
    {
      var ProjectProxy = new NFProjectServiceProxy(EnginePostfix, null);
      try
      {
        NFMigrationResult Result = ProjectProxy.ProjectService.GetObjectCountFromOldNfProject(ImportDefinition);
        ProjectProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        ProjectProxy.Abort();
        throw;
      }
    }

    public NFMigrationResult MigrateProjectFromPreVersion6(string EnginePostfix, NFImportDefinition ImportDefinition)
    {
      var ProjectProxy = new NFProjectServiceProxy(EnginePostfix, null);
      try
      {
        NFMigrationResult Result = ProjectProxy.ProjectService.MigrateProjectFromPreVersion6(ImportDefinition);
        ProjectProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        ProjectProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// FilesBasePath is passed through unchanged, whatever its value.
    /// </summary>
    public NFExportResult Export(string EnginePostfix, NFExportDefinition ExportDefinition, string FilesBasePath = "")
    {
      var ProjectProxy = new NFProjectServiceProxy(EnginePostfix, null);
      try
      {
        NFExportResult Result = ProjectProxy.ProjectService.Export(ExportDefinition, FilesBasePath);
        ProjectProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        ProjectProxy.Abort();
        throw;
      }
    }

    /// <summary>
    /// Mirrors Export: a new proxy, the definition and FilesBasePath forwarded, and the result
    /// returned after Close.
    /// </summary>
    public NFImportResult Import(string EnginePostfix, NFImportDefinition ImportDefinition, string FilesBasePath = "")
    {
      var ProjectProxy = new NFProjectServiceProxy(EnginePostfix, null);
      try
      {
        NFImportResult Result = ProjectProxy.ProjectService.Import(ImportDefinition, FilesBasePath);
        ProjectProxy.Close();
        return Result;
      }
      catch (Exception)
      {
        ProjectProxy.Abort();
        throw;
      }
    }

    public override string ToString()
    {
      return base.ToString();
    }
    #endregion
  }
}
