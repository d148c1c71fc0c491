/*
 * Declares a second structure interface and GUID set that mirror the NF8 definitions under
 * different identities. It also declares the TargetTypeEnum, TextFormatEnum and ProviderEnum codes
 * that both interface sets use. INFComStructure has the same members, order and defaults as
 * IComStructure, but is registered under NFComGuid.StructureIid and returns INFComApplication.
 * DocTypeEnum, AttachActionEnum and AttachFoldersEnum come from the NF8 namespace, while NF8 takes
 * the three enums here, so edits to either side affect both interfaces.
 */
using System;
using System.Runtime.InteropServices;
using Elvobex.Plugin.Shared.NativeMessaging.NF8;

namespace SyneRen.Shared.NativeMessaging.Interfaces.NF7
{
    /// <summary>
    /// Only the IID, the Application type and the casing of parameter names differ from
    /// IComStructure. Parameter names matter to C# named arguments and to IDispatch calls by name.
    /// </summary>
    [ComVisible(true)]
    [Guid(NFComGuid.StructureIid)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INFComStructure
    {
        void TransactionStart();


        void AddReference(DocTypeEnum DocType = DocTypeEnum.DocUnknown, string FilePath = "",
            ProviderEnum Provider = ProviderEnum.Unknown, string ProviderAddress = "",
            string ProviderContainer = "", string ProviderName = "", string ExternalID = "",
            TargetTypeEnum RefType = TargetTypeEnum.TargetTypeNone, string RefName = "",
            object RefDate = null, int Page = 0, string Title = "", string RefComment = "",
            TextFormatEnum RefCommentFormat = TextFormatEnum.PlainText, string RelationColumnName = "",
            bool AddToHistory = true, bool RemoveAfterTransport = false,
            AttachActionEnum AttachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum AttachFolders = AttachFoldersEnum.Unknown);

        void AddReference2(DocTypeEnum DocType = DocTypeEnum.DocUnknown, string FilePath = "",
            ProviderEnum Provider = ProviderEnum.Unknown, string ProviderAddress = "", string ProviderContainer = "",
            string ProviderName = "", string ExternalID = "", TargetTypeEnum RefType = TargetTypeEnum.TargetTypeNone,
            string RefName = "", object RefDate = null, string Title = "", string RefComment = "",
            TextFormatEnum RefCommentFormat = TextFormatEnum.PlainText, bool AddToHistory = true,
            bool RemoveAfterTransport = false, AttachActionEnum AttachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum AttachFolders = AttachFoldersEnum.Unknown);

        void AddReferenceE2A(int TrackNumber, DocTypeEnum DocType = DocTypeEnum.DocUnknown, string FilePath = "",
            ProviderEnum Provider = ProviderEnum.Unknown, string ProviderAddress = "", string ProviderContainer = "",
            string ProviderName = "", string ExternalID = "", TargetTypeEnum RefType = TargetTypeEnum.TargetTypeNone,
            string RefName = "", object RefDate = null, string Title = "", string RefComment = "",
            TextFormatEnum RefCommentFormat = TextFormatEnum.PlainText, bool AddToHistory = true,
            bool RemoveAfterTransport = false, AttachActionEnum AttachAction = AttachActionEnum.Unknown,
            AttachFoldersEnum AttachFolders = AttachFoldersEnum.Unknown);

        void GetCurrentNode(ref string itemGUID, ref int nodeID, ref string title);

        void GetCurrentNodeHyperlink(ref string Hyperlink);

        void GotoNode(ref string itemGUID, ref Int32 nodeID);

        void TransactionCommit();

        INFComApplication Application { get; }
        string ProjectFolder { get; }
        string AutoFolder { get; }
        string InboxFolder { get; }
        int WindowHandle { get; }
        string Title { get; }
        string ProjectGuid { get; }
    }

    /// <summary>
    /// Each constant differs from its ComGuid counterpart only in the first hex digit, which keeps
    /// the two sets of IIDs and CLSIDs distinct. Keep the pairs from colliding when editing either
    /// struct.
    /// </summary>
    public struct NFComGuid
    {
        public const string ManagerApplicationIid = "6D37542F-C8D2-4DBB-9B57-FE0B7F5DBA8C";
        public const string ManagerApplicationEventsIid = "31BDA9BB-BF80-48CD-BE15-52D25A27983A";
        public const string ManagerApplicationClsId = "EE3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2";

        public const string AttachmentTypeEnumId = "B0D64E1A-63D1-4744-A8C8-E452113837C8";
        public const string TargetTypeEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC1";
        public const string DocTypeEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC2";
        public const string ProviderEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC3";
        public const string TextFormatEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC4";
        public const string AttachActionEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC5";
        public const string AttachFoldersEnumId = "6837550A-B65D-4956-A925-D4B94A3D5AC6";

        public const string StructureIid = "31FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1";
        public const string StructureClsId = "CB844F61-BCB2-4F54-94E5-E2C130F79DDC";
    }

    /// <summary>
    /// The values are sparse (3, 6 to 8, 0xB to 0xE and 0x15 are absent) and cross COM as plain
    /// integers, so they must not be renumbered. TargetTypeNone is the refType default.
    /// </summary>
    public enum TargetTypeEnum
    {
        TargetTypeNone = 0x0,
        TargetTypePage = 0x1,
        TargetTypeBookmark = 0x2,
        TargetTypeNameDest = 0x4,
        TargetTypeAnchor = 0x5,
        TargetTypeCase = 0x9,
        TargetTypeAnnot = 0xA,
        TargetTypeCellRange = 0xF,
        TargetTypeWorksheet = 0x10,
        TargetTypeNamedRange = 0x11,
        TargetTypeNamedRangeLocal = 0x12,
        TargetTypeSlideByIndex = 0x13,
        TargetTypeSlideById = 0x14,
        TargetTypePages = 0x16,
    }

    /// <summary>
    /// PlainText (0) is the refCommentFormat default in every AddReference overload.
    /// </summary>
    public enum TextFormatEnum
    {
        PlainText = 0x0,
        HtmlOrig = 0x1,
        HTML = 0x2,
    }

    /// <summary>
    /// Several codes equal AttachmentTypeEnum values: URL 2 (Http), MAPI 3, Juris 4 (JurisOnline),
    /// NfTrainer 5, WebDAV 6, FileSystemAbsolute 9 and Unknown 0x20. Unknown is also the provider
    /// default.
    /// </summary>
    public enum ProviderEnum
    {
        None = 0x0,
        URL = 0x2,
        MAPI = 0x3,
        Juris = 0x4,
        NfTrainer = 0x5,
        WebDAV = 0x6,
        FileSystemAbsolute = 0x9,
        Unknown = 0x20,
    }
}
