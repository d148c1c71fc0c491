using System;
using System.Collections.Generic;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Attaches files to the structure; the attachment controller sorts its list again when the
    /// attacher reports a changed attachment.
    /// </summary>
    public interface INFAttacher : INFController
    {
        event Action<NFAttachment> CollectionChanged;

        void Attach(IList<NFExtendedAttachmentInfo> AttachmentInfoList);
    }
}
