/*
 * Numeric error codes; 100 stands for JSON import errors.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct ErrorCode
    {
        public const int ImportJsonErrors = 100;
    }
}
