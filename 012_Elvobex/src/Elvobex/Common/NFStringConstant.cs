/*
 * Gathers fixed strings the program compares against or builds from: titles, markers and prefixes
 * that tag special text, process and service names, external addresses and fixed GUID texts. As
 * const strings in a struct with no instance data, their values are compiled into each caller.
 */
using System;

namespace Elvobex.Common
{
    public struct NFStringConstant
    {
        /// <summary>
        /// ManagerTitle and ManagerTitle73 hold the same text, so either name yields the same
        /// title.
        /// </summary>
        public const string ManagerTitle = "Elvobex Manager 7.3";
        public const string ManagerTitle73 = "Elvobex Manager 7.3";
        /// <summary>
        /// The tilde and dollar runs make this text unlikely to equal real content, so comparing
        /// against it tells this marker apart from a normal value.
        /// </summary>
        public const string Error = "~~~ERROR$$$~~~";

        /// <summary>
        /// The DDE service name and relation column data topic for the PDF editor.
        /// </summary>
        public const string PfdEditorDdeServiceName = "NFPDFViewer7";
        public const string PfdEditorDdeRelationColumnDataTopic = "_RelationColumnData";
        /// <summary>
        /// The standard relation column and the default editor style are both named "Standard".
        /// They are separate constants, so one can change without the other.
        /// </summary>
        public const string StandardRelationColumnName = "Standard";
        public const string DefaultTextEditorStyleName = "Standard";
        
        public const string CommentFontFamily = "Arial";
        
        public const string LocalEnginePostfix = "$Localhost";
        
        public const string FileCategoryPrefix = "$FILE:";
        /// <summary>
        /// This placeholder appears inside JurisUriFileAccess. Replacing it with an id such as 123
        /// yields "...doc.id=123&amp;showdoccase=1".
        /// </summary>
        public const string UriFileAccessFileIdPlaceHolder = "%NF_FILE_ID%";
        public const string MultipleChoiceMarker = "$$$MULTIPLE";

        public const string HyperlinkPrefix = "elvobex://";

        /// <summary>
        /// RTF text begins with "{\rtf" by the RTF format, so a string starting with this prefix
        /// can be recognised as RTF. HtmlPostfix plays the same role at the end of HTML.
        /// </summary>
        public const string RtfPrefix = @"{\rtf";
        public const string HtmlPostfix = "</html>";

        public const string PdfEditorProcessName = "NFPDFEditor";

        public const string CustomTitleFromPluginPrefix = "~~~"; // this allows returning an empty string as custom title.

        /// <summary>
        /// Both process-name constants hold the same text, so a process match by name cannot tell
        /// them apart.
        /// </summary>
        public const string AcrobatProcessName = "Acrobat";
        public const string AcrobatReaderProcessName = "Acrobat";
        public const string ReaderMode = "READER";

        /// <summary>
        /// A complete RTF document with a single empty paragraph.
        /// </summary>
        public const string RtfBlank = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Arial;}}\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs22\par}";

        /// <summary>
        /// The XML namespace of XFDF annotation data.
        /// </summary>
        public const string XfdfNamespace = "http://ns.adobe.com/xfdf/";

        public const string SheetSideFront = @"SHEETFRONT";
        public const string SheetSideBack = @"SHEETBACK";

        public const string JurisUriHomeLogin = "http://www.juris.de";
        public const string JurisUriFileAccess = @"http://www.juris.de/jportal/portal/page/jurisw.psml?doc.id=%NF_FILE_ID%&showdoccase=1";

        public const string TestId = "00000000-0000-0000-0000-000000000001";

        public const string ComboBoxNewEntryId = "B5F0D0FB-BC88-405D-A254-D0600B182764";

        // bugfixings: Type: Bug, Kosmetik, Leistungsproblem, Bedienungsproblem and Status: Fixed and #Not fixed or other ideas
        public const string UrlOverviewBugfixings = @"https://tracker.example/youtrack/issues?q=Projekt%3A+NFP++Typ%3A+Bug%2C+Kosmetik%2C+Leistungsproblem%2C+Bedienungsproblem+Status%3A+Behoben+%23%7BWird+nicht+behoben%7D+Sortieren+nach%3A+Ticket-ID+fallend";
        // new-features: Type: {Major Feature}, {Minor Feature}, Kosmetik, Bedienungsproblem and Status: Implemented or fixed.
        public const string UrlOverviewNewFeatures = @"https://tracker.example/youtrack/issues?q=Projekt%3A+NFP++Typ%3A+%7BMajor+Feature%7D%2C+%7BMinor+Feature%7D%2C+Bedienungsproblem%2C+Kosmetik+Status%3A+Implementiert%2C+Behoben+Sortieren+nach%3A+Ticket-ID+fallend";

        /// <summary>
        /// Internal and external hyperlink markers for NF5 content.
        /// </summary>
        public const string InternalNF5HyperlinkMarker = "$$$INTERNALNF5HL";
        public const string ExternalNF5HyperlinkMarker = "$$$EXTERNALNF5HL";

        public const string TagDefinitionsFromSettingsMarker = "$FROMSETTINGS";

        public const string EncryptedPasswordPlaceholder = "[ENCRYPTED]"; // Marker dafür, daß Passwort verschlüsselt in PeekSettings gespeichert ist.
    }
}
