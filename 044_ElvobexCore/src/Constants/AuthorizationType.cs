namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the authorization type of a role in an AuthorizationContext.
    /// </summary>
    public enum AuthorizationType
    {
        /// <summary>
        /// Nothing (!).
        /// </summary>
        None = 0,

        /// <summary>
        /// Owner
        /// </summary>
        Owner = 1,

        /// <summary>
        /// User    
        /// </summary>
        User = 2,

        /// <summary>
        /// Guest
        /// </summary>
        Guest = 3
    }
}
