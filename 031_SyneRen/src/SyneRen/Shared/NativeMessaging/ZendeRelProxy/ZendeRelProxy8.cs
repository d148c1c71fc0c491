/*
 * Links browser attach requests to a desktop application reached through COM, turning each request
 * into nodes via AddNodeWithAttachment. Initialize first tries to create the application object
 * from a ProgID, then falls back to scanning the running object table, and finally blocks until
 * the application reports Loaded; the attach methods all use that handle afterwards. For sources
 * of type 'juris' each method reads COinS metadata to get a title and a date. It then attaches the
 * online document and, when a PDF name is given, waits for the download, settles its file name and
 * attaches it as an offline document. The list and structure methods differ only in their
 * AttachActionEnum target, while AttachBySelection adds the online node only when no PDF name is
 * given.
 */
using Elvobex.Plugin.Shared.NativeMessaging.NF8;
using TargetTypeEnum = SyneRen.Shared.NativeMessaging.Interfaces.NF7.TargetTypeEnum;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace SyneRen.Shared.NativeMessaging.ZendeRelProxy
{
    /// <summary>
    /// Implements the Proxy for Elvobex 8
    /// Uses the Elvobex COM-Api
    /// </summary>
	public class ZendeRelProxy8 : ZendeRelProxy
    {
        /// <summary>
        /// COM handle assigned by Initialize; every attach method calls AddNodeWithAttachment on
        /// it, so they rely on Initialize having set it.
        /// </summary>
        private IComApplication _elvobexApplication;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ZendeRelProxy8()
        {
        }

        /// <summary>
        /// Initializes connection to Elvobex-Backend.
        /// </summary>
        protected override void Initialize()
        {
            // GetTypeFromProgID returns null for an unregistered ProgID; CreateInstance then
            // throws, which lands in the catch below just like a failed activation.
            Type t = System.Type.GetTypeFromProgID("NormMgr8.NormApp");

            try
            {
                // An object that does not implement the version-8 interface throws
                // InvalidCastException here, which is also handled by the fallback.
                _elvobexApplication = (IComApplication)Activator.CreateInstance(t);
            }
            catch (Exception)
            {
                // Elvobex appears to already be running; attempt attach to existing instance
				try
				{
					// Each table entry is a DictionaryEntry whose Key is the display name and
					// whose Value is the registered object.
					foreach (System.Collections.DictionaryEntry element in ZendeRelProxy.GetRunningObjectTable())
					{
						// Exact, case-sensitive match on the display name; the first matching
						// entry is taken and the loop stops.
						if (element.Key.ToString() == "!{8E3EDD80-FDE9-45E1-A1E3-2F530C0B4EC2}")
						{
							_elvobexApplication = (IComApplication)element.Value;
							break;
						}
					}
				}
				catch (Exception)
				{

				}
            }

            // Blocks the calling thread, polling Loaded every 100 ms with no upper bound, so the
            // attach methods only ever see a fully loaded application.
            while (!_elvobexApplication.Loaded)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Attach web content to ElvoBex's legal module connected folders.
        /// </summary>
        /// <param name="attachOperation">data about web content</param>
        protected override void AttachToList(AttachOperation attachOperation)
        {
            Console.WriteLine("attachtolist received");
            // Exact, case-sensitive match on 'juris'; any other source type, including null, goes
            // to the else branch.
            if (attachOperation.SourceType == "juris")
            {
                // Parsed once and reused for the title, the reference date and the offline node's
                // title.
                var coins = ParseCOinSPayload(attachOperation.MetaDataPayload);

                string title = GetTitleFromCOinSMetaData(coins);

                // A missing or whitespace title falls back to the page URL for the online node.
                if (string.IsNullOrWhiteSpace(title))
                {
                    title = attachOperation.Url;
                }

                // Null when the metadata yields no date; the calls below then pass an empty string
                // instead of a short-date ('d') value in the current culture.
                DateTime? referenceDate = GetRefDateTimeFromCOinSMetaData(coins);

                // add online doc to list
                _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToList, attachOperation.Url, false,
                                                          (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), title, TargetTypeEnum.TargetTypeNone, "", "",
                                                          0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);

                // The PDF branch runs after the online node is added, so a missing or failed
                // download still leaves the online entry in place.
                if (!string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
                {
                    // move downloaded pdf to project folder
                    string downloadPath = GetDownloadPath();
                    // IsInsideFolder rejects a PdfFilename that resolves outside the download
                    // folder, such as '..\x.pdf', so nothing outside it is copied, deleted or
                    // attached.
                    if (!string.IsNullOrWhiteSpace(downloadPath) && IsInsideFolder(downloadPath, attachOperation.PdfFilename))
                    {
                        var downloadFileName = Path.Combine(downloadPath, attachOperation.PdfFilename);

                        // account for possibility of corrected filename due to duplicate downloads (Chrome/IE/Edge)
                        string baseFileName = Path.GetFileNameWithoutExtension(new FileInfo(downloadFileName).Name);
                        // retry runs from 0 to 10, so when neither the expected file nor a renamed
                        // copy appears the loop sleeps 11 × 500 ms = 5.5 s. The pattern '<base>
                        // *.pdf' matches a renamed download such as 'Urteil (1).pdf' for
                        // 'Urteil.pdf'.
                        var retry = 0;
                        while (!File.Exists(downloadFileName) &&
                            (!Directory.GetFiles(downloadPath, baseFileName + " *.pdf").Any()) &&
                            (retry <= 10))
                        {
                            // sleep for 500 milliseconds if file does not exist so browser script can update file name
                            Thread.Sleep(500);
                            retry++;
                        }
                        // Sleeps another 500 ms unconditionally, even when the file existed on the
                        // first check, so the longest wait is about 6 s.
                        Thread.Sleep(500);

                        // refresh file name list
                        var fileNameList = Directory.GetFiles(downloadPath, baseFileName + " *.pdf");

                        // If neither the expected name nor a renamed variant exists after the
                        // wait, no offline node is added and the method returns without error.
                        if (File.Exists(downloadFileName) ||
                            (fileNameList.FirstOrDefault() != null))
                        {
                            // Prefers the expected name; otherwise it takes the first renamed
                            // match from Directory.GetFiles, whose order is not guaranteed.
                            var sourceFileName = (File.Exists(downloadFileName) ? downloadFileName : fileNameList.First());
                            // Case-insensitive comparison, so a source that differs from the
                            // target only in letter case is left where it is.
                            if (!sourceFileName.Equals(downloadFileName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                try
                                {
                                    // Overwrites any file already at the expected name with the
                                    // renamed download.
                                    File.Copy(sourceFileName, downloadFileName, true);
                                }
                                catch
                                {
                                    // On copy failure the renamed file itself becomes the
                                    // attachment path, which also skips the delete below.
                                    downloadFileName = sourceFileName;
                                }
                                try
                                {
                                    // Removes the renamed source only after a successful copy; a
                                    // failed delete is ignored and both files remain.
                                    if (downloadFileName != sourceFileName) File.Delete(sourceFileName);
                                }
                                catch
                                {
                                }
                            }

                            // Recomputed from the same metadata so that the fallback here is the
                            // PDF file name rather than the URL.
                            title = GetTitleFromCOinSMetaData(coins);

                            if (string.IsNullOrWhiteSpace(title))
                            {
                                // The offline node gets the local file path, PostDeleteSource set
                                // to true and the title prefixed with '~~~', unlike the online
                                // node.
                                title = attachOperation.PdfFilename;
                            }

                            // add offline doc to list
                            _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToList, downloadFileName, true,
                                                                      (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), "~~~" + title, TargetTypeEnum.TargetTypeNone, "", "",
                                                                      0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
                        }
                    }
                }
            }
            else
            {
                // Non-juris content becomes a single HttpAndPdf node built from the URL, titled
                // with WebPageTitle and carrying no reference date.
                _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.ToList, attachOperation.Url, false,
                                                          "", attachOperation.WebPageTitle, TargetTypeEnum.TargetTypeNone, "", "",
                                                          0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
            }
        }

        /// <summary>
        /// Attach web content to ElvoBex's structure tree.
        /// </summary>
        /// <param name="attachOperation">data about web content</param>
        protected override void AttachToStructure(AttachOperation attachOperation)
        {
            Console.WriteLine("attachtostructure received");
            // Same flow as AttachToList, with AttachActionEnum.ToStructure used for both the
            // online and the offline node.
            if (attachOperation.SourceType == "juris")
            {
                var coins = ParseCOinSPayload(attachOperation.MetaDataPayload);

                string title = GetTitleFromCOinSMetaData(coins);

                if (string.IsNullOrWhiteSpace(title))
                {
                    title = attachOperation.Url;
                }

                DateTime? referenceDate = GetRefDateTimeFromCOinSMetaData(coins);

                // add online doc to structure
                _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToStructure, attachOperation.Url, false,
                                                          (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), title, TargetTypeEnum.TargetTypeNone, "", "",
                                                          0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);

                if (!string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
                {
                    // move downloaded pdf to project folder
                    string downloadPath = GetDownloadPath();
                    // Same folder check and bounded wait as the list variant: at most 11 polls 500
                    // ms apart plus a final 500 ms.
                    if (!string.IsNullOrWhiteSpace(downloadPath) && IsInsideFolder(downloadPath, attachOperation.PdfFilename))
                    {
                        var downloadFileName = Path.Combine(downloadPath, attachOperation.PdfFilename);

                        // account for possibility of corrected filename due to duplicate downloads (Chrome/IE/Edge)
                        string baseFileName = Path.GetFileNameWithoutExtension(new FileInfo(downloadFileName).Name);
                        var retry = 0;
                        while (!File.Exists(downloadFileName) &&
                            (!Directory.GetFiles(downloadPath, baseFileName + " *.pdf").Any()) &&
                            (retry <= 10))
                        {
                            // sleep for 500 milliseconds if file does not exist so browser script can update file name
                            Thread.Sleep(500);
                            retry++;
                        }
                        Thread.Sleep(500);

                        // refresh file name list
                        var fileNameList = Directory.GetFiles(downloadPath, baseFileName + " *.pdf");

                        if (File.Exists(downloadFileName) ||
                            (fileNameList.FirstOrDefault() != null))
                        {
                            var sourceFileName = (File.Exists(downloadFileName) ? downloadFileName : fileNameList.First());
                            if (!sourceFileName.Equals(downloadFileName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                try
                                {
                                    File.Copy(sourceFileName, downloadFileName, true);
                                }
                                catch
                                {
                                    // If the copy fails, the renamed download is attached directly
                                    // and kept on disk.
                                    downloadFileName = sourceFileName;
                                }
                                try
                                {
                                    if (downloadFileName != sourceFileName) File.Delete(sourceFileName);
                                }
                                catch
                                {
                                }
                            }

                            // For the offline node the title fallback switches to PdfFilename.
                            title = GetTitleFromCOinSMetaData(coins);

                            if (string.IsNullOrWhiteSpace(title))
                            {
                                title = attachOperation.PdfFilename;
                            }

                            // add offline doc to structure
                            _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToStructure, downloadFileName, true,
                                                                      (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), "~~~" + title, TargetTypeEnum.TargetTypeNone, "", "",
                                                                      0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
                        }
                    }
                }
            }
            else
            {
                // Non-juris pages go straight into the structure tree as one HttpAndPdf node.
                _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.ToStructure, attachOperation.Url, false,
                                                          "", attachOperation.WebPageTitle, TargetTypeEnum.TargetTypeNone, "", "",
                                                          0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
            }
        }

        /// <summary>
        /// Attach web content to ElvoBex's attachment box.
        /// </summary>
        /// <param name="attachOperation">data about web content</param>
        protected override void AttachBySelection(AttachOperation attachOperation)
        {
            Console.WriteLine("attachbyselection received");
            if (attachOperation.SourceType == "juris")
            {
                var coins = ParseCOinSPayload(attachOperation.MetaDataPayload);

                string title = GetTitleFromCOinSMetaData(coins);

                if (string.IsNullOrWhiteSpace(title))
                {
                    title = attachOperation.Url;
                }

                DateTime? referenceDate = GetRefDateTimeFromCOinSMetaData(coins);

                // Unlike the other two methods, the online node is added only when no PDF name is
                // given; with a PDF name only the offline node is tried, so a rejected or missing
                // download attaches nothing.
                if (string.IsNullOrWhiteSpace(attachOperation.PdfFilename))
                {
                    // add online doc to attachments sidebar
                    _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.AttachBox, attachOperation.Url, false,
                                                              (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), title, TargetTypeEnum.TargetTypeNone, "", "",
                                                              0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
                }
                else
                {
                    // move downloaded pdf to project folder
                    string downloadPath = GetDownloadPath();
                    // A blank download path or a name resolving outside it ends the request with
                    // no node added.
                    if (!string.IsNullOrWhiteSpace(downloadPath) && IsInsideFolder(downloadPath, attachOperation.PdfFilename))
                    {
                        var downloadFileName = Path.Combine(downloadPath, attachOperation.PdfFilename);

                        // account for possibility of corrected filename due to duplicate downloads (Chrome/IE/Edge)
                        string baseFileName = Path.GetFileNameWithoutExtension(new FileInfo(downloadFileName).Name);
                        // Same bounded wait as the other methods: at most 11 checks 500 ms apart.
                        var retry = 0;
                        while (!File.Exists(downloadFileName) &&
                            (!Directory.GetFiles(downloadPath, baseFileName + " *.pdf").Any()) &&
                            (retry <= 10))
                        {
                            // sleep for 500 milliseconds if file does not exist so browser script can update file name
                            Thread.Sleep(500);
                            retry++;
                        }
                        Thread.Sleep(500);

                        // refresh file name list
                        var fileNameList = Directory.GetFiles(downloadPath, baseFileName + " *.pdf");

                        if (File.Exists(downloadFileName) ||
                            (fileNameList.FirstOrDefault() != null))
                        {
                            var sourceFileName = (File.Exists(downloadFileName) ? downloadFileName : fileNameList.First());
                            if (!sourceFileName.Equals(downloadFileName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                try
                                {
                                    File.Copy(sourceFileName, downloadFileName, true);
                                }
                                catch
                                {
                                    // Copy failure keeps the renamed download as the path handed
                                    // to the application.
                                    downloadFileName = sourceFileName;
                                }
                                try
                                {
                                    if (downloadFileName != sourceFileName) File.Delete(sourceFileName);
                                }
                                catch
                                {
                                }
                            }

                            title = GetTitleFromCOinSMetaData(coins);

                            if (string.IsNullOrWhiteSpace(title))
                            {
                                // Offline title falls back to the PDF file name when the metadata
                                // has none.
                                title = attachOperation.PdfFilename;
                            }

                            // add offline doc to attachments sidebar
                            _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.AttachBox, downloadFileName, true,
                                                                      (referenceDate.HasValue ? referenceDate.Value.ToString("d") : ""), "~~~" + title, TargetTypeEnum.TargetTypeNone, "", "",
                                                                      0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
                        }
                    }
                }
            }
            else
            {
                // Non-juris pages become one HttpAndPdf node in the attachment box.
                _elvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.AttachBox, attachOperation.Url, false,
                                                          "", attachOperation.WebPageTitle, TargetTypeEnum.TargetTypeNone, "", "",
                                                          0, "", 0, attachOperation.SelectedText, false, "text/plain", "", true);
            }
        }

        /// <summary>
        /// Checks that a file name resolves to a location inside the given folder.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fileName)
        {
            // Both sides are made absolute so that '..' segments are resolved before the
            // comparison.
            string fullFolder = Path.GetFullPath(folder);
            // The trailing separator stops a sibling such as 'Downloads2' from passing as inside
            // 'Downloads' through a plain prefix match.
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            // A rooted fileName makes Path.Combine ignore folder, so such a name resolves
            // elsewhere and fails the check.
            string fullPath = Path.GetFullPath(Path.Combine(folder, fileName));
            // Ordinal, case-insensitive prefix test: folder 'C:\Dl' with 'sub\a.pdf' gives
            // 'C:\Dl\sub\a.pdf', which starts with 'C:\Dl\' and passes, while '..\a.pdf' gives
            // 'C:\a.pdf' and fails.
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
