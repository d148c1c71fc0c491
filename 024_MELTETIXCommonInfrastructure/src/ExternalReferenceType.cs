namespace MELTETIX.Common.Infrastructure
{
    public struct ExternalReferenceType
    {
        /// <summary>
        /// These reference type keys are all prefixed with "MELTETIX".
        /// </summary>
        public const string ElvobexHyperlink = "NFHL";

        /// <summary>
        /// Used for hierarchical sync.
        /// </summary>
        public const string ExternalId1 = "NFEXTID1";

        /// <summary>
        /// Used for container sync.
        /// </summary>
        public const string ExternalId2 = "NFEXTID2";
    }
}
