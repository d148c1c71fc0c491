using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;              // Für ServiceBehavior-Attribut
using System.ComponentModel.Composition;            // Für statische Import/Export-Komponenten
using System.ComponentModel.Composition.Hosting;    // Für statische Import/Export-Komponenten
using Microsoft.Practices.EnterpriseLibrary.Logging;            // Für logging
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;  // Für ExceptionManager
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF; // Für ExceptionShielding-Attribut

using Elvobex.DataAccessLayer;         // Für INFRepositoryDataService und INFSystemDataService etc.
using Elvobex.Common;

using Elvobex.BusinessLayer.ApplicationServices.State;

namespace Elvobex.BusinessLayer.ApplicationServices {
    /// <summary>
    /// The repository service is responsible for Repository specific actions.
    /// The service instantiates a data access instance (an implementation of INFRepositoryDataService) for each Repository
    /// and keeps it in a dictionary, so that different repositories can be worked on in parallel.
    /// </summary>
    [Export(typeof(INFRepositoryService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    [ExceptionShielding("NFApplicationServicePolicy")]    // Enterprise Library "Shields" internal exceptions from clients, using the policy "NFApplicationServicePolicy".
    public partial class NFRepositoryService : INFRepositoryService, IDisposable { 
        #region Public properties
        [Import]
        public ExceptionManager ExceptionManager { get; set; }
        [Import]
        public TraceManager TraceManager { get; set; }        // For repository logging
        [Import]
        public LogWriter LogWriter { get; set; }              // For repository logging
        [Import]
        public INFSystemDataService SystemDataService { get; set; }
        #endregion

        #region Private fields
        // IDisposable implementation
        private bool _Disposed;
        // MEF
        private readonly CompositionContainer _Container;
        private readonly INFEngineServer _EngineServer;
        // repository
        private readonly object _LockObject = new object();
        private string _InitResultText = "";
        /// <summary>
        /// This holds the repository descriptions by GUID, and GetRepositoryDataService reads them
        /// to initialize data services. _DataServices holds the opened data access instances for
        /// the same GUIDs.
        /// </summary>
        private readonly RepositoryDictionary _RepositoryDictionary = new RepositoryDictionary();    // Dictionary for all NFRepository instances in server/services application thread
        private readonly Dictionary<Guid, INFRepositoryDataService> _DataServices;                  // Dictionary for all RepositoryDataService instance in service application thread        
        #endregion
      
        #region Lifecycle code (reconstruction, dispose(), and destructor)
        /// <summary>
        /// The container parameter references the exports provider of the MEF composer object,
        /// and the engineServer parameter references the server singleton which keeps Repository instances alive independent of WCF client session settings.
        /// </summary>
        /// <param name="container">Contains the exports provider of the actual MEF composer object.</param>
        /// <param name="engineServer">Is the singleton which keeps repositories alive independent of this service WCF client sessions.</param>
        [ImportingConstructor]
        public NFRepositoryService(CompositionContainer container, INFEngineServer engineServer) {
            _Container = container;
            _EngineServer = engineServer;
            
            // The given container becomes the export provider of a child container, and _Container
            // is replaced with that child. Parts composed or resolved here are held by the child,
            // while exports can still come from the parent.
            var scope = new CompositionContainer(container);
            _Container = scope;
            try {
              // The imports must be satisfied before LoadAvailableRepositories runs, because
              // loading may use SystemDataService and the other imported managers.
              AttributedModelServices.ComposeParts(_Container, this);     // Will satisfy my imports (SystemDataService and ExceptionManager)
            } catch (CompositionException) {
              throw;
            } catch (Exception) {
              throw;
            }

            // The dictionary is created before the repositories are loaded, so it already exists
            // for any work that depends on it during loading.
            _DataServices = new Dictionary<Guid, INFRepositoryDataService>();
            LoadAvailableRepositories();
        }
        /// <summary>
        /// Implement IDisposable. Do not make this method virtual. A derived class should not be able to override this method.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // After an explicit Dispose, the finalizer no longer needs to run.
            GC.SuppressFinalize(this);  // Take this object off the finalization queue and prevent finalization code for this object from executing a second time
        }
        /// <summary>
        /// Overload of Dispose: for a normal Dispose call, we pass an argument of true.
        /// </summary>
        // This Dispose(bool disposing) method must be directly called or indirectly called via the dtor
        private void Dispose(bool disposing) {
            // The guard makes repeated Dispose calls, or a later finalizer run, do nothing
            // further.
            if (false == _Disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.  
                }
                // Clean up unmanaged resources.
            }
            // The flag is set after the cleanup, whether or not the object was already disposed.
            _Disposed = true;
        }
        /// <summary>
        /// The finalizer is called by GC, if NFRepositoryService.Dispose() was not called by the caller.
        /// </summary>
        ~NFRepositoryService() {
            // The finalizer passes false, so that only unmanaged cleanup would run at this point
            // and managed objects are not touched.
            Dispose(false);
        }
        #endregion

        #region Complementing service methods and data maintenance (opening repositories, indexing etc.)
        /// <summary>
        /// Call this method each time a service instance needs a INFRepositoryDataService instance.
        /// If a service instance already exists in the dictionary of data services (and forceNew is not set), this instance is returned to the caller.
        /// Otherwise a new data access instance is taken from the MEF container, initialized with the repository instance
        /// from the repository dictionary, added to the dictionary of data services and returned.
        /// If neither the _DataServices-Dictionary nor the _RepositoryDictionary contain the requested repository, null is returned.
        /// A caller must test the result for null.
        /// </summary>
        /// <param name="RepositoryGuid">The GUID of the requested repository.</param>
        /// <param name="CreateIfNotExists">see INFRepositoryDataService.Initialize()</param>
        /// <param name="ThrowException">see INFRepositoryDataService.Initialize()</param>
        /// <param name="Secret">see INFRepositoryDataService.Initialize()</param>
        /// <param name="ForceNew">If true, a new data access instance is created even if one exists already.</param>
        /// <returns>INFRepositoryDataService instance</returns>
        private INFRepositoryDataService GetRepositoryDataService(Guid RepositoryGuid, bool CreateIfNotExists = false, bool ThrowException = true, string Secret = "", bool ForceNew = false) {
            lock (_LockObject) {
            // Reset the init result text
            _InitResultText = "";
            // If not forced (option of the caller), try to get an IO service instance from the _DataService-Dictionary
            if (!ForceNew) {
                // Without ForceNew a cached data service is returned as is, and Secret,
                // CreateIfNotExists and ThrowException are not applied again. A caller that needs
                // different initialization arguments has to pass ForceNew.
                if (_DataServices.ContainsKey(RepositoryGuid))
                    return _DataServices[RepositoryGuid];
                else if (!_RepositoryDictionary.ContainsKey(RepositoryGuid)) {
                    // No _DataService entry in _DataService nor _RepositoryDictionary for the requested GUID: return null
                    _InitResultText = string.Format("Repository DataService instance AND NFRepository instance for Repository ID {0} do not exist (any more).", RepositoryGuid.ToString());
                    // The missing case is reported both by the null return and by _InitResultText,
                    // so callers must check for null before using the result.
                    return null;
                }
            }
            // Create a new IO service based upon the repository id
            lock (_LockObject) {
                // Get a new data access instance from the MEF container
                var rds = (_Container.GetExportedValue<INFRepositoryDataService>()) as INFRepositoryDataService;
                string phrase = Secret;
                // A Secret that is null, empty or only whitespace counts as no pass phrase, and
                // the repository's stored Phrase1 is used instead. An explicit Secret always takes
                // precedence, even when Phrase1 is set. If both are blank, the blank Secret is
                // passed on unchanged.
                if (string.IsNullOrWhiteSpace(phrase) && !string.IsNullOrWhiteSpace(_RepositoryDictionary.GetRepository(RepositoryGuid).Phrase1)) {
                    phrase = _RepositoryDictionary.GetRepository(RepositoryGuid).Phrase1;
                }
                // The result text of Initialize is kept in _InitResultText, so callers can read
                // why an instance may not be usable. The earlier reset to "" makes sure the text
                // always belongs to this call.
                _InitResultText = rds.Initialize(_RepositoryDictionary.GetRepository(RepositoryGuid), CreateIfNotExists, ThrowException, phrase);
                // With ForceNew an entry for this GUID can already exist. Removing it first keeps
                // one data service per repository, since Dictionary.Add would throw on a duplicate
                // key.
                if (_DataServices.ContainsKey(RepositoryGuid))
                    _DataServices.Remove(RepositoryGuid);
                _DataServices.Add(RepositoryGuid, rds);
                return rds;
            }
            }
        }

        /// <summary>
        /// Orders a list of structure nodes by the specified criteria.
        /// </summary>
        /// <param name="StructureNodes">uses IEnumerable coll type to allow LINQ to use deferred query execution </param>
        /// <param name="OrderByMap">Dictionary&lt;string, bool&gt;, where the value (bool) is for ascending (true), or descending (false)</param>
        /// <returns>IEnumerable&lt;NFStructureNode></returns>
        private IEnumerable<NFStructureNode> GetOrderedStructureNodeList(IEnumerable<NFStructureNode> StructureNodes, Dictionary<string, bool> OrderByMap) {
            // This stays null until the first recognized key. That key becomes the primary
            // OrderBy, and every later recognized key is added with ThenBy as a tie-breaker, in
            // the order OrderByMap enumerates its entries.
            IOrderedEnumerable<NFStructureNode> orderedStructureNodes=null;       // Ordered coll-type for nested LINQ ordering manipulations
            // A list is used as is, and anything else is copied once, so the ordering below does
            // not enumerate a deferred source again for every sort key.
            IList<NFStructureNode> structureNodes = StructureNodes as IList<NFStructureNode> ?? StructureNodes.ToList();   // enumerate the given nodes only once
            // Nested Order By []... Then By []... LINQ requires switches through the entries of the given ordering indices (sort key/attribute/properties)            
            foreach (KeyValuePair<string, bool> keyValuePair in OrderByMap) {
                // Only the key name and its prefix are compared case-insensitively. A value of
                // true means ascending and false means descending.
                switch (keyValuePair.Key.ToLower()) {
                    case "title":
                        if (orderedStructureNodes == null)
                            orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.Title) : structureNodes.OrderByDescending(sn => sn.Title);
                        else
                            orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.Title) : orderedStructureNodes.ThenByDescending(sn => sn.Title);
                        break;
                    case "referencedon":
                        if (orderedStructureNodes == null)
                            orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.ReferencedOn) : structureNodes.OrderByDescending(sn => sn.ReferencedOn);
                        else
                            orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.ReferencedOn) : orderedStructureNodes.ThenByDescending(sn => sn.ReferencedOn);
                        break;
                    default:
                        // Keys with the "__tag_abc:" prefix sort by tag values. Keys with the
                        // "__sortindex:" prefix sort by the tag sort indices. Any other unknown
                        // key is ignored without raising an error.
                        if (keyValuePair.Key.ToLower().StartsWith("__tag_abc:")) {
                            // Remove the prefix "__tag_abc:" to get the property name
                            var nfPropertyName = keyValuePair.Key.Substring("__tag_abc:".Length);
                            // The property name after the prefix is compared with its exact case.
                            // For example, "__TAG_ABC:$NF_Property2" sorts by TagValue2, but
                            // "__tag_abc:$nf_property2" matches no case and is skipped without any
                            // effect.
                            switch (nfPropertyName) {
                                case "$NF_Property1":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue1) : structureNodes.OrderByDescending(sn => sn.TagValue1);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue1) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue1);
                                    break;
                                case "$NF_Property2":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue2) : structureNodes.OrderByDescending(sn => sn.TagValue2);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue2) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue2);
                                    break;
                                case "$NF_Property3":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue3) : structureNodes.OrderByDescending(sn => sn.TagValue3);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue3) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue3);
                                    break;
                                case "$NF_Property4":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue4) : structureNodes.OrderByDescending(sn => sn.TagValue4);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue4) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue4);
                                    break;
                                case "$NF_Property5":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue5) : structureNodes.OrderByDescending(sn => sn.TagValue5);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue5) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue5);
                                    break;
                                case "$NF_Property6":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValue6) : structureNodes.OrderByDescending(sn => sn.TagValue6);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValue6) : orderedStructureNodes.ThenByDescending(sn => sn.TagValue6);
                                    break;
                                // An unrecognized property name leaves the current ordering
                                // unchanged, and the next key can still become the primary sort.
                                default:
                                    break;
                            }
                        } else if (keyValuePair.Key.ToLower().StartsWith("__sortindex:")) {
                            // This uses the same exact-case rule as the tag branch, but it sorts
                            // by TagValueSortIndexN instead of the tag value itself. For example,
                            // "__sortindex:$NF_Property3" with false sorts by TagValueSortIndex3
                            // in descending order.
                            switch (keyValuePair.Key.Substring("__sortindex:".Length)) {
                                case "$NF_Property1":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex1) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex1);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex1) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex1);
                                    break;
                                case "$NF_Property2":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex2) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex2);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex2) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex2);
                                    break;
                                case "$NF_Property3":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex3) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex3);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex3) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex3);
                                    break;
                                case "$NF_Property4":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex4) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex4);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex4) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex4);
                                    break;
                                case "$NF_Property5":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex5) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex5);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex5) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex5);
                                    break;
                                case "$NF_Property6":
                                    if (orderedStructureNodes == null)
                                        orderedStructureNodes = keyValuePair.Value ? structureNodes.OrderBy(sn => sn.TagValueSortIndex6) : structureNodes.OrderByDescending(sn => sn.TagValueSortIndex6);
                                    else
                                        orderedStructureNodes = keyValuePair.Value ? orderedStructureNodes.ThenBy(sn => sn.TagValueSortIndex6) : orderedStructureNodes.ThenByDescending(sn => sn.TagValueSortIndex6);
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                }
            }

            // The sort is deferred and only runs when the caller enumerates the result.
            return orderedStructureNodes != null ? orderedStructureNodes.AsEnumerable() : structureNodes;
        }
        #endregion
    }
}
