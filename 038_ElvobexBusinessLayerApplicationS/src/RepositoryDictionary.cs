using System;
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.BusinessLayer.ApplicationServices.State
{
    /// <summary>
    /// The NFRepository instances a service knows, by their Id. System repositories come from the
    /// system service; others are added one by one.
    /// </summary>
    public class RepositoryDictionary : Dictionary<Guid, NFRepository>
    {
        public void AddRepository(NFRepository Repository)
        {
            this[Repository.Id] = Repository;
        }

        /// <summary>
        /// Null when the dictionary holds no repository of this Id.
        /// </summary>
        public NFRepository GetRepository(Guid RepositoryGuid)
        {
            NFRepository repository;
            return TryGetValue(RepositoryGuid, out repository) ? repository : null;
        }

        /// <summary>
        /// Takes each system repository in, replacing the entry of the same Id.
        /// </summary>
        public void InitializeSystemRepositories(IEnumerable<NFRepository> Repositories)
        {
            foreach (var repository in Repositories)
                AddRepository(repository);
        }
    }
}
