namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents values to specify the authentication method to be used for a Repository or UserActor object.
    /// </summary>
    /// <remarks>
    /// The gap between value 1 and 5 is on purpose for future options.
    /// </remarks>
    public enum AuthenticationMethod
    {
        /// <summary>
        /// Nothing (!).
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Via Windows authentication (single sign-on).
        /// </summary>
        Windows = 0x01,

        /// <summary>
        /// Based upon OAuth "Resource Owner Password Credentials Grant" flow default parameters.
        /// </summary>
        OAuthResourceOwnerPasswordCrendentialsGrant = 0x05
    }
    
}
