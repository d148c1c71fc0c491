/*
 * Looks up localized strings in XML resource files and is exported through MEF as one shared
 * INFStringLocalizer. Each module's file, Resources\NFLocalization.<Module>.xml beside the
 * executing assembly, is loaded on its first request and cached. The Category module also loads
 * every Nf7Localization.Categories*.xml file from the common application data Elvobex\Config
 * folder. GetString resolves a culture and searches the module file for the key, first under the
 * full culture and then under the language alone. For Category it then searches the extra files in
 * order, and finally falls back to the caller's default or to a bracketed not-found text. Any
 * exception is turned into a bracketed message instead of propagating.
 */
using Elvobex.Tools;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    [Export(typeof(INFStringLocalizer))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Serializable]
    public class ZendeRelStringLocalizer : INFStringLocalizer, IDisposable
    {
        private bool _Disposed = false;
        /// <summary>
        /// Cache of loaded module roots keyed by module name. Entries are never removed, so a file
        /// changed after the first lookup is not reread.
        /// </summary>
        private readonly Dictionary<String, XElement> _Modules;
        /// <summary>
        /// Extra category roots, in the order the directory listing returned them; they are
        /// searched only when the main Category file has no match.
        /// </summary>
        private readonly List<XElement> _ModulesCategory;


        public ZendeRelStringLocalizer()
        {
            // Initial values only; GetString overwrites both from the current thread on every
            // call.
            CurrentCulture = Thread.CurrentThread.CurrentCulture;
            CurrentUiCulture = Thread.CurrentThread.CurrentUICulture;

            _Modules = new Dictionary<String, XElement>();
            _ModulesCategory = new List<XElement>();
        }


        /// <summary>
        /// Disposes of resources held by this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from calling Dispose(false) after an explicit dispose.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Disposes of resources held by this instance
        /// </summary>
        private void Dispose(bool disposing)
        {
            // exit if already disposed
            if (_Disposed)
                return;

            // no managed/unmanaged resources to dispose right now - this is a placeholder for later on?
            if (disposing)
            {
            }

            // indicate that the instance has been disposed
            _Disposed = true;
        }


        /// <summary>
        /// Destructor
        /// </summary>
        ~ZendeRelStringLocalizer()
        {
            Dispose(false);
        }


        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        public CultureInfo CurrentCulture { get; set; }


        /// <summary>
        /// Gets or sets the current UI culture.
        /// </summary>
        public CultureInfo CurrentUiCulture { get; set; }


        /// <summary>
        /// Gets or sets the exception manager.
        /// </summary>
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        /// <summary>
        /// Gets or sets the trace manager.
        /// </summary>
        [Import]
        public TraceManager TraceManager { get; set; }

        /// <summary>
        /// Gets or sets the log writer.
        /// </summary>
        [Import]
        public LogWriter LogWriter { get; set; }


        /// <summary>
        /// Returns the value from the resources
        /// </summary>
        public String GetString(String Module, String Key, String Default = "", String CultureCode = "")
        {
            try
            {
                // Refreshed on every call, so a culture change on the calling thread takes effect
                // at the next lookup.
                CurrentCulture = Thread.CurrentThread.CurrentCulture;
                CurrentUiCulture = Thread.CurrentThread.CurrentUICulture;

                var CultureLong = CultureCode;
                var CultureShort = "";
                // Folder of the executing assembly's first module file, used as the base for the
                // Resources subfolder.
                var Directory = ZetaLongPaths.ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

                // If XElement.Load throws, the module is never added, so the load is tried again
                // on the next call. For Category, the main file is cached before the extra files
                // are read, so a failure among those is not retried.
                if (!_Modules.ContainsKey(Module))
                {
                    if (Module == "Category")
                    {
                        _Modules.Add(Module, XElement.Load(Directory + "\\" + @"Resources\NFLocalization." + Module + ".xml"));
                        String fileFilter;
                        fileFilter = @"Nf7Localization.Categories*.xml";
                        var directoryByChoice = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                        var dirPath = ZetaLongPaths.ZlpPathHelper.Combine(directoryByChoice, @"Elvobex\Config");
                        var filesPath = ZetaLongPaths.ZlpIOHelper.GetFiles(dirPath,
                                                           fileFilter, SearchOption.TopDirectoryOnly);
                        foreach (var file in filesPath)
                        {
                            _ModulesCategory.Add(XElement.Load(file.FullName));
                        }
                    }
                    else
                        _Modules.Add(Module, XElement.Load(Directory + "\\" + @"Resources\NFLocalization." + Module + ".xml"));
                }

                // A blank CultureCode selects the UI culture: en-US gives CultureLong en-US and
                // CultureShort en.
                if (String.IsNullOrWhiteSpace(CultureCode))
                    if (this.CurrentUiCulture != null)
                    {
                        CultureLong = CurrentUiCulture.Name;
                        CultureShort = CurrentUiCulture.TwoLetterISOLanguageName;
                    }
                    else
                    {
                        CultureLong = Thread.CurrentThread.CurrentUICulture.Name;
                        CultureShort = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                    }
                else
                {
                    // prior Elvobex7 implementation in client previously being given a name instead of a Culture
                    var index = CultureLong.IndexOf("-");
                    // Takes the language part before the first hyphen, so de-CH becomes de. A code
                    // with no hyphen serves as both forms, which skips the second query.
                    CultureShort = index >= 0 ? CultureLong.Substring(0, index) : CultureLong;
                }

                // Walks root, group, StringItem with a Key attribute, then translation elements
                // with a CultureCode attribute. SingleOrDefault throws on a duplicate key and
                // culture pair, which ends in the exception message below.
                var query = _Modules[Module].Elements().SelectMany(StringItems => StringItems.Elements(), (StringItems, StringItem) => new { StringItems, StringItem }).SelectMany(e => e.StringItem.Elements(), (e, Translation) => new { e, Translation }).Where(e => (string)e.e.StringItem.Attribute("Key") == Key && (string)e.Translation.Attribute("CultureCode") == CultureLong).Select(e => e.Translation.Value);
                var value = query.SingleOrDefault();

                // A blank or whitespace translation counts as missing, the same as having no
                // element.
                if (String.IsNullOrWhiteSpace(value) && CultureLong != CultureShort)
                {
                    var query2 = _Modules[Module].Elements().SelectMany(StringItems => StringItems.Elements(), (StringItems, StringItem) => new { StringItems, StringItem }).SelectMany(e => e.StringItem.Elements(), (e, Translation) => new { e, Translation }).Where(e => (string)e.e.StringItem.Attribute("Key") == Key && (string)e.Translation.Attribute("CultureCode") == CultureShort).Select(e => e.Translation.Value);
                    value = query2.SingleOrDefault();
                }

                if (String.IsNullOrWhiteSpace(value))
                {
                    // Only the Category module has extra files to search.
                    if (Module == "Category")
                    {

                        // Work through the sequence of category XML files until the needed xml key string is found
                        foreach (var tCategory in _ModulesCategory)
                        {

                            var catQuery = tCategory.Elements().SelectMany(StringItems => StringItems.Elements(), (StringItems, StringItem) => new { StringItems, StringItem }).SelectMany(e => e.StringItem.Elements(), (e, Translation) => new { e, Translation }).Where(e => (string)e.e.StringItem.Attribute("Key") == Key && (string)e.Translation.Attribute("CultureCode") == CultureLong).Select(e => e.Translation.Value);
                            // Each file is tried with the full culture and then the language
                            // before the next file, so a language match in an earlier file wins
                            // over a full-culture match in a later one.
                            value = catQuery.SingleOrDefault();


                            if (String.IsNullOrWhiteSpace(value) && CultureLong != CultureShort)
                            {
                                var catQuery2 = tCategory.Elements().SelectMany(StringItems => StringItems.Elements(), (StringItems, StringItem) => new { StringItems, StringItem }).SelectMany(e => e.StringItem.Elements(), (e, Translation) => new { e, Translation }).Where(e => (string)e.e.StringItem.Attribute("Key") == Key && (string)e.Translation.Attribute("CultureCode") == CultureShort).Select(e => e.Translation.Value);
                                value = catQuery2.SingleOrDefault();
                            }
                            // Break if xml key string is found
                            if (!String.IsNullOrWhiteSpace(value))
                                break;
                        }


                    }
                    // Default is returned only if it is not blank. Otherwise the text names the
                    // culture and key, for example [Resource not found. Language: de-CH Key:
                    // Title].
                    if (String.IsNullOrWhiteSpace(value))
                        value = String.IsNullOrWhiteSpace(Default) ? String.Format("[Resource not found. Language: {0} Key: {1}]", CultureLong, Key) : Default;
                }

                return value;
            }
            catch (Exception ex)
            {
                // Missing files, unreadable XML and duplicate matches all end here, so callers
                // receive a string and never an exception.
                return String.Format("[Exception while accessing string resource '{0}': {1}]", Key, ex.Message);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }


}
