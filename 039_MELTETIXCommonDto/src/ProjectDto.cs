/*
 * Defines the project node at the root of a node tree. It holds project data, an ordered list of
 * table sheets and an ordered list of root structure nodes, plus the annotations, custom entities
 * and tags inherited from NodeDto. CreateInstance builds a new project whose ProjectId is taken
 * from its own Id. The Add and Remove methods keep both ordered lists numbered by a 1-based
 * SortIndex and point each member back at the project. CreateClone copies the project either
 * through DeepClone or shallowly, re-creating its data and dependents.
 */
namespace MELTETIX.Common.Dto
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using MELTETIX.Common.Dto.ValueObjects;
    using MELTETIX.Common.Infrastructure;
    using MELTETIX.Common.Tools.Interfaces;

    [DataContract]
    public sealed class ProjectDto : NodeDto
    {
        #region Factory-Methods

        /// <summary>
        /// ProjectId is copied from Id before Initialize runs, so it holds the Id that the
        /// constructor left. ReferencedOn is then set from the system clock.
        /// </summary>
        public static new ProjectDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider)
        {
            var dto = new ProjectDto();
            dto.ProjectId = dto.Id;
            dto.Initialize(timeProvider, guidProvider);
            dto.Temporal.ReferencedOn = DateTimeOffset.Now;
            return dto;
        }

        #endregion

        /// <summary>
        /// Starts with RootNodesCount at 0, a new ProjectData and empty lists. AddRootNode and
        /// RemoveRootNode do not touch RootNodesCount, so within this class its value is
        /// independent of RootNodes.Count.
        /// </summary>
        public ProjectDto()
        {
            this.EntityType = EntityType.Project;
            this.RootNodesCount = 0;
            this.Data = new ProjectData();
            this.TableSheets = new List<TableSheetDto>();
            this.RootNodes = new List<StructureNodeDto>();
        }

        #region Public Properties

        [DataMember]
        public int RootNodesCount { get; set; }

        [DataMember]
        public ProjectData Data { get; set; }

        [DataMember]
        public IList<TableSheetDto> TableSheets { get; private set; }

        [DataMember]
        public IList<StructureNodeDto> RootNodes { get; private set; }

        #endregion Public Properties

        #region Overrides

        #region Clone

        /// <summary>
        /// The deep path copies through DeepClone and renews the Id when newIds is set. The shallow
        /// path gives the copy its own ProjectData through Data.CreateClone, since MemberwiseClone
        /// would otherwise share it. It starts RootNodes empty and copies Authorizations and
        /// ExternalReferences unconditionally. Table sheets, annotations, custom entities and tags
        /// are cloned only when withDependencies is true, and each is attached to the copy so that
        /// its ParentId is the copy's Id. Temporal and Description stay shared with the original.
        /// </summary>
        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            ProjectDto result;
            if (deepClone)
            {
                result = this.DeepClone();
                if (newIds)
                {
                    result.CreateNewId(guidProvider);
                }
            }
            else
            {
                result = this.MemberwiseClone() as ProjectDto;
                result.Data = this.Data.CreateClone();
                if (newIds)
                {
                    // CreateNewId runs before any dependent is attached, because the Add methods
                    // copy the current Id into each one.
                    result.CreateNewId(guidProvider);
                }

                result.TableSheets = new List<TableSheetDto>();
                // Root nodes are not copied in the shallow path.
                result.RootNodes = new List<StructureNodeDto>();

                result.Authorizations = new List<Authorization>();
                foreach (Authorization auth in Authorizations)
                {
                    result.Authorizations.Add(auth.CreateClone());
                }

                result.ExternalReferences = new List<ExternalReference>();
                foreach (ExternalReference extRef in ExternalReferences)
                {
                    result.ExternalReferences.Add(extRef.CreateClone());
                }

                result.TableSheets = new List<TableSheetDto>();
                if (withDependencies)
                {
                    foreach (var sheet in this.TableSheets)
                    {
                        // AddTableSheet appends each clone, so the clones are renumbered 1, 2, 3
                        // and so on in the order of this.TableSheets, whatever SortIndex they
                        // carried over.
                        result.AddTableSheet(sheet.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TableSheetDto);
                    }
                }

                result.Annotations = new List<AnnotationDto>();
                if (withDependencies)
                {
                    foreach (var annotation in this.Annotations)
                    {
                        result.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
                    }
                }

                result.CustomEntities = new List<CustomEntityDto>();
                if (withDependencies)
                {
                    foreach (var customEntity in this.CustomEntities)
                    {
                        result.AddCustomEntity(customEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                    }
                }

                result.Tags = new List<TagDto>();
                if (withDependencies)
                {
                    foreach (var tag in this.Tags)
                    {
                        result.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                    }
                }
            }

            return result;
        }

        #endregion Clone

        #endregion Overrides

        #region Public Members

        #region Structure Nodes

        /// <summary>
        /// Inserts node at index when 0 &lt;= index &lt; Count and otherwise appends it, setting
        /// its SortIndex to its 1-based position; later root nodes with a non-negative SortIndex
        /// move up by one. Example: with nodes 1 and 2 present, index 0 gives the new node 1 and
        /// the others 2 and 3, while index 5 appends it as 3. The parent fields and path are
        /// refreshed even when the node is already present, without reordering it.
        /// </summary>
        public int AddRootNode(StructureNodeDto node, int index = -1)
        {
            if (!this.RootNodes.Contains(node))
            {
                if (index >= 0 && index < this.RootNodes.Count)
                {
                    if (node.SortIndex != index + 1)
                    {
                        node.SortIndex = index + 1;
                    }

                    this.RootNodes.Insert(index, node);
                    for (int i = index + 1; i < this.RootNodes.Count; i++)
                    {
                        if (this.RootNodes[i].SortIndex >= 0)
                        {
                            this.RootNodes[i].SortIndex += 1;
                        }
                    }
                }
                else
                {
                    if (node.SortIndex != this.RootNodes.Count + 1)
                    {
                        node.SortIndex = this.RootNodes.Count + 1;
                    }

                    this.RootNodes.Add(node);
                }
            }

            node.ParentId = this.Id;
            node.ParentEntityType = this.EntityType;
            node.SetPath(this);

            return this.RootNodes.Count;
        }

        /// <summary>
        /// Removes node, lowers by one the SortIndex of each later non-negative entry and clears
        /// only its ParentId. Nodes that are not in the list are ignored.
        /// </summary>
        public void RemoveRootNode(StructureNodeDto node)
        {
            if (this.RootNodes.Contains(node))
            {
                var index = this.RootNodes.IndexOf(node);
                this.RootNodes.Remove(node);

                for (int i = index; i < this.RootNodes.Count; i++)
                {
                    if (this.RootNodes[i].SortIndex >= 0)
                    {
                        this.RootNodes[i].SortIndex -= 1;
                    }
                }

                node.ParentId = Guid.Empty;
            }
        }
        #endregion Structure Nodes

        /// <summary>
        /// Uses the same insert-or-append numbering as AddRootNode. Here, though, the parent fields
        /// and path are set only when the sheet is newly added, so passing a sheet already in the
        /// list changes nothing and just returns the count.
        /// </summary>
        public int AddTableSheet(TableSheetDto sheet, int index = -1)
        {
            if (!this.TableSheets.Contains(sheet))
            {
                if (index >= 0 && index < this.TableSheets.Count)
                {
                    if (sheet.SortIndex != index + 1)
                    {
                        sheet.SortIndex = index + 1;
                    }

                    this.TableSheets.Insert(index, sheet);
                    for (int i = index + 1; i < this.TableSheets.Count; i++)
                    {
                        if (this.TableSheets[i].SortIndex >= 0)
                        {
                            this.TableSheets[i].SortIndex += 1;
                        }
                    }
                }
                else
                {
                    if (sheet.SortIndex != this.TableSheets.Count + 1)
                    {
                        sheet.SortIndex = this.TableSheets.Count + 1;
                    }

                    this.TableSheets.Add(sheet);
                }

                sheet.ParentId = this.Id;
                sheet.ParentEntityType = this.EntityType;
                sheet.SetPath(this);
            }

            return this.TableSheets.Count;
        }

        /// <summary>
        /// Returns the position the sheet held before removal, or -1 when it was not in the list.
        /// Example: removing the second of three sheets returns 1 and renumbers the third from 3 to
        /// 2.
        /// </summary>
        public int RemoveTableSheet(TableSheetDto sheet)
        {
            int index = -1;
            if (this.TableSheets.Contains(sheet))
            {
                index = this.TableSheets.IndexOf(sheet);
                this.TableSheets.Remove(sheet);

                for (int i = index; i < this.TableSheets.Count; i++)
                {
                    if (this.TableSheets[i].SortIndex >= 0)
                    {
                        this.TableSheets[i].SortIndex -= 1;
                    }
                }

                sheet.ParentId = Guid.Empty;
            }

            return index;
        }

        #endregion Public Members

    }
}
