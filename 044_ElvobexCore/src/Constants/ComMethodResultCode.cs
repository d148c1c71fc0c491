namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents result codes, especially for COM methods.
    /// </summary>    
    public enum ComMethodResultCode
    {
        /// <summary>
        /// No erros.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// error opening nfdat project.
        /// </summary>
        ErrorOpenNfdatProject = -1,

        /// <summary>
        /// no engine for nfdat project.
        /// </summary>
        ErrorNoEngineForNfdatProject = -2,

        /// <summary>
        /// no standard repository.
        /// </summary>
        ErrorNoStandardRepository = -3,

        /// <summary>
        /// repository not found.
        /// </summary>
        ErrorRepositoryNotFound = -4,

        /// <summary>
        /// invalid projectapp guid.
        /// </summary>
        ErrorInvalidProjectGuid = -5,

        /// <summary>
        /// invalid nfdat projectapp filename.
        /// </summary>
        ErrorInvalidNfdatProjectFilename = -6,

        /// <summary>
        /// no projectapp is active.
        /// </summary>
        ErrorNoProjectActive = -7,

        /// <summary>
        /// invalid date time format.
        /// </summary>
        ErrorInvalidDateTimeFormat = -8,

        /// <summary>
        /// file info error.
        /// </summary>
        ErrorFileInfo = -9,

        /// <summary>
        /// no valid parent nodes.
        /// </summary>
        ErrorNoValidParentNodes = -10,

        /// <summary>
        /// error in CreateOpenProject routine.
        /// </summary>
        ErrorInCreateOpenProject = -11,

        /// <summary>
        /// invalid parameters.
        /// </summary>
        ErrorInvalidParameters = -12,

        /// <summary>
        /// invalid repository guid.
        /// </summary>
        ErrorInvalidRepositoryGuid = -13,

        /// <summary>
        /// no accessible repositorys.
        /// </summary>
        ErrorNoAccessibleRepositorys = -14,

        /// <summary>
        /// Filter (predefined or user-defined) in item list pane is active.
        /// </summary>
        ErrorActiveFilterInItemList = -20,

        /// <summary>
        /// Error renaming project due to user directory already exists.
        /// </summary>
        ErrorRenameUserDirectoryalreadyExists = -30,

        /// <summary>
        /// Error renaming project due to missing user privileges.
        /// </summary>
        ErrorRenameUserDirectoryNoPermissions = -31,

        /// <summary>
        /// Error renaming project due to an IO access error.
        /// </summary>
        ErrorRenameUserDirectoryIoAccess = -32,

        /// <summary>
        /// Error renaming project due to some exception.
        /// </summary>
        ErrorRenameUserDirectoryOtherException = -33,

        /// <summary>
        /// Error changing owner, old owner could not be found.
        /// </summary>
        ErrorChangeOwnerOldOwnerNotFound = -36
    }
}
