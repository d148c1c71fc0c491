/*
 * Declares synchronous, model-level structure node operations keyed by an engine postfix plus
 * repository and project ids: conversion to a list item, copy, delete, loading one node, its link
 * ids or a set of nodes, and saving one or many nodes. Loads take a LoadConfiguration, saves and
 * deletes a SaveConfiguration, and copies a CopyConfiguration, so changing those structs changes
 * what these calls receive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elvobex.Common;
using Elvobex.Client.Core.Configurations;

namespace Elvobex.Client.Core.DataServices
{
    public interface IStructureNodeModelDataStoreService
    {
        /// <summary>
        /// Needs the parent node model as well as the node id, and returns the resulting
        /// NFListItem.
        /// </summary>
        NFListItem ConvertStructureNodeToListItem(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, NFStructureNode parentStructureNode, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default);
        /// <summary>
        /// Source and target repository and project ids are passed separately, so source and target
        /// may differ; the target parent is passed as a node model, not an id.
        /// </summary>
        CopyOperationResult CopyStructureNode(string enginePostfix, Guid sourceRepositoryId, Guid sourceProjectId, Guid sourceNodeId, Guid targetRepositoryId, Guid targetProjectId, NFNode targetParentNode, CopyConfiguration copyConfiguration, CancellationToken cancellationToken = default);
        DeleteOperationResult DeleteStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, SaveConfiguration saveConfiguration = default, CancellationToken cancellationToken = default);

        NFStructureNode GetStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration, CancellationToken cancellationToken = default);
        IList<Guid> GetStructureNodeLinkIds(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, bool showMessages = true, CancellationToken cancellationToken = default);
        /// <summary>
        /// parentStructureNodeId is optional and defaults to Guid.Empty.
        /// </summary>
        IList<NFStructureNode> GetStructureNodes(string enginePostfix, Guid repositoryId, Guid projectId, Guid parentStructureNodeId = default, LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// The optional SyncCopies list of node models comes last, after the cancellation token.
        /// </summary>
        NFSaveResult SaveStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, NFStructureNode structureNodeModel, SaveConfiguration saveConfig = default, CancellationToken cancellationToken = default, IList<NFNode> SyncCopies = null);
        NFSaveResult SaveStructureNodes(string enginePostfix, Guid repositoryGuid, Guid projectGuid, IList<NFStructureNode> structureNodeModels, SaveConfiguration saveConfiguration = default, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes the same model input as SaveStructureNode but requires a SaveConfiguration and has
        /// no SyncCopies parameter.
        /// </summary>
        NFSaveResult SaveStructureNodeOld(string enginePostfix, Guid repositoryGuid, Guid projectGuid, NFStructureNode structureNodeModel, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default);
    }
}
