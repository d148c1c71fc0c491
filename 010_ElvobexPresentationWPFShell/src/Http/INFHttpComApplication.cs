using System.Runtime.InteropServices;
using Elvobex.Common;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;

namespace Elvobex.Presentation.WPF.Shell.Http;

/// <summary>
///     The Manager's COM API as the plug-ins' HTTP messages reach it: an attach names its target by the plug-ins' own
///     numbers, those of NFAttachmentTargetType (a Word bookmark, an Excel worksheet, a PowerPoint slide), where the COM
///     API's TargetTypeEnum takes only None, Anchor and Case. Not part of the COM API.
/// </summary>
[ComVisible(false)]
public interface INFHttpComApplication : INFComApplication
{
  int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource,
    string ReferenceDateTime, string TitleText, NFAttachmentTargetType TargetType, string TargetValue1, string TargetValue2, int Page,
    string RelationColumnName, int RelationColumnIndex, string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType,
    string ParentTreeNodeIds, bool SelectNewNode);
}
