using System;
using MELTETIX.Common.Tools.Interfaces;

namespace MELTETIX.Common.Tools
{
    /// <summary>
    /// Class <c>SystemGuidProvider</c> wraps around the guid processes.
    /// </summary>
    public class SystemGuidProvider : IGuidProvider
    {
        /// <summary>
        /// Both members are instance methods behind IGuidProvider, so tests can substitute fixed
        /// identifiers.
        /// </summary>
        public Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        // Source:https://stackoverflow.com/questions/24654079/how-can-i-insert-a-guid-into-a-temp-table
        // Sequential Comb overwrites part of the last segment of the Guid
        // with bytes of the current system ticks.
        public Guid CreateGuidComb()
        {
            // Delegates to GuidTools, so both paths produce the same comb layout.
            return GuidTools.CreateGuidComb();
        }
    }
}
