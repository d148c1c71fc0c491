/*
 * Contract for an object that exposes a system DTO and an authorization list, with Initialize,
 * Load and Save and a repository lookup by Guid.
 */
using System;
using System.Collections.Generic;

using Elvobex.Core.ValueObjects;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto
{
    public interface ISystem
    {
        SystemDto SystemDto { get; }
        IList<Authorization> Authorizations { get; }
        void Initialize();
        void Load();
        void Save();
        RepositoryDto GetRepository(Guid id);
    }
}
