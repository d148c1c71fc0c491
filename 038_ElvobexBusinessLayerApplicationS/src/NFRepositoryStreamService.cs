/*
 * Exposes repository projects as streams over WCF, backed by one repository data service per
 * repository Guid. A single shared instance serves concurrent calls, so the repository dictionary,
 * the data-service cache and the last init result text are guarded by _LockObject. The constructor
 * composes the imports into a child MEF container, then loads the known repositories from the
 * engine server's system service. A stream request looks up or creates the data service for its
 * repository, chooses the secret to open it with, fetches the project and wraps it in a serializer
 * stream. Failures are routed through the Enterprise Library exception policy.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using Ionic.Zip;
using ZetaLongPaths;

using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Elvobex.BusinessLayer.ApplicationServices.State;
using Elvobex.BusinessLayer.ApplicationServices.Streaming;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using ServiceModelEx;

namespace Elvobex.BusinessLayer.ApplicationServices
  {
    /// <summary>
    /// Shared in MEF and a singleton with multiple concurrency in WCF, so every caller reaches the
    /// same caches at the same time.
    /// </summary>
    [Export(typeof(INFRepositoryStreamService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)] 
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFRepositoryStreamService : INFRepositoryStreamService, IDisposable
      {
        private readonly object _LockObject = new object();
        private bool _Disposed = false;
        /// <summary>
        /// Holds the text returned by the last data-service initialization, or the reason no data
        /// service could be built. It is cleared at the start of each GetRepositoryDataService
        /// call.
        /// </summary>
        string _InitResultText = "";

        private readonly RepositoryDictionary _RepositoryDictionary = new RepositoryDictionary();

        private readonly CompositionContainer _Container;
        private readonly INFEngineServer _EngineServer;
        /// <summary>
        /// Caches initialized data services by repository Guid; a ForceNew request replaces the
        /// entry for that Guid.
        /// </summary>
        private readonly Dictionary<Guid, INFRepositoryDataService> _DataServices;

        [ImportingConstructor]
        public NFRepositoryStreamService(CompositionContainer container, INFEngineServer engineServer)
          {
            _Container = container;
            _EngineServer = engineServer;

            // create a new container that has the passed container as parent and compose the object
            _Container = new CompositionContainer(container);
            try
              {
                // Fills the [Import] properties from the child container. This must happen before
                // LoadAvailableRepositories runs, because that method's catch block relies on
                // ExceptionManager.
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

            // create new dictionary for repository services
            _DataServices = new Dictionary<Guid, INFRepositoryDataService>();

            // initialize repository infrastructure        
            LoadAvailableRepositories();
          }


        public void Dispose()
          {
            Dispose(true);
            System.GC.SuppressFinalize(this);
          }

        /// <summary>
        /// Interne Dispose-Methode für die Objektbereinigung.
        /// </summary>
        /// <param name="disposing">true, wenn Dispose() aufgerufen wird</param>
        private void Dispose(bool disposing)
          {
            if (!_Disposed)
              {
              }

            _Disposed = true;
          }

        /// <summary>
        /// Destruktor ruft Dispose(false) auf.
        /// </summary>
        ~NFRepositoryStreamService()
          {
            Dispose(false);
          }


        /// <summary>
        /// Gets or sets an ExceptionManager instance.
        /// </summary>      
        [Import]
        public ExceptionManager ExceptionManager { get; set; }


        /// <summary>
        /// Gets or sets an TraceManager instance.
        /// </summary>      
        [Import]
        public TraceManager TraceManager { get; set; }


        /// <summary>
        /// Gets or sets an LogWriter instance.
        /// </summary> 
        [Import]
        public LogWriter LogWriter { get; set; }



        [Import]
        public Elvobex.DataAccessLayer.INFSystemDataService SystemDataService { get; set; }




        /// <summary>
        /// Fülle das Repository-Dictionary in der Service-Instanz aus dem System-Repository.
        /// </summary>    
        public void LoadAvailableRepositories()
          {
            try
              {
                lock (_LockObject)
                  {
                    // Hole alle Repositories
                    IEnumerable<NFRepository> repositories = _EngineServer.SystemService.Value.GetRepositories();

                    // When the system service returns null, the dictionary keeps its previous
                    // content.
                    if (repositories != null)
                      {
                        _RepositoryDictionary.InitializeSystemRepositories(repositories);
                      }
                  }
              }
            catch (Exception ex)
              {
                Exception exOut = null;
                // HandleException returns true when the policy asks for a rethrow. A replacement
                // exception in exOut is then thrown; true with no replacement ends the call
                // without an error, and false rethrows the original exception.
                if (this.ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exOut))
                  {
                    if (exOut != null)
                      throw exOut;
                  }
                else
                  throw;
              }
          }


        /// <summary>
        /// Returns the cached data service for the Guid unless ForceNew is set. Otherwise it
        /// refreshes the repository records when the Guid is unknown and builds and caches a new
        /// service. For example, an unknown Guid that is still missing after the refresh and the
        /// direct GetRepository lookup yields null, with the reason stored in _InitResultText.
        /// </summary>
        private INFRepositoryDataService GetRepositoryDataService(Guid RepositoryGuid, bool CreateIfNotExists = false, bool ThrowException = true, string Secret = "", bool ForceNew = false)
          {
            lock (_LockObject)
            {
            // Cleared first, so a cache hit leaves an empty result text behind.
            _InitResultText = "";
            if (!ForceNew)
              {
                if (_DataServices.ContainsKey(RepositoryGuid))
                  {
                    return _DataServices[RepositoryGuid];
                  }

                // jetzt ggf. das Repository gar nicht vorhanden? Dann NFRepository Instanz holen lassen
                if (!_RepositoryDictionary.ContainsKey(RepositoryGuid))
                  {
                    var repositories = _EngineServer.SystemService.Value.GetRepositories();

                    if (repositories != null)
                      {
                        _RepositoryDictionary.InitializeSystemRepositories(repositories);
                        // A virtual repository (a project file) is held by the system service alone.
                        var repository = _EngineServer.SystemService.Value.GetRepository(RepositoryGuid);
                        if (repository != null)
                          _RepositoryDictionary.AddRepository(repository);

                        if (!_RepositoryDictionary.ContainsKey(RepositoryGuid))
                          {
                            _InitResultText = string.Format("Repository DataService instance AND NFRepository instance for Repository ID {0} do not exist (any more).", RepositoryGuid.ToString());
                            return null;
                          }
                      }
                  }
              }

            // Initialisiere die Datenbank Infrastruktur
            lock (_LockObject)
              {          
                // Takes a fresh data-service export for each build. The nested lock on the same
                // object is reentrant, so it does not block the thread that already holds it.
                INFRepositoryDataService ds = _Container.GetExportedValue<INFRepositoryDataService>();
                string mySecret = Secret;
                // An explicit Secret takes precedence. A blank or whitespace Secret falls back to
                // the repository's Phrase1. If both are blank, the secret that a login opened the
                // repository service's data service with is taken (a Standard store's password).
                if (String.IsNullOrWhiteSpace(mySecret))
                  {
                    // For example, a Secret of "  " with Phrase1 "abc" opens the store with "abc";
                    // a null Phrase1 instead falls through to the repository service's GetSecret.
                    if (!String.IsNullOrWhiteSpace(_RepositoryDictionary.GetRepository(RepositoryGuid).Phrase1))
                      {
                        mySecret = _RepositoryDictionary.GetRepository(RepositoryGuid).Phrase1;
                      }
                    else
                      mySecret = _EngineServer.RepositoryService.Value.GetSecret(RepositoryGuid);
                  }
                // The text returned by Initialize is kept in _InitResultText.
                _InitResultText = ds.Initialize(_RepositoryDictionary.GetRepository(RepositoryGuid), CreateIfNotExists, ThrowException, mySecret);

                // Removing before adding lets the ForceNew path replace a cached service, where
                // Add alone would throw on the duplicate key.
                if (_DataServices.ContainsKey(RepositoryGuid))
                  {
                    _DataServices.Remove(RepositoryGuid);
                  }
                _DataServices.Add(RepositoryGuid, ds);
                return ds;
              }
            }
          }    


        public override string ToString()
          {
            return base.ToString();
          }


        /// <summary>
        /// Returns a <see cref="Stream"/> to a Project by Guids
        /// </summary>
        /// <param name="RepositoryGuid">Repository Guid.</param>
        /// <param name="ProjectGuid">Project Guid.</param> 
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public System.IO.Stream GetProjectAsStream(Guid RepositoryGuid, Guid ProjectGuid)
          {
            try
              {
                // get or create repository DataService
                INFRepositoryDataService ds = GetRepositoryDataService(RepositoryGuid, CreateIfNotExists: false);        
                // Null means that neither a cached data service nor a repository record could be
                // found, and the caller then gets a null stream.
                if (ds != null)
                  {              
                    var project = ds.GetProject(ProjectGuid, true, true, true, true, true, true, true);
               
                    // The fetched project is wrapped in an ObjectSerializerStream typed to
                    // NFProject, which is what goes back as the operation result.
                    return new ObjectSerializerStream<NFProject>(project);
                  }
                  else
                  {
                    return null;
                  }
                }         
            catch (Exception ex)
              {
                Exception exOut = null;
                if (this.ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out exOut))
                  {
                    if (exOut != null)
                      throw exOut;
                    // Unlike LoadAvailableRepositories, a rethrow request that comes without a
                    // replacement rethrows the original exception here instead of ending the call
                    // quietly.
                    throw;
                  }
                else
                  throw;
              }
          }

      }
  }
