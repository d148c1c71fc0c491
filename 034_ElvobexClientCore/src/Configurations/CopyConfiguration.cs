using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.Configurations
{
    /// <summary>
    /// A value type, so each copy keeps its own settings. Default values are a null TitlePrefix,
    /// false flags and zero depth and sort index.
    /// </summary>
    public struct CopyConfiguration
    {
        /// <summary>
        /// Prefix to add to the title.
        /// </summary>
        public string TitlePrefix;

        /// <summary>
        /// Indicates how the copy operation action should be executed - one of Elvobex's copy operation types.
        /// </summary>
        public CutCopyPasteOperation Operation;

        /// <summary>
        /// Create new guids if true, otherwise reuse the given ids. Note: This may lead to potential SyncGroup mismatches!
        /// </summary>
        public bool CreateNewIds;

        /// <summary>
        /// Also copy dependencies if true.
        /// (optional, default false)
        /// </summary>
        public bool WithDependencies;

        /// <summary>
        /// Limits the amount of following references if withDependencies is set to true.
        /// </summary>
        public int DepthLevel;

        /// <summary>
        /// Link's order within parents.
        /// </summary>
        public int NewSortIndex;

        /// <summary>
        /// Create a copy document.
        /// (optional, default false)
        /// </summary>
        public bool CreateDocumentCopy;

        /// <summary>
        /// Wait for the rebuild of querystores (link-frequencies) to update base data.
        /// (optional, default false)
        /// </summary>
        public bool WaitForQueryStores;
    }
}
