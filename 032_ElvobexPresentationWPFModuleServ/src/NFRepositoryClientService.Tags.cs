/*
 * Client-side tag and fulltext-index calls for NFRepositoryClientService. Each method creates a
 * new NFRepositoryServiceProxy for the given engine postfix and makes one remote call. On success
 * it closes the proxy, and on any exception it aborts the proxy and rethrows. Entities that come
 * back are marked Unchanged, along with each tag's authorization contexts, so the client treats
 * them as matching the server. SaveTag detaches a tag's related objects while it is sent and
 * retries for as long as the result is Concurrency.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        #region Tags
        /// <summary>
        /// Returns the service's save result, or Ok when HandleConcurrencyAccess returns true for a
        /// concurrency conflict.
        /// </summary>
        public NFSaveResult SaveTag(string EnginePostfix, Guid RepositoryGuid, NFTag Tag, bool UpdateFulltextIndex = true,
                                    bool ShowConcurrencyAccessDialog = true)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);

            // The related objects are cleared so that only the tag itself is sent, and the finally
            // block puts them back even when the call throws.
            var syncProject = Tag.Project;
            Tag.Project = null;
            var syncRelationColumn = Tag.RelationColumn;
            Tag.RelationColumn = null;
            var syncStructureNode = Tag.StructureNode;
            Tag.StructureNode = null;
            var syncListItem = Tag.ListItem;
            Tag.ListItem = null;
            var syncDocument = Tag.Document;
            Tag.Document = null;
            var syncFile = Tag.File;
            Tag.File = null;

            try
            {
                NFSaveResult saveResult;
                // The loop repeats only while the result stays Concurrency. Ok or any other result
                // ends it and is returned as it is.
                do
                {
                    // A fresh bag is made for each attempt because the service fills it by ref.
                    var concurrencyItemBag = new NFConcurrencyItemBag();
                    // Update info is set again before every attempt, including retries.
                    Tag.SetUpdateInfo();
                    saveResult = repositoryServiceProxy.RepositoryService.SaveTag(RepositoryGuid, Tag, ref concurrencyItemBag, UpdateFulltextIndex);
                    if (saveResult == NFSaveResult.Ok)
                    {
                        // The flag is reset only when an index update was requested with the save.
                        if (UpdateFulltextIndex)
                        {
                            Tag.NeedsFulltextIndexUpdate = false;
                        }
                        // Copies the row versions returned in the bag onto the tag and onto each
                        // of its authorization contexts.
                        concurrencyItemBag.UpdateRowVersion(Tag);
                        // ToList iterates over a snapshot of the contexts.
                        foreach (var authorizationContext in Tag.AuthorizationContexts.ToList())
                        {
                            concurrencyItemBag.UpdateRowVersion(authorizationContext);
                        }
                        // The states are set to Unchanged only after an Ok result, never after a
                        // failed attempt.
                        Tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in Tag.AuthorizationContexts.ToList())
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                    else if (saveResult == NFSaveResult.Concurrency)
                    {
                        // A false return leaves the result at Concurrency, so the do loop saves
                        // again with a new bag.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Tag,
                                                    ShowConcurrencyAccessDialog, true))
                        {
                            saveResult = NFSaveResult.Ok;
                        }
                    }
                } while (saveResult == NFSaveResult.Concurrency);

                // Close runs only on the normal path, and the catch block aborts the proxy
                // instead.
                repositoryServiceProxy.Close();
                return saveResult;
            }
            catch (Exception exc)
            {
                // Aborts the proxy on any failure, and the bare throw keeps the original stack
                // trace.
                repositoryServiceProxy.Abort();
                throw;
            }
            finally
            {
                Tag.Project = syncProject;
                Tag.RelationColumn = syncRelationColumn;
                Tag.StructureNode = syncStructureNode;
                Tag.ListItem = syncListItem;
                Tag.Document = syncDocument;
                Tag.File = syncFile;
            }
        }

        /// <summary>
        /// Returns the service's bool unchanged, and any exception reaches the caller after the
        /// proxy is aborted.
        /// </summary>
        public bool DeleteTag(string EnginePostfix, Guid RepositoryGuid, Guid TagGuid)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);

            try
            {
                var deleteTag = repositoryServiceProxy.RepositoryService.DeleteTag(RepositoryGuid, TagGuid);
                repositoryServiceProxy.Close();
                return deleteTag;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// The list is passed to the service as it is, and the service decides what an empty list
        /// returns.
        /// </summary>
        public bool DeleteTags(string EnginePostfix, Guid RepositoryGuid, IList<Guid> TagGuidList)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);

            try
            {
                var deleteTags = repositoryServiceProxy.RepositoryService.DeleteTags(RepositoryGuid, TagGuidList);
                repositoryServiceProxy.Close();
                return deleteTags;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the tags for the node's domain object type and id, and adds each one to the node.
        /// Returns true whenever no exception occurs, even if no tags were found.
        /// </summary>
        public bool GetTags(string EnginePostfix, Guid RepositoryGuid, NFNode Node)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);

            try
            {
                // ToList materializes the tags before the proxy is closed.
                var tags = repositoryServiceProxy.RepositoryService.GetTags(RepositoryGuid,
                                                                                           (NFDomainObjectType)Node.DomainObjectType,
                                                                                           Node.Id).ToList();

                repositoryServiceProxy.Close();

                foreach (var tag in tags)
                {
                    tag.State = NFEntityState.Unchanged;
                    foreach (var authorizationContext in tag.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }
                    // The tags are appended to the node after their states are reset, so the node
                    // receives them as unchanged.
                    Node.AddTag(tag);
                }

                return true;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns null when the service finds no tag, and the null check below skips the state
        /// reset in that case.
        /// </summary>
        public NFTag GetTag(string EnginePostfix, Guid RepositoryGuid, Guid TagGuid, bool WithAuthorizationContexts = false)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);

            try
            {
                // Authorization contexts are requested only when WithAuthorizationContexts is
                // true, and the loop below resets whatever collection comes back.
                var tag = repositoryServiceProxy.RepositoryService.GetTag(RepositoryGuid, TagGuid, WithAuthorizationContexts);

                repositoryServiceProxy.Close();

                if (tag != null)
                {
                    tag.State = NFEntityState.Unchanged;
                    foreach (var authorizationContext in tag.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }
                }

                return tag;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Both dictionaries are filled by the service through out parameters, and the method
        /// returns the service's bool.
        /// </summary>
        public bool GetAllTags(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid,
            out IDictionary<Guid, IList<NFTag>> FirstLevelTags,
            out IDictionary<Guid, IList<NFTag>> SecondLevelTags)
        {
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);
            try
            {
                var result = repositoryServiceProxy.RepositoryService.GetAllTags(RepositoryGuid, ProjectGuid,
                    out FirstLevelTags, out SecondLevelTags);

                repositoryServiceProxy.Close();

                // Each value is the list of tags for one key, and every tag and every context in
                // it is set to Unchanged. The same is done for the second-level dictionary below.
                foreach (var kvp in FirstLevelTags.Values)
                {
                    foreach (var tag in kvp)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }

                foreach (var kvp in SecondLevelTags.Values)
                {
                    foreach (var tag in kvp)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }


                return result;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }
        #endregion

        #region attached files

        /// <summary>
        /// Holt alle projektbezogenen Infos
        /// </summary>
        public IList<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(string EnginePostfix, Guid RepositoryGuid,
                                                                          Guid ProjectGuid,
                                                                          bool WithProjectIndependentFiles = true)
        {
            // With WithProjectIndependentFiles true by default, infos not tied to the project are
            // included as well.
            var repositoryServiceProxy = new NFRepositoryServiceProxy(EnginePostfix, null);
            try
            {
                // ToList materializes the infos before Close, so the state loop runs after the
                // connection is closed.
                var result =
                    repositoryServiceProxy.RepositoryService.GetFulltextIndexInfosForProject(RepositoryGuid,
                                                                                             ProjectGuid,
                                                                                             WithProjectIndependentFiles).
                        ToList();

                repositoryServiceProxy.Close();

                foreach (var nffulltextIndexInfo in result)
                {
                    nffulltextIndexInfo.State = NFEntityState.Unchanged;
                }

                return result;
            }
            catch (Exception exc)
            {
                repositoryServiceProxy.Abort();
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Adds no behaviour over the base implementation.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
