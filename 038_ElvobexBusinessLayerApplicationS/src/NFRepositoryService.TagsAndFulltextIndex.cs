/*
 * Exposes repository tag and fulltext-index operations as WCF service methods that run under the
 * caller's impersonated Windows identity. Each method first resolves a repository data service
 * from the repository Guid. The fulltext methods pass the call straight to that service.
 * GetAllTags instead walks a project's node list and builds two dictionaries of NFTag objects:
 * first-level tags keyed by their parent node id, and second-level tags keyed by the Id of the
 * last first-level tag built before them. Every method sends exceptions through the
 * "ExceptionShieldingNFEngine" policy and then throws, either the policy's replacement exception
 * or the original one.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Elvobex.Common;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using System.ServiceModel;
using Elvobex.DataAccessLayer;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using ZetaLongPaths;
using Elvobex.Tools;
using System.Data.SqlClient;
using LogicalTypeMapping = Elvobex.Common.NFLogicalType;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    public partial class NFRepositoryService
        : INFRepositoryService, IDisposable
    {
        #region INFRepositoryService Members

        #region Sonstiges

        /// <summary>
        /// Builds property-definition tags from the project's FirstLevelTag and SecondLevelTag
        /// nodes and always returns true; failures surface as exceptions. The loop depends on node
        /// order: each SecondLevelTag reads PropertyName, FirstLevelCounter and FirstLevelGuid as
        /// left by earlier nodes, so a parent has to arrive before its children.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool GetAllTags(Guid RepositoryGuid, Guid ProjectGuid, out IDictionary<Guid, IList<NFTag>> FirstLevelTags, out IDictionary<Guid, IList<NFTag>> SecondLevelTags)
        {
            try
            {
                INFRepositoryDataService Rds = this.GetRepositoryDataService(RepositoryGuid);

                // Both out dictionaries are created before any node is read, so a project without
                // tag nodes yields two empty dictionaries.
                FirstLevelTags = new Dictionary<Guid, IList<NFTag>>();
                SecondLevelTags = new Dictionary<Guid, IList<NFTag>>();

                // FirstLevelCounter is a nesting depth: 1 routes a SecondLevelTag into
                // FirstLevelTags, 2 routes it into SecondLevelTags, and any other value drops the
                // node. The two PropertyToAssign counters choose the Context slot for the next tag
                // on each level.
                int FirstLevelCounter = 0;
                int PropertyToAssignFirstLevel = 0;
                int PropertyToAssignSecondLevel = 0;


                string PropertyName = "";
                Guid FirstLevelGuid = Guid.Empty;

                // Starting at -1 means the first tag node can never count as moving up, because
                // only levels of zero or more are compared.
                int currentLevel = -1;

                var allNodes = Rds.GetNodeInfosDepthFirstTopDown(ProjectGuid, false, false, true, false, false, false, false, false);

                foreach (var Kvp in allNodes)
                {
                    if (Kvp.Value.NodeLogicalType == (int)LogicalTypeMapping.FirstLevelTag)
                    {
                        // Any step to a shallower level lowers the counter by exactly one, however
                        // many levels are skipped.
                        if (Kvp.Value.Level >= 0 && Kvp.Value.Level < currentLevel)
                        {
                            FirstLevelCounter--;
                        }

                        

                        // A FirstLevelTag directly under an OrderedList begins a new top-level
                        // property. It resets the depth to 1, moves to the next first-level slot
                        // and restarts second-level numbering. A FirstLevelTag nested elsewhere
                        // goes one level deeper instead.
                        if (Kvp.Value.ParentNodeType == NFDomainObjectType.OrderedList)
                        {
                            FirstLevelCounter = 1;
                            PropertyToAssignFirstLevel++;
                            PropertyToAssignSecondLevel = 0;
                        }
                        else
                        {
                            FirstLevelCounter++;
                            PropertyToAssignSecondLevel++;
                        }

                        // When the titles match ignoring case, the earlier spelling is kept as the
                        // tag Title.
                        if (!Kvp.Value.NodeTitle.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            PropertyName = Kvp.Value.NodeTitle;
                        }

                        // Negative levels never update currentLevel, so they do not affect the
                        // next move-up check.
                        if (Kvp.Value.Level >= 0)
                        {
                            currentLevel = Kvp.Value.Level;
                        }
                    }
                    else if (Kvp.Value.NodeLogicalType == (int)LogicalTypeMapping.SecondLevelTag)
                    {
                        //Wenn der Knoten weiter oben ist, wird FirstLevelCounter heruntergesetzt
                        if (Kvp.Value.Level >= 0 && Kvp.Value.Level < currentLevel)
                        {
                            FirstLevelCounter--;
                        }

                        // Example: an OrderedList holds FirstLevelTag "Color" (counter 1, first
                        // slot 1, second slot 0). Its SecondLevelTag "Red" becomes a
                        // FirstLevelTags entry with Context $NF_Property1. A FirstLevelTag nested
                        // under "Red" sets counter 2 and second slot 1, so the SecondLevelTag
                        // "Small" below it goes into SecondLevelTags under Red's tag Id with
                        // Context $NF_Property2.
                        if (FirstLevelCounter == 1)
                        {
                            if(!FirstLevelTags.ContainsKey(Kvp.Value.ParentId))
                            {
                                FirstLevelTags.Add(Kvp.Value.ParentId, new List<NFTag>());
                            }

                            NFTag newTag = NFTag.GetInstance(ProjectGuid);
                            newTag.Type = "String";
                            newTag.Name = "$NF_PropertyDefinition";
                            newTag.SortIndex = Kvp.Value.NodeSortIndex;
                            newTag.Title = PropertyName;
                            newTag.ValueString = Kvp.Value.NodeTitle;
                            newTag.ContextValue = Kvp.Value.Id.ToString();

                            // First-level slots 1, 2 and 3 map to the odd property contexts. A
                            // fourth or later first-level property gets no Context assigned here.
                            if (PropertyToAssignFirstLevel == 1)
                            {
                                newTag.Context = "$NF_Property1";
                            }
                            else if (PropertyToAssignFirstLevel == 2)
                            {
                                newTag.Context = "$NF_Property3";
                            }
                            else if (PropertyToAssignFirstLevel == 3)
                            {
                                newTag.Context = "$NF_Property5";
                            }


                            // Searches every node for a StickyNote whose parent is this tag node.
                            // Only the first match is used, and only when it has RTF content; its
                            // node id is stored as text.
                            var remarks = allNodes.FirstOrDefault(n => n.Value.NodeType == NFDomainObjectType.StickyNote && n.Value.ParentId == Kvp.Value.Id);
                            // FirstOrDefault returns a default pair with a null Value when nothing
                            // matches, so the comparison has to run before Value is read.
                            if (!remarks.Equals(default(KeyValuePair<Guid, NFNodeInfo>)) && remarks.Value.HasRtfTextContent)
                            {
                                newTag.Remarks = remarks.Value.Id.ToString();
                            }

                            FirstLevelTags[Kvp.Value.ParentId].Add(newTag);

                            // Records this tag's generated Id, not the node id, as the key under
                            // which the following second-level tags are grouped.
                            FirstLevelGuid = newTag.Id;
                        }
                        else if (FirstLevelCounter == 2)
                        {
                            // This key is whichever first-level tag was built last. If none has
                            // been built yet, the key is Guid.Empty.
                            if (!SecondLevelTags.ContainsKey(FirstLevelGuid))
                            {
                                SecondLevelTags.Add(FirstLevelGuid, new List<NFTag>());
                            }

                            NFTag newTag = NFTag.GetInstance(ProjectGuid);
                            newTag.Type = "String";
                            newTag.Name = "$NF_PropertyDefinition";
                            newTag.SortIndex = Kvp.Value.NodeSortIndex;
                            newTag.Title = PropertyName;

                            newTag.ValueString = Kvp.Value.NodeTitle;
                            newTag.ContextValue = Kvp.Value.Id.ToString();

                            // Second-level slots 1, 2 and 3 map to the even property contexts;
                            // later slots get no Context.
                            if (PropertyToAssignSecondLevel == 1)
                            {
                                newTag.Context = "$NF_Property2";
                            }
                            else if (PropertyToAssignSecondLevel == 2)
                            {
                                newTag.Context = "$NF_Property4";
                            }
                            else if (PropertyToAssignSecondLevel == 3)
                            {
                                newTag.Context = "$NF_Property6";
                            }

                            var remarks = allNodes.FirstOrDefault(n => n.Value.NodeType == NFDomainObjectType.StickyNote && n.Value.ParentId == Kvp.Value.Id);
                            if (!remarks.Equals(default(KeyValuePair<Guid, NFNodeInfo>)) && remarks.Value.HasRtfTextContent)
                            {
                                newTag.Remarks = remarks.Value.Id.ToString();
                            }

                            SecondLevelTags[FirstLevelGuid].Add(newTag);
                            // Each second-level tag also moves the slot forward, so a nested
                            // FirstLevelTag and each of its SecondLevelTags both advance the same
                            // counter.
                            PropertyToAssignSecondLevel++;
                        }

                        if (Kvp.Value.Level >= 0)
                        {
                            currentLevel = Kvp.Value.Level;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Exception NewEx = null;

                // When the policy returns true and supplies a replacement, that replacement is
                // thrown in place of the original. Otherwise the bare throw below rethrows the
                // original with its stack trace intact, so this block never swallows an error.
                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out NewEx))
                {
                    if (NewEx != null)
                    {
                        throw NewEx;
                    }
                }

                throw;
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveFulltextIndexInfos(System.Guid RepositoryGuid, IEnumerable<NFFulltextIndexInfo> FulltextIndexInfos)
        {
            try
            {
                INFRepositoryDataService Rds = this.GetRepositoryDataService(RepositoryGuid);

                // When no data service is found for the repository, nothing is saved and the
                // call fails.
                if (Rds != null)
                {
                    return Rds.SaveFulltextIndexInfos(FulltextIndexInfos);
                }

                return NFSaveResult.OtherException;
            }
            catch (Exception ex)
            {
                Exception NewEx = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out NewEx))
                {
                    if (NewEx != null)
                    {
                        throw NewEx;
                    }
                }

                throw;
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteFulltextIndexInfos(System.Guid RepositoryGuid, IList<Guid> DomainObjectIGuidList)
        {
            try
            {
                // A missing data service makes this method return false without deleting anything.
                INFRepositoryDataService Rds = this.GetRepositoryDataService(RepositoryGuid);

                if (Rds != null)
                {
                    return Rds.DeleteFulltextIndexInfos(DomainObjectIGuidList);
                }

                return false;
            }
            catch (Exception ex)
            {
                Exception NewEx = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out NewEx))
                {
                    if (NewEx != null)
                    {
                        throw NewEx;
                    }
                }

                throw;
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfos(System.Guid RepositoryGuid, IList<Guid> DomainObjectIGuidList)
        {
            try
            {
                // A missing data service gives an empty list rather than null, so callers can
                // enumerate the result without a null check.
                INFRepositoryDataService Rds = this.GetRepositoryDataService(RepositoryGuid);

                if (Rds != null)
                {
                    return Rds.GetFulltextIndexInfos(DomainObjectIGuidList);
                }

                return new List<NFFulltextIndexInfo>();
            }
            catch (Exception ex)
            {
                Exception NewEx = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out NewEx))
                {
                    if (NewEx != null)
                    {
                        throw NewEx;
                    }
                }

                throw;
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFFulltextIndexInfo> GetFulltextIndexInfosForProject(System.Guid RepositoryGuid, System.Guid ProjectGuid, bool WithProjectIndependentFiles = true)
        {
            try
            {
                // WithProjectIndependentFiles is passed through unchanged, defaulting to true when
                // the caller omits it; an unresolved repository again yields an empty list.
                INFRepositoryDataService Rds = this.GetRepositoryDataService(RepositoryGuid);

                if (Rds != null)
                {
                    return Rds.GetFulltextIndexInfosForProject(ProjectGuid, WithProjectIndependentFiles);
                }

                return new List<NFFulltextIndexInfo>();
            }
            catch (Exception ex)
            {
                Exception NewEx = null;

                if (ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out NewEx))
                {
                    if (NewEx != null)
                    {
                        throw NewEx;
                    }
                }

                throw;
            }
        }


        #endregion
        #endregion

        /// <summary>
        /// Returns the same text as the base implementation.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
