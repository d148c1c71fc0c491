/*
 * Exposes project synchronization, old-project migration, and export and import as a WCF service
 * by passing each call to an imported INFProjectDataService and returning its result. It is
 * composed exactly like the full-text search service: the constructor layers a container over the
 * one supplied and composes this instance to fill the imported properties. Each operation sends a
 * failure through the ExceptionShieldingNFEngine policy and rethrows either the replacement it
 * yields or the original. No method here is marked Synchronized, so concurrent calls on the single
 * shared instance reach the data service at the same time.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.DataAccessLayer;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// One shared MEF instance, used by WCF as a single instance with multiple concurrency, so
    /// every client call is served by this object in parallel.
    /// </summary>
    [Export(typeof (INFProjectService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]

    // Exception Handling
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFProjectService : INFProjectService
    {
        private bool _Disposed;
        /// <summary>
        /// Ends up holding the container created in the constructor, layered over the one MEF
        /// passes in.
        /// </summary>
        private readonly CompositionContainer _Container;
        private INFEngineServer _EngineServer;
        private readonly object _LockObject = new object();

        /// <summary>
        /// Composition failures from ComposeParts propagate to MEF unchanged, so an instance is
        /// only returned when its imports are resolved.
        /// </summary>
        [ImportingConstructor]
        public NFProjectService(CompositionContainer container, INFEngineServer engineServer)
        {
            _Container = container;
            _EngineServer = engineServer;
            _Container = new CompositionContainer(new ExportProvider[] {container});
            try
            {
                AttributedModelServices.ComposeParts(_Container, this);
            }
            catch (CompositionException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Marks the instance disposed and suppresses finalization; Dispose(bool) only records the
        /// flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }

        ~NFProjectService()
        {
            Dispose(false);
        }
        
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        [Import]
        public TraceManager TraceManager { get; set; }

        [Import]
        public LogWriter LogWriter { get; set; }

        /// <summary>
        /// Every operation below delegates to this import, which ComposeParts sets during
        /// construction.
        /// </summary>
        [Import]
        public INFProjectDataService ProjectDataService { get; set; }

        /// <summary>
        /// All nine arguments are forwarded as given, with LocalIsMergeMaster true and both secrets
        /// empty strings when omitted; the data service's NFSyncResult is returned unchanged.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSyncResult SyncProjects(Guid LocalRepositoryGuid, Guid LocalProjectGuid, Guid RemoteRepositoryGuid,
                                      Guid RemoteProjectGuid, bool LocalProjectExists, bool RemoteProjectExists,
                                      bool LocalIsMergeMaster = true, string LocalSecret = "", string RemoteSecret = "")
        {
            try
            {
                return ProjectDataService.SyncProjects(LocalRepositoryGuid, LocalProjectGuid, RemoteRepositoryGuid,
                    RemoteProjectGuid, LocalProjectExists, RemoteProjectExists, LocalIsMergeMaster, LocalSecret, RemoteSecret);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                // A true result with a non-null replacement throws the replacement; any other
                // outcome rethrows the original exception.
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Without any lock in this class, a cancel request can run while SyncProjects is still
        /// executing on another thread.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void CancelSynchronization()
        {
            try
            {
                ProjectDataService.CancelSynchronization();
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Both migration calls take the same NFImportDefinition type and return an
        /// NFMigrationResult straight from the data service.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition)
        {
            try
            {
                return ProjectDataService.GetObjectCountFromOldNfProject(ImportDefinition);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }
        
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFMigrationResult MigrateProjectFromPreVersion6(NFImportDefinition ImportDefinition)
        {
            try
            {
                return ProjectDataService.MigrateProjectFromPreVersion6(ImportDefinition);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// FilesBasePath is an empty string when omitted and is forwarded as such.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFExportResult Export(NFExportDefinition ExportDefinition, string FilesBasePath = "")
        {
            try
            {
                return ProjectDataService.Export(ExportDefinition, FilesBasePath);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Mirrors Export: the definition and FilesBasePath, empty when omitted, are passed through
        /// unchanged.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFImportResult Import(NFImportDefinition ImportDefinition, string FilesBasePath = "")
        {
            try
            {
                return ProjectDataService.Import(ImportDefinition, FilesBasePath);
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Like the other cancel call, it can run concurrently with an export or import in progress
        /// because nothing here serializes calls.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void CancelExportImport()
        {
            try
            {
                ProjectDataService.CancelExportImport();
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
