/*
 * Process exit codes 0, 1, 9 (NoService) and 10 (NoLicense).
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ProcessExitCode
    {
        Ok = 0,
        Error = 1,
        NoService = 1 + 8,
        NoLicense = 1 + 9
    }
}
