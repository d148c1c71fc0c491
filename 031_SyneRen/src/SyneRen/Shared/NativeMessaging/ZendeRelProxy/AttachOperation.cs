/*
 * Holds one attach request's command, source type, page URL and title, selected text, PDF filename
 * and metadata payload.
 */
namespace SyneRen.Shared.NativeMessaging.ZendeRelProxy {
	public class AttachOperation {
		
		public string Command { get; set; }
		public string SourceType { get; set; }
		public string Url { get; set; }
		public string WebPageTitle { get; set; }
		public string SelectedText { get; set; }
		public string PdfFilename { get; set; }
		public string MetaDataPayload { get; set; }
	}
}
