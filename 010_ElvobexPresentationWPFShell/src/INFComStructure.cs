/*
 * Defines the COM-visible contract that outside callers use to work on a structure. They can add
 * document references, read the current node or jump to a node, and query its folders, window
 * handle, title and project GUID. TransactionStart and TransactionCommit sit alongside the write
 * methods, but the interface itself enforces no order between them.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM clients find this interface by its GUID, so changing it cuts off callers built against
    /// it.
    /// </summary>
    [Guid("31FECA8E-1D43-4AE5-9C40-9C27FCCEE2A1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface INFComStructure
    {
        void TransactionStart();

        /// <summary>
        /// AddReference2 takes the same arguments as AddReference except Page and
        /// RelationColumnName. Every parameter has a default, so late-bound callers may pass only
        /// what they need.
        /// </summary>
        void AddReference(NFComApplication.DocTypeEnum DocType = NFComApplication.DocTypeEnum.DocUnknown, string FilePath = "", NFComApplication.ProviderEnum Provider = NFComApplication.ProviderEnum.Unknown, string ProviderAddress = "", string ProviderContainer = "", string ProviderName = "", string ExternalID = "", NFComApplication.TargetTypeEnum RefType = NFComApplication.TargetTypeEnum.TargetTypeNone, string RefName = "", object RefDate = null, int Page = 0, string Title = "", string RefComment = "", NFComApplication.TextFormatEnum RefCommentFormat = NFComApplication.TextFormatEnum.PlainText, string RelationColumnName = "", bool AddToHistory = true, bool RemoveAfterTransport = false, NFComApplication.AttachActionEnum AttachAction = NFComApplication.AttachActionEnum.Unknown, NFComApplication.AttachFoldersEnum AttachFolders = NFComApplication.AttachFoldersEnum.Unknown); void AddReference2(NFComApplication.DocTypeEnum DocType = NFComApplication.DocTypeEnum.DocUnknown, string FilePath = "", NFComApplication.ProviderEnum Provider = NFComApplication.ProviderEnum.Unknown, string ProviderAddress = "", string ProviderContainer = "", string ProviderName = "", string ExternalID = "", NFComApplication.TargetTypeEnum RefType = NFComApplication.TargetTypeEnum.TargetTypeNone, string RefName = "", object RefDate = null, string Title = "", string RefComment = "", NFComApplication.TextFormatEnum RefCommentFormat = NFComApplication.TextFormatEnum.PlainText, bool AddToHistory = true, bool RemoveAfterTransport = false, NFComApplication.AttachActionEnum AttachAction = NFComApplication.AttachActionEnum.Unknown, NFComApplication.AttachFoldersEnum AttachFolders = NFComApplication.AttachFoldersEnum.Unknown);
        /// <summary>
        /// Same parameters as AddReference2, preceded by a required TrackNumber.
        /// </summary>
        void AddReferenceE2A(int TrackNumber, NFComApplication.DocTypeEnum DocType = NFComApplication.DocTypeEnum.DocUnknown, string FilePath = "", NFComApplication.ProviderEnum Provider = NFComApplication.ProviderEnum.Unknown, string ProviderAddress = "", string ProviderContainer = "", string ProviderName = "", string ExternalID = "", NFComApplication.TargetTypeEnum RefType = NFComApplication.TargetTypeEnum.TargetTypeNone, string RefName = "", object RefDate = null, string Title = "", string RefComment = "", NFComApplication.TextFormatEnum RefCommentFormat = NFComApplication.TextFormatEnum.PlainText, bool AddToHistory = true, bool RemoveAfterTransport = false, NFComApplication.AttachActionEnum AttachAction = NFComApplication.AttachActionEnum.Unknown, NFComApplication.AttachFoldersEnum AttachFolders = NFComApplication.AttachFoldersEnum.Unknown);
        /// <summary>
        /// Results come back through the ref arguments, not a return value.
        /// </summary>
        void GetCurrentNode(ref string itemGUID, ref int nodeID, ref string title);
        void GetCurrentNodeHyperlink(ref string Hyperlink);
        void GotoNode(ref string itemGUID, ref int nodeID);
        void TransactionCommit();

        INFComApplication Application { get; }

        string ProjectFolder { get; }

        string AutoFolder { get; }

        string InboxFolder { get; }

        int WindowHandle { get; }

        string Title { get; }

        string ProjectGuid { get; }
    }
}
