using System.Collections.Generic;
using System.ComponentModel;
using Elvobex.Common;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Infrastructure
{
   public interface INFAttachmentController : INFController
   {
      NFExtendedAttachmentInfo AttachmentInfoForDialog { get; set; }

      void Initialize();

      /// <summary>
      /// Checks the file against the attachment info before an upload.
      /// </summary>
      bool CheckUploadPrerequisits(ZlpFileInfo UploadFileInfo, NFExtendedAttachmentInfo AttachmentInfo);

      /// <summary>
      /// The attachments kept in the attachment pool; Reset reads them afresh from the pool folder.
      /// </summary>
      IList<NFAttachmentInfo> GetPoolItems(bool Reset, bool ShowMessages, BackgroundWorker Worker);

      /// <summary>
      /// Takes the attachments given (by id) out of the attachment pool.
      /// </summary>
      void RemoveFromPool(IList<NFAttachmentInfo> AttachmentInfos);

      /// <summary>
      /// Attaches what the attachment dialog's OK hands on; false where it is refused.
      /// </summary>
      bool AttachByDialog(NFExtendedAttachmentInfo AttachmentInfo);
   }
}
