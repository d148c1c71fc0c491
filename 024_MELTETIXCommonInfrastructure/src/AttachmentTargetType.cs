namespace MELTETIX.Common.Infrastructure
{
    public enum AttachmentTargetType
    {
        /// <summary>
        /// Numbers have gaps, such as 3, 7, 14, 21 and 24, and are persisted, so new entries must
        /// not reuse existing values.
        /// </summary>
        Document = 0,             // Dokument: Elvobexdokumente
        Page = 1,                 // Seite oder Seite/Datei/Anmerkung
        Bookmark = 2,             // Bookmark in Adobe PDF oder Word für Beschriftung
        NameDest = 4,             // NameDest für Beschriftungen in Bildern
        Anchor = 5,               // Word-Anchor (Anker in Anlagenverzeichnissen)
        Structure = 6,            // Struktur: Strukturknoten (Verbindung mit SID) für Akte
        FileSheet = 8,            // Datei: Dateiinhalt
        Case = 9,                 // Vorgang
        /// <summary>
        /// Kept for reading older data even though it is no longer produced.
        /// </summary>
        Annot = 10,               // Anmerkung Alt (nicht mehr genutzt seit Strukturvergleich 2012/2013)
        Softlink = 11,            // Softlink: Datei/Dokument/Struktur/Verknüpfung auf Externes Dokument
        Hyperlink = 12,           // Hyperlink: Für Links auf externe Webinhalte
        BrokenLink = 13,          // Broken-Link: zum Reparieren eines (zerstörten) Links
        CellRange = 15,           // Zellbereiche für Excel-Applikationen (nicht wiedererkennbare Zellzuordnung)
        Worksheet = 16,           // Excel-Tabellenblatt: für Excel-Appliaktionen und Annotation
        NamedRange = 17,          // Excel-Range (Zellbereich) für Excel-Appliaktionen
        NamedRangeLocal = 18,     // Excel-Range (Zellbereich) für Excel-Appliaktionen
        SlideByIndex = 19,        // PowerPoint-Folie: Bezeichnung und ID
        SlideById = 20,           // PowerPoint-Folie: Bezeichnung und ID
        Pages = 22,
        FileSheets = 23,
        /// <summary>
        /// Both the start time and the duration are in milliseconds.
        /// </summary>
        StartTimeAndDuration = 25, // Zeitstempel: Start-Time und Duration für Mp3 oder Mp4-Dateien in Millisekunden
        FileDocument = 30,        // PDF-Datei (Dokument) aus einer Bilddatei
        FileUri = 40,             // Datei per URIs in MCI Media Control Interface

    }
}
