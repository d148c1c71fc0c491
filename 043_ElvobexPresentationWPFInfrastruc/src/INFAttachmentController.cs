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
   }
}
