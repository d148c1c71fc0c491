/*
 * Bundles the project-model and structure-node data store services so a consumer can take both
 * through one IProjectTreeDataStoreServiceAggregate dependency; the constructor stores the two
 * arguments as given, and private setters keep them from being replaced from outside.
 */
using System.ComponentModel.Composition;

namespace Elvobex.Client.Core.DataServices
{
  public class ProjectTreeDataStoreServiceAggregate : IProjectTreeDataStoreServiceAggregate
  {
    #region contructor

    public ProjectTreeDataStoreServiceAggregate( IProjectModelDataStoreService projectModelDataStoreService,
      IStructureNodeModelDataStoreService structureNodeModelDataStoreService )
    {
      ProjectModelDataStoreService = projectModelDataStoreService;
      StructureNodeModelDataStoreService = structureNodeModelDataStoreService;
    }

    #endregion

    #region public properties

    public IProjectModelDataStoreService ProjectModelDataStoreService { get; private set; }

    public IStructureNodeModelDataStoreService StructureNodeModelDataStoreService { get; private set; }

    #endregion
  }
}
