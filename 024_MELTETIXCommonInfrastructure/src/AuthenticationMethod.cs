/*
 * Login methods, listed out of numeric order: the OAuth password grant is 5 but sits second.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum AuthenticationMethod
    {
        None = 0,
        Windows = 1,
        OAuthResourceOwnerPasswordCrendentialsGrant = 5,
        Anonymous = 2,
        DbAccount = 3,
        Token = 4,
        AdfsOAuth2 = 6
    }
}
