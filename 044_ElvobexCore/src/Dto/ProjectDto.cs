using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// A project holding ordered root structure nodes and table sheets, plus project-level data.
    /// </summary>
    [DataContract()]
    public sealed class ProjectDto : NodeDto
    {
        public ProjectDto()
        {
            this.EntityType = EntityType.Project;
            // RootNodesCount is a separate serialized value; nothing in this class keeps it in
            // step with RootNodes.
            this.RootNodesCount = 0;

            this.Data = new ProjectData();

            this.TableSheets = new List<TableSheetDto>();
            this.RootNodes = new List<StructureNodeDto>();
        }

        [DataMember()]
        public ProjectData Data { get; set; }

        /// <summary> 
        /// The RootNodes property gets the collection of RootNodes.
        /// </summary>
        [DataMember()]
        public IList<StructureNodeDto> RootNodes { get; private set; }

        [DataMember()]
        public Int32 RootNodesCount { get; set; }

        [DataMember()]
        public IList<TableSheetDto> TableSheets { get; private set; }

        public static ProjectDto CreateInstance()
        {
            var p = new ProjectDto();
            // A project is its own project scope, so ProjectId takes the project's own Id before
            // Initialize runs.
            p.ProjectId = p.Id;
            p.Initialize(true);
            p.Temporal.ReferencedOn = DateTimeOffset.Now;
            return p;
        }

        /// <summary> 
        /// The AddRootNode method adds a structure node to the RootNodes collection and sets its
        /// relationship attributes.
        /// </summary>
        public Int32 AddRootNode(StructureNodeDto node, int index = -1)
        {
            if (!this.RootNodes.Contains(node))
            {
                // Insertion follows the same one-based scheme as list item children. An
                // out-of-range index appends the node with SortIndex equal to Count + 1.
                if ((index >= 0) && (index < this.RootNodes.Count))
                {
                    if (node.SortIndex != index + 1)
                    {
                        node.SortIndex = index + 1;
                    }
                    this.RootNodes.Insert(index, node);
                    for (var i = index+1; i < this.RootNodes.Count; i++)
                    {
                        // The order of nodes could have changed; eg. if the user has manually ordered or dragged and dropped the nodes.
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
            // Parent link and path are set even when the node was already present, so calling this
            // again refreshes them.
            node.ParentId = this.Id;
            node.ParentEntityType = this.EntityType;
            node.SetPath(this);
            return this.RootNodes.Count;
        }

        /// <summary> 
        /// The AddTableSheet method adds a tablesheet to the TableSheets collection and sets its
        /// relationship attributes.
        /// </summary>
        public Int32 AddTableSheet(TableSheetDto sheet, int index = -1)
        {
            // Unlike AddRootNode, parent and path are set only when the sheet is newly added.
            if (!this.TableSheets.Contains(sheet))
            {
                if ((index >= 0) && (index < this.TableSheets.Count))
                {
                    if (sheet.SortIndex != index + 1)
                    {
                        sheet.SortIndex = index + 1;
                    }
                    this.TableSheets.Insert(index, sheet);
                    for (var i = index + 1; i < this.TableSheets.Count; i++)
                    {
                        // The order of sheets could have changed; eg. if the user has manually ordered or dragged and dropped the sheets.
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

        public override IEntityDto CreateClone(Boolean deepClone = false, Boolean withDependencies = true, Boolean newIds = true)
        {
            if (deepClone)
            {
                var project = this.DeepClone();
                if (newIds)
                {
                    project.CreateNewId();
                }
                return project;
            }

            var clone = this.MemberwiseClone() as ProjectDto;

            // Data is cloned on its own so the copy does not share the same ProjectData instance.
            clone.Data = this.Data.CreateClone();

            if (newIds)
            {
                // When new ids are created, ProjectId still holds the source project's Id, because
                // only Id changes here.
                clone.CreateNewId();
            }

            // Root nodes are never copied in a shallow clone.
            clone.TableSheets = new List<TableSheetDto>();
            clone.RootNodes = new List<StructureNodeDto>();

            clone.Authorizations = new List<Authorization>();
            foreach (var a in this.Authorizations)
            {
                clone.Authorizations.Add(a.CreateClone());
            }

            clone.ExternalReferences = new List<ExternalReference>();
            foreach (var er in this.ExternalReferences)
            {
                clone.ExternalReferences.Add(er.CreateClone());
            }

            // This second assignment replaces the empty list set above before sheets are cloned
            // into it.
            clone.TableSheets = new List<TableSheetDto>();
            if (withDependencies)
            {
                foreach (var t in this.TableSheets)
                {
                    // Each sheet is added through AddTableSheet so it takes a fresh SortIndex and
                    // is parented to the clone.
                    clone.AddTableSheet(t.CreateClone(deepClone, withDependencies, newIds) as TableSheetDto);
                }
            }

            clone.Annotations = new List<AnnotationDto>();
            if (withDependencies)
            {
                foreach (var a in this.Annotations)
                {
                    clone.AddAnnotation(a.CreateClone(deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }

            clone.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (var c in this.CustomEntities)
                {
                    clone.AddCustomEntity(c.CreateClone(deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }


            clone.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (var t in this.Tags)
                {
                    clone.AddTag(t.CreateClone(deepClone, withDependencies, newIds) as TagDto);
                }
            }

            return clone;
        }

        /// <summary> 
        /// The RemoveRootNode method removes a structure node from the RootNodes and clears its
        /// relationship attributes.
        /// </summary>
        public void RemoveRootNode(StructureNodeDto node)
        {
            if (this.RootNodes.Contains(node))
            {
                var index = this.RootNodes.IndexOf(node);
                this.RootNodes.Remove(node);
                // Later root nodes move down by one, skipping those with a negative sort index.
                for (var i = index; i < this.RootNodes.Count; i++)
                {
                    // The order of nodes could have changed; eg. if the user has manually ordered or dragged and dropped the nodes.
                    if (this.RootNodes[i].SortIndex >= 0)
                    {
                        this.RootNodes[i].SortIndex -= 1;
                    }
                }
                node.ParentId = Guid.Empty;
            }
        }

        /// <summary> 
        /// The RemoveTableSheet method removes a tablesheet from the TableSheets and clears its
        /// relationship attributes.
        /// </summary>
        public Int32 RemoveTableSheet(TableSheetDto sheet)
        {
            // Returns the zero-based position the sheet had, or -1 when it was not in the list.
            var index = -1;
            if (this.TableSheets.Contains(sheet))
            {
                index = this.TableSheets.IndexOf(sheet);
                this.TableSheets.Remove(sheet);
                for (var i = index; i < this.TableSheets.Count; i++)
                {
                    // The order of sheets could have changed; eg. if the user has manually ordered or dragged and dropped the sheets.
                    if (this.TableSheets[i].SortIndex >= 0)
                    {
                        this.TableSheets[i].SortIndex -= 1;
                    }
                }
                sheet.ParentId = Guid.Empty;
            }
            return index;
        }
    }
}
