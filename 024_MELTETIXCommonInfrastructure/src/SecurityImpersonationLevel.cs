/*
 * Impersonation levels, in the same order as the Win32 SECURITY_IMPERSONATION_LEVEL values 0–3.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum SecurityImpersonationLevel
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }
}
