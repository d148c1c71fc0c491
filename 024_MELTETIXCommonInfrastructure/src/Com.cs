/*
 * Identifies the COM server of the application: two ProgIDs, GUID strings for its interfaces,
 * classes and enum types, and the integer codes its COM methods return. The GUIDs are written
 * without braces. A change to a ProgID or GUID no longer matches COM clients registered against
 * the old value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct Com
    {
        public const string ManagerProgId = "NormMgr8.NormApp";
        public const string StructureProgId = "NormMgr8.Structure";
    }

    public struct ComGuid
    {
        // IIDs
        public const string ManagerApplicationIid = "8D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C";
        public const string ManagerApplicationEventsIid = "81BDA9BB-BF80-48CD-BE15-52D25A27983A";

        // CLSIDs
        public const string ManagerApplicationClsId = "8E3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2";

        // Enums
        public const string AttachmentTypeEnumId = "80D64E1A-63D1-4744-A8C8-E452113837C8";
        /// <summary>
        /// The enum type IDs from here down differ only in their last hex digit, running 1 to 6, so
        /// a new one must not reuse any of these.
        /// </summary>
        public const string TargetTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC1";
        public const string DocTypeEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC2";
        public const string ProviderEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC3";
        public const string TextFormatEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC4";
        public const string AttachActionEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC5";
        public const string AttachFoldersEnumId = "8837550A-B65D-4956-A925-D4B94A3D5AC6";



        // IIDs
        public const string StructureIid = "81FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1";

        // CLSIDs
        public const string StructureClsId = "8B844F61-BCB2-4F54-94E5-E2C130F79DDC";

    }

    public enum ComMethodResultCode
    {
        /// <summary>
        /// Ok is 0 and every error code is negative, so callers can test for success by the sign.
        /// </summary>
        Ok = 0,
        ErrorOpenNfdatProject = -1,
        ErrorNoEngineForNfdatProject = -2,
        ErrorNoStandardRepository = -3,
        ErrorRepositoryNotFound = -4,
        ErrorInvalidProjectGuid = -5,
        ErrorInvalidNfdatProjectFilename = -6,
        ErrorNoProjectActive = -7,
        ErrorInvalidDateTimeFormat = -8,
        ErrorFileInfo = -9,
        ErrorNoValidParentNodes = -10,
        ErrorInCreateOpenProject = -11,
        ErrorInvalidParameters = -12,
        ErrorInvalidRepositoryGuid = -13,
        ErrorNoAccessibleRepositorys = -14,
        /// <summary>
        /// Codes -15 to -19, -21 to -29 and -34 to -35 are unused.
        /// </summary>
        ErrorActiveFilterInItemList = -20,

        // RenameUser
        ErrorRenameUserDirectoryalreadyExists = -30,
        ErrorRenameUserDirectoryNoPermissions = -31,
        ErrorRenameUserDirectoryIoAccess = -32,
        ErrorRenameUserDirectoryOtherException = -33,

        // ChangeOwner
        ErrorChangeOwnerOldOwnerNotFound = -36



    }
}
