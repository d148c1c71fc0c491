using System;
using System.Collections.Generic;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Rich-text services. Initialize must run before any conversion.
    /// </summary>
    public interface INFRichTextManager
    {
        #region Propertys und Methoden

        // Prozedur zum Initialisieren der ServerTextControl
        void Initialize();

        //Standardinhalt für den TxtEditor erzeugen
        string GetDefaultContentForTexteditor();

        string ConvertPlainTextToRtf(string sourceText);

        /// <summary>
        /// Formats are named by MIME type. When SourceBlob is given it is the binary input, else
        /// SourceText is used.
        /// </summary>
        string ConvertTextFormatAsText(
            string FromMimeFormat, 
            string ToMimeFormat, 
            string SourceText, 
            byte[] SourceBlob = null,
            bool UseDefaultFormatTemplate = true
        );

        /// <summary>
        /// Same conversion as ConvertTextFormatAsText, but the result comes back as bytes.
        /// </summary>
        byte[] ConvertTextFormatAsBlob(
            string FromMimeFormat,
            string ToMimeFormat,
            string SourceText,
            byte[] SourceBlob = null,
            bool UseDefaultFormatTemplate = true
        );

        //Entfernt alle leeren IH-Hyperlinks, also Hyperlinks innerhalb des Dokuments mit der Zieladresse Elvobex
        //Die IH-Hyperlinks halten nun zusäzlich eine Liste der Guids von verknüpften Elvobexobjekten, die dann
        //durch einen benutzerdefinierten String weiter unterteilt worden ist. Evtl.existieren aber auch noch die 
        //alten IH-Hyperlinks ohne diesen Guids-String am Ende. Sonst passiert hier nichts.
        string RemoveEmptyHyperlinks(string SourceRtfText);


        //Entfernt alle IH-Hyperlinks mit den Targets "!!NotizGuid!!CuenoteGuid" aus dem RTF-Dokument
        string RemoveFootnoteHyperlinks(string SourceRtfText, Guid ListItemGuid);

        //Gibt eine eindeitige Liste aller in IH-Hyperlinks gespeicherten Guids zurück
        //Diese werden derzeit zum Erhalt der SyncCopies verwendet, wenn Dokumente mit Verweisen auf andere Elvobexobjekte
        //kopiert werden (Uns -> Muster, oder Dokumentvorlage).
        //Alle hier gefundenen Guids sollten dann zuerst kopiert werden, da sonst beim ersten Speichern des
        //kopierten Dokuments die Verweise verloren gehen!
        IEnumerable<Guid> GetGuidsOfNfHyperlinksOrdered(string SourceRtfText);

        //Sorgt dafür, dass keine Verweise auf alte Elvobexobjekte bestehen bleiben und korrigiert die Indexe
        //Läuft über alle gefundenen Elvobex-IH-Hyperlinks und prüft ob das Dokument zum Projekt gehört oder ein
        //Synchronisationskopie ist; ist das nicht der Fall gilt das Dokument als fehlende SyncCopy, die vorher beim
        //Projektkopieren auch kopiert werden hätte müssen.
        //Die hier ermittelten Guids werden dann daraufhin geprüft ob Sync-Kopien vorhanden sind.
        string RefreshGuidsInHyperlinks(string SourceRtfText, string NewEnginePostfix, NFRepository NewRepository, Dictionary<Guid, Guid> OldNewGuidMap);

        #endregion
    }
}
