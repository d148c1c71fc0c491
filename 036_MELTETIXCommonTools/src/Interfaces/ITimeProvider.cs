using System;

namespace MELTETIX.Common.Tools.Interfaces
{
    /// <summary>
    /// Interface <c>ITimeProvider</c> isn't charged with any spcific function.
    /// This interface is charged with instantiating a datetime.
    /// </summary>
    public interface ITimeProvider
    {
        /// <summary>
        /// DateTime Now
        /// </summary>
        DateTime Now { get; }

        /// <summary>
        /// Use this where the offset must be kept; Now alone does not keep it.
        /// </summary>
        DateTimeOffset NowOffset { get; }
    }
}
