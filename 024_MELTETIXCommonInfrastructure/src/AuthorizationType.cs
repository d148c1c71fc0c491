/*
 * Authorization level of a user, None 0 through Undefined 4.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum AuthorizationType
    {
        None = 0,
        Owner = 1,
        User = 2,
        Guest = 3,
        Undefined = 4
    }
}
