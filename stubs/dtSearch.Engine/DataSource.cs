// Stand-in for dtSearch.Engine, which no registry serves: the members the data sources and the
// full-text service call. A DataSource hands documents to an IndexJob one at a time through its Stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace dtSearch.Engine
{
    [Flags]
    public enum TextFlags
    {
        dtsoTfDefault = 0,
        dtsoTfRecognizeTables = 1,
        dtsoTfEmail = 2
    }

    /// <summary>One document of a data source: its header fields, its date and its text.</summary>
    public class DataSourceStream
    {
        private readonly MemoryStream content = new MemoryStream();
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        internal DateTime Date;

        public long Position { get { return content.Position; } set { content.SetLength(0); content.Position = value; Fields.Clear(); } }

        public void SetDocumentHeaderVar(string name, string value) { Fields[name] = value ?? string.Empty; }

        public void SetDocumentHeaderDate(DateTime date) { Date = date; }

        public void WriteBytes(byte[] bytes) { content.Write(bytes, 0, bytes.Length); }

        public void WriteBytes(string text) { WriteBytes(Encoding.UTF8.GetBytes(text ?? string.Empty)); }

        internal string TakeText()
        {
            string text = Encoding.UTF8.GetString(content.ToArray());
            content.SetLength(0);
            return text;
        }
    }

    [Serializable]
    public abstract class DataSource
    {
        [NonSerialized] private DataSourceStream stream = new DataSourceStream();

        protected DataSource() { IsValid = true; }

        public TextFlags TextFlags { get; set; }

        public bool IsValid { get; set; }

        public DataSourceStream Stream { get { return stream; } }

        public abstract bool Rewind();

        public abstract bool GetNextDoc();

        public virtual void Close() { }

        public virtual void Reset() { stream.Position = 0; }
    }
}
