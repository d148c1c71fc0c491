// Stand-in for the PDF-XChange viewer ActiveX control (AxPDFXCviewAxLib.AxCoPDFXCview). The viewer is a renderer and
// is not rebuilt: this control keeps the named properties that callers set and read, and the list of open documents
// (with "Documents.Active", "Documents.Count", "Documents[i]" and "Documents[#id]" answered from that list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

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

    public class AxCoPDFXCview : Control, System.ComponentModel.ISupportInitialize
    {
        private const int OnPropertyChanged = 1;
        private const int OnNamedNotify = 4;

        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<int, string>> _documents = new List<KeyValuePair<int, string>>();
        private readonly Dictionary<string, object> _documentProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private int _nextId = 1;
        private int _active = -1;

        public event _IPDFXCviewEvents_OnEventEventHandler OnEvent;

        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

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
            if (op == "EXECUTECOMMAND")
                return;
            string name = Resolve(objectName ?? "");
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
            int id = _nextId++;
            _documents.Add(new KeyValuePair<int, string>(id, path));
            _active = id;
            result = 0;
            Raise(OnPropertyChanged, "Documents.Active");
        }

        public void FlushDocument(int documentId) { }

        public void SaveDocument(int documentId, string fileName, int options, int flags)
        {
            string source = Filename(documentId);
            if (fileName != null && !string.Equals(source, fileName, StringComparison.OrdinalIgnoreCase))
                File.Copy(source, fileName, true);
        }

        public void CloseDocument(int documentId, int flags)
        {
            if (Filename(documentId) == null)
                return;
            _properties["Notifications.BeforeCloseDoc.DocID"] = documentId;
            Raise(OnNamedNotify, "Notifications.BeforeCloseDoc");
            _documents.RemoveAll(d => d.Key == documentId);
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
            text = "0x" + result.ToString("X8");
        }

        public void RunJavaScript(string code)
        {
            string ignored = null;
            RunJavaScript(code, ref ignored, _active, 0);
        }

        public void RunJavaScript(string code, ref string result, int documentId, int flags) { }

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

        private object DocumentValue(string name)
        {
            int end = name.IndexOf(']');
            int id = int.Parse(name.Substring(11, end - 11));
            string field = name.Substring(end + 1).TrimStart('.');
            string file = Filename(id);
            if (file == null)
                throw new ArgumentException("No such document: " + id);
            if (field.Equals("FileName", StringComparison.OrdinalIgnoreCase))
                return file;
            if (field.Equals("ID", StringComparison.OrdinalIgnoreCase))
                return id;
            object value;
            _properties.TryGetValue(name, out value);
            return value;
        }

        private string Filename(int documentId)
        {
            return _documents.Where(d => d.Key == documentId).Select(d => d.Value).FirstOrDefault();
        }

        private void Raise(int type, string name)
        {
            OnEvent?.Invoke(this, new _IPDFXCviewEvents_OnEventEvent(type, name, null, null, 0));
        }
    }
}
