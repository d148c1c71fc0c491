/*
 * Sorts list items by fields the caller chooses, and provides the service operations that
 * register, look up, probe, reconfigure and remove repositories. Registered repositories live in
 * _RepositoryDictionary and their data services in _DataServices; both are shared across calls,
 * and _LockObject serializes the steps that register or remove entries or read _InitResultText.
 * Several operations reach a repository's data service through GetRepositoryDataService, passing
 * whether to create it and whether to throw, and treat a null result as an unknown repository.
 * Every public operation requires impersonation. TryToConnect turns failures into returned text,
 * while each other public operation sends its exceptions through the "ExceptionShieldingNFEngine"
 * policy and rethrows.
 */
namespace Elvobex.BusinessLayer.ApplicationServices
{
    using Elvobex.Common;
    using Elvobex.DataAccessLayer;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.ServiceModel;
    using System.Text;
    using Elvobex.Tools;

    public partial class NFRepositoryService : INFRepositoryService, IDisposable
    {
        /// <summary>
        /// Gets the ordered list item list.
        /// </summary>
        /// <param name="ListItems">The list items.</param>
        /// <param name="OrderByMap">The order by map.</param>
        /// <returns></returns>
        private IEnumerable<NFListItem> GetOrderedListItemList(IEnumerable<NFListItem> ListItems, Dictionary<string, bool> OrderByMap)
        {
            // Stays null until the first recognised key. The first such key starts the sort with
            // OrderBy, and each later key adds a tie-breaker with ThenBy, so keys that come
            // earlier in the map's enumeration order take priority.
            IOrderedEnumerable<NFListItem> orderedListItems = null;
            // Reuses the input when it already implements IList and otherwise copies it once into
            // a list, so the unsorted fallback at the end returns a concrete collection. The sort
            // itself is deferred and runs each time the caller enumerates the result.
            var materializedItems = ListItems as IList<NFListItem> ?? ListItems.ToList();

            // Each entry's value picks the direction: true sorts ascending and false sorts
            // descending. Example: {"Title": true, "__SortIndex:$NF_Property2": false} gives
            // OrderBy(Title).ThenByDescending(TagValueSortIndex2).
            foreach (var item in OrderByMap)
            {
                // Lower-casing lets the three plain field names match in any case, so
                // "ReferencedOn" and "REFERENCEDON" both reach the referencedon branch.
                string field = item.Key.ToLower();
                switch (field)
                {
                    case "title":
                        if (orderedListItems == null)
                            orderedListItems = item.Value ? materializedItems.OrderBy(li => li.Title) : materializedItems.OrderByDescending(li => li.Title);
                        else
                            orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.Title) : orderedListItems.ThenByDescending(li => li.Title);
                        break;
                    case "remarks":
                        if (orderedListItems == null)
                            orderedListItems = item.Value ? materializedItems.OrderBy(li => li.Remarks) : materializedItems.OrderByDescending(li => li.Remarks);
                        else
                            orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.Remarks) : orderedListItems.ThenByDescending(li => li.Remarks);
                        break;
                    case "referencedon":
                        if (orderedListItems == null)
                            orderedListItems = item.Value ? materializedItems.OrderBy(li => li.ReferencedOn) : materializedItems.OrderByDescending(li => li.ReferencedOn);
                        else
                            orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.ReferencedOn) : orderedListItems.ThenByDescending(li => li.ReferencedOn);
                        break;
                    // Every key that is not one of the three plain fields ends up here. A key with
                    // neither prefix below, or with a suffix that is not listed, adds no sort
                    // level and is ignored.
                    default:

                        // Only the prefix test ignores case. The suffix is cut from the original
                        // key and compared case-sensitively, so "__TAG_ABC:$NF_Property3" sorts by
                        // TagValue3 while "__tag_abc:$nf_property3" is ignored.
                        if (item.Key.ToLower().StartsWith("__tag_abc:"))
                        {
                            var abcProperty = item.Key.Substring("__tag_abc:".Length);
                            switch (abcProperty)
                            {
                                // Suffixes $NF_Property1 to $NF_Property6 map one-to-one onto
                                // TagValue1 to TagValue6.
                                case "$NF_Property1":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue1) : materializedItems.OrderByDescending(li => li.TagValue1);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue1) : orderedListItems.ThenByDescending(li => li.TagValue1);
                                    break;
                                case "$NF_Property2":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue2) : materializedItems.OrderByDescending(li => li.TagValue2);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue2) : orderedListItems.ThenByDescending(li => li.TagValue2);
                                    break;
                                case "$NF_Property3":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue3) : materializedItems.OrderByDescending(li => li.TagValue3);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue3) : orderedListItems.ThenByDescending(li => li.TagValue3);
                                    break;
                                case "$NF_Property4":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue4) : materializedItems.OrderByDescending(li => li.TagValue4);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue4) : orderedListItems.ThenByDescending(li => li.TagValue4);
                                    break;
                                case "$NF_Property5":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue5) : materializedItems.OrderByDescending(li => li.TagValue5);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue5) : orderedListItems.ThenByDescending(li => li.TagValue5);
                                    break;
                                case "$NF_Property6":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValue6) : materializedItems.OrderByDescending(li => li.TagValue6);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValue6) : orderedListItems.ThenByDescending(li => li.TagValue6);
                                    break;
                            }

                        }

                        // This test runs independently of the tag prefix above, but a key cannot
                        // start with both prefixes, so at most one of the two blocks adds a level.
                        // Keys with this prefix sort by the TagValueSortIndex fields rather than
                        // by the tag values themselves.
                        if (item.Key.ToLower().StartsWith("__sortindex:"))
                        {
                            // The same case rule as for the tag prefix applies: the prefix ignores
                            // case, the suffix after it does not.
                            var tagProperty = item.Key.Substring("__sortindex:".Length);
                            switch (tagProperty)
                            {
                                // Suffixes $NF_Property1 to $NF_Property6 map onto
                                // TagValueSortIndex1 to TagValueSortIndex6.
                                case "$NF_Property1":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex1) : materializedItems.OrderByDescending(li => li.TagValueSortIndex1);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex1) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex1);
                                    break;
                                case "$NF_Property2":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex2) : materializedItems.OrderByDescending(li => li.TagValueSortIndex2);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex2) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex2);
                                    break;
                                case "$NF_Property3":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex3) : materializedItems.OrderByDescending(li => li.TagValueSortIndex3);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex3) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex3);
                                    break;
                                case "$NF_Property4":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex4) : materializedItems.OrderByDescending(li => li.TagValueSortIndex4);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex4) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex4);
                                    break;
                                case "$NF_Property5":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex5) : materializedItems.OrderByDescending(li => li.TagValueSortIndex5);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex5) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex5);
                                    break;
                                case "$NF_Property6":
                                    if (orderedListItems == null)
                                        orderedListItems = item.Value ? materializedItems.OrderBy(li => li.TagValueSortIndex6) : materializedItems.OrderByDescending(li => li.TagValueSortIndex6);
                                    else
                                        orderedListItems = item.Value ? orderedListItems.ThenBy(li => li.TagValueSortIndex6) : orderedListItems.ThenByDescending(li => li.TagValueSortIndex6);
                                    break;
                            }

                        }
                        // Ends the default case. When neither inner switch matches,
                        // orderedListItems is left as it was.
                        break;

                }
            }
            // If OrderByMap is empty or holds no recognised key, orderedListItems is still null at
            // this point and the items are returned unsorted.
            return orderedListItems != null ? orderedListItems.AsEnumerable<NFListItem>() : materializedItems;
        }

        /// <summary>
        /// Initializes a DataService for a NFRepository, if it does not exist
        /// </summary>
        /// <param name="Repository">The NFRepository.</param>
        /// <param name="CreateIfNotExists">if set to <c>true</c> [create if not exists].</param>
        /// <param name="ThrowException">if set to <c>true</c> [throw exception].</param>
        /// <param name="Secret">The secret.</param>
        /// <returns>System.String.</returns>
        /// <returns>Exceptiontext, wenn Fehlernhat und ThrowException=false</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public string Initialize(NFRepository Repository, bool CreateIfNotExists = true, bool ThrowException = true, string Secret = "")
        {
            try
            {
                // Registers the repository only on first sight; the lock guards the dictionary
                // and the result text, so parallel calls neither add it at the same time nor
                // overwrite the text before it is returned.
                lock (_LockObject)
                {
                    // Repository.Id is the key. A repository that is already registered keeps its
                    // stored entry, and the object passed in is not added a second time.
                    if (!_RepositoryDictionary.ContainsKey(Repository.Id))
                    {
                        _RepositoryDictionary.AddRepository(Repository);
                    }
                    // Returns _InitResultText, which is filled by the call below; with ThrowException
                    // false, a failure is meant to come back as text instead of an exception.
                    GetRepositoryDataService(Repository.Id, CreateIfNotExists, ThrowException, Secret, true);
                    return _InitResultText;
                }
            }
            catch (Exception ex)
            {
                // Whatever the policy decides, the catch ends in a throw. If the policy supplies a
                // replacement exception, that one is thrown. Otherwise the bare throw rethrows the
                // original and keeps its stack trace, so a failure never turns into a normal
                // return.
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Gets the secret.
        /// </summary>
        /// <param name="RepositoryGuid">The repository unique identifier.</param>
        /// <returns>System.String.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public string GetSecret(Guid RepositoryGuid)
        {
            try
            {
                // Creation is off and throwing is on, so only a repository that already has a data
                // service yields one. A null result gives an empty secret rather than an error.
                var dataService = GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                return dataService != null ? dataService.Secret : "";
            }
            catch (Exception ex)
            {
                // The same shielding pattern as in Initialize: the policy's replacement exception
                // if it gives one, otherwise the original.
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Determines whether the repository connection/path could be initialized.
        /// </summary>
        /// <param name="Repository">The repository.</param>
        /// <returns>System.String.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public string TryToConnect(NFRepository Repository)
        {
            // Unlike the other operations, each failure here comes back as text: a ping error, an
            // unreachable host, whatever the data-service lookup leaves in _InitResultText, or any
            // caught exception.
            try
            {
                //
                //  Check if we cannot establisch a connection to the server with a ping.. this results in a timeout
                //
                if (string.Equals(Repository.RepositoryType, "SqlServer", StringComparison.OrdinalIgnoreCase))
                {
                    // Parses the repository's connection string. A malformed string throws here
                    // and is returned as a message by the outer catch.
                    var connectionStringBuilder = new SqlConnectionStringBuilder(Repository.ConnectionStringRepository);

                    // The ping target is the part of Data Source before the first backslash, so
                    // "DBHOST\SQLEXPRESS" pings DBHOST. Anything else in that part, such as a port
                    // after a comma, stays in the target.
                    string[] nameparts = connectionStringBuilder.DataSource.Split('\\');
                    string hostname = "";

                    if (nameparts.Any())
                    {
                        hostname = nameparts[0];
                    }
                    else
                    {
                        return "Invalid Hostname";
                    }

                    var localhostname = Dns.GetHostName();

                    // A one-character host is read as the local machine: Data Source "." becomes
                    // the name from Dns.GetHostName(), and any other single character is left
                    // unchanged.
                    if (hostname.Length == 1)
                    {
                        hostname = hostname.Replace(".", localhostname);
                    }

                    // The order of these replacements matters. "(local)" and "(localhost)" are
                    // swapped for the machine name before the bare "localhost". Otherwise
                    // "(localhost)" would become the machine name wrapped in parentheses and would
                    // not resolve. Lower-casing first lets "(LOCAL)" match as well.
                    hostname = hostname.ToLower().Replace("(local)", localhostname);
                    hostname = hostname.ToLower().Replace("(localhost)", localhostname);
                    hostname = hostname.ToLower().Replace("localhost", localhostname);

                    Ping pingSender = new Ping();
                    PingOptions options = new PingOptions();

                    // Create a buffer of data to be transmitted.
                    string data = "ismyserverpingable";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);

                    PingReply reply = null;
                    try
                    {
                        // Waits at most 500 milliseconds for a reply. A host name that cannot be
                        // resolved throws, and its message is returned directly.
                        reply = pingSender.Send(hostname, 500, buffer, options);
                    }
                    catch(Exception ex2)
                    {
                        return ex2.Message;
                    }

                    // Any status other than Success, including a timeout, is reported as
                    // unreachable, and no data service is requested.
                    if (reply == null || reply.Status != IPStatus.Success)
                    {
                        return string.Format("Host '{0}' is not reachable", hostname);
                    }
                }


                // Reached when the ping succeeded or the repository is not SqlServer. Unlike
                // Initialize, the repository is not added to _RepositoryDictionary here. Creation
                // is requested but throwing is not, so the outcome is read from _InitResultText
                // while the lock is still held.
                lock (_LockObject)
                {
                    GetRepositoryDataService(Repository.Id, true, false, "", false);
                    return _InitResultText;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the connection-string parse, becomes a message
                // string, so the caller gets text instead of a fault.
                return NFDebugTools.GetExceptionMessage(ex, true, true, true, -1);
            }
        }

        /// <summary>
        /// Gets the access rights.
        /// </summary>
        /// <param name="RepositoryGuid">The repository unique identifier.</param>
        /// <param name="ReadAccess">if set to <c>true</c> [read access].</param>
        /// <param name="WriteAccess">if set to <c>true</c> [write access].</param>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void GetAccessRights(Guid RepositoryGuid, out bool ReadAccess, out bool WriteAccess)
        {
            try
            {
                // Looks up an existing data service only, with throwing enabled; this method never
                // creates one.
                var dataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (dataService != null)
                {
                    dataService.GetAccessRights(out ReadAccess, out WriteAccess);
                }
                else
                {
                    // Both out parameters must be set on every path. An unknown repository
                    // therefore reports neither read nor write access, and a log entry is written
                    // in the General category instead of an exception being thrown.
                    ReadAccess = false;
                    WriteAccess = false;
                    LogWriter.Write(string.Format("Database READ/WRITE-Test for Repository ID '{0}': Repository is not in internal list of Repositories.",RepositoryGuid.ToString()), "General");

                }
                
                return;
            }
            catch (Exception ex)
            {
                // Shielded the same way as the other operations, so out values already assigned
                // are not seen by a caller once the exception propagates.
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="RepositoryGuid">The repository unique identifier.</param>
        /// <returns>The Unique Identifies of a Repositiory Object.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid GetId(Guid RepositoryGuid)
        {
            try
            {
                // An unknown repository returns Guid.Empty instead of throwing, so callers compare
                // the result against Guid.Empty.
                var dataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (dataService != null)
                    return dataService.GetId();
                else
                    return Guid.Empty;
            }
            catch (Exception ex)
            {
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Loads the available repositories from the registration DB
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void LoadAvailableRepositories()
        {
            try
            {
                lock (_LockObject)
                {
                    // The fetch from the system service and the dictionary update both happen
                    // under _LockObject, so no other locked register, lookup or remove step runs
                    // in between.
                    IEnumerable<NFRepository> repositories = this._EngineServer.SystemService.Value.GetRepositories();

                    // A null list leaves the current registrations untouched. A non-null list,
                    // even an empty one, is passed on.
                    if (repositories != null)
                    {
                        _RepositoryDictionary.InitializeSystemRepositories(repositories);
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Removes the repository instance.
        /// </summary>
        /// <param name="RepositoryGuid">The repository unique identifier.</param>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void RemoveRepositoryInstance(Guid RepositoryGuid)
        {
            try
            {
                // An id that is not registered returns without taking the lock or touching
                // _DataServices.
                if (_RepositoryDictionary.ContainsKey(RepositoryGuid))
                {
                    lock (_LockObject)
                    {
                        // A registered repository need not have a data service yet, so disposal
                        // and removal happen only when one exists. Disposal comes first: if
                        // Dispose throws, neither entry is removed.
                        if (_DataServices.ContainsKey(RepositoryGuid))
                        {
                            _DataServices[RepositoryGuid].Dispose();
                            _DataServices.Remove(RepositoryGuid);
                        }
                        // Dropping the registration too means later lookups for this id find
                        // nothing until the repository is registered again.
                        _RepositoryDictionary.Remove(RepositoryGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Re-opens SqlCE repositories.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public void ReOpenSqlCeRepositories(bool DbMaintenance=false)
        {
            try
            {
                // Every data service receives the same DbMaintenance flag. An exception from one
                // stops the loop, so the services after it are not reopened, and the exception
                // goes through the shielding policy.
                foreach (var ds in _DataServices)
                {
                    ds.Value.TryReOpenSqlCeDb(DbMaintenance);
                }
            }
            catch (Exception ex)
            {
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }

        /// <summary>
        /// Turns file watching on or off for one repository's data service. An id with no data
        /// service is skipped without an error or a log entry.
        /// </summary>
        [OperationBehavior(Impersonation =ImpersonationOption.Required)]
        public void EnableFileWatcher(Guid RepositoryGuid, bool Enable)
        {
            try
            {
                var dataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (dataService != null)
                {
                    dataService.EnableFileWatcher(Enable);
                }
               
                return;
            }
            catch (Exception ex)
            {
                // Lookup errors and errors from EnableFileWatcher both leave through the shielding
                // policy.
                Exception e = null;
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out e))
                    if (e != null)
                        throw e;

                throw;
            }
        }
    }
}
