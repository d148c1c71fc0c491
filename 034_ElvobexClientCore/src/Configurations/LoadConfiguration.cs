using Elvobex.Common;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.Configurations
{
    /// <summary>
    /// A value type. A default instance requests only the start node (depth 0) with no extra data,
    /// which is what the query methods use when none is given.
    /// </summary>
    public struct LoadConfiguration
    {
        /// <summary>
        /// Display loading progress to the user.
        /// (optional, default false)
        /// </summary>
        public bool ShowMessages;

        /// <summary>
        /// Load child LinkDtos depth level.
        /// (optional, default: StartNodeOnly = 0)
        /// </summary>
        public int WithDepth;

        /// <summary>
        /// Also load annotations.
        /// (optional, default false)
        /// </summary>
        public bool WithAnnotations;

        /// <summary>
        /// Also load attachments.
        /// (optional, default false)
        /// </summary>
        public bool WithAttachments;

        /// <summary>
        /// Also load authorizations.
        /// (optional, default false)
        /// </summary>
        public bool WithAuthorizations;

        /// <summary>
        /// Also load entity count and size.
        /// (optional, default false)
        /// </summary>
        public bool WithCounts;

        /// <summary>
        /// Also load custom entities.
        /// (optional, default false)
        /// </summary>
        public bool WithCustomEntities;

        /// <summary>
        /// Also load external references.
        /// (optional, default false)
        /// </summary>
        public bool WithExternalReferences;

        /// <summary>
        /// Also load listitems.
        /// (optional, default false)
        /// </summary>
        public bool WithListItems;

        /// <summary>
        /// Also load StructureNodeDtos of ListItems and Tables.
        /// (optional, default false)
        /// </summary>
        public bool WithStructureNodes;

        /// <summary>
        /// Also load tables.
        /// (optional, default false)
        /// </summary>
        public bool WithTables;

        /// <summary>
        /// Also load tags.
        /// (optional, default false)
        /// </summary>
        public bool WithTags;
    }
}
