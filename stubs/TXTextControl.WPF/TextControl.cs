// Stand-in for TX Text Control's WPF text editor control (a renderer, not rebuilt): a plain WPF control that keeps its
// document's text, so that load, save, find and the table, field and selection calls of the parts do simple real work.
// Rich text is handed to the ServerTextControl stand-in, which keeps it and gives its plain text; the document's tables are
// kept as the control's tables, each marked in the text where it stands, and written back into the RTF there on save.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace TXTextControl
{
    [Flags]
    public enum FindOptions { None = 0, MatchCase = 1, MatchWholeWord = 2, Reverse = 4, NoMessageBox = 8, NoHighlight = 16 }

    public enum ClipboardFormat { PlainText, RichTextFormat, HTMLFormat, Image, TXTextControlFormat, TXTextControlImage, TXTextControlTextframe }
}

namespace TXTextControl.WPF
{
    public partial class TextControl : Control
    {
        private string _Text = string.Empty;

        /// <summary>A table added at the input position leaves its mark in the text there, a removed one takes it along, and a changed one
        /// changes the document.</summary>
        public TextControl()
        {
            Tables.Place = () =>
            {
                int At = Math.Min(Math.Max(0, Selection.Start), _Text.Length);
                Text = _Text.Insert(At, TableCollection.Mark.ToString());
                return _Text.Substring(0, At).Count(c => c == TableCollection.Mark);
            };
            Tables.Unplace = Index =>
            {
                int At = _Text.IndexOf(TableCollection.Mark);
                for (int i = 0; i < Index && At >= 0; i++) At = _Text.IndexOf(TableCollection.Mark, At + 1);
                if (At >= 0) Text = _Text.Remove(At, 1);
            };
            Tables.Edited = () => Changed?.Invoke(this, EventArgs.Empty);
        }

        public TableCollection Tables { get; } = new TableCollection();
        private Selection _Selection;
        /// <summary>The selection; setting its text replaces the selected stretch of the document's text.</summary>
        public Selection Selection
        {
            get => _Selection ?? (Selection = new Selection());
            set
            {
                _Selection = value;
                value.Replace = Replacement =>
                {
                    int From = Math.Max(0, Math.Min(value.Start, _Text.Length));
                    Text = _Text.Remove(From, Math.Max(0, Math.Min(value.Length, _Text.Length - From))).Insert(From, Replacement ?? string.Empty);
                    value.Start = From + (Replacement ?? string.Empty).Length;
                    value.Length = 0;
                };
            }
        }

        /// <summary>The document's plain text.</summary>
        public string Text { get => _Text; set { _Text = value ?? string.Empty; Changed?.Invoke(this, EventArgs.Empty); } }

        public event EventHandler Changed;

        public void Load(string path, StreamType streamType) => Load(File.ReadAllText(path, Encoding.Default), (StringStreamType)ToStringType(streamType));

        /// <summary>Loads a document: its tables become the control's tables, each marked in the text, which keeps the paragraphs.</summary>
        public void Load(string text, StringStreamType streamType)
        {
            Tables.Clear();
            using (var Server = new ServerTextControl())
            {
                Server.Load(streamType == StringStreamType.PlainText ? text : Tables.Read(text ?? string.Empty), streamType);
                string Plain = Server.PlainText;
                Text = Plain.EndsWith("\n") ? Plain.Remove(Plain.Length - 1) : Plain;
            }
        }

        /// <summary>Finds text from a position on (backwards with Reverse), selects it and gives its position, or -1.</summary>
        public int Find(string text, int start, FindOptions options)
        {
            var Comparison = (options & FindOptions.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int At = (options & FindOptions.Reverse) != 0
                ? (start < 0 ? -1 : _Text.LastIndexOf(text, Math.Min(start, _Text.Length - 1), Comparison))
                : (start > _Text.Length ? -1 : _Text.IndexOf(text, Math.Max(start, 0), Comparison));
            if (At >= 0) { Selection.Start = At; Selection.Length = text.Length; }
            return At;
        }

        /// <summary>The formats the clipboard holds that the control can paste, or null when it holds none.</summary>
        public ClipboardFormat[] GetClipboardFormats()
        {
            var Formats = new List<ClipboardFormat>();
            if (System.Windows.Clipboard.ContainsData(System.Windows.DataFormats.Html)) Formats.Add(ClipboardFormat.HTMLFormat);
            if (System.Windows.Clipboard.ContainsData(System.Windows.DataFormats.Rtf)) Formats.Add(ClipboardFormat.RichTextFormat);
            if (System.Windows.Clipboard.ContainsText()) Formats.Add(ClipboardFormat.PlainText);
            if (System.Windows.Clipboard.ContainsImage()) Formats.Add(ClipboardFormat.Image);
            return Formats.Count > 0 ? Formats.ToArray() : null;
        }

        private static int ToStringType(StreamType streamType) => (int)(streamType == StreamType.PlainText ? StringStreamType.PlainText : streamType == StreamType.HTMLFormat ? StringStreamType.HTMLFormat : StringStreamType.RichTextFormat);
    }

    public class RulerBar : Control { }

    public class StatusBar : Control { }
}

namespace TXTextControl.DocumentServer { internal static class NamespaceMarker { } }
