using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ServiceModel;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// Basis-Datenzugriff
    /// </summary>
    public partial class NFRepositoryService : INFRepositoryService, IDisposable
    {
        #region DomainObjects

        /// <summary>
        /// DomainObject-Existenzprüfung über Id.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="ObjectGuid"></param>
        /// <param name="DomainObjectType"></param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DomainObjectExists(Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType)
        {
            // The catch below runs the exception through the "ExceptionShieldingNFEngine" policy.
            // If the policy returns true and supplies a replacement, the replacement is thrown. In
            // every other case `throw;` rethrows the original with its stack trace intact. The
            // same pattern repeats in every operation of this class, so a policy change affects
            // all of them at once.
            try
            {
                // This runs under the caller's identity because of Impersonation =
                // ImpersonationOption.Required, so resolving the repository and accessing the
                // database both use the client's credentials. A null result means no data service
                // is available for this RepositoryGuid.
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // An unresolved repository is reported as "does not exist" rather than as an
                // error. Callers therefore cannot tell an unknown repository from a missing
                // object.
                if (oNFDataService != null) return oNFDataService.DomainObjectExists(ObjectGuid, DomainObjectType);
                return false;
            }
            catch (Exception ex1)
            {
                Exception target;
                // HandleException can return true without setting target. That case falls through
                // to `throw;` below, so the original exception is never swallowed here.
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    // Throwing the replacement starts a new stack trace. Only the exception that
                    // the policy built reaches the client.
                    throw target;
                }
                // This is a bare rethrow, not `throw ex1`, so the original stack trace is kept
                // when the policy does not replace the exception.
                throw;
            }
        }

        /// <summary>
        /// DomainObject Abfrage.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ObjectGuid">Id des DomainObjects.</param>
        /// <param name="DomainObjectType">DomainObjectType, in welchem Repository gesucht werden soll.</param>
        /// <returns>Gefundenes DomainObject, null wenn kein Treffer.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFDomainObject GetDomainObject(Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // The null contract from the summary applies both to an unknown object and to an
                // unresolved repository.
                if (oNFDataService != null) return oNFDataService.GetDomainObject(ObjectGuid, DomainObjectType);

                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// DomainObject speichern.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="Object">Zu speicherndes DomainObject.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveDomainObject(Guid RepositoryGuid, NFDomainObject Object,
            bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // UpdateFulltextIndex defaults to true, so every save refreshes the fulltext index
                // unless the caller opts out.
                if (oNFDataService != null) return oNFDataService.SaveDomainObject(Object, UpdateFulltextIndex);

                // When no data service is found, nothing is written and the save fails.
                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// DomainObject löschen.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="Object"></param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteDomainObject(Guid RepositoryGuid, NFDomainObject Object)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Without a data service, nothing is deleted and false is returned.
                if (oNFDataService != null) return oNFDataService.DeleteDomainObject(Object);

                return false;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Alle Knoten holen.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="FilterByNeedsFulltextIndexUpdate">Gibt an, ob wegen des Volltextindexes nach Requests gesucht wird.</param>
        /// <param name="PageNumber">Nummer der zu selectierenden Seite. Muss >= 1 sein.</param>
        /// <param name="PageSize">Größe der zu selectierenden Seite. Muss >= 1, falls PageNumber übergeben wird.</param>
        /// <returns>IEnumerable mit allen gefundenen Knoten.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFNode> GetAllNodes(Guid RepositoryGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Paging values are passed through unchecked. With the defaults PageNumber = 0 and
                // PageSize = 0 no page is requested. Once PageNumber is given, the documented rule
                // requires PageNumber >= 1 and PageSize >= 1.
                if (oNFDataService != null)
                    return oNFDataService.GetAllNodes(FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize);

                // An unresolved repository yields a fresh empty list, never null, so callers can
                // enumerate the result directly.
                return new List<NFNode>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Alle Knoten eines Projektes holen.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des Projektes, für welches die Knoten geholt werden sollen.</param>
        /// <param name="FilterByNeedsFulltextIndexUpdate">Gibt an, ob wegen des Volltextindexes nach Requests gesucht wird.</param>
        /// <param name="PageNumber">Nummer der zu selectierenden Seite.</param>
        /// <param name="PageSize">Größe der zu selectierenden Seite.</param>
        /// <returns>IEnumerable mit allen gefundenen Knoten des Projektes.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFNode> GetAllNodesForProject(Guid RepositoryGuid, Guid ProjectGuid, bool FilterByNeedsFulltextIndexUpdate = false, int PageNumber = 0, int PageSize = 0)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // This follows the same paging rules as GetAllNodes.
                if (oNFDataService != null)
                    return oNFDataService.GetAllNodesForProject(ProjectGuid, FilterByNeedsFulltextIndexUpdate, PageNumber, PageSize);

                return new List<NFNode>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Speichern mehrerer Knoten.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="Nodes">Knoten, welche gespeichert werden sollen.</param>
        /// <returns>NFSaveResult, Enum, gibt den Speichererfolg an.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveNodes(Guid RepositoryGuid, IEnumerable<NFNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // The data service fills the ConcurrencyItemBag by ref, and the updated bag goes
                // back to the client for its next optimistic-concurrency save. Without a data
                // service the bag is returned unchanged.
                if (oNFDataService != null)
                    return oNFDataService.SaveNodes(Nodes, ref ConcurrencyItemBag);

                // As with the other saves, a missing data service stores nothing and fails.
                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }


        /// <summary>
        /// Alle NFNodeInfo für Knoten, welche nicht im Index enthalten sind holen.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFNodeInfo> GetFailedUpdateNodeInfos(Guid RepositoryGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // These are the nodes that are not in the fulltext index. An unresolved repository
                // gives an empty list.
                if (oNFDataService != null)
                    return oNFDataService.GetFailedUpdateNodeInfos();

                return new List<NFNodeInfo>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        #endregion

        #region Project

        /// <summary>
        /// Komplettes Projekt speichern (löschen, neu einfügen sehr schnell, erspart viele SELECTs gegenüber speichern einzelner neuer/verändererter Items).
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="Project"></param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveCompleteProject(Guid RepositoryGuid, NFProject Project,
            bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // According to the summary, this path deletes and reinserts the whole project
                // instead of comparing individual items. Every stored part of the project is
                // therefore rewritten, not only the changed items.
                if (oNFDataService != null)
                    return oNFDataService.SaveCompleteProject(Project, UpdateFulltextIndex);

                // Nothing is saved here, and the save fails.
                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Projekt speichern.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="Project"></param>
        /// <param name="DeepSave">Bestimmt, ob Projekt tief gespeichert werden soll. Muss immer true sein, weil nur bei DeepSave=true NFSaveStructureNode sowie NFSaveChilds ausgeführt wird.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveProject(Guid RepositoryGuid, NFProject Project,
            ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true,
            bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Per the parameter documentation, DeepSave must stay true. Only a deep save
                // stores structure nodes and child objects. The ref bag is updated by the data
                // service.
                if (oNFDataService != null)
                    return oNFDataService.SaveProject(Project, ref ConcurrencyItemBag, DeepSave,
                        UpdateFulltextIndex);

                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Projekt löschen.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="ProjectGuid">Id des Projektes, welches gelöscht werden soll.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteProject(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Without a data service, no project is deleted and false is returned.
                if (oNFDataService != null)
                    return oNFDataService.DeleteProject(ProjectGuid);

                return false;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Projekt laden.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="ProjectGuid">Id des Projektes.</param>
        /// <param name="Recursive">Bestimmt ob das Projekt rekursiv geholt wird.</param>
        /// <param name="WithRelationColumns">Legt fest ob die Relationsschlüssel Spalten geholt werden.
        /// Normalerweise braucht man keine einzelnen Relationsschlüssel, nur die kompletten Relationen.
        /// Die Relationen lädt NFRepositoryService.GetProject automatisch mit.
        /// Falls Relationsschlüssel oder Fremdschlüssel zu einer NFNodeInfo benötigt werden, muss auch Recursive=true gesetzt werden.
        /// GetProject lädt dann für alle Objekte alle einzelnen Relationsschlüssel und Fremdschlüssel.
        /// </param>
        /// <param name="WithItems">Bestimmt ob Eigenschaften mitgeladen werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob Anmerkungen mitgeladen werden sollen.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob Berechtigungskontexte mitgeladen werden sollen.</param>
        /// <param name="WithDocumentLinks">Bestimmt ob Dokumentverknüpfungen mitgeladen werden sollen.</param>
        /// <param name="WithTags">Bestimmt ob Tags mitgeladen werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFProject GetProject(Guid RepositoryGuid, Guid ProjectGuid, bool Recursive = false,
            bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // The flags are forwarded in declaration order. Adding or reordering a flag on
                // either side silently shifts the meaning of every flag after it. Relation keys
                // per object are only loaded when Recursive is also true.
                if (oNFDataService != null)
                    return oNFDataService.GetProject(ProjectGuid, Recursive, WithRelationColumns, WithItems,
                        WithAnnotations, WithAuthorizationContexts, WithDocumentLinks, WithTags);

                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Projekt schnell laden.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="ProjectGuid">Id des Projektes.</param>
        /// <param name="WithRelationColumns">Legt fest ob die Relationsschlüssel Spalten geholt werden.
        /// Normalerweise braucht man keine einzelnen Relationsschlüssel, nur die kompletten Relationen.
        /// Die Relationen lädt NFRepositoryService.GetProject automatisch mit.
        /// Falls Relationsschlüssel oder Fremdschlüssel zu einer NFNodeInfo benötigt werden, muss auch Recursive=true gesetzt werden.
        /// GetProject lädt dann für alle Objekte alle einzelnen Relationsschlüssel und Fremdschlüssel.
        /// </param>
        /// <param name="WithItems">Bestimmt ob Eigenschaften mitgeladen werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob Anmerkungen mitgeladen werden sollen.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob Berechtigungskontexte mitgeladen werden sollen.</param>
        /// <param name="WithDocumentLinks">Bestimmt ob Dokumentverknüpfungen mitgeladen werden sollen.</param>
        /// <param name="WithTags">Bestimmt ob Tags mitgeladen werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFProject GetProjectQuick(Guid RepositoryGuid, Guid ProjectGuid, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false)
        {
            try
            {
                // This takes the same flags as GetProject minus Recursive.
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                if (oNFDataService != null)
                    return oNFDataService.GetProjectQuick(ProjectGuid, WithRelationColumns, WithItems,
                        WithAnnotations, WithAuthorizationContexts, WithDocumentLinks, WithTags);

                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Projekt,ohne Strukturverbund bzw. StructureNodeGuid laden.
        /// </summary>
        /// <param name="RepositoryGuid"></param>
        /// <param name="ProjectGuid">Id des Projektes , welches geholt werden soll.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFProject GetProjectForOpen(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // This loads the project without its structure-node tree.
                if (oNFDataService != null) return oNFDataService.GetProjectForOpen(ProjectGuid);

                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Alle Projekte im Repository laden.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Ziel Bereichsdatenbank.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFProject> GetProjects(Guid RepositoryGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // An unresolved repository gives an empty list, not null.
                if (oNFDataService != null) return oNFDataService.GetProjects();

                return new List<NFProject>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Erstellt einen Deep Copy eines Projektes aus einer Bereichsdatenbank in eine andere.
        /// 
        /// Alle enthaltenden Objekte erhalten neue Ids für den Deep Copy.
        /// 
        /// </summary>
        /// <param name="RepositoryGuid">Id der Quell Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des zu kopierenden Projektes.</param>
        /// <param name="TargetRepositoryGuid">Id der Ziel Bereichsdatenbank.</param>
        /// <returns>Id des neuen Projektes.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid CreateDeepCopyOfProject(Guid RepositoryGuid, Guid ProjectGuid, Guid TargetRepositoryGuid)
        {
            // Guid.Empty is the "no copy made" result. It is returned when either repository
            // cannot be resolved or when the target save does not report ResultOk.
            Guid oProjectGuid = Guid.Empty;

            try
            {
                // A fresh bag is created for the single save into the target. It is not returned
                // to the client.
                NFConcurrencyItemBag oConcurrencyItemBag = new NFConcurrencyItemBag();

                // Both data services are resolved before any check, so an unknown source or target
                // repository leads to the same Guid.Empty result.
                INFRepositoryDataService oSourceNFDataService = GetRepositoryDataService(RepositoryGuid);
                INFRepositoryDataService oTargetNFDataService = GetRepositoryDataService(TargetRepositoryGuid);

                if (oSourceNFDataService != null && oTargetNFDataService != null)
                {
                    // The source is loaded with positional flags: Recursive, WithRelationColumns,
                    // WithItems, WithAnnotations and WithAuthorizationContexts are true, while
                    // WithDocumentLinks and WithTags are false. Document links and tags are
                    // therefore not loaded and not part of the copy. If GetProject returns null,
                    // the CreateClone call throws, and that exception goes through the shielding
                    // policy. If the clone is not an NFProject, oProject is null and is passed to
                    // the save below.
                    NFProject oProject =
                        oSourceNFDataService.GetProject(ProjectGuid, true, true, true, true, true, false, false)
                            .CreateClone(true, true, true, true) as NFProject;

                    // The clone is saved deep and with a fulltext-index update. Per the DeepSave
                    // rule, a deep save is required to store the structure nodes and child objects
                    // of the copy.
                    if (oTargetNFDataService.SaveProject(oProject, ref oConcurrencyItemBag, true, true) == NFSaveResult.Ok)
                    {
                        // The Id is read from the clone, which according to the summary carries
                        // new ids. It is therefore the new project's id in the target, not
                        // ProjectGuid.
                        oProjectGuid = oProject.Id;
                    }
                }

                return oProjectGuid;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// GetSyncCopyMap.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des Projektes für welches die Knoten geholt werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Dictionary<Guid, List<Guid>> GetSyncCopyMap(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // An unresolved repository gives an empty dictionary, never null.
                if (oNFDataService != null) return oNFDataService.GetSyncCopyMap(ProjectGuid);

                return new Dictionary<Guid, List<Guid>>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Gibt die Id des Pfades aufsteigend startend vom StructureNode bis zur Wurzel zurück.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuid">Id des NFStructureNode.</param>
        /// <returns>Id des Pfades.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Guid> GetPathBottomUp(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // The path is ordered from the given structure node up to the root. An unresolved
                // repository gives an empty sequence.
                if (oNFDataService != null)
                    return oNFDataService.GetPathBottomUp(StructureNodeGuid);

                return new List<Guid>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Liste aller Doc IDs holen, die zu einem Projekt gehören
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des Projektes</param>
        /// <param name="WithProjectIndependentFiles">including ProjectIndependentFiles</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<int> GetDocIdsForProject(Guid RepositoryGuid, Guid ProjectGuid, bool WithProjectIndependentFiles = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // WithProjectIndependentFiles defaults to true, so project-independent files are
                // included unless the caller excludes them.
                if (oNFDataService != null)
                    return oNFDataService.GetDocIdsForProject(ProjectGuid, WithProjectIndependentFiles);

                return new List<int>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Gibt die Anzahl Objekte eines Projektes für ein Domainobjekt zurück.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des Projektes für welches die Objekte geholt werden sollen.</param>
        /// <param name="DomainObjectType">Domainobjekttyp der Objekte.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public int GetObjectCountForProject(Guid RepositoryGuid, Guid ProjectGuid, NFDomainObjectType DomainObjectType)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Zero is returned both for an empty project and for an unresolved repository.
                if (oNFDataService != null)
                    return oNFDataService.GetObjectCountForProject(ProjectGuid, DomainObjectType);

                return 0;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// vorhandene Verweise auf Objekten löschen, die aber nicht mehr existieren.
        /// z.B. alle AuthorizationContextIds einer Eigenschaft prüfen, ob der AC noch existiert, andernfalls löschen !
        /// </summary>
        /// <param name="ProjectGuid">Id des Projektes</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool CleanAndPurgeProject(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // This removes references to objects that no longer exist, for example
                // authorization context ids on a property. Without a data service nothing is
                // purged and false is returned.
                if (oNFDataService != null) return oNFDataService.CleanAndPurgeProject(ProjectGuid);

                return false;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }
        #endregion

        #region StructureNode

        /// <summary>
        /// Speichert einen Knoten eines NFStructureNode-Baumes.
        /// 
        /// Hier wird nur der im Parameter übergebene NFStructureNode selbst gespeichert.
        /// 
        /// NFStructureNode.NFChildsList wird nicht verändert, NFStructureNode-Childs werden nicht gespeichert.
        /// 
        /// Zum speichern eines kompletten NFStructureNode-Baumes müssen alle NFStructureNode.NFChildsList rekursiv abgearbeitet werden und jeder angetroffene NFStructureNode-Child durch SaveStructureNode gespeichert werden.
        /// 
        /// Müssen Knoten nach einem ChildList.Add() im Client gespeichert werden, wird die Eigenschaft SortNumber eines Node aktualisiert.
        /// 
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="Node">NFStructureNode, welcher gespeichert werden soll.</param>
        /// <param name="DeepSave">Bestimmt ob die kompletten NFNode des NFStructureNode ebenfalls gespeichert werden sollen.</param>
        /// <param name="ConcurrencyItemBag">Eine Prüfsumme für optimistische Nebenläufigkeit</param>
        /// <returns>NFSaveResult, Enum, gibt den Speichererfolg an.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveStructureNode(Guid RepositoryGuid, NFStructureNode Node, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Only this node is stored. Its NFChildsList is not saved, so a whole tree needs
                // one call per node. After a client-side ChildList.Add(), SortNumber is updated on
                // save. The ref bag carries the concurrency state back to the client.
                if (oNFDataService != null)
                    return oNFDataService.SaveStructureNode(Node, ref ConcurrencyItemBag, DeepSave,
                        UpdateFulltextIndex);

                // Nothing is saved here, and the save fails.
                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// speichert mehrere StructureNodes.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="Nodes">StructureNodes zum Speicher.n</param>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveStructureNodes(Guid RepositoryGuid, IEnumerable<NFStructureNode> Nodes, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // This saves several structure nodes in one call and shares one concurrency bag
                // among them.
                if (oNFDataService != null)
                    return oNFDataService.SaveStructureNodes(Nodes,
                        ref ConcurrencyItemBag, UpdateFulltextIndex);

                return NFSaveResult.OtherException;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Löscht einen NFStructureNode und alle zugehörigen Childs.
        /// 
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuid">Id des zu löschenden NFStructureNode.</param>
        /// <returns>Wahr wenn erfolgreich.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Per the summary, deleting a structure node also deletes all of its children.
                if (oNFDataService != null)
                    return oNFDataService.DeleteStructureNode(StructureNodeGuid);

                return false;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Liefert einen Array mit NFStructureNode eines Projektes, welche die RootNodes darstellen.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="ProjectGuid">Id des Projektes, für welches die RootNodes geholt werden sollen.</param>
        /// <param name="WithChildren">Bestimmt ob die Childs der Root-Knoten vorgeladen werden sollen.</param>
        /// <param name="WithRelationColumns">Bestimmt ob die Relationsschlüssel vorgeladen werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob die Annotations vorgeladen werden sollen.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob die AC vorgeladen werden sollen.</param>
        /// <param name="WithAttachments">Bestimmt ob die Attachments vorgeladen werden sollen.</param>
        /// <param name="WithTags">Bestimmt ob die Tags vorgeladen werden sollen.</param>
        /// <returns>Ein IEnumerable mit NFStructureNode welche die Root-Knoten darstellen.</returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFStructureNode> GetRootNodes(Guid RepositoryGuid, Guid ProjectGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // An unresolved repository gives an empty list.
                if (oNFDataService != null)
                    return oNFDataService.GetRootNodes(ProjectGuid, WithChildren, WithRelationColumns,
                        WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);

                return new List<NFStructureNode>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Holt einen kompletten Kindbaum eines StructureNodes.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuid">Id des StructureNodes, von welchem der Kindbaum ermittelt werden soll.</param>
        /// <param name="WithChildren">Bestimmt ob Yhe StructureNodes weiter geladen werden sollen.</param>
        /// <param name="WithRelationColumns">Bestimmt ob Relationsschlüssel weiterhin geholt werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob eventuelle Annotationen geholt werden.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob Berechtigungskontexte geholt werden.</param>
        /// <param name="WithAttachments">Bestimmt ob Dokumentverknüpfungen weiter geholt werden.</param>
        /// <param name="WithTags">Bestimmt ob Tags geholt werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFStructureNode> GetStructureNodeChildren(Guid RepositoryGuid, Guid StructureNodeGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = true, bool WithAttachments = true, bool WithTags = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Unlike most loaders here, this one defaults WithAuthorizationContexts,
                // WithAttachments and WithTags to true. Callers that omit these flags get the
                // extra data loaded.
                if (oNFDataService != null)
                    return oNFDataService.GetStructureNodeChildren(StructureNodeGuid, WithChildren,
                        WithRelationColumns, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);

                return new List<NFStructureNode>();
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Liefert die Anzahl Kinder eines Knoten.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuid">Id des zu prüfenden Knoten.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public int GetStructureNodeChildrenCount(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // Zero is returned both for a leaf node and for an unresolved repository.
                if (oNFDataService != null) return oNFDataService.GetStructureNodeChildrenCount(StructureNodeGuid);

                return 0;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// Einen StructureNode und den zugehörigen NFNode holen, der auch alle Childs lädt.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuid"></param>
        /// <param name="Recursive">Bestimmt ob der StructureNode rekursiv in allen Childs geholt werden soll.</param>
        /// <param name="WithChildren">Bestimmt ob die Childs geholt werden sollen.</param>
        /// <param name="WithRelationColumns">Bestimmt ob die Relationsschlüssel des NFNode zusätzlich geholt werden sollen.
        /// Da GetStructureNode relationale Bäume liefert und somit immer mit Relationsspalten sind, 
        /// ist dieses Flag in diesem Kontext nur selten für Aufrufer relevant. Zum Beispiel, wenn
        /// die Relationsinformation in einen DomainObjektbaum eingearbeitet werden muss.
        /// Normalerweise braucht man keine einzelnen Relationsschlüssel, nur die kompletten Relationen.
        /// Die Relationen lädt NFRepositoryService.GetStructureNode automatisch mit.
        /// Falls Relationsschlüssel oder Fremdschlüssel zu einer NFNodeInfo benötigt werden, muss auch Recursive=true gesetzt werden.
        /// GetStructureNode lädt dann für jeden NFNode alle einzelnen Relationsschlüssel und Fremdschlüssel.
        /// </param>
        /// <param name="WithItems">Bestimmt ob die DomainEigenschaften des NFNode zusätzlich geholt werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob die Annotations des NFNode zusätzlich geholt werden sollen.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob die AC des NFNode zusätzlich geholt werden sollen.</param>
        /// <param name="WithDocumentLinks">Bestimmt ob die Dokumentverknüpfungen des NFNode zusätzlich geholt werden sollen.</param>
        /// <param name="WithTags">Bestimmt ob die Tags des NFNode zusätzlich geholt werden sollen.</param>
        /// <param name="WithLinkNodes">Bestimmt ob Verknüpfungen zusätzlich ausgewertet werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFStructureNode GetStructureNode(Guid RepositoryGuid, Guid StructureNodeGuid,
            bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false,
            bool WithItems = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithDocumentLinks = false,
            bool WithTags = false, bool WithLinkNodes = true)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // WithLinkNodes defaults to true, unlike the other flags. Relations are always
                // loaded. WithRelationColumns adds the individual relation and foreign keys only
                // together with Recursive = true.
                if (oNFDataService != null)
                    return oNFDataService.GetStructureNode(StructureNodeGuid, Recursive, WithChildren,
                        WithRelationColumns,
                        WithItems, WithAnnotations, WithAuthorizationContexts, WithDocumentLinks, WithTags,
                        WithLinkNodes);

                // This returns null both for an unknown structure node and for an unresolved
                // repository.
                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        /// <summary>
        /// StructureNodes holen.
        /// </summary>
        /// <param name="RepositoryGuid">Id der Bereichsdatenbank.</param>
        /// <param name="StructureNodeGuidList">Liste der Ids, welche geholt werden sollen.</param>
        /// <param name="Recursive">Bestimmt opb rekursiv geholt wied.</param>
        /// <param name="WithChildren">Bestimmt ob Childs geholt werden sollen.</param>
        /// <param name="WithRelationColumns">Bestimmt ob Relationsschlüssel geholt werden sollen.</param>
        /// <param name="WithItems">Bestimmt ob die Eigenschaften geholt werden sollen.</param>
        /// <param name="WithAnnotations">Bestimmt ob die Anmerkungen geholt werden sollen.</param>
        /// <param name="WithAuthorizationContexts">Bestimmt ob die Berechtigungskontexte geholt werden sollen.</param>
        /// <param name="WithDocumentLinks">Bestimmt ob die Dokumentverknüpfungen geholt werden sollen.</param>
        /// <param name="WithTags">Bestimmt ob die Tags geholt werden sollen.</param>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFStructureNode> GetStructureNodesById(Guid RepositoryGuid, IList<Guid> StructureNodeGuidList,
            bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false,
            bool WithItems = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithDocumentLinks = false, bool WithTags = false)
        {
            try
            {
                INFRepositoryDataService oNFDataService = GetRepositoryDataService(RepositoryGuid);

                // The id list is passed through as given. Handling of duplicates, an empty list or
                // null is left to the data service.
                if (oNFDataService != null)
                    return oNFDataService.GetStructureNodesById(StructureNodeGuidList, Recursive, WithChildren,
                        WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithDocumentLinks,
                        WithTags);

                // Unlike the other list operations, this one returns null rather than an empty
                // list when the repository cannot be resolved, so callers must check for null
                // before enumerating.
                return null;
            }
            catch (Exception ex1)
            {
                Exception target;
                bool shieldException = this.ExceptionManager.HandleException(ex1, "ExceptionShieldingNFEngine", out target);
                if ((shieldException) && (target != null))
                {
                    throw target;
                }
                throw;
            }
        }

        #endregion
    }
}
