/*
 * Client-side data store for structure nodes: it loads, copies, deletes and saves nodes by mapping
 * between models and DTOs with AutoMapper and calling command and query services cached per
 * services base URI. Each public method takes the API client configuration, gets or creates the
 * matching service through GetStructureNodeCommandService or GetStructureNodeQueryService, calls
 * it, and turns caught exceptions into a failure value via HandleServiceCallException and
 * HandleMiscException. The three save methods share one AsyncLock, so saves on one instance run
 * one at a time. After a save they walk the model tree to copy back versions and mark accepted
 * entities Unchanged. Converting to a list item chains a load, a mapping, an insert into the
 * parent and a delete of the source node.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Client.Core.Models;
using Elvobex.Client.Core.ElvobexApiClient;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using ILogger = MELTETIX.Common.Infrastructure.ILogger;
using Nito.AsyncEx;

namespace Elvobex.Client.Core.DataServices
{
public class StructureNodeModelDataStoreService : DataStoreServiceBase
{
    /// <summary>
    /// Maps StructureNodeDto to StructureNodeModel on load and models back to StructureNodeDto on
    /// save.
    /// </summary>
    private readonly IMapper _mapper;
    /// <summary>
    /// Serializes the three save methods on this instance; copy, delete and load do not take it.
    /// Nito's AsyncLock is not reentrant, so code holding it must not call another save method of
    /// this instance.
    /// </summary>
    private readonly AsyncLock _AsyncLockObject = new AsyncLock();
    /// <summary>
    /// Command services keyed by ServicesBaseUri. Each keeps the configuration it was created with,
    /// so a later configuration with the same base URI but other settings reuses that first
    /// instance and its settings.
    /// </summary>
    private readonly ConcurrentDictionary<string, IStructureNodeCommandService> _StructureNodeCommandServices = new ConcurrentDictionary<string, IStructureNodeCommandService>();
    /// <summary>
    /// Query services cached the same way. GetCountsRecursiveAsync reads this dictionary directly
    /// and needs an entry for the base URI to exist already.
    /// </summary>
    private readonly ConcurrentDictionary<string, IStructureNodeQueryService> _StructureNodeQueryServices = new ConcurrentDictionary<string, IStructureNodeQueryService>();
    private readonly ILogger _logger;

    public StructureNodeModelDataStoreService(ILogger logger, IMapper mapper)
    {
      _logger = logger;
      _mapper = mapper;
    }

    /// <summary>
    /// Turns a stored node into a list item of parentStructureNode. It loads the node with every
    /// content flag on, maps it to a model, converts it, appends it to the parent and then deletes
    /// the source node on the server. Returns null when the node cannot be loaded or any step
    /// throws. Because the delete runs last, a failure before it leaves the source node in place.
    /// </summary>
    public async Task<ListItemModel> ConvertStructureNodeToListItemAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, Guid structureNodeId, StructureNodeModel parentStructureNode, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default(CancellationToken))
    {
      try
      {
        // Runs inside the try, so a null parent ends in the general catch and the method returns
        // null.
        parentStructureNode.SetUpdateInfo();
        // WithDepth is -1 when the save is deep and 0 otherwise. All other content flags are on,
        // so the loaded DTO includes tables, list items, attachments, annotations, custom
        // entities, authorizations, tags and external references.
        LoadConfiguration loadConfiguration = new LoadConfiguration()
        {
          ShowMessages = true,
          WithDepth = saveConfiguration.DeepSave ? -1 : 0,
          WithTables = true,
          WithListItems = true,
          WithAttachments = true,
          WithAnnotations = true,
          WithCustomEntities = true,
          WithAuthorizations = true,
          WithTags = true,
          WithExternalReferences = true
        };
        // GetStructureNodeAsync handles its own failures and returns null, which the next line
        // turns into a null item.
        StructureNodeDto structureNodeDto = await this.GetStructureNodeAsync(clientDataServiceConfiguration, repositoryId, projectId, structureNodeId, loadConfiguration, cancellationToken).ConfigureAwait(true);
        ListItemModel itemModel = structureNodeDto == null ? null : this._mapper.Map<StructureNodeModel>(structureNodeDto).ConvertToListItem(saveConfiguration.DeepSave);
        if (itemModel != null)
        {
          // The index is reset before insertion and then replaced by the value AddListItem
          // returns, so the item ends up at the position the parent assigned.
          itemModel.SortIndex = 0;
          int sortIndex = parentStructureNode.AddListItem(itemModel, -1);
          itemModel.SortIndex = sortIndex;
          // The delete uses the same SaveConfiguration, so its EraseInStore and WaitForResult
          // settings decide how the source node is removed. It runs only after the item has been
          // added to the parent.
          _ = (await this.DeleteStructureNodeAsync(clientDataServiceConfiguration, repositoryId, projectId, structureNodeId, saveConfiguration, cancellationToken).ConfigureAwait(true)).Result;
          return itemModel;
        }
        return null;
      }
      catch (ServiceCallException ex)
      {
        this.HandleServiceCallException(repositoryId, ex, saveConfiguration.ShowMessages);
        return null;
      }
      catch (Exception ex)
      {
        this.HandleMiscException(ex, saveConfiguration.ShowMessages);
        return null;
      }
    }

    /// <summary>
    /// Asks the server to copy a node under targetParentNode. It reports the save result, the
    /// transaction id and, when the server lists any result items, the id of the first one. Error
    /// handling here never shows messages, and cancellation is rethrown instead of becoming
    /// SaveFail.
    /// </summary>
    public async Task<CopyOperationResult> CopyStructureNodeAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid sourceRepositoryId, Guid sourceProjectId, Guid sourceNodeId, Guid targetRepositoryId, Guid targetProjectId, NodeModel targetParentNode, CopyConfiguration copyConfiguration, CancellationToken cancellationToken = default(CancellationToken))
    {
      CopyOperationResult copyResult = new CopyOperationResult();
      try
      {
        IStructureNodeCommandService cmd = this.GetStructureNodeCommandService(clientDataServiceConfiguration);
        // Operation holds a single value, so at most one of DeepCopy, AsSyncCopy, AsLink and
        // AsHyperlink is true. For example, Operation CopyLink gives AsLink true and the other
        // three false. An operation that matches none of the four leaves all of them false.
        CopyCommandDto copyCommand = new CopyCommandDto()
        {
          TargetRepositoryId = targetRepositoryId,
          TargetProjectId = targetProjectId,
          TargetParentId = targetParentNode.Id,
          TargetParentEntityType = targetParentNode.EntityType,
          TargetParentPath = targetParentNode.GetPathString(),
          CreateNewIds = copyConfiguration.CreateNewIds,
          WithDependencies = copyConfiguration.WithDependencies,
          DeepCopy = (copyConfiguration.Operation == CutCopyPasteOperation.CopyDeep),
          Levels = copyConfiguration.DepthLevel,
          AsSyncCopy = (copyConfiguration.Operation == CutCopyPasteOperation.CopySyncCopy),
          AsLink = (copyConfiguration.Operation == CutCopyPasteOperation.CopyLink),
          AsHyperlink = (copyConfiguration.Operation == CutCopyPasteOperation.CopyHardlink),
          CreateOwnDocumentCopy = copyConfiguration.CreateDocumentCopy,
          SortIndex = copyConfiguration.NewSortIndex,
          TitlePrefix = copyConfiguration.TitlePrefix,
          WaitForQueryStores = copyConfiguration.WaitForQueryStores
        };
        CreateUpdateResultDto resultDto = await cmd.CopyAsync(sourceRepositoryId, sourceProjectId, sourceNodeId, copyCommand, cancellationToken).ConfigureAwait(true);
        copyResult.Result = this.GetSaveResultFromResultDto(resultDto);
        copyResult.TransactionId = resultDto.TransactionId;
        // The first result item is taken as the copy's id; with no items, CopyId keeps its
        // default.
        if (resultDto.CreateUpdateResultItems.Any())
        {
          copyResult.CopyId = resultDto.CreateUpdateResultItems.First().EntityId;
        }
        return copyResult;
      }
      catch (OperationCanceledException)
      {
        // Cancellation reaches the caller instead of being reported as SaveFail.
        throw;
      }
      catch (ServiceCallException ex)
      {
        this.HandleServiceCallException(sourceRepositoryId, ex, false);
        copyResult.Result = SaveResult.SaveFail;
        return copyResult;
      }
      catch (Exception ex)
      {
        this.HandleMiscException(ex, false);
        copyResult.Result = SaveResult.SaveFail;
        return copyResult;
      }
    }

    /// <summary>
    /// Deletes one node and returns the first result type the server reports, together with its
    /// transaction id.
    /// </summary>
    public async Task<DeleteOperationResult> DeleteStructureNodeAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, Guid structureNodeId, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default(CancellationToken))
    {
      DeleteOperationResult deleteResult = new DeleteOperationResult();
      try
      {
        IStructureNodeCommandService cmd = this.GetStructureNodeCommandService(clientDataServiceConfiguration);
        DeleteResultDto deleteResultDto = await cmd.DeleteAsync(repositoryId, projectId, structureNodeId, saveConfiguration.EraseInStore, saveConfiguration.WaitForResult, cancellationToken).ConfigureAwait(true);
        // With an empty DeleteResultTypes list, FirstOrDefault yields the enum's default value.
        deleteResult.Result = deleteResultDto.DeleteResultTypes.FirstOrDefault<DeleteResultType>();
        deleteResult.TransactionId = deleteResultDto.TransactionId;
        return deleteResult;
      }
      catch (ServiceCallException ex)
      {
        this.HandleServiceCallException(repositoryId, ex, saveConfiguration.ShowMessages);
        deleteResult.Result = DeleteResultType.Error;
        return deleteResult;
      }
      catch (Exception ex)
      {
        // This method has no separate cancellation catch, so an OperationCanceledException lands
        // here and is returned as Error rather than thrown.
        this.HandleMiscException(ex, saveConfiguration.ShowMessages);
        deleteResult.Result = DeleteResultType.Error;
        return deleteResult;
      }
    }

    /// <summary>
    /// Loads one node as a DTO, with depth and contents set by loadConfiguration. Any failure is
    /// handled here and gives null, so callers check for null rather than catch.
    /// </summary>
    public async Task<StructureNodeDto> GetStructureNodeAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration, CancellationToken cancellationToken = default(CancellationToken))
    {
      try
      {
        IStructureNodeQueryService queryService = this.GetStructureNodeQueryService(clientDataServiceConfiguration);
        return await queryService.GetSingleAsync(repositoryId, projectId, structureNodeId, loadConfiguration, cancellationToken).ConfigureAwait(true);
      }
      catch (ServiceCallException ex)
      {
        this.HandleServiceCallException(repositoryId, ex, loadConfiguration.ShowMessages);
        return null;
      }
      catch (Exception ex)
      {
        this.HandleMiscException(ex, loadConfiguration.ShowMessages);
        return null;
      }
    }

    /// <summary>
    /// Fetches the ids of the node's links. On failure it returns a new empty list, so an empty
    /// result can mean either no links or a failed call.
    /// </summary>
    public async Task<IList<Guid>> GetStructureNodeLinkIdsAsync(IElvobexApiClientConfiguration ClientDataServiceConfiguration, Guid repositoryId, Guid projectId, Guid structureNodeId, bool showMessages = true, CancellationToken cancellationToken = default(CancellationToken))
    {
      try
      {
        return await this.GetStructureNodeQueryService(ClientDataServiceConfiguration).GetLinkIdsAsync(repositoryId, projectId, structureNodeId, cancellationToken).ConfigureAwait(true);
      }
      catch (ServiceCallException ex)
      {
        this.HandleServiceCallException(repositoryId, ex, showMessages);
        return new List<Guid>();
      }
      catch (Exception ex)
      {
        this.HandleMiscException(ex, showMessages);
        return new List<Guid>();
      }
    }

    public Task<IList<StructureNodeDto>> GetStructureNodesAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, Guid parentstructureNodeId = default(Guid), LoadConfiguration loadConfiguration = default, CancellationToken cancellationToken = default(CancellationToken))
    {
      return Task.FromResult((IList<StructureNodeDto>) new List<StructureNodeDto>());
    }

    /// <summary>
    /// Single-node save that repeats while the server answers SavedRetry. A node with a non-empty
    /// ProjectId is sent as a root node; every other node is sent as a child of
    /// StructureNodeParentId. It has no inner retry on IoIssueRaisedGracefullyGetNewItemAndRetry
    /// and returns only the SaveResult.
    /// </summary>
    public async Task<SaveResult> SaveStructureNodeOldAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, StructureNodeModel structureNodeModel, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default(CancellationToken))
    {
      // The lock is held across every server round trip and retry, so a second save waits until
      // this one, retries included, has finished.
      using (await this._AsyncLockObject.LockAsync().ConfigureAwait(true))
      {
        try
        {
          IStructureNodeCommandService cmd = this.GetStructureNodeCommandService(clientDataServiceConfiguration);
          StructureNodeModel slimModel = structureNodeModel;
          SaveResult saveResult;
          CreateUpdateResultDto resultDto;
          do
          {
            // Without DeepSave, each pass maps a fresh clone made by CreateClone, with
            // SaveDependencies as its only configurable flag, instead of the full model.
            if (!saveConfiguration.DeepSave)
              slimModel = structureNodeModel.CreateClone(false, saveConfiguration.SaveDependencies, false, false, false, false) as StructureNodeModel;
            StructureNodeDto dto = this._mapper.Map<StructureNodeDto>(slimModel);
            if (structureNodeModel.ProjectId.HasValue && structureNodeModel.ProjectId.Value != Guid.Empty)
            {
              resultDto = await cmd.CreateUpdateRootNodesAsync(repositoryGuid, projectGuid, new List<StructureNodeDto>()
              {
                dto
              }, saveConfiguration.WaitForCreateResult, saveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
              saveResult = this.GetSaveResultFromResultDto(resultDto);
            }
            else
            {
              // StructureNodeParentId.Value throws InvalidOperationException when the id is null,
              // and the general catch turns that into SaveFail.
              resultDto = await cmd.CreateUpdateChildNodesAsync(repositoryGuid, projectGuid, structureNodeModel.StructureNodeParentId.Value, new List<StructureNodeDto>()
              {
                dto
              }, saveConfiguration.WaitForCreateResult, saveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
              saveResult = this.GetSaveResultFromResultDto(resultDto);
            }
          }
          while (saveResult == SaveResult.SavedRetry);
          // Versions and states are written back once, after the loop, from the last response
          // only.
          this.RefreshVersionRecursive(structureNodeModel, resultDto);
          this.SetStateRecursive(structureNodeModel, EntityState.Unchanged, resultDto);
          // Non-OK results other than NotAuthorized and ErrorConditionsOccurred, such as SaveFail,
          // are returned without calling either handler.
          if (saveResult != SaveResult.SavedOK)
          {
            if (saveResult == SaveResult.NotAuthorized)
              this.HandleNotAuthorized(structureNodeModel, resultDto, saveConfiguration.ShowMessages);
            else if (saveResult == SaveResult.ErrorConditionsOccurred)
              this.HandleOtherErrorConditions(structureNodeModel, resultDto, saveConfiguration.ShowMessages);
          }
          return saveResult;
        }
        catch (OperationCanceledException)
        {
          throw;
        }
        catch (ServiceCallException ex)
        {
          this.HandleServiceCallException(repositoryGuid, ex, saveConfiguration.ShowMessages);
          return SaveResult.SaveFail;
        }
        catch (Exception ex)
        {
          this.HandleMiscException(ex, saveConfiguration.ShowMessages);
          return SaveResult.SaveFail;
        }
      }
    }

    /// <summary>
    /// Sets state on the node and on its annotations, custom entities, attachments and tags, then
    /// recurses into the children. An entity changes only when the first result item with its Id is
    /// Created, Updated or LockUpdated. Entities with no matching item, or with any other result
    /// type, keep their current state. For example, if the response has only an Updated item for
    /// the node and a Created item for one tag, only those two receive the new state.
    /// </summary>
    private void SetStateRecursive(StructureNodeModel structureNodeModel, EntityState state, CreateUpdateResultDto createUpdateResultDto)
    {
      CreateUpdateResultType? resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == structureNodeModel.Id)?.CreateUpdateResultType;
      if (resultType.HasValue)
      {
        CreateUpdateResultType valueOrDefault = resultType.GetValueOrDefault();
        if (valueOrDefault == CreateUpdateResultType.Created || valueOrDefault == CreateUpdateResultType.Updated || valueOrDefault == CreateUpdateResultType.LockUpdated)
          structureNodeModel.State = state;
      }
      foreach (AnnotationModel annotation in structureNodeModel.Annotations)
      {
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == annotation.Id)?.CreateUpdateResultType;
        if (resultType.HasValue)
        {
          CreateUpdateResultType valueOrDefault = resultType.GetValueOrDefault();
          if (valueOrDefault == CreateUpdateResultType.Created || valueOrDefault == CreateUpdateResultType.Updated || valueOrDefault == CreateUpdateResultType.LockUpdated)
            annotation.State = state;
        }
      }
      foreach (CustomEntityModel customEntity in structureNodeModel.CustomEntities)
      {
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == customEntity.Id)?.CreateUpdateResultType;
        if (resultType.HasValue)
        {
          CreateUpdateResultType valueOrDefault = resultType.GetValueOrDefault();
          if (valueOrDefault == CreateUpdateResultType.Created || valueOrDefault == CreateUpdateResultType.Updated || valueOrDefault == CreateUpdateResultType.LockUpdated)
            customEntity.State = state;
        }
      }
      foreach (AttachmentModel attachment in structureNodeModel.Attachments)
      {
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == attachment.Id)?.CreateUpdateResultType;
        if (resultType.HasValue)
        {
          CreateUpdateResultType valueOrDefault = resultType.GetValueOrDefault();
          if (valueOrDefault == CreateUpdateResultType.Created || valueOrDefault == CreateUpdateResultType.Updated || valueOrDefault == CreateUpdateResultType.LockUpdated)
            attachment.State = state;
        }
      }
      foreach (TagModel tag in structureNodeModel.Tags)
      {
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == tag.Id)?.CreateUpdateResultType;
        if (resultType.HasValue)
        {
          CreateUpdateResultType valueOrDefault = resultType.GetValueOrDefault();
          if (valueOrDefault == CreateUpdateResultType.Created || valueOrDefault == CreateUpdateResultType.Updated || valueOrDefault == CreateUpdateResultType.LockUpdated)
            tag.State = state;
        }
      }
      // Children are checked against the same response, so one result list covers the whole tree.
      foreach (StructureNodeModel child in structureNodeModel.Children)
        this.SetStateRecursive(child, state, createUpdateResultDto);
    }

    /// <summary>
    /// Copies EntityVersion from the result items onto the node and its annotations, custom
    /// entities, tags and attachments, then recurses into the children. A version is taken only
    /// when a matching item exists, carries a version, and has type Created, Updated or
    /// LockUpdated.
    /// </summary>
    private void RefreshVersionRecursive(StructureNodeModel structureNode, CreateUpdateResultDto createUpdateResultDto)
    {
      // Both lookups use FirstOrDefault on the same Id, so they read the same item. Each entity
      // scans the result list twice, so the work grows with the number of entities times the
      // number of result items.
      int? entityVersion = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == structureNode.Id)?.EntityVersion;
      CreateUpdateResultType? resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == structureNode.Id)?.CreateUpdateResultType;
      if (entityVersion.HasValue && resultType.HasValue)
      {
        if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.LockUpdated)
          structureNode.Version = entityVersion.Value;
      }
      foreach (AnnotationModel annotation in structureNode.Annotations)
      {
        entityVersion = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == annotation.Id)?.EntityVersion;
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == annotation.Id)?.CreateUpdateResultType;
        if (entityVersion.HasValue && resultType.HasValue)
        {
          if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.LockUpdated)
            annotation.Version = entityVersion.Value;
        }
      }
      foreach (CustomEntityModel customEntity in structureNode.CustomEntities)
      {
        entityVersion = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == customEntity.Id)?.EntityVersion;
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == customEntity.Id)?.CreateUpdateResultType;
        if (entityVersion.HasValue && resultType.HasValue)
        {
          if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.LockUpdated)
            customEntity.Version = entityVersion.Value;
        }
      }
      foreach (TagModel tag in structureNode.Tags)
      {
        entityVersion = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == tag.Id)?.EntityVersion;
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == tag.Id)?.CreateUpdateResultType;
        if (entityVersion.HasValue && resultType.HasValue)
        {
          if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.LockUpdated)
            tag.Version = entityVersion.Value;
        }
      }
      foreach (AttachmentModel attachment in structureNode.Attachments)
      {
        entityVersion = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == attachment.Id)?.EntityVersion;
        resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault<CreateUpdateResultItemDto>(n => n.EntityId == attachment.Id)?.CreateUpdateResultType;
        if (entityVersion.HasValue && resultType.HasValue)
        {
          if (resultType.Value == CreateUpdateResultType.Created || resultType.Value == CreateUpdateResultType.Updated || resultType.Value == CreateUpdateResultType.LockUpdated)
            attachment.Version = entityVersion.Value;
        }
      }
      foreach (StructureNodeModel child in structureNode.Children)
        this.RefreshVersionRecursive(child, createUpdateResultDto);
    }

    /// <summary>
    /// Saves a batch in one server call. The endpoint is chosen from the first model alone, so
    /// every model is sent either as a root node or as a child of the first model's parent. There
    /// is no SavedRetry loop here. An empty list makes First throw InvalidOperationException after
    /// the mapping loop, and the general catch turns that into SaveFail.
    /// </summary>
    public async Task<SaveOperationResult> SaveStructureNodesAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryGuid, Guid projectGuid, IList<StructureNodeModel> structureNodeModels, SaveConfiguration saveConfiguration = default, CancellationToken cancellationToken = default(CancellationToken))
    {
      using (await this._AsyncLockObject.LockAsync().ConfigureAwait(true))
      {
        SaveOperationResult result = new SaveOperationResult();
        try
        {
          IStructureNodeCommandService cmd = this.GetStructureNodeCommandService(clientDataServiceConfiguration);
          // Starts as an empty DTO, but both service branches replace it, and the fail branch
          // returns before it is read.
          CreateUpdateResultDto resultDto = new CreateUpdateResultDto();
          List<StructureNodeDto> dtos = new List<StructureNodeDto>();
          foreach (StructureNodeModel structureNodeModel in structureNodeModels)
          {
            StructureNodeModel slimModel = structureNodeModel;
            if (!saveConfiguration.DeepSave)
              slimModel = structureNodeModel.CreateClone(false, saveConfiguration.SaveDependencies, false, false, false, false) as StructureNodeModel;
            dtos.Add(this._mapper.Map<StructureNodeDto>(slimModel));
          }
          StructureNodeModel firstModel = structureNodeModels.First<StructureNodeModel>();
          if (firstModel.ProjectId.HasValue && firstModel.ProjectId.Value != Guid.Empty)
          {
            resultDto = await cmd.CreateUpdateRootNodesAsync(repositoryGuid, projectGuid, dtos, saveConfiguration.WaitForCreateResult, saveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
            result.Result = this.GetSaveResultFromResultDto(resultDto);
            result.TransactionId = resultDto.TransactionId;
          }
          else if (firstModel.StructureNodeParentId.HasValue && firstModel.StructureNodeParentId.Value != Guid.Empty)
          {
            resultDto = await cmd.CreateUpdateChildNodesAsync(repositoryGuid, projectGuid, firstModel.StructureNodeParentId.Value, dtos, saveConfiguration.WaitForCreateResult, saveConfiguration.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
            result.Result = this.GetSaveResultFromResultDto(resultDto);
            result.TransactionId = resultDto.TransactionId;
          }
          else
          {
            // When the first model has neither a non-empty ProjectId nor a non-empty parent id, no
            // call is made and the models stay untouched.
            result.Result = SaveResult.SaveFail;
            return result;
          }
          // Each model's tree is matched against the one shared response, so ids from all models
          // are looked up in the same result list.
          foreach (StructureNodeModel snm in structureNodeModels)
          {
            this.RefreshVersionRecursive(snm, resultDto);
            this.SetStateRecursive(snm, EntityState.Unchanged, resultDto);
          }
          // The authorization and error-condition handlers receive only the first model, along
          // with the full response.
          if (result.Result != SaveResult.SavedOK)
          {
            if (result.Result == SaveResult.NotAuthorized)
              this.HandleNotAuthorized(structureNodeModels.First<StructureNodeModel>(), resultDto, saveConfiguration.ShowMessages);
            else if (result.Result == SaveResult.ErrorConditionsOccurred)
              this.HandleOtherErrorConditions(structureNodeModels.First<StructureNodeModel>(), resultDto, saveConfiguration.ShowMessages);
          }
          return result;
        }
        catch (OperationCanceledException)
        {
          throw;
        }
        catch (ServiceCallException ex)
        {
          this.HandleServiceCallException(repositoryGuid, ex, saveConfiguration.ShowMessages);
          result.Result = SaveResult.SaveFail;
          return result;
        }
        catch (Exception ex)
        {
          this.HandleMiscException(ex, saveConfiguration.ShowMessages);
          result.Result = SaveResult.SaveFail;
          return result;
        }
      }
    }

    /// <summary>
    /// Single-node save that returns both the result and the transaction id. It has two nested
    /// retry loops. The inner loop resends the same DTO while any result item reports
    /// IoIssueRaisedGracefullyGetNewItemAndRetry. The outer loop rebuilds the DTO from the model
    /// while the mapped result is SavedRetry. A model with neither a non-empty ProjectId nor a
    /// non-empty parent id returns SaveFail without calling the server.
    /// </summary>
    public async Task<SaveOperationResult> SaveStructureNodeAsync(IElvobexApiClientConfiguration clientDataServiceConfiguration, Guid repositoryId, Guid projectId, StructureNodeModel structureNodeModel, SaveConfiguration saveConfig = default, CancellationToken cancellationToken = default(CancellationToken))
    {
      // The lock is held across both retry loops, so concurrent saves on this instance wait until
      // every pass here has finished.
      using (await this._AsyncLockObject.LockAsync().ConfigureAwait(true))
      {
        SaveOperationResult result = new SaveOperationResult();
        try
        {
          IStructureNodeCommandService cmd = this.GetStructureNodeCommandService(clientDataServiceConfiguration);
          StructureNodeModel slimModel = structureNodeModel;
          CreateUpdateResultDto resultDto;
          do
          {
            if (!saveConfig.DeepSave)
              slimModel = structureNodeModel.CreateClone(false, saveConfig.SaveDependencies, false, false, false, false) as StructureNodeModel;
            StructureNodeDto dto = this._mapper.Map<StructureNodeDto>(slimModel);
            IoIssueRetryResult ioIssueRetryResult;
            if (structureNodeModel.ProjectId.HasValue && structureNodeModel.ProjectId.Value != Guid.Empty)
            {
              do
              {
                // Reset on each pass, so the loop ends on the first response that contains no item
                // of the retry type.
                ioIssueRetryResult = IoIssueRetryResult.ItemOk;
                resultDto = await cmd.CreateUpdateRootNodesAsync(repositoryId, projectId, new List<StructureNodeDto>()
                {
                  dto
                }, saveConfig.WaitForCreateResult, saveConfig.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                // An item of this type for any entity in the response causes the whole DTO to be
                // resent.
                if (resultDto.CreateUpdateResultItems.Any<CreateUpdateResultItemDto>(n => n.CreateUpdateResultType == CreateUpdateResultType.IoIssueRaisedGracefullyGetNewItemAndRetry))
                  ioIssueRetryResult = IoIssueRetryResult.Retry;
              }
              while (ioIssueRetryResult != IoIssueRetryResult.ItemOk);
              // Only the last response of the inner loop is mapped and kept.
              result.Result = this.GetSaveResultFromResultDto(resultDto);
              result.TransactionId = resultDto.TransactionId;
            }
            else if (structureNodeModel.StructureNodeParentId.HasValue && structureNodeModel.StructureNodeParentId.Value != Guid.Empty)
            {
              do
              {
                ioIssueRetryResult = IoIssueRetryResult.ItemOk;
                resultDto = await cmd.CreateUpdateChildNodesAsync(repositoryId, projectId, structureNodeModel.StructureNodeParentId.Value, new List<StructureNodeDto>()
                {
                  dto
                }, saveConfig.WaitForCreateResult, saveConfig.WaitForUpdateResult, cancellationToken).ConfigureAwait(true);
                if (resultDto.CreateUpdateResultItems.Any<CreateUpdateResultItemDto>(n => n.CreateUpdateResultType == CreateUpdateResultType.IoIssueRaisedGracefullyGetNewItemAndRetry))
                  ioIssueRetryResult = IoIssueRetryResult.Retry;
              }
              while (ioIssueRetryResult != IoIssueRetryResult.ItemOk);
              result.Result = this.GetSaveResultFromResultDto(resultDto);
              result.TransactionId = resultDto.TransactionId;
            }
            else
            {
              result.Result = SaveResult.SaveFail;
              return result;
            }
          }
          while (result.Result == SaveResult.SavedRetry);
          // Write-back uses the final response, after both retry loops have ended.
          this.RefreshVersionRecursive(structureNodeModel, resultDto);
          this.SetStateRecursive(structureNodeModel, EntityState.Unchanged, resultDto);
          // SaveFail and other non-OK results fall through to the return without a handler call.
          if (result.Result == SaveResult.NotAuthorized)
            this.HandleNotAuthorized(structureNodeModel, resultDto, saveConfig.ShowMessages);
          else if (result.Result == SaveResult.ErrorConditionsOccurred)
            this.HandleOtherErrorConditions(structureNodeModel, resultDto, saveConfig.ShowMessages);
          return result;
        }
        catch (OperationCanceledException)
        {
          throw;
        }
        catch (ServiceCallException ex)
        {
          this.HandleServiceCallException(repositoryId, ex, saveConfig.ShowMessages);
          result.Result = SaveResult.SaveFail;
          return result;
        }
        catch (Exception ex)
        {
          this.HandleMiscException(ex, saveConfig.ShowMessages);
          result.Result = SaveResult.SaveFail;
          return result;
        }
      }
    }

    /// <summary>
    /// Fills ChildrenCount and ListItemsCount for a node, then for each descendant one child at a
    /// time, with two query calls per node. It reads the query service straight from the
    /// dictionary, so GetStructureNodeQueryService must already have run for this ServicesBaseUri,
    /// or the indexer throws KeyNotFoundException. Nothing is caught here.
    /// </summary>
    private async Task GetCountsRecursiveAsync(IElvobexApiClientConfiguration ClientDataServiceConfiguration, Guid repositoryId, Guid projectId, StructureNodeModel structureNodeModel, CancellationToken cancellationToken = default(CancellationToken))
    {
      structureNodeModel.ChildrenCount = await this._StructureNodeQueryServices[ClientDataServiceConfiguration.ServicesBaseUri].GetChildrenCountAsync(repositoryId, projectId, structureNodeModel.Id, cancellationToken).ConfigureAwait(true);
      structureNodeModel.ListItemsCount = await this._StructureNodeQueryServices[ClientDataServiceConfiguration.ServicesBaseUri].GetListItemCountAsync(repositoryId, projectId, structureNodeModel.Id, cancellationToken).ConfigureAwait(true);
      foreach (StructureNodeModel child in structureNodeModel.Children)
        await this.GetCountsRecursiveAsync(ClientDataServiceConfiguration, repositoryId, projectId, child, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Returns the cached command service for the configuration's ServicesBaseUri. On a miss it
    /// resolves a new one from the SimpleInjector container, gives it this configuration and caches
    /// it. If two callers miss at the same time, both create an instance; TryAdd keeps the first
    /// one stored, and the other caller still returns the instance it made.
    /// </summary>
    private IStructureNodeCommandService GetStructureNodeCommandService(IElvobexApiClientConfiguration serviceConfiguration)
    {
      IStructureNodeCommandService service = null;
      this._StructureNodeCommandServices.TryGetValue(serviceConfiguration.ServicesBaseUri, out service);
      if (service == null)
      {
        service = SimpleInjectorContainerHelper.Container.GetInstance<IStructureNodeCommandService>();
        service.ClientDataServiceConfiguration = serviceConfiguration;
        this._StructureNodeCommandServices.TryAdd(serviceConfiguration.ServicesBaseUri, service);
      }
      return service;
    }

    /// <summary>
    /// Same caching as the command service lookup, applied to query services. Entries are never
    /// removed, so one instance serves each base URI for the lifetime of this object.
    /// </summary>
    private IStructureNodeQueryService GetStructureNodeQueryService(IElvobexApiClientConfiguration serviceConfiguration)
    {
      IStructureNodeQueryService queryService = null;
      this._StructureNodeQueryServices.TryGetValue(serviceConfiguration.ServicesBaseUri, out queryService);
      if (queryService == null)
      {
        queryService = SimpleInjectorContainerHelper.Container.GetInstance<IStructureNodeQueryService>();
        queryService.ClientDataServiceConfiguration = serviceConfiguration;
        this._StructureNodeQueryServices.TryAdd(serviceConfiguration.ServicesBaseUri, queryService);
      }
      return queryService;
    }
  }
}
