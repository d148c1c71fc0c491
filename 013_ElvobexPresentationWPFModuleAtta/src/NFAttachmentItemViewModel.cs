using System;
using Elvobex.Common;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// One file of the attachment pool as the pool view shows, filters and sorts it: title, file
    /// type, the document it belongs to, and whether its file is there.
    /// </summary>
    public class NFAttachmentItemViewModel
    {
        public NFAttachmentItemViewModel(NFAttachmentInfo AttachmentInfo)
        {
            this.AttachmentInfo = AttachmentInfo;
        }

        public NFAttachmentInfo AttachmentInfo { get; }

        public string Title => AttachmentInfo.Title;

        public string FileType => string.IsNullOrEmpty(AttachmentInfo.SourceUri) ? string.Empty : System.IO.Path.GetExtension(AttachmentInfo.SourceUri).TrimStart('.').ToLowerInvariant();

        public Guid ParentEntityGuid => AttachmentInfo.DocumentGuid;

        public bool IsValid => !string.IsNullOrEmpty(AttachmentInfo.SourceUri) && ZlpIOHelper.FileExists(AttachmentInfo.SourceUri);
    }
}
