namespace Elvobex.Common
{
    /// <summary>
    /// Defines constants for exception handling policy names.
    /// </summary>
    public struct NFExceptionHandlingPolicy
    {
        /// <summary>
        /// Application wide exception handling policy name.
        /// </summary>
        public const string ShieldingManager = "ExceptionShieldingZendeRel";

        /// <summary>
        /// Application wide exception handling policy name.
        /// </summary>
        public const string ShieldingEngine = "ExceptionShieldingNFEngine";

        /// <summary>
        /// Application wide exception handling policy name.
        /// </summary>
        public const string ShieldingBatchTool = "ExceptionShieldingNFBatchTool";
    }
}
