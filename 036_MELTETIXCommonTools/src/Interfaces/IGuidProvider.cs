/*
 * Lets callers get random or comb-style GUIDs through a swappable provider.
 */
using System;

namespace MELTETIX.Common.Tools.Interfaces
{
    public interface IGuidProvider
    {
        Guid NewGuid();

        Guid CreateGuidComb();
    }
}
