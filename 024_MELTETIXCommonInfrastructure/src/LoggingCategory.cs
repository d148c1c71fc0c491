/*
 * Logging category names held as compile-time string constants.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct LoggingCategory
    {
        public const string General = "General";
        public const string Trace = "Trace";
        public const string NoTrace = "NoTrace";
    }
}
