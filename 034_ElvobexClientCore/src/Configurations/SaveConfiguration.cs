namespace Elvobex.Client.Core.Configurations
{
    /// <summary>
    /// This is more or less for objects with independent Guids - such as ListItemDtos, TableDtos etc.
    /// LinkDtos and HyperLinkDtos will always be deep saved if needed - see TableDto -> StructureNodeDtos.
    /// Special case: USE DEEP SAVE IF SAVING MULTIPLE LINKS OR HYPERLINKS => integrity issues otherwise.
    /// </summary>
    public struct SaveConfiguration
    {
        /// <summary>
        /// Display loading progress to the user.
        /// (optional, default false)
        /// </summary>
        public bool ShowMessages;

        /// <summary>
        /// A deep save forces all dependent table cells to be saved and refreshed and all object descendants to be process.
        /// (optional, default false)
        /// </summary>
        public bool DeepSave;

        /// <summary>
        /// Only used when deleting elements / CurrentValues. Makes sure the element really gets removed from store.
        /// (optional, default false)
        /// </summary>
        public bool EraseInStore;

        /// <summary>
        /// If set to true, also saves associated dependencies. This can be child->parent or parent->child relations, depending on what object gets passed! It will save ALL dependencies / references.
        /// </summary>
        public bool SaveDependencies;

        /// <summary>
        /// Force the object to be saved even if we were not able to retrieve a remote version of it.
        /// (optional, default false)
        /// </summary>
        public bool ForceSaveOfLocalObject;

        /// <summary>
        /// Will not continue until the create command returned (no matter whether it was successful or not)
        /// (optional, default false)
        /// </summary>
        public bool WaitForCreateResult;

        /// <summary>
        /// Will not continue until the update command returned (no matter whether it was successful or not)
        /// (optional, default false)
        /// </summary>
        public bool WaitForUpdateResult;

        /// <summary>
        /// Will not continue until both have returned
        /// (optional, default false)
        /// </summary>
        public bool WaitForResult;
    }
}
