/*
 * Bundles the project and structure node model data store services behind one interface with
 * read-only access.
 */
namespace Elvobex.Client.Core.DataServices
{
    public interface IProjectTreeDataStoreServiceAggregate
    {
        IProjectModelDataStoreService ProjectModelDataStoreService { get; }
        IStructureNodeModelDataStoreService StructureNodeModelDataStoreService { get; }
    }
}
