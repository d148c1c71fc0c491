// Stand-in for the PDF-XChange viewer ActiveX control (AxPDFXCviewAxLib.AxCoPDFXCview). The viewer is a renderer and
// is not rebuilt: this control keeps the named properties that callers set and read, and the list of open documents
// (with "Documents.Active", "Documents.Count", "Documents[i]" and "Documents[#id]" answered from that list). The pages of
// an open document are real work: their count and the InsertDocumentPages, DeleteDocumentPages and ExtractPages verbs
// (with the "Operations.*" properties set before) are handed on to PDFsharp, and SaveDocument writes the result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace AxPDFXCviewAxLib
{
    public class _IPDFXCviewEvents_OnEventEvent
    {
        public int type;
        public string name;
        public object dataIn;
        public object dataOut;
        public int flags;

        public _IPDFXCviewEvents_OnEventEvent(int type, string name, object dataIn, object dataOut, int flags)
        {
            this.type = type;
            this.name = name;
            this.dataIn = dataIn;
            this.dataOut = dataOut;
            this.flags = flags;
        }
    }

    public delegate void _IPDFXCviewEvents_OnEventEventHandler(object sender, _IPDFXCviewEvents_OnEventEvent e);

    /// <summary>
    /// This control paints nothing, unlike the PDF-XChange viewer, which renders the open
    /// documents' pages.
    /// </summary>
    public class AxCoPDFXCview : Control, System.ComponentModel.ISupportInitialize
    {
        private const int OnPropertyChanged = 1;
        private const int OnNamedNotify = 4;

        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<int, string>> _documents = new List<KeyValuePair<int, string>>();
        private readonly Dictionary<string, object> _documentProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, PdfDocument> _pdfs = new Dictionary<int, PdfDocument>();
        private int _nextId = 1;
        private int _active = -1;

        public event _IPDFXCviewEvents_OnEventEventHandler OnEvent;

        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// SetDevInfo does nothing in this stub, while the viewer uses it to register its developer
        /// licence.
        /// </summary>
        public void SetDevInfo(string key, string code) { }

        public void SetProperty(string name, object value, int flags = 0)
        {
            object ignored;
            DoVerb(name, "SET", value, out ignored, flags);
        }

        public void GetProperty(string name, ref object value, int flags = 0)
        {
            DoVerb(name, "GET", null, out value, flags);
        }

        public void DoVerb(string objectName, string operationName, object dataIn, out object dataOut, int flags = 0)
        {
            dataOut = null;
            string op = (operationName ?? "").ToUpperInvariant();
            // ExecuteCommand verbs are dropped in this stub, whereas the viewer runs the named
            // command.
            if (op == "EXECUTECOMMAND")
                return;
            string name = Resolve(objectName ?? "");
            if (op == "INSERTDOCUMENTPAGES" || op == "DELETEDOCUMENTPAGES" || op == "EXTRACTPAGES")
            {
                DoPagesVerb(DocumentId(name), op);
                return;
            }
            if (op == "SET")
            {
                if (name.Equals("Documents.Active", StringComparison.OrdinalIgnoreCase))
                {
                    _active = Convert.ToInt32(dataIn);
                }
                else
                {
                    _properties[name] = dataIn;
                }
                Raise(OnPropertyChanged, name);
                return;
            }
            if (name.Equals("Documents.Active", StringComparison.OrdinalIgnoreCase))
                dataOut = _active;
            else if (name.Equals("Documents.Count", StringComparison.OrdinalIgnoreCase))
                dataOut = _documents.Count;
            else if (name.StartsWith("Documents[#", StringComparison.OrdinalIgnoreCase))
                dataOut = DocumentValue(name);
            else if (!_properties.TryGetValue(name, out dataOut))
                throw new ArgumentException("Unknown viewer property: " + objectName);
        }

        public void DoDocumentVerb(int documentId, string objectName, string operationName, object dataIn, ref object dataOut, int flags)
        {
            object result;
            DoVerb(string.Format("Documents[#{0}].{1}", documentId, objectName), operationName, dataIn, out result, flags);
            dataOut = result;
        }

        public void GetDocumentProperty(int documentId, string name, ref object value, int flags = 0)
        {
            if (name.Equals("Pages.Count", StringComparison.OrdinalIgnoreCase))
                value = Pdf(documentId).PageCount;
            else
                _documentProperties.TryGetValue(documentId + ":" + name, out value);
        }

        public void SetDocumentProperty(int documentId, string name, object value, int flags = 0)
        {
            _documentProperties[documentId + ":" + name] = value;
        }

        public void OpenDocument(string path, string password, ref int result, int flags)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("No such document", path);
            // The password is ignored in this stub, and result is always 0. A protected PDF that
            // the viewer would open with its password is handed to PDFsharp without one.
            PdfDocument pdf = Read(File.ReadAllBytes(path), PdfDocumentOpenMode.Modify);
            int id = _nextId++;
            _documents.Add(new KeyValuePair<int, string>(id, path));
            _pdfs[id] = pdf;
            _active = id;
            result = 0;
            Raise(OnPropertyChanged, "Documents.Active");
        }

        /// <summary>
        /// FlushDocument does nothing in this stub.
        /// </summary>
        public void FlushDocument(int documentId) { }

        public void SaveDocument(int documentId, string fileName, int options, int flags)
        {
            File.WriteAllBytes(fileName ?? Filename(documentId), Save(documentId));
        }

        public void CloseDocument(int documentId, int flags)
        {
            if (Filename(documentId) == null)
                return;
            _properties["Notifications.BeforeCloseDoc.DocID"] = documentId;
            Raise(OnNamedNotify, "Notifications.BeforeCloseDoc");
            _documents.RemoveAll(d => d.Key == documentId);
            _pdfs.Remove(documentId);
            _active = _documents.Count > 0 ? _documents.Last().Key : -1;
        }

        public void CloseAllDocuments(int flags)
        {
            foreach (int id in _documents.Select(d => d.Key).ToList())
                CloseDocument(id, flags);
        }

        public void GetDocumentsCount(out int count)
        {
            count = _documents.Count;
        }

        public void GetTextFromResult(int result, ref string text)
        {
            // This stub returns only the code in hexadecimal, unlike the viewer, which describes
            // the result in words.
            text = "0x" + result.ToString("X8");
        }

        public void RunJavaScript(string code)
        {
            string ignored = null;
            RunJavaScript(code, ref ignored, _active, 0);
        }

        /// <summary>
        /// The script is not run in this stub and result is left unchanged, while the viewer runs
        /// JavaScript in the document.
        /// </summary>
        public void RunJavaScript(string code, ref string result, int documentId, int flags) { }

        /// <summary>
        /// LoadSettings and SaveSettings do nothing in this stub; the viewer reads and writes its
        /// settings there.
        /// </summary>
        public void LoadSettings(string path) { }

        public void SaveSettings(ref object path) { }

        private string Resolve(string name)
        {
            // "Documents[i]." addresses the i-th open document; it is turned into that document's "#id" form.
            if (name.StartsWith("Documents[", StringComparison.OrdinalIgnoreCase) && !name.StartsWith("Documents[#", StringComparison.Ordinal))
            {
                int end = name.IndexOf(']');
                int index;
                if (end > 10 && int.TryParse(name.Substring(10, end - 10), out index) && index >= 0 && index < _documents.Count)
                    return "Documents[#" + _documents[index].Key + name.Substring(end);
            }
            return name;
        }

        private static int DocumentId(string name)
        {
            return name.StartsWith("Documents[#", StringComparison.OrdinalIgnoreCase) ? int.Parse(name.Substring(11, name.IndexOf(']') - 11)) : -1;
        }

        private object DocumentValue(string name)
        {
            int id = DocumentId(name);
            string field = name.Substring(name.IndexOf(']') + 1).TrimStart('.');
            string file = Filename(id);
            if (file == null)
                throw new ArgumentException("No such document: " + id);
            if (field.Equals("FileName", StringComparison.OrdinalIgnoreCase))
                return file;
            if (field.Equals("ID", StringComparison.OrdinalIgnoreCase))
                return id;
            if (field.Equals("Pages.Count", StringComparison.OrdinalIgnoreCase))
                return Pdf(id).PageCount;
            object value;
            _properties.TryGetValue(name, out value);
            return value;
        }

        private string Filename(int documentId)
        {
            return _documents.Where(d => d.Key == documentId).Select(d => d.Value).FirstOrDefault();
        }

        private PdfDocument Pdf(int documentId)
        {
            PdfDocument pdf;
            if (!_pdfs.TryGetValue(documentId, out pdf))
                throw new ArgumentException("No such document: " + documentId);
            return pdf;
        }

        /// <summary>
        /// A PDF file read from memory, so that it can be saved over itself.
        /// </summary>
        private static PdfDocument Read(byte[] pdf, PdfDocumentOpenMode mode)
        {
            return PdfReader.Open(new MemoryStream(pdf), mode);
        }

        /// <summary>
        /// The document as a PDF file. PDFsharp saves a document only once: the open document is read anew from it.
        /// </summary>
        private byte[] Save(int documentId)
        {
            MemoryStream saved = new MemoryStream();
            Pdf(documentId).Save(saved, false);
            _pdfs[documentId] = Read(saved.ToArray(), PdfDocumentOpenMode.Modify);
            return saved.ToArray();
        }

        /// <summary>
        /// Inserts the pages of the range of "Operations.InsertPages.File" before the 0-based page InsertBefore, deletes
        /// the range's pages, or writes them to DestFolder/DestFileName as one new file.
        /// </summary>
        private void DoPagesVerb(int documentId, string op)
        {
            PdfDocument pdf = Pdf(documentId);
            if (op == "INSERTDOCUMENTPAGES")
            {
                PdfDocument from = Read(File.ReadAllBytes(Operation("InsertPages.File")), PdfDocumentOpenMode.Import);
                int before = Convert.ToInt32(_properties["Operations.InsertPages.InsertBefore"]);
                foreach (int page in Range("InsertPages", from.PageCount))
                    pdf.Pages.Insert(before++, from.Pages[page]);
            }
            else if (op == "DELETEDOCUMENTPAGES")
            {
                foreach (int page in Range("DeletePages", pdf.PageCount).OrderByDescending(p => p))
                    pdf.Pages.RemoveAt(page);
            }
            else
            {
                // Pages are taken into another document only from one opened for import: the document as it now is.
                PdfDocument source = Read(Save(documentId), PdfDocumentOpenMode.Import);
                PdfDocument target = new PdfDocument();
                foreach (int page in Range("ExtractPages", source.PageCount))
                    target.AddPage(source.Pages[page]);
                target.Save(Path.Combine(Operation("ExtractPages.DestFolder"), Operation("ExtractPages.DestFileName")));
            }
        }

        private string Operation(string name)
        {
            object value;
            _properties.TryGetValue("Operations." + name, out value);
            return Convert.ToString(value);
        }

        /// <summary>
        /// The 0-based pages of an operation: all of the document's, or those of its "Exact" range text, whose pages
        /// and spans count from 1 ("1,3-4").
        /// </summary>
        private IEnumerable<int> Range(string operation, int count)
        {
            if (!Operation(operation + ".RangeType").Equals("Exact", StringComparison.OrdinalIgnoreCase))
                return Enumerable.Range(0, count);
            return Operation(operation + ".RangeText").Split(',').Select(part => part.Split('-')).SelectMany(ends =>
                Enumerable.Range(int.Parse(ends[0]) - 1, int.Parse(ends[ends.Length - 1]) - int.Parse(ends[0]) + 1)).ToList();
        }

        private void Raise(int type, string name)
        {
            OnEvent?.Invoke(this, new _IPDFXCviewEvents_OnEventEvent(type, name, null, null, 0));
        }
    }
}
