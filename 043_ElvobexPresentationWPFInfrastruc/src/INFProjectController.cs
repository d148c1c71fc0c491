/*
 * Declares the contract of a project controller. Its settable properties fall into groups by name
 * prefix: NewNode, CreateOpenUserProject, SelectOwnedProject and SelectTagDefinitions. Its methods
 * cover sync copy and last sync partner bookkeeping, finding nodes, opening, closing and deleting
 * projects, preparing a project as a file, and generating a test project.
 */
using System;
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFProjectController
    {
        /// <summary>
        /// Each NewNode member has both a getter and a setter, so an implementer must keep whatever
        /// a caller writes and return it on the next read.
        /// </summary>
        bool NewNodeCanInheritRelationColumns { get; set; }
        bool NewNodeCategorySelectionEnabled { get; set; }
        bool NewNodeAsSubNode { get; set; }
        bool NewNodeOk { get; set; }
        string NewNodeWindowTitle { get; set; }
        string NewNodeTitle { get; set; }
        bool NewNodeInheritsRelationColumns { get; set; }
        string NewNodeCategory { get; set; }
        int NewNodeCount { get; set; }

        bool CreateOpenUserProjectCreate { get; set; }
        bool CreateOpenUserProjectOpen { get; set; }
        string CreateOpenUserProjectExternalProjectContext { get; set; }
        string CreateOpenUserProjectProjectName { get; set; }
        string CreateOpenUserProjectMyUserId { get; set; }
        string CreateOpenUserProjectSelectedUserId { get; set; }
        List<NFUserProjectInfo> CreateOpenUserProjectUserInfos { get; set; }
        string SelectOwnedProjectTitle { get; set; }
        Guid SelectOwnedProjectSelectedProjectId { get; set; }

        bool SelectTagDefinitionsOk { get; set; }
        NFTagDefinitionsSetting SelectTagDefinitionsSetting { get; set; }
        NFStructureItemViewModel SelectTagDefinitionsStructureItem { get; set; }
        string SelectTagDefinitionsProjectFilename { get; set; }

        /// <summary>
        /// Get-only, so callers cannot swap the attachment controller through this interface.
        /// </summary>
        INFAttachmentController AttachmentController { get; }

        void Initialize();

        List<NFNode> RefreshLoadedSyncCopies(NFStructureItemViewModel StructureItemViewModel, NFNode Node);
        List<NFStructureNode> GetAllHyperlinkNodes();
        /// <summary>
        /// With only a guid, the call runs with AllOpenProjects set to false.
        /// </summary>
        NFNode FindNode(Guid NodeGuid, bool AllOpenProjects = false);

        /// <summary>
        /// All four sync copy methods take the structure item first, so a sync group guid is always
        /// looked up within one structure item. Remove returns a Guid, while Add returns nothing.
        /// </summary>
        void AddToSyncCopyMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid);
        Guid RemoveFromSyncCopyMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid);
        bool SyncGroupExists(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid);
        IList<Guid> GetSyncGroupMembers(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid);

        /// <summary>
        /// Uses the same structure item and sync group keys as the sync copy methods. Add stores a
        /// node guid and Get returns a single Guid for the pair.
        /// </summary>
        void AddToLastSyncPartnerGuidMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid);
        Guid GetLastSyncPartnerGuid(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid);

        /// <summary>
        /// CallBackAction defaults to null, so implementers must cope with calls that pass no
        /// callback.
        /// </summary>
        void OpenAndSelectProject(NFStructureItemViewModel StructureItemViewModel, Action CallBackAction = null);

        NFRepository PrepareProjectAsFile(string EnginePostfix, string Filename);

        void CloseAllProjects();
        /// <summary>
        /// Silent defaults to false, and the caller gets a bool back.
        /// </summary>
        bool DeleteProject(NFStructureItemViewModel StructureItemViewModel, bool Silent = false);

        void RecreateSyncCopyInfos(NFStructureItemViewModel StructureItemViewModel);

        /// <summary>
        /// Each size limit of the generated project is its own int parameter. RandomGuids chooses
        /// how ids are made, and the RTF text and attachments path are passed in as strings.
        /// </summary>
        NFProject CreateTestProject(NFRepository Repository, NFImportDefinition ImportDefinition, bool RandomGuids, int MaxDepth, int MaxStructureNodeCountPerLevel, int MaxListItemCountPerRelationColumn, int SyncGroupCount, int MaxSyncGroupMemberCount, string AnnotationTextRtf, string AttachmentsPath);
    }
}
