namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// The configuration of policies is done through configuration. The imperative to do so was lost, currently we have
    /// the alternative to do by code, but we still need so simply pass a configured policy name to the <see cref="ExceptionPolicy.HandleException"/>
    /// method.
    /// </summary>
    public struct ExceptionHandlingPolicy
    {
        /// <summary>
        /// These strings must match the policy names in the exception handling configuration.
        /// Renaming one here without renaming it there leaves the policy unresolved.
        /// </summary>
        public const string ShieldingManager = "ExceptionShieldingZendeRel";
        public const string ShieldingEngine = "ExceptionShieldingNFEngine";
        public const string ShieldingBatchTool = "ExceptionShieldingNFBatchTool";
    }
}
