#pragma warning disable 1591

namespace Elvobex.Tools {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Oder ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction__Oder_2 {
            get {
                // The key string must match the resource name exactly. ResourceManager.GetString
                // returns null rather than throwing when no culture in the fallback chain has this
                // key, so renaming either side silently yields null here.
                return ResourceManager.GetString("NFSearchViewModel_OnAction__Oder_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ODER ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction__ODER_3 {
            // The lower, capitalized and upper-case variants (e.g. "Oder", "ODER") are separate
            // keys, so each spelling can be translated on its own.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__ODER_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die und  ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction__und_ {
            get {
                // The documented value carries a trailing space, which is part of the resource and
                // is returned unchanged.
                return ResourceManager.GetString("NFSearchViewModel_OnAction__und_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Und ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction__Und_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__Und_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UND ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction__UND_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__UND_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suche wird ausgeführt... ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction_Suche_wird_ausgeführt___ {
            // The text ends in three dots, and the trailing underscores in the key come from them.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction_Suche_wird_ausgeführt___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchergebnis wird aufgebaut... ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnAction_Suchergebnis_wird_aufgebaut___ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction_Suchergebnis_wird_aufgebaut___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die enthält ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__enthält_ {
            // The OnFileion group repeats the OnAction keywords under separate keys, so changing a
            // text in one group does not change the other.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__enthält_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enthält ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__Enthält_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__Enthält_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ENTHÄLT ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__ENTHÄLT_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__ENTHÄLT_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die nicht ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__nicht_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__nicht_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__Nicht_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__Nicht_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NICHT ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__NICHT_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__NICHT_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die oder ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__oder_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__oder_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Oder ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__Oder_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__Oder_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ODER ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__ODER_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__ODER_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die und  ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__und_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__und_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Und ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__Und_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__Und_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UND ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion__UND_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion__UND_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suche wird ausgeführt... ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnFileion_Suche_wird_ausgeführt___ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnFileion_Suche_wird_ausgeführt___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suche hat einen Fehler hervorgerufen: 
        ///
        ///{0}
        ///
        ///Möglicherweise liegt noch keine aktuelle Volltext Indizierung vor. Aktualisieren Sie zunächst die Volltextindizierung (im Register Dienstprogramme &gt; Volltextindex aktualisieren).
        ///
        ///Ändert sich die Fehlermeldung nicht, wählen Sie eine weniger umfassenden Suche. Findet z.B. eine Suche 20.479 Ergebnisse, so wird die Suche i.d.R. aussreichen schnell getätigt. Finden Sie z.B. den Suchbegriff &quot;Brücke&quot;, so erhalten Sie 4.209 Suchtreffer. Suchen Sie stattdessen nach &quot;Brücken&quot;, so erhalten ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_ {
            // The returned text holds a {0} placeholder between blank lines and is meant for
            // string.Format. The _4 and _6 entries repeat parts of this same text as separate
            // keys, so an edit here is not carried over to them.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suche hat einen Fehler hervorgerufen: ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_2 {
            // The value ends after the colon and has no placeholder. Any detail has to be appended
            // by the caller.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_3 {
            // The documented value is blank. Callers get whatever the resource holds, including an
            // empty string, and must not expect visible text from it.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möglicherweise liegt noch keine aktuelle Volltext Indizierung vor. Aktualisieren Sie zunächst die Volltextindizierung (im Register Dienstprogramme &gt; Volltextindex aktualisieren). ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_4 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ändert sich die Fehlermeldung nicht, wählen Sie eine weniger umfassenden Suche. Findet z.B. eine Suche 20.479 Ergebnisse, so wird die Suche i.d.R. aussreichen schnell getätigt. Finden Sie z.B. den Suchbegriff &quot;Brücke&quot;, so erhalten Sie 4.209 Suchtreffer. Suchen Sie stattdessen nach &quot;Brücken&quot;, so erhalten ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_6 {
            // The documented text stops mid-sentence. Whatever the resource holds is returned as
            // it is, with nothing added here.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dauer der letzten Suche inkl. Aufbau und Anzeige der Ergebnisliste: {0}h {1}m {2}s ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_Dauer_der_letzten_Suche_inkl__Aufbau_und_Anzeige_der_Ergebnisliste___0_00___1_00___2_00_ {
            // The text expects three format arguments, {0} hours, {1} minutes and {2} seconds.
            // string.Format throws FormatException if fewer than three are passed.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_Dauer_der_letzten_Suche_inkl__Aufbau_und_Anzeige_der_Ergebnisliste___0_00___1_00___2_00_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Suchausdruck &quot;{0}&quot; führte zu keinem Treffer. ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnGetSearchResultsCompleted_Der_Suchausdruck___0___führte_zu_keinem_Treffer_ {
            // {0} sits inside literal quotes, so the caller passes the bare search expression
            // without adding quotes of its own.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnGetSearchResultsCompleted_Der_Suchausdruck___0___führte_zu_keinem_Treffer_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OnOpenDocument ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnOpenDocument_7 {
            // The documented value equals a method name rather than readable text.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnOpenDocument_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültiger Elvobex Hyperlink ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnOpenDocument_Ungültiger_Elvobex_Hyperlink {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnOpenDocument_Ungültiger_Elvobex_Hyperlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestätigung ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindex_Bestätigung {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindex_Bestätigung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll die Volltext Indizierung für den Elvobex Projektspeicher &quot;{0}&quot; jetzt gestartet werden? ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_ {
            // {0} is filled with the project store name and is shown inside quotes in the
            // confirmation prompt.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volltext Indizierung läuft... ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindex_Volltext_Indizierung_läuft___ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindex_Volltext_Indizierung_läuft___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bei der Volltext Indizierung trat ein Fehler auf: 
        ///
        ///{0} ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Bei_der_Volltext_Indizierung_trat_ein_Fehler_auf_ {
            // The message puts {0} after a blank line, so it needs exactly one format argument.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Bei_der_Volltext_Indizierung_trat_ein_Fehler_auf_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dauer der letzten Volltextindex Aktualisierung: {0}h {1}m {2}s ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_ {
            // Like the search duration text, this needs three arguments in the order hours,
            // minutes, seconds.
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Volltextindex wurde erfolgreich erzeugt bzw. aktualisiert . ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Der_Volltextindex_wurde_erfolgreich_erzeugt_bzw__aktualisiert_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Der_Volltextindex_wurde_erfolgreich_erzeugt_bzw__aktualisiert_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Volltextindizierung wurde vorzeitig abgebrochen . ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Die_Volltextindizierung_wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Die_Volltextindizierung_wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFSearchViewModel_OnReindexCompleted_Hinweis {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnReindexCompleted_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchformular ausblenden ähnelt.
        /// </summary>
        public static string NFSearchViewModel_ShowSearchForm_Suchformular_ausblenden {
            get {
                return ResourceManager.GetString("NFSearchViewModel_ShowSearchForm_Suchformular_ausblenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchformular einblenden ähnelt.
        /// </summary>
        public static string NFSearchViewModel_ShowSearchForm_Suchformular_einblenden {
            get {
                return ResourceManager.GetString("NFSearchViewModel_ShowSearchForm_Suchformular_einblenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anbindungen ähnelt.
        /// </summary>
        public static string NFSettingsAttachmentsViewModel_Title_Anbindungen {
            get {
                return ResourceManager.GetString("NFSettingsAttachmentsViewModel_Title_Anbindungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsDocumentManagementViewModel_DocumentViewProjectFilter_ ähnelt.
        /// </summary>
        public static string NFSettingsDocumentManagementViewModel_DocumentViewProjectFilter_ {
            // The documented value equals the key itself. A caller displaying it shows that
            // identifier as it is.
            get {
                return ResourceManager.GetString("NFSettingsDocumentManagementViewModel_DocumentViewProjectFilter_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokumentverwaltung ähnelt.
        /// </summary>
        public static string NFSettingsDocumentManagementViewModel_Title_Dokumentverwaltung {
            get {
                return ResourceManager.GetString("NFSettingsDocumentManagementViewModel_Title_Dokumentverwaltung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überschrift ähnelt.
        /// </summary>
        public static string NFSettingsExportImportViewModel_GetSettings_berschrift {
            get {
                return ResourceManager.GetString("NFSettingsExportImportViewModel_GetSettings_berschrift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagendatei für Word Export wählen ähnelt.
        /// </summary>
        public static string NFSettingsExportImportViewModel_OnSelectDocxExportTemplateFile_Vorlagendatei_für_Word_Export_wählen {
            get {
                return ResourceManager.GetString("NFSettingsExportImportViewModel_OnSelectDocxExportTemplateFile_Vorlagendatei_für_Word_Export_wählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Word Datei (*.dotm;*.dotx;*.docx;*.docm)|*.dotm;*.dotx;*.docx;*.docm ähnelt.
        /// </summary>
        public static string NFSettingsExportImportViewModel_OnSelectDocxExportTemplateFile_Word_Datei____dotm___dotx___docx___docm____dotm___dotx___docx___docm {
            // The value has the "description|patterns" filter form used by file dialogs. Its parts
            // must stay paired around the bar, and the patterns must stay separated by semicolons.
            get {
                return ResourceManager.GetString("NFSettingsExportImportViewModel_OnSelectDocxExportTemplateFile_Word_Datei____dotm___dotx___docx___docm____dotm___dotx___docx___docm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export und Import ähnelt.
        /// </summary>
        public static string NFSettingsExportImportViewModel_Title_Export_und_Import {
            get {
                return ResourceManager.GetString("NFSettingsExportImportViewModel_Title_Export_und_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsFilePoolViewModel_GetSettings_ ähnelt.
        /// </summary>
        public static string NFSettingsFilePoolViewModel_GetSettings_ {
            // Like other entries whose value repeats the key, this text is returned as it stands.
            get {
                return ResourceManager.GetString("NFSettingsFilePoolViewModel_GetSettings_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFSettingsFilePoolViewModel_GetSettings_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFSettingsFilePoolViewModel_GetSettings_Elvobex_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basisverzeichnis für Datei Eingang ähnelt.
        /// </summary>
        public static string NFSettingsFilePoolViewModel_OnSelectFilePoolFolder_Basisverzeichnis_für_Datei_Eingang {
            get {
                return ResourceManager.GetString("NFSettingsFilePoolViewModel_OnSelectFilePoolFolder_Basisverzeichnis_für_Datei_Eingang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei Eingang ähnelt.
        /// </summary>
        public static string NFSettingsFilePoolViewModel_Title_Datei_Eingang {
            get {
                return ResourceManager.GetString("NFSettingsFilePoolViewModel_Title_Datei_Eingang", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsGeneralViewModel_GetSettings_ ähnelt.
        /// </summary>
        public static string NFSettingsGeneralViewModel_GetSettings_ {
            get {
                return ResourceManager.GetString("NFSettingsGeneralViewModel_GetSettings_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFSettingsGeneralViewModel_GetSettings_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFSettingsGeneralViewModel_GetSettings_Elvobex_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basisverzeichnis für neue Projekte (*.nfdat) ähnelt.
        /// </summary>
        public static string NFSettingsGeneralViewModel_OnSelectProjectBasePath_Basisverzeichnis_für_neue_Projekte___NFDAT_ {
            // The shown text uses the lower-case extension ".nfdat", while the key spells it in
            // upper case.
            get {
                return ResourceManager.GetString("NFSettingsGeneralViewModel_OnSelectProjectBasePath_Basisverzeichnis_für_neue_Projekte___NFDAT_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemein ähnelt.
        /// </summary>
        public static string NFSettingsGeneralViewModel_Title_Allgemein {
            get {
                return ResourceManager.GetString("NFSettingsGeneralViewModel_Title_Allgemein", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache ähnelt.
        /// </summary>
        public static string NFSettingsGeneralViewModel_Title_Sprache {
            get {
                return ResourceManager.GetString("NFSettingsGeneralViewModel_Title_Sprache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leertaste ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_GetSettings_Leertaste {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_GetSettings_Leertaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alt + ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_GetShortcutText__Alt____ {
            // The value ends in "+" so that a key name can be appended after the modifier. A
            // translation should keep that trailing separator.
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_GetShortcutText__Alt____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leertaste ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_GetShortcutText__Leertaste_ {
            // This is a separate key from the GetSettings "Leertaste" entry, so the two can differ
            // per culture.
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_GetShortcutText__Leertaste_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Strg + ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_GetShortcutText__Strg____ {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_GetShortcutText__Strg____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Umschalt + ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_GetShortcutText__Umschalt____ {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_GetShortcutText__Umschalt____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tastenkürzel nicht definiert ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_Initialize_Tastenkürzel_nicht_definiert {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_Initialize_Tastenkürzel_nicht_definiert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte jetzt Tastenkürzel eingeben... ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_OnChangeAttachmentBox_Bitte_jetzt_Tastenkürzel_eingeben___ {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_OnChangeAttachmentBox_Bitte_jetzt_Tastenkürzel_eingeben___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Globale Tastenkürzel ähnelt.
        /// </summary>
        public static string NFSettingsGlobalShortcutsViewModel_Title_Globale_Tastenkürzel {
            get {
                return ResourceManager.GetString("NFSettingsGlobalShortcutsViewModel_Title_Globale_Tastenkürzel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Juris ähnelt.
        /// </summary>
        public static string NFSettingsJurisViewModel_Title_Juris {
            get {
                return ResourceManager.GetString("NFSettingsJurisViewModel_Title_Juris", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktiviert ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_AcrobatActivated_Aktiviert {
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_AcrobatActivated_Aktiviert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht aktiviert ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_AcrobatActivated_Nicht_aktiviert {
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_AcrobatActivated_Nicht_aktiviert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktiviert ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_AcrobatFileivated_Aktiviert {
            // This duplicates the AcrobatActivated pair under another key. Each one is looked up
            // separately.
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_AcrobatFileivated_Aktiviert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht aktiviert ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_AcrobatFileivated_Nicht_aktiviert {
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_AcrobatFileivated_Nicht_aktiviert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Acrobat Vollversion nicht installiert ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_GetSettings_Acrobat_Vollversion_nicht_installiert {
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_GetSettings_Acrobat_Vollversion_nicht_installiert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plug-in Installation ähnelt.
        /// </summary>
        public static string NFSettingsPluginsViewModel_Title_Plug_in_Installation {
            get {
                return ResourceManager.GetString("NFSettingsPluginsViewModel_Title_Plug_in_Installation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsTagsViewModel_GetSettings__Keine_Schlagworte_ ähnelt.
        /// </summary>
        public static string NFSettingsTagsViewModel_GetSettings__Keine_Schlagworte_ {
            get {
                return ResourceManager.GetString("NFSettingsTagsViewModel_GetSettings__Keine_Schlagworte_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Projekt (*.nfdat)|*.nfdat ähnelt.
        /// </summary>
        public static string NFSettingsTagsViewModel_OnSelectTagsProject_Elvobex_Projekt____nfdat____nfdat {
            // This is a file dialog filter of the form description|pattern with exactly one pair.
            // Adding a pattern needs a ';' within the pattern part, not another '|'.
            get {
                return ResourceManager.GetString("NFSettingsTagsViewModel_OnSelectTagsProject_Elvobex_Projekt____nfdat____nfdat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt mit Schlagwort Definitionen wählen ähnelt.
        /// </summary>
        public static string NFSettingsTagsViewModel_OnSelectTagsProject_Projekt_mit_Schlagwort_Definitionen_wählen {
            get {
                return ResourceManager.GetString("NFSettingsTagsViewModel_OnSelectTagsProject_Projekt_mit_Schlagwort_Definitionen_wählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlagwörter ähnelt.
        /// </summary>
        public static string NFSettingsTagsViewModel_Title_Schlagwörter {
            get {
                return ResourceManager.GetString("NFSettingsTagsViewModel_Title_Schlagwörter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsTexteditorViewModel_GetSettings__Keine_Vorlagen_ ähnelt.
        /// </summary>
        public static string NFSettingsTexteditorViewModel_GetSettings__Keine_Vorlagen_ {
            get {
                return ResourceManager.GetString("NFSettingsTexteditorViewModel_GetSettings__Keine_Vorlagen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagendatei (*.doc;*.docx;*.rtf;*.txt)|*.doc;*.docx;*.rtf;*.txt ähnelt.
        /// </summary>
        public static string NFSettingsTextEditorViewModel_OnSelectTemplateFile_Vorlagendatei____doc___docx___rtf___txt____doc___docx___rtf___txt {
            // Four extensions are listed on both sides of the bar, and the description and pattern
            // parts have to match.
            get {
                return ResourceManager.GetString("NFSettingsTextEditorViewModel_OnSelectTemplateFile_Vorlagendatei____doc___docx___rtf___txt____doc___docx___rtf___txt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagendatei für Texteditor wählen ähnelt.
        /// </summary>
        public static string NFSettingsTextEditorViewModel_OnSelectTemplateFile_Vorlagendatei_für_Texteditor_wählen {
            get {
                return ResourceManager.GetString("NFSettingsTextEditorViewModel_OnSelectTemplateFile_Vorlagendatei_für_Texteditor_wählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt mit Vorlagen Definitionen wählen ähnelt.
        /// </summary>
        public static string NFSettingsTexteditorViewModel_OnSelectTemplatesProject_Projekt_mit_Vorlagen_Definitionen_wählen {
            get {
                return ResourceManager.GetString("NFSettingsTexteditorViewModel_OnSelectTemplatesProject_Projekt_mit_Vorlagen_Definitionen_wählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Texteditor ähnelt.
        /// </summary>
        public static string NFSettingsTextEditorViewModel_Title_Texteditor {
            get {
                return ResourceManager.GetString("NFSettingsTextEditorViewModel_Title_Texteditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_ ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_ {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download Version &quot;{0}&quot; ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Download_Version__0_ {
            // {0} is placed inside quotes and receives the version text.
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Download_Version__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ein Update auf Version &quot;{0}&quot; vom {1} ist verfügbar. Derzeit installierte Version: {2} ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Ein_Update_auf_Version__0__vom__1__ist_verfügbar__Derzeit_installierte_Version___2__ {
            // The text takes three arguments: {0} the offered version, {1} its date and {2} the
            // installed version. Passing them in a different order swaps them in the shown
            // message.
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Ein_Update_auf_Version__0__vom__1__ist_verfügbar__Derzeit_installierte_Version___2__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es stehen derzeit keine Versions-Informationen zur Verfügung. ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Es_stehen_derzeit_keine_Versions_Informationen_zur_Verfügung_ {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Es_stehen_derzeit_keine_Versions_Informationen_zur_Verfügung_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ihre Software ist auf dem neuesten Stand. Es ist kein Update verfügbar. ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Ihre_Software_ist_auf_dem_neuesten_Stand__Es_ist_kein_Update_verfügbar_ {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_DownloadClient_DownloadFileCompleted_Ihre_Software_ist_auf_dem_neuesten_Stand__Es_ist_kein_Update_verfügbar_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsUpdatesViewModel_GetSettings_ ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_GetSettings_ {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_GetSettings_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_GetSettings_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_GetSettings_Elvobex_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsUpdatesViewModel_OnCheckForUpdate_ ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_OnCheckForUpdate_ {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_OnCheckForUpdate_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_OnCheckForUpdate_Elvobex {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_OnCheckForUpdate_Elvobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Downloadverzeichnis für Software Updates ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_OnSelectDownloadPath_Downloadverzeichnis_für_Software_Updates {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_OnSelectDownloadPath_Downloadverzeichnis_für_Software_Updates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Updates ähnelt.
        /// </summary>
        public static string NFSettingsUpdatesViewModel_Title_Updates {
            get {
                return ResourceManager.GetString("NFSettingsUpdatesViewModel_Title_Updates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex-Optionen ähnelt.
        /// </summary>
        public static string NFSettingsView_Title_Elvobex_Optionen {
            get {
                return ResourceManager.GetString("NFSettingsView_Title_Elvobex_Optionen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schnellansicht ähnelt.
        /// </summary>
        public static string NFSettingsViewerViewModel_Title_Schnellansicht {
            get {
                return ResourceManager.GetString("NFSettingsViewerViewModel_Title_Schnellansicht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsViewModel_LanguageChanged ähnelt.
        /// </summary>
        public static string NFSettingsViewModel_LanguageChanged {
            // The documented value repeats the key name and contains no placeholder.
            get {
                return ResourceManager.GetString("NFSettingsViewModel_LanguageChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFSettingsViewModel_ModuleWindowSettingsChanged ähnelt.
        /// </summary>
        public static string NFSettingsViewModel_ModuleWindowSettingsChanged {
            get {
                return ResourceManager.GetString("NFSettingsViewModel_ModuleWindowSettingsChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Folgende eingetragene Elvobex Projektspeicher konnten nicht erreicht bzw. geöffnet werden und werden daher im Projektfenster nicht angezeigt: 
        ///
        ///{0} ähnelt.
        /// </summary>
        public static string NFShellView_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_ {
            // {0} follows a blank line and is expected to hold the list of store names that could
            // not be reached.
            get {
                return ResourceManager.GetString("NFShellView_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nähere Angaben zu den Ursachen erhalten Sie im Protokollfenster   ! Zeigen Sie dazu das Protokollfenster ggf. ein ! ähnelt.
        /// </summary>
        public static string NFShellView_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Protokollfenster__dazu_das_Protokollfenster_ggf__einblenden__ {
            // The key wording differs from its value, so the key name cannot be used to predict
            // the shown text.
            get {
                return ResourceManager.GetString("NFShellView_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Protokollfenster__dazu_das_Protokollfenster_ggf__einblenden__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wichtiger Hinweis ähnelt.
        /// </summary>
        public static string NFShellView_OnWaitCursorTimedEvent_Wichtiger_Hinweis {
            get {
                return ResourceManager.GetString("NFShellView_OnWaitCursorTimedEvent_Wichtiger_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es laufen noch Hintergrundprozesse. Um den Elvobex Manager zu beenden, warten Sie bitte entweder auf die Beendigung dieser Prozesse oder brechen Sie die Prozesse vorzeitig ab (siehe Schaltfläche unten rechts in der Statuszeile)   ähnelt.
        /// </summary>
        public static string NFShellView_RadRibbonWindow_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__ {
            // The value ends in trailing spaces that are kept as part of the returned text.
            get {
                return ResourceManager.GetString("NFShellView_RadRibbonWindow_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellView_RadRibbonWindow_ContentRendered_ ähnelt.
        /// </summary>
        public static string NFShellView_RadRibbonWindow_ContentRendered_ {
            get {
                return ResourceManager.GetString("NFShellView_RadRibbonWindow_ContentRendered_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File ähnelt.
        /// </summary>
        public static string NFShellView_RibbonFile {
            // The key lacks the method segment that most other keys in this class carry.
            get {
                return ResourceManager.GetString("NFShellView_RibbonFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellViewE2A_InterKommSlave_ReceivedMessage_ ähnelt.
        /// </summary>
        public static string NFShellViewE2A_InterKommSlave_ReceivedMessage_ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_InterKommSlave_ReceivedMessage_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellViewE2A_InterKommSlave_ReceivedMessage_2 ähnelt.
        /// </summary>
        public static string NFShellViewE2A_InterKommSlave_ReceivedMessage_2 {
            get {
                return ResourceManager.GetString("NFShellViewE2A_InterKommSlave_ReceivedMessage_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string NFShellViewE2A_InterKommSlave_ReceivedMessage_Fehler {
            get {
                return ResourceManager.GetString("NFShellViewE2A_InterKommSlave_ReceivedMessage_Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Folgende eingetragene Elvobex Projektspeicher konnten nicht erreicht bzw. geöffnet werden und werden daher im Projektfenster nicht angezeigt: 
        ///
        ///{0} ähnelt.
        /// </summary>
        public static string NFShellViewE2A_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_ {
            // This is the same text as the NFShellView entry, stored under its own key, so each
            // copy has to be translated separately.
            get {
                return ResourceManager.GetString("NFShellViewE2A_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nähere Angaben zu den Ursachen erhalten Sie im Protokollfenster   ! Zeigen Sie dazu das Protokollfenster ggf. ein ! ähnelt.
        /// </summary>
        public static string NFShellViewE2A_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Protokollfenster__dazu_das_Protokollfenster_ggf__einblenden__ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Protokollfenster__dazu_das_Protokollfenster_ggf__einblenden__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wichtiger Hinweis ähnelt.
        /// </summary>
        public static string NFShellViewE2A_OnWaitCursorTimedEvent_Wichtiger_Hinweis {
            get {
                return ResourceManager.GetString("NFShellViewE2A_OnWaitCursorTimedEvent_Wichtiger_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sammlung ähnelt.
        /// </summary>
        public static string NFShellViewE2A_radButtonSyncOpen1_Click__Sammlung {
            get {
                return ResourceManager.GetString("NFShellViewE2A_radButtonSyncOpen1_Click__Sammlung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die e2A- Ohne Projektname ähnelt.
        /// </summary>
        public static string NFShellViewE2A_radButtonSyncOpen1_Click_e2A__Ohne_Projektname {
            get {
                // The value begins with "e2A-" followed by a space and is returned unchanged.
                return ResourceManager.GetString("NFShellViewE2A_radButtonSyncOpen1_Click_e2A__Ohne_Projektname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es laufen noch Hintergrundprozesse. Um den Elvobex Manager zu beenden, warten Sie bitte entweder auf die Beendigung dieser Prozesse oder brechen Sie die Prozesse vorzeitig ab (siehe Schaltfläche unten rechts in der Statuszeile)   ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellViewE2A_Window_ContentRendered_ ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_ContentRendered_ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_ContentRendered_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_ContentRendered_Hinweis {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_ContentRendered_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellViewE2A_Window_KeyUp_ ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_KeyUp_ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFShellViewE2A_Window_KeyUp_2 ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_KeyUp_2 {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Halbbild Konfiguration (OHNE PROJEKT) wurde erfolgreich gespeichert . ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_KeyUp_Die_Halbbild_Konfiguration__OHNE_PROJEKT__wurde_erfolgreich_gespeichert_ {
            // The value contains a space before the final dot, and it is returned as stored.
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_Die_Halbbild_Konfiguration__OHNE_PROJEKT__wurde_erfolgreich_gespeichert_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Halbbild Konfiguration (PROJEKT GEÖFFNET) wurde erfolgreich gespeichert . ähnelt.
        /// </summary>
        public static string NFShellViewE2A_Window_KeyUp_Die_Halbbild_Konfiguration__PROJEKT_GEÖFFNET__wurde_erfolgreich_gespeichert_ {
            // The upper-case "PROJEKT GEÖFFNET" is part of the value, and the non-ASCII letter is
            // kept in the key as well.
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_Die_Halbbild_Konfiguration__PROJEKT_GEÖFFNET__wurde_erfolgreich_gespeichert_", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
