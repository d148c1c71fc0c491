/*
 * Runs a packaged desktop helper process that opens an app service connection to its host package
 * and turns each incoming browser request into calls on a COM automation object. Main starts
 * ThreadProc on a worker thread, which attaches the request and close handlers and opens the
 * connection, while Main itself waits in a Windows Forms message loop until something calls
 * Application.Exit. Connection_RequestReceived decodes a JSON command, checks which major version
 * of any running ZendeRel process is present, and passes the command to AttachToElvobex8 or
 * AttachToElvobex7. Both attach methods share the COM object field and the COinS helpers at the
 * end of the class. Those helpers turn a query-string style metadata payload into a dictionary, a
 * display title and an optional date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.ApplicationModel.AppService;
using Windows.Foundation;
using Windows.Foundation.Collections;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace SyneRen.Edge.DesktopBridge
{
    /// <summary>
    /// Static only: all state lives in the two static fields, and each attach method overwrites the
    /// COM object field before it uses it.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Assigned once in ThreadProc and held for the life of the process; the request and close
        /// events for the whole session arrive through this object.
        /// </summary>
        static private AppServiceConnection _Connection = null;
        /// <summary>
        /// Late-bound COM object. Because it is dynamic, Loaded and AddNodeWithAttachment are
        /// resolved only at run time, so a wrong member name or argument list fails when the line
        /// runs, not at build time.
        /// </summary>
        static private dynamic _ElvobexApplication;

        /// <summary>
        /// Main starts the connection thread, prints a banner and then waits in Application.Run
        /// with no form. That message loop keeps the process alive. It returns when
        /// Connection_ServiceClosed or a quit command calls Application.Exit.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //Lets start the ThreadProc...
            var thread = new Thread(ThreadProc);
            // The connection is set up off the main thread, so Main reaches Application.Run
            // without waiting for OpenAsync to finish.
            thread.Start();

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("*****************************");
            Console.WriteLine("**** Classic desktop app ****");
            Console.WriteLine("*****************************");

            //Lets run my main loop
            Application.Run();
        }


        /// <summary>
        /// Declared async void, so Main never observes exceptions thrown here, for example from
        /// Package.Current when the process has no package identity. Only the part up to the first
        /// await runs on the thread started in Main; the rest runs as a continuation after
        /// OpenAsync completes.
        /// </summary>
        static async void ThreadProc()
        {
            // The app service connection
            _Connection = new AppServiceConnection();

            //This is the same named inside the appxmanifest.xml in the "uap3:AppService" context
            _Connection.AppServiceName = "CalveVelUwpHostService";

            //The family name of the current package
            _Connection.PackageFamilyName = Windows.ApplicationModel.Package.Current.Id.FamilyName;
            //Lets get the requests from the App service

            _Connection.RequestReceived += Connection_RequestReceived;
            _Connection.ServiceClosed += Connection_ServiceClosed;

            // Both handlers are attached before OpenAsync, so a request or close event that
            // arrives right after the connection opens still has a handler. The returned status is
            // only reported to the console.
            AppServiceConnectionStatus status = await _Connection.OpenAsync();
            switch (status)
            {
                // This is the only status after which requests can arrive.
                case AppServiceConnectionStatus.Success:
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("Connection established - waiting for requests");
                    Console.WriteLine();
                    break;
                // Failure statuses are only printed. Nothing here calls Application.Exit, so after
                // a failed open the message loop in Main keeps the process running without a
                // connection.
                case AppServiceConnectionStatus.AppNotInstalled:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("The app AppServicesProvider is not installed.");
                    break;
                case AppServiceConnectionStatus.AppUnavailable:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("The app AppServicesProvider is not available.");
                    break;
                case AppServiceConnectionStatus.AppServiceUnavailable:
                    Console.ForegroundColor = ConsoleColor.Red;
                    // Reads the name from the connection itself, so the message matches the name
                    // assigned above.
                    Console.WriteLine(string.Format("The app AppServicesProvider is installed but it does not provide the app " +
                        "service {0}.", _Connection.AppServiceName));
                    break;
                case AppServiceConnectionStatus.Unknown:
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(string.Format("An unkown error occurred while we were trying to open an " +
                        "AppServiceConnection."));
                    break;
            }
        }

        /// <summary>
        /// Raised when the host side closes the service. Ending the message loop lets Main return
        /// and the process exit.
        /// </summary>
        private static void Connection_ServiceClosed(AppServiceConnection sender, AppServiceClosedEventArgs args)
        {
            // Application.Exit ends the Application.Run loop that Main is waiting in, even though
            // this handler is not running on the main thread.
            Application.Exit();
        }

        /// <summary>
        /// App service connection request received.
        /// </summary>
        private static void Connection_RequestReceived(AppServiceConnection sender, AppServiceRequestReceivedEventArgs args)
        {
            // Only the first entry of the message is read, and any further key/value pairs in the
            // ValueSet are ignored. Enumerable.First throws on an empty message.
            var key = args.Request.Message.First().Key;
            // The value is expected to be JSON text. ToString lets a non-string value still
            // produce something to parse.
            var request = args.Request.Message.First().Value.ToString();
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine(string.Format("Received message '{0}' with value '{1}'", key, request));

            // Lets parse this to a json object with the javascriptserializer
            JavaScriptSerializer j = new JavaScriptSerializer();
            // For a JSON object, DeserializeObject returns a Dictionary<string, object>, which
            // this cast relies on; a JSON array or scalar makes the cast throw. Values inside keep
            // their JSON types, which is why every field is read through ToString.
            IDictionary<string, object> valueList = (IDictionary<string, object>)j.DeserializeObject(request);

            //Lets check what we do with the information...
            string cmd = valueList["Command"].ToString().ToLower();
            // Scans every process named ZendeRel and reads the product major version from the file
            // of its main module; version 8 or any later version sets this flag.
            bool isElvobex8 = System.Diagnostics.Process.GetProcessesByName("ZendeRel").Any(p => System.Diagnostics.FileVersionInfo.GetVersionInfo(p.MainModule.FileName).ProductMajorPart >= 8);
            // Only major version exactly 7 sets this flag. Versions below 7 set neither flag.
            bool isElvobex7 = System.Diagnostics.Process.GetProcessesByName("ZendeRel").Any(p => System.Diagnostics.FileVersionInfo.GetVersionInfo(p.MainModule.FileName).ProductMajorPart == 7);

            // Version 8 or later wins when both kinds are running. When neither flag is set, no
            // attach method runs, so the caller receives no response for the request.
            if (isElvobex8)
            { 
                AttachToElvobex8(valueList, args);
            }
            else if(isElvobex7)
            {
                AttachToElvobex7(valueList, args); 
            }

            // The quit check runs after the attach dispatch. A quit request made while a ZendeRel
            // process is running therefore goes through an attach method first. That method reads
            // every payload key, and its command switch matches nothing for "quit".
            switch (cmd)
            {
                case "quit":
                    // Ends the message loop in Main and with it the process.
                    Application.Exit();
                    break;
            }
        }

        /// <summary>
        /// Handles one request against the version 7 COM server. It reads the request fields,
        /// creates the server object, waits until it reports Loaded, then switches on the command.
        /// Every valueList key read below must be present, because the dictionary indexer throws on
        /// a missing key, even for commands that use none of them. For the three known commands it
        /// adds nodes and sends an empty response; any other command does nothing and sends no
        /// response.
        /// </summary>
        static void AttachToElvobex7(IDictionary<string, object> valueList, AppServiceRequestReceivedEventArgs args)
        {
            // Lower-cased as in the caller, so command matching ignores case.
            string cmd = valueList["Command"].ToString().ToLower();
            // Lower-cased so that "Juris" and "juris" both take the juris branch.
            string sourcetype = valueList["SourceType"].ToString().ToLower();
            string url = valueList["Url"].ToString();  // für coins unescaped
            string title = valueList["Title"].ToString(); // für coins unescaped
            string selecttext = valueList["SelectedText"].ToString(); // für coins unescaped
            // Reduced to a bare file name before it is joined with the download folder, so any
            // directory part sent with the request is dropped.
            string pdffilename = ToDownloadFileName(valueList["PdfFilename"].ToString());
            string metaData = valueList["MetaDataPayload"].ToString();
            // Percent escapes are decoded once, here, before ParseCOinSPayload splits on '&' and
            // '='. UnescapeDataString leaves '+' alone; the parser turns it into a space.
            metaData = Uri.UnescapeDataString(metaData);

            // Type.GetTypeFromProgID looks up the ProgID in the registry, and CreateInstance
            // returns a COM object that the code reaches only through the dynamic field.
            _ElvobexApplication = Activator.CreateInstance(Type.GetTypeFromProgID("NormMgr7.NormApp"));
            // Polls every 100 ms with no upper limit, so this request handler does not return
            // until the server reports Loaded.
            while (!_ElvobexApplication.Loaded) // blockiert solange eine klassische Dialogbox noch angezeigt wird...
            {
                Thread.Sleep(100);
            }

            if (cmd != null)
            {
                switch (cmd)
                {
                    // Every node added here uses AttachActionEnum.ToList. The other two cases
                    // differ in the action value and, for attachbyselection, in when the online
                    // node is added.
                    case "attachtolist":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.

                            Console.WriteLine("attachtolist received");

                            // Assigned only inside the juris branch; the default branch uses url
                            // and title directly instead.
                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;
                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    // A juris source always gets an online node for the page URL
                                    // first. A PDF node follows only if a file name was sent, a
                                    // download folder is configured and the file appears in time.
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            // Falls back to the page URL when the metadata yields
                                            // no title, for example when rft_val_fmt is missing or
                                            // names a format the helper does not handle.
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            // May be null. The calls below then pass an empty
                                            // string in place of a date.
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            // The "d" standard format is the short date pattern of
                                            // the current culture, so the date text passed to the
                                            // COM server depends on the machine's regional
                                            // settings.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToList, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            if (!string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                // Reads the browser's default download directory
                                                // from its app container storage key under the
                                                // current user's registry hive. The null-conditional
                                                // operators turn a missing key or value into null
                                                // instead of an exception.
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                // With no configured download directory the PDF step
                                                // is skipped, and only the online node remains.
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    // The name without its extension is used to also
                                                    // match copies the browser saved under a suffixed
                                                    // name.
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    // Waits in 500 ms steps until either the exact file
                                                    // or a file matching "<name> *.pdf" exists. cnt runs
                                                    // from 0 through 10, so there are at most 11 waits,
                                                    // 5.5 s, before it gives up. Example: for
                                                    // pdffilename "Doc.pdf" the pattern is "Doc *.pdf",
                                                    // which also matches "Doc (1).pdf".
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    // One more 500 ms pause after the wait, for a worst
                                                    // case of 6 s in total, before the folder is listed
                                                    // again.
                                                    Thread.Sleep(500);
                                                    // Listed again after the pause. The list is empty if
                                                    // only the exact name exists or nothing appeared.
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    // If neither the exact file nor a suffixed copy
                                                    // appeared during the wait, no offline node is
                                                    // added, and the request still gets its response
                                                    // below.
                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        // The exact name is preferred. Otherwise the first
                                                        // match from GetFiles is taken, and GetFiles
                                                        // promises no order among several suffixed copies.
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        // Only a suffixed copy needs moving. The comparison
                                                        // ignores case, so a match that differs from
                                                        // filename only in case is left where it is.
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                // Copies the suffixed file onto the plain name,
                                                                // overwriting any file already there, so the node
                                                                // points at the name the request sent.
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                // If the copy fails, the node points at the suffixed
                                                                // file instead. The delete below is then skipped
                                                                // because the two names are now equal.
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                // After a successful copy the suffixed original is
                                                                // removed. A failed delete is ignored and leaves
                                                                // both files in place.
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        // Recomputed so that the PDF node falls back to the
                                                        // PDF file name rather than the URL.
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        // The offline node gets the local file path, passes
                                                        // true in the fourth argument where the online node
                                                        // passes false, and prefixes its description with
                                                        // "~~~".
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToList, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    // Any source type other than juris adds a single Http node for
                                    // the page URL, labelled with the page title, and never
                                    // touches the download folder.
                                    default:
                                        {
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.Http, AttachActionEnum.ToList, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            // Sent only after every COM call, so the caller's request stays
                            // pending through the Loaded poll and through the PDF wait of up to 6
                            // s.
                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            // The completion handler is empty, so the status of the response is
                            // never checked.
                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                    // Same steps as attachtolist, with AttachActionEnum.ToStructure in every call.
                    case "attachtostructure":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.

                            Console.WriteLine("attachtostructure received");

                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;
                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToStructure, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            // As in attachtolist, the online node above is already
                                            // added whether or not a PDF node follows.
                                            if (!string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    // Same bounded wait: up to 11 sleeps of 500 ms, then
                                                    // one final 500 ms pause.
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    Thread.Sleep(500);
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        // The local PDF node goes to the structure with the
                                                        // same "~~~" description prefix.
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToStructure, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            // Non-juris pages become a single Http node placed
                                            // with ToStructure.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.Http, AttachActionEnum.ToStructure, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            // The response is sent even when no node was added.
                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                    // Unlike the other two commands, a juris request here adds exactly one node at
                    // most: the online node when no PDF name was sent, otherwise only the PDF
                    // node.
                    case "attachbyselection":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.
                            Console.WriteLine("attachbyselection received");

                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;

                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            // An empty or whitespace PDF name selects the online
                                            // node. A non-empty name goes to the download-folder
                                            // path below and never adds the online node.
                                            if (string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.AttachBox, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            }
                                            else
                                            {
                                                // If the download folder is missing or the file
                                                // never appears, this command adds no node at all
                                                // for a juris source, yet it still sends its
                                                // response.
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    Thread.Sleep(500);
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        // AttachBox action with the local file path; the
                                                        // description falls back to the PDF name as in the
                                                        // other commands.
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.AttachBox, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            // Non-juris pages become an Http node with AttachBox.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.Http, AttachActionEnum.AttachBox, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            // An empty ValueSet: the caller gets a reply that carries no values.
                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Mirrors AttachToElvobex7 step by step. The differences are the ProgID and HttpAndPdf
        /// instead of Http for non-juris sources. Changes to one usually need the same change in
        /// the other.
        /// </summary>
        static void AttachToElvobex8(IDictionary<string, object> valueList, AppServiceRequestReceivedEventArgs args)
        {
            // Reads the same seven keys as the version 7 method, so a missing key throws before
            // the COM server is even created.
            string cmd = valueList["Command"].ToString().ToLower();
            string sourcetype = valueList["SourceType"].ToString().ToLower();
            string url = valueList["Url"].ToString();  // für coins unescaped
            string title = valueList["Title"].ToString(); // für coins unescaped
            string selecttext = valueList["SelectedText"].ToString(); // für coins unescaped
            string pdffilename = ToDownloadFileName(valueList["PdfFilename"].ToString());
            string metaData = valueList["MetaDataPayload"].ToString();
            metaData = Uri.UnescapeDataString(metaData);

            // Version 8 ProgID; the object replaces whatever the shared field held from an earlier
            // request.
            _ElvobexApplication = Activator.CreateInstance(Type.GetTypeFromProgID("NormMgr8.NormApp"));
            // Also has no limit; the request stays here while the version 8 server is not Loaded.
            while (!_ElvobexApplication.Loaded) // blockiert solange eine klassische Dialogbox noch angezeigt wird...
            {
                Thread.Sleep(100);
            }

            if (cmd != null)
            {
                switch (cmd)
                {
                    case "attachtolist":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.

                            Console.WriteLine("attachtolist received");

                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;
                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            // The online node for juris sources is added before
                                            // any PDF lookup, exactly as in the version 7 method.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToList, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            if (!string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    // The download wait has the same bound: 11 tries of
                                                    // 500 ms plus one final pause.
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    Thread.Sleep(500);
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        // The exact name takes precedence over a suffixed
                                                        // copy, and a failed copy leaves the node pointing
                                                        // at the copy.
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToList, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            // Passes the URL and the page title unchanged, with
                                            // false in the fourth argument like the online juris
                                            // node.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.ToList, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            // The reply is sent after the COM calls, so its timing includes the
                            // PDF wait.
                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                    // ToStructure counterpart of the attachtolist case above.
                    case "attachtostructure":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.

                            Console.WriteLine("attachtostructure received");

                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;
                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            // The online node is always added here; a PDF node may
                                            // follow it.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.ToStructure, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            if (!string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    Thread.Sleep(500);
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.ToStructure, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            // Non-juris pages placed with ToStructure.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.ToStructure, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                    // Same either-or choice for juris sources as attachbyselection in the version
                    // 7 method.
                    case "attachbyselection":
                        {
                            // es gibt bei edge noch keine download url beim PDF-Anhang, sondern nur den Dateinamen
                            // warten bis die PDF-Datei im Downloadverzeichnis ist.
                            Console.WriteLine("attachbyselection received");

                            IDictionary<string, string> coinsMetaData;
                            string refDesc;
                            DateTime? refDate;

                            if (sourcetype != null)
                            {
                                switch (sourcetype)
                                {
                                    case "juris":
                                        {
                                            coinsMetaData = ParseCOinSPayload(metaData);
                                            refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                            if (string.IsNullOrWhiteSpace(refDesc))
                                                refDesc = url;
                                            refDate = GetRefDateTimeFromCOinSMetaData(coinsMetaData);
                                            // A whitespace-only PDF name counts as no PDF, so only
                                            // the online node is added.
                                            if (string.IsNullOrWhiteSpace(pdffilename))
                                            {
                                                _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOnline, AttachActionEnum.AttachBox, url, false, refDate != null ? refDate.Value.ToString("d") : "", refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            }
                                            else
                                            {
                                                object value = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Classes\\Local Settings\\Software\\Microsoft\\Windows\\CurrentVersion\\AppContainer\\Storage\\microsoft.microsoftedge_8wekyb3d8bbwe\\MicrosoftEdge\\Main")?.GetValue("Default Download Directory");
                                                string downloadfolder = value?.ToString();
                                                // Without a download folder nothing is added for a
                                                // juris source, and the response is still sent.
                                                if (!string.IsNullOrWhiteSpace(downloadfolder))
                                                {
                                                    string filename = System.IO.Path.Combine(downloadfolder, pdffilename);
                                                    string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension((new System.IO.FileInfo(filename)).Name);
                                                    for (int cnt = 0; !System.IO.File.Exists(filename) && !System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf").Any() && cnt <= 10; cnt++)
                                                    {
                                                        Thread.Sleep(500);
                                                    }
                                                    Thread.Sleep(500);
                                                    string[] filesWithSameFilenameAdded = System.IO.Directory.GetFiles(downloadfolder, filenameWithoutExtension + " *.pdf");

                                                    if (System.IO.File.Exists(filename) || filesWithSameFilenameAdded.FirstOrDefault() != null)
                                                    {
                                                        string foundfile = System.IO.File.Exists(filename) ? filename : filesWithSameFilenameAdded.First();
                                                        if (!foundfile.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                System.IO.File.Copy(foundfile, filename, true);
                                                            }
                                                            catch
                                                            {
                                                                filename = foundfile;
                                                            }
                                                            try
                                                            {
                                                                if (filename != foundfile) System.IO.File.Delete(foundfile);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                        refDesc = GetTitleFromCOinSMetaData(coinsMetaData);
                                                        if (string.IsNullOrWhiteSpace(refDesc))
                                                            refDesc = pdffilename;
                                                        // The single node for a juris selection that came
                                                        // with a PDF.
                                                        _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.JurisOffline, AttachActionEnum.AttachBox, filename, true, refDate != null ? refDate.Value.ToString("d") : "", "~~~" + refDesc, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        {
                                            // Non-juris pages with the AttachBox action.
                                            _ElvobexApplication.AddNodeWithAttachment(AttachmentTypeEnum.HttpAndPdf, AttachActionEnum.AttachBox, url, false, "", title, TargetTypeEnum.TargetTypeNone, "", "", 0, "", 0, selecttext, false, "text/plain", "", true);
                                            break;
                                        }
                                }
                            }

                            // Sent for every one of the three known commands, whatever was added.
                            ValueSet returnData = new ValueSet();

                            // A response can be one or multiple values

                            IAsyncOperation<AppServiceResponseStatus> async = args.Request.SendResponseAsync(returnData);

                            async.Completed += delegate (IAsyncOperation<AppServiceResponseStatus> op, AsyncStatus stats)
                            {
                            };
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Keeps only the last path segment of the name sent with the request. Example:
        /// "sub\\doc.pdf" and "C:\\tmp\\doc.pdf" both give "doc.pdf".
        /// </summary>
        private static string ToDownloadFileName(string pdffilename)
        {
            string name = System.IO.Path.GetFileName(pdffilename);
            // These two names would otherwise resolve to the download folder itself or to its
            // parent. Returning "" makes callers treat the request as carrying no PDF.
            return name == "." || name == ".." ? "" : name;
        }

        /// <summary>
        /// Turns an already unescaped "key=value&amp;key=value" string into a dictionary with
        /// lower-cased keys. Example: "rft.type=case&amp;rft.title=A+B" gives {"rft.type": "case",
        /// "rft.title": "A B"}.
        /// </summary>
        private static IDictionary<string, string> ParseCOinSPayload(string payload)
        {
            Dictionary<string, string> coinsMetaData = new Dictionary<string, string>();

            // Empty segments from "&&" or a trailing '&' are dropped.
            string[] parts = payload.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                // RemoveEmptyEntries also drops empty pieces around '='. So "k=" yields one piece
                // and is skipped, "k==v" yields two and is kept as k→v, and "k=a=b" yields three
                // and is skipped entirely.
                string[] keyvalue = part.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (keyvalue.Length == 2 && !coinsMetaData.ContainsKey(keyvalue[0].ToLower()))
                {
                    // A repeated key keeps the first value (as 031's ZendeRelProxy does), and keys are
                    // compared after lower-casing, so "rft.Date" and "rft.date" collide. No percent decoding
                    // happens here; the caller has already unescaped the payload.
                    coinsMetaData.Add(keyvalue[0].ToLower(), keyvalue[1].Replace("+", " "));
                }
            }

            // Never null; an empty payload gives an empty dictionary.
            return coinsMetaData;
        }

        /// <summary>
        /// Builds a display label from the lower-cased COinS keys and picks the layout from the
        /// rft_val_fmt value. It returns "" when that key is absent or names none of the handled
        /// formats. Case example: creator "X", title "Y", no description and a date that parses
        /// give "X Y " followed by the short date.
        /// </summary>
        private static string GetTitleFromCOinSMetaData(IDictionary<string, string> coinsMetaData)
        {
            string title = "";

            // Keys are looked up in lower case only, which matches what ParseCOinSPayload stores.
            if (coinsMetaData.ContainsKey("rft_val_fmt"))
            {
                // These are substring tests, so any format value containing ":mtx:dc" counts, and
                // this test runs before the journal and book tests.
                if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:dc")) // statute or case
                {
                    if (coinsMetaData.ContainsKey("rft.type"))
                    {
                        // Compared after lower-casing. A dc record whose rft.type is neither case
                        // nor statute yields "".
                        if (coinsMetaData["rft.type"].ToLower() == "case")
                        {
                            if (coinsMetaData.ContainsKey("rft.creator"))
                            {
                                title += coinsMetaData["rft.creator"];
                                title += " ";
                            }
                            if (coinsMetaData.ContainsKey("rft.title"))
                            {
                                title += coinsMetaData["rft.title"];
                                title += " ";
                            }
                            if (coinsMetaData.ContainsKey("rft.description"))
                            {
                                title += coinsMetaData["rft.description"];
                                title += " ";
                            }
                            // A date that is missing or does not parse is left out, which leaves
                            // the trailing space from the last part added.
                            if (coinsMetaData.ContainsKey("rft.date"))
                            {
                                // TryParse uses the current culture, and the result is written
                                // back in that culture's short date pattern.
                                if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                                {
                                    title += juris_date.ToString("d");
                                }
                            }
                        }
                        else if (coinsMetaData["rft.type"].ToLower() == "statute")
                        {
                            // Statute layout: title, then source, then the date, with each text
                            // part followed by a space.
                            if (coinsMetaData.ContainsKey("rft.title"))
                            {
                                title += coinsMetaData["rft.title"];
                                title += " ";
                            }
                            if (coinsMetaData.ContainsKey("rft.source"))
                            {
                                title += coinsMetaData["rft.source"];
                                title += " ";
                            }
                            if (coinsMetaData.ContainsKey("rft.date"))
                            {
                                if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                                {
                                    title += juris_date.ToString("d");
                                }
                            }
                        }
                    }
                }
                else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:journal")) // AufsatzTitel(rft.atitle), Autor(rft.aufirst and rft.aulast), Zeitschriftentitel(rft.title)
                {
                    // Journal layout is "atitle, aufirst aulast (title)". For example, atitle "A",
                    // aufirst "B", aulast "C" and title "J" give "A, B C (J)". The ", " comes with
                    // aufirst, so without an atitle the label starts with ", ".
                    if (coinsMetaData.ContainsKey("rft.atitle"))
                    {
                        title += coinsMetaData["rft.atitle"];
                    }
                    if (coinsMetaData.ContainsKey("rft.aufirst"))
                    {
                        title += ", " + coinsMetaData["rft.aufirst"] + " ";
                    }
                    if (coinsMetaData.ContainsKey("rft.aulast"))
                    {
                        title += coinsMetaData["rft.aulast"];
                    }
                    if (coinsMetaData.ContainsKey("rft.title"))
                    {
                        title += " (" + coinsMetaData["rft.title"] + ")";
                    }
                }
                else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:book")) // Autor(rft.aufirst and rft.aulast), Buchtitel (rft.btitle)
                {
                    // Book layout is "btitle, aufirst aulast", built like the journal layout but
                    // without the journal title.
                    if (coinsMetaData.ContainsKey("rft.btitle"))
                    {
                        title += coinsMetaData["rft.btitle"];
                    }
                    if (coinsMetaData.ContainsKey("rft.aufirst"))
                    {
                        title += ", " + coinsMetaData["rft.aufirst"] + " ";
                    }
                    if (coinsMetaData.ContainsKey("rft.aulast"))
                    {
                        title += coinsMetaData["rft.aulast"];
                    }
                }
            }

            return title;
        }

        /// <summary>
        /// Returns the parsed rft.date for the same formats the title helper handles. It returns
        /// null when the format is missing or unknown, when a dc record is neither case nor
        /// statute, or when the date is absent or does not parse under the current culture.
        /// </summary>
        private static DateTime? GetRefDateTimeFromCOinSMetaData(IDictionary<string, string> coinsMetaData)
        {
            if (coinsMetaData.ContainsKey("rft_val_fmt"))
            {
                if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:dc")) // statute or case
                {
                    if (coinsMetaData.ContainsKey("rft.type"))
                    {
                        if (coinsMetaData["rft.type"].ToLower() == "case")
                        {
                            if (coinsMetaData.ContainsKey("rft.date"))
                            {
                                // The case and statute branches do the same lookup; only the
                                // rft.type test separates them from other dc records.
                                if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                                {
                                    return juris_date;
                                }
                            }
                        }
                        else if (coinsMetaData["rft.type"].ToLower() == "statute")
                        {
                            if (coinsMetaData.ContainsKey("rft.date"))
                            {
                                if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                                {
                                    return juris_date;
                                }
                            }
                        }
                    }
                }
                else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:journal"))
                {
                    // Journal and book records use rft.date without any type check.
                    if (coinsMetaData.ContainsKey("rft.date"))
                    {
                        if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                        {
                            return juris_date;
                        }
                    }
                }
                else if (coinsMetaData["rft_val_fmt"].ToLower().Contains(":mtx:book"))
                {
                    if (coinsMetaData.ContainsKey("rft.date"))
                    {
                        if (DateTime.TryParse(coinsMetaData["rft.date"], out DateTime juris_date))
                        {
                            return juris_date;
                        }
                    }
                }
            }

            // A null result makes every caller pass an empty date string to the COM server.
            return null;
        }

        private static void HandleErrorException(Exception exception)
        {
            return;
        }
    }
}
