/*
 * Names the trace logging category for the application service.
 */
namespace Elvobex.Common
{
    public struct NFTraceLoggingCategory
    {
        public const string ApplicationService = "ApplicationService";
    }
}
