/*
 * Quote styles 1 and 2; 0 has no member, so default(QuotationType) has no name.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum QuotationType
    {
        German = 1,
        American
    }
}
