/*
 * Exposes the system operations as a WCF service. Each call is passed to the imported data service
 * through Call, so any exception goes through the Enterprise Library exception manager before it
 * leaves. The service behavior lets one instance take calls concurrently, so the class keeps no
 * per-call state, and the thread safety of the actual work rests on the data service. Ping never
 * touches the data service. Void operations use the Action overload of Call, so they take the same
 * exception path as the operations that return values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Elvobex.Common;
using Elvobex.DataAccessLayer;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// The system service: databases, the repository list, settings and favorites, each handed on to
    /// the system data service. A single shared instance, like the project service.
    /// </summary>
    [Export(typeof(INFSystemService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFSystemService : INFSystemService
    {
        /// <summary>
        /// Used only by Call; an exception thrown before MEF has set it would fail with a
        /// NullReferenceException inside the catch.
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        [Import]
        public INFSystemDataService SystemDataService { get; set; }

        /// <summary>
        /// The shielding policy may supply a replacement exception to throw; otherwise the original
        /// is rethrown, as in the other services.
        /// </summary>
        private T Call<T>(Func<T> Operation)
        {
            try
            {
                return Operation();
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                // There are three outcomes. The policy handles the exception and supplies a
                // replacement, which is thrown. The policy handles it but supplies null, and the
                // original is rethrown. The policy does not handle it, and the original is
                // rethrown as well.
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                // A bare throw keeps the original exception's stack trace.
                throw;
            }
        }

        private void Call(Action Operation)
        {
            // Wraps the action as a function that returns true, so that one generic implementation
            // handles both kinds of call.
            Call(() => { Operation(); return true; });
        }

        /// <summary>
        /// Answers without calling the data service, so it shows only that this service can be
        /// reached.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        public IEnumerable<string> GetSqlInstances()
        { return Call(() => SystemDataService.GetSqlInstances()); }

        /// <summary>
        /// The optional values DatabaseMustNotExist = true and TimeoutSeconds = 10 apply when a
        /// caller omits them. All four values are passed on unchanged.
        /// </summary>
        public string TestDbConnection(string RepositoryType, string ConnectionString, bool DatabaseMustNotExist = true, int TimeoutSeconds = 10)
        { return Call(() => SystemDataService.TestDbConnection(RepositoryType, ConnectionString, DatabaseMustNotExist, TimeoutSeconds)); }

        public string CreateSqlFilestore(string Servername, string DatabaseName, string BaseFolder, int TimeoutSeconds = 10)
        { return Call(() => SystemDataService.CreateSqlFilestore(Servername, DatabaseName, BaseFolder, TimeoutSeconds)); }

        public void AddVirtualRepository(NFRepository Repository)
        { Call(() => SystemDataService.AddVirtualRepository(Repository)); }

        public bool RemoveVirtualRepository(NFRepository Repository)
        { return Call(() => SystemDataService.RemoveVirtualRepository(Repository)); }

        public NFRepository GetVirtualRepository(string Filename)
        { return Call(() => SystemDataService.GetVirtualRepository(Filename)); }

        public NFRepository GetRepository(Guid RepositoryGuid)
        { return Call(() => SystemDataService.GetRepository(RepositoryGuid)); }

        public IEnumerable<NFRepository> GetRepositories()
        { return Call(() => SystemDataService.GetRepositories()); }

        public void SaveRepositories(IEnumerable<NFRepository> Repositories)
        { Call(() => SystemDataService.SaveRepositories(Repositories)); }

        /// <summary>
        /// With the defaults, DeleteEntry and ThrowException are true, while DeleteDataStore and
        /// DeleteFileStore are false. All five values are handed to the data service as received.
        /// </summary>
        public string DeleteRepository(NFRepository Repository, bool DeleteEntry = true, bool DeleteDataStore = false, bool DeleteFileStore = false, bool ThrowException = true)
        { return Call(() => SystemDataService.DeleteRepository(Repository, DeleteEntry, DeleteDataStore, DeleteFileStore, ThrowException)); }

        public IEnumerable<NFCategory> GetCategories()
        { return Call(() => SystemDataService.GetCategories()); }

        public IEnumerable<NFFileSource> GetFileSources()
        { return Call(() => SystemDataService.GetFileSources()); }

        public IEnumerable<NFSetting> GetSettings()
        { return Call(() => SystemDataService.GetSettings()); }

        public void SaveSettings(IEnumerable<NFSetting> Settings)
        { Call(() => SystemDataService.SaveSettings(Settings)); }

        /// <summary>
        /// Returns the data service's bool unchanged, and an exception takes the same path through
        /// Call.
        /// </summary>
        public bool AddToFavorites(Guid RepositoryGuid, Guid ProjectGuid)
        { return Call(() => SystemDataService.AddToFavorites(RepositoryGuid, ProjectGuid)); }

        public IEnumerable<NFFavorite> GetFavorites()
        { return Call(() => SystemDataService.GetFavorites()); }
    }
}
