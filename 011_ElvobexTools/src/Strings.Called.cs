// Properties that other parts read from Strings and that no Strings file declares; each
// resolves the resource of the same name, as the generated properties do.
namespace Elvobex.Tools {
    public partial class Strings {
        
        /// <summary>
        /// Every getter in this class follows the same shape. It reads ResourceManager and
        /// resourceCulture at the moment of the call and passes a fixed key, so nothing is cached
        /// here. The text returned therefore follows the current value of resourceCulture, and
        /// reading the same property before and after that value changes can give two different
        /// strings.
        /// </summary>
        public static string AttachmentTitleForPagesOrRegion {
            get {
                // The key is a separate string literal and is not derived from the property name.
                // Renaming the property leaves this lookup untouched. The literal is what has to
                // match the resource entry, and the property name only has to match its callers.
                return ResourceManager.GetString("AttachmentTitleForPagesOrRegion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys like this one are repeated in full in the literal. Dropping or adding a single
        /// underscore, including the trailing one, makes the lookup ask for a different entry name
        /// while the code still compiles.
        /// </summary>
        public static string NFExportImportController_CreateMergedPdf_Es_konnten_nicht_alle_Paginierungsinformationen_des_zusammengesetzten_Pdfs_erstellt_werden___Evtl__wurde_bereits_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Es_konnten_nicht_alle_Paginierungsinformationen_des_zusammengesetzten_Pdfs_erstellt_werden___Evtl__wurde_bereits_abgebrochen_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The doubled underscores and the trailing underscore belong to the key as well as to the
        /// identifier, so both spellings have to keep them.
        /// </summary>
        public static string NFNfxExportProvider_Execute__Vorbereiten_ {
            get {
                return ResourceManager.GetString("NFNfxExportProvider_Execute__Vorbereiten_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The properties with this prefix are separate entries, each fetched by its own key. Their
        /// order in the class has no effect on which text a getter returns.
        /// </summary>
        public static string NFNfxImportProvider_Execute__1__Extrahieren_der_Nfx_Datei {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__1__Extrahieren_der_Nfx_Datei", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key repeats the identifier's underscore sequence exactly. The lookup compares the
        /// name as given, so an edit to one spelling has to be made in the other as well.
        /// </summary>
        public static string NFNfxImportProvider_Execute__Anlegen_des_tempor_ren_Upload_Ordners {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Anlegen_des_tempor_ren_Upload_Ordners", resourceCulture);
            }
        }
        
        public static string NFNfxImportProvider_Execute__Anpassen_der_Ids_und_Verweise {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Anpassen_der_Ids_und_Verweise", resourceCulture);
            }
        }
        
        public static string NFNfxImportProvider_Execute__Aufr_umen_des_tempor_ren_Upload_Ordners {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Aufr_umen_des_tempor_ren_Upload_Ordners", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next one share everything up to their last segment. Each getter still
        /// passes its complete name, so neither can resolve to the other's entry.
        /// </summary>
        public static string NFNfxImportProvider_Execute__Einlesen_der_Dokumentendaten {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Einlesen_der_Dokumentendaten", resourceCulture);
            }
        }
        
        public static string NFNfxImportProvider_Execute__Einlesen_der_Projekt_oder_Substrukturdaten {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Einlesen_der_Projekt_oder_Substrukturdaten", resourceCulture);
            }
        }
        
        public static string NFNfxImportProvider_Execute__Extrahieren_der_Dateitr_ger_____ {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Extrahieren_der_Dateitr_ger_____", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing double-underscore pattern appears in the identifier and in the key alike,
        /// and must stay identical in both.
        /// </summary>
        public static string NFNfxImportProvider_Execute__Speichern_der_Metadaten_der_Dokumente__0__ {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Speichern_der_Metadaten_der_Dokumente__0__", resourceCulture);
            }
        }
        
        /// <summary>
        /// The class gives callers these texts through static members, so reading them needs no
        /// instance of Strings.
        /// </summary>
        public static string NFProjectsViewModel_OnImportAllProjects_Hier_befinden_sich_keine_Projektkopien_im_Elvobex_Austauschformat_ {
            get {
                return ResourceManager.GetString("NFProjectsViewModel_OnImportAllProjects_Hier_befinden_sich_keine_Projektkopien_im_Elvobex_Austauschformat_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys may contain non-ASCII letters. C# allows them in identifiers, and the same
        /// characters appear in the literal, so the source file has to keep them intact when saved
        /// or the literal no longer names the same entry.
        /// </summary>
        public static string NFProjectsViewModel_OnImportAllProjects_Im_Projektspeicher___0___sind_bereits__1__Projekte_enthalten__Falls_Projekte_die_gleichen_Guids_haben__werden_diese_überschrieben___Sollen_die_gefundenen_nfx_Dateien_dennoch_alle_importiert_werden_ {
            get {
                return ResourceManager.GetString("NFProjectsViewModel_OnImportAllProjects_Im_Projektspeicher___0___sind_bereits__1__Projekte_enthalten__Falls_Projekte_die_gleichen_Guids_haben__werden_diese_überschrieben___Sollen_die_gefundenen_nfx_Dateien_dennoch_alle_importiert_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key also carries non-ASCII letters. Its identifier and its literal must stay
        /// byte-for-byte the same text for callers and lookup to agree.
        /// </summary>
        public static string NFProjectsViewModel_OnImportAllProjects_Sollen_die_Projekte_im_Verzeichnis_Inhalt_wirklich_nach__0__importiert_werden__Bitte_wählen_Sie_zusätzlich_das_zu_verwendende_Linksystem_aus {
            get {
                return ResourceManager.GetString("NFProjectsViewModel_OnImportAllProjects_Sollen_die_Projekte_im_Verzeichnis_Inhalt_wirklich_nach__0__importiert_werden__Bitte_wählen_Sie_zusätzlich_das_zu_verwendende_Linksystem_aus", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is a prefix-sharing sibling of the next one. They differ in their tail, and
        /// each is requested by its full name.
        /// </summary>
        public static string NFPropertiesViewModel_ItemRowsSelected_Verweis {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_ItemRowsSelected_Verweis", resourceCulture);
            }
        }
        
        /// <summary>
        /// The leading and trailing underscore runs are part of this key. A caller that wants the
        /// plural variant must use this property and not the shorter sibling.
        /// </summary>
        public static string NFPropertiesViewModel_ItemRowsSelected___Mehrere_Verweise__ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_ItemRowsSelected___Mehrere_Verweise__", resourceCulture);
            }
        }
        
        /// <summary>
        /// Letter case and umlauts in the key are kept exactly as they appear in the identifier.
        /// </summary>
        public static string NFPropertiesViewModel_PrepareAttachment_FEHLER__Keine_gültige_Datei_vorhanden {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_PrepareAttachment_FEHLER__Keine_gültige_Datei_vorhanden", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_PrepareAttachment__Akte_ohne_Namen_bzw__Aktenzeichen_ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_PrepareAttachment__Akte_ohne_Namen_bzw__Aktenzeichen_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short keys built from a single segment work the same way as the long ones. Only the full
        /// literal is passed to the lookup.
        /// </summary>
        public static string NFPropertiesViewModel_PrepareAttachment__CMIS_ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_PrepareAttachment__CMIS_", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_PrepareAttachment_____Das_angebundene_Dokument_kann_nicht__mehr__gefunden_werden____ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_PrepareAttachment_____Das_angebundene_Dokument_kann_nicht__mehr__gefunden_werden____", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_PrepareAttachment_____Die_zugehörige_Akte_kann_nicht_geladen_werden____ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_PrepareAttachment_____Die_zugehörige_Akte_kann_nicht_geladen_werden____", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key here is a prefix of the key in the next property. Each getter asks for its own
        /// complete name, so the shorter one never returns the longer entry's text.
        /// </summary>
        public static string NFPropertiesViewModel_ShowProperties_Projekt {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_ShowProperties_Projekt", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_ShowProperties_Projektspeicher {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_ShowProperties_Projektspeicher", resourceCulture);
            }
        }
        
        /// <summary>
        /// This and the next two properties share the TreeNodesSelected prefix. They are looked up
        /// independently, one key each.
        /// </summary>
        public static string NFPropertiesViewModel_TreeNodesSelected_Strukturpunkt {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_TreeNodesSelected_Strukturpunkt", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_TreeNodesSelected___Mehrere_Projekte__ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_TreeNodesSelected___Mehrere_Projekte__", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewModel_TreeNodesSelected___Mehrere_Strukturpunkte__ {
            get {
                return ResourceManager.GetString("NFPropertiesViewModel_TreeNodesSelected___Mehrere_Strukturpunkte__", resourceCulture);
            }
        }
        
        /// <summary>
        /// The properties with this prefix differ only in their final segment. Each literal ends
        /// with exactly the segment its identifier ends with.
        /// </summary>
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Akte_Aktenzeichen {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Akte_Aktenzeichen", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Dokument_Datei {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_Dokument_Datei", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_JURIS_ID {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_JURIS_ID", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_URL {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_URL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mixed letter case inside a segment is kept in the key, because the literal repeats the
        /// identifier's spelling unchanged.
        /// </summary>
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_e2A_ID {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_e2A_ID", resourceCulture);
            }
        }
        
        public static string NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_eIP_ID {
            get {
                return ResourceManager.GetString("NFPropertiesViewUserControl_PropertyGridAttachment_AutoGeneratingPropertyDefinition_eIP_ID", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in a bare underscore, while its siblings end in 2 and 3. The three are
        /// independent entries, and a caller that picks the wrong suffix gets a different text with
        /// no compile-time warning.
        /// </summary>
        public static string NFQueryController_RefreshQueryResult_ {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numeric suffix is part of the key. The literal and the identifier both carry the 2.
        /// </summary>
        public static string NFQueryController_RefreshQueryResult_2 {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix 3 appears in both the identifier and the literal. Changing only one of them
        /// points the getter at another entry.
        /// </summary>
        public static string NFQueryController_RefreshQueryResult_3 {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_3", resourceCulture);
            }
        }
        
        public static string NFQueryController_RefreshQueryResult_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_Elvobex_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next differ in their middle segments. Each getter keeps its whole
        /// literal, so similar wording does not cause one lookup to reach the other entry.
        /// </summary>
        public static string NFQueryController_RefreshQueryResult_Es_existiert_kein_Filter_für_diese_Abfrage__Die_Ergebnismenge_ist_daher_leer_ {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_Es_existiert_kein_Filter_für_diese_Abfrage__Die_Ergebnismenge_ist_daher_leer_", resourceCulture);
            }
        }
        
        public static string NFQueryController_RefreshQueryResult_Es_existiert_keine_Filter_Definition_für_diese_Abfrage_ {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_Es_existiert_keine_Filter_Definition_für_diese_Abfrage_", resourceCulture);
            }
        }
        
        public static string NFQueryController_RefreshQueryResult_Hinweis {
            get {
                return ResourceManager.GetString("NFQueryController_RefreshQueryResult_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        /// The leading double underscore after the method segment is part of this key.
        /// </summary>
        public static string NFQueryFilterItemViewModel_FillTagValues__Ohne_Auswahl_ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_FillTagValues__Ohne_Auswahl_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OnOk keys with the Datum segment form a small family told apart by their endings.
        /// Callers choose the text by choosing the property, and the getter adds nothing to the
        /// string.
        /// </summary>
        public static string NFQueryFilterItemViewModel_OnOk_Datum_ist__0_ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Datum_ist__0_", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Datum_ist_leer {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Datum_ist_leer", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Datum_neuer_als__0_ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Datum_neuer_als__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// A segment that starts with a non-ASCII letter is still copied exactly into the literal.
        /// </summary>
        public static string NFQueryFilterItemViewModel_OnOk_Datum_älter_als__0_ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Datum_älter_als__0_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The triple underscores in this key are kept character for character in the literal.
        /// </summary>
        public static string NFQueryFilterItemViewModel_OnOk_Schlagwort___0___ist_gleich___1__ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Schlagwort___0___ist_gleich___1__", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Titel_beginnt_mit___0__ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Titel_beginnt_mit___0__", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Titel_endet_mit___0__ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Titel_endet_mit___0__", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Titel_enthält___0__ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Titel_enthält___0__", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is a prefix of the key in the property after next, which adds a further
        /// segment. Exact-name lookup keeps the two apart.
        /// </summary>
        public static string NFQueryFilterItemViewModel_OnOk_Titel_ist___0__ {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Titel_ist___0__", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemViewModel_OnOk_Titel_ist_leer {
            get {
                return ResourceManager.GetString("NFQueryFilterItemViewModel_OnOk_Titel_ist_leer", resourceCulture);
            }
        }
        
        public static string NFQueryFilterItemView_Title_Filterelement {
            get {
                return ResourceManager.GetString("NFQueryFilterItemView_Title_Filterelement", resourceCulture);
            }
        }
        
        /// <summary>
        /// The sort-item keys come in pairs that differ only in their final segment. Each getter
        /// passes its own variant, so swapping literals between a pair would swap the texts callers
        /// receive.
        /// </summary>
        public static string NFQuerySortItemViewModel_OnOk_Datum_absteigend {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Datum_absteigend", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Datum_aufsteigend {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Datum_aufsteigend", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys with the Schlagwort segment add a further distinguishing tail after the
        /// direction. All four variants are separate entries.
        /// </summary>
        public static string NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__Reihenfolge_ {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__Reihenfolge_", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__alphabetisch_ {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Schlagwort___0___absteigend__alphabetisch_", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__Reihenfolge_ {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__Reihenfolge_", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__alphabetisch_ {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Schlagwort___0___aufsteigend__alphabetisch_", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Titel_absteigend {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Titel_absteigend", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemViewModel_OnOk_Titel_aufsteigend {
            get {
                return ResourceManager.GetString("NFQuerySortItemViewModel_OnOk_Titel_aufsteigend", resourceCulture);
            }
        }
        
        public static string NFQuerySortItemView_Title_Sortierelement {
            get {
                return ResourceManager.GetString("NFQuerySortItemView_Title_Sortierelement", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every other getter here, this one only returns the looked-up value. It does not
        /// format or alter it.
        /// </summary>
        public static string NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_ {
            get {
                return ResourceManager.GetString("NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The double underscore around the 0 is part of the key and is repeated exactly in the
        /// literal.
        /// </summary>
        public static string NFRelationCellRowViewModel_NFRelationCellRowViewModel_Blatt__0__der_Akte {
            get {
                return ResourceManager.GetString("NFRelationCellRowViewModel_NFRelationCellRowViewModel_Blatt__0__der_Akte", resourceCulture);
            }
        }
        
        public static string NFRelationCellRowViewModel_SetDragInfoImpossible_Ungültiges_Ziel {
            get {
                return ResourceManager.GetString("NFRelationCellRowViewModel_SetDragInfoImpossible_Ungültiges_Ziel", resourceCulture);
            }
        }
        
        public static string NFRelationCellRowViewModel_TooltipText_ {
            get {
                return ResourceManager.GetString("NFRelationCellRowViewModel_TooltipText_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The class and method segments appear twice here, and the key repeats that doubling.
        /// </summary>
        public static string NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ {
            get {
                return ResourceManager.GetString("NFRelationRowViewModel_NFRelationRowViewModel_Zeile_", resourceCulture);
            }
        }
        
        public static string NFRelationViewModel_OnAttachColumnVisibilities_Hinweis {
            get {
                return ResourceManager.GetString("NFRelationViewModel_OnAttachColumnVisibilities_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        /// The identifier and the key are the same text, trailing underscore included.
        /// </summary>
        public static string NFRelationViewModel_OnAttachColumnVisibilities_Mindestens_eine_Spalte_muss_eingeblendet_bleiben_ {
            get {
                return ResourceManager.GetString("NFRelationViewModel_OnAttachColumnVisibilities_Mindestens_eine_Spalte_muss_eingeblendet_bleiben_", resourceCulture);
            }
        }
        
        /// <summary>
        /// Umlauts, upper-case runs and triple underscores all appear in this key, and the literal
        /// keeps each of them.
        /// </summary>
        public static string NFRelationViewModel_RemoveRelationColumn_Möchten_Sie_die_Spalte___0___mit_ALLEN_INHALTEN_wirklich_löschen_ {
            get {
                return ResourceManager.GetString("NFRelationViewModel_RemoveRelationColumn_Möchten_Sie_die_Spalte___0___mit_ALLEN_INHALTEN_wirklich_löschen_", resourceCulture);
            }
        }
        
        public static string NFRelationViewModel_RemoveRelationColumn_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFRelationViewModel_RemoveRelationColumn_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the longest key in the class. The literal repeats the whole identifier, so any
        /// edit has to be made in both places or the lookup asks for a name that no longer matches.
        /// </summary>
        public static string NFRelationViewUserControl_OnDragInitialize_Drag___Drop_Operationen__Ziehen_und_Ablegen__in_der_Relationstabelle_können_nur_über_das_Anklicken_und_Ziehen_der_Zellen_Titel_ausgelöst_werden__nicht_über_einen_Klick_auf_Textauszüge_Anmerkungstexte__ {
            get {
                return ResourceManager.GetString("NFRelationViewUserControl_OnDragInitialize_Drag___Drop_Operationen__Ziehen_und_Ablegen__in_der_Relationstabelle_können_nur_über_das_Anklicken_und_Ziehen_der_Zellen_Titel_ausgelöst_werden__nicht_über_einen_Klick_auf_Textauszüge_Anmerkungstexte__", resourceCulture);
            }
        }
        
        public static string NFRelationViewUserControl_OnDragInitialize_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFRelationViewUserControl_OnDragInitialize_Elvobex_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        /// The upper-case segments are part of the key, and the lookup is given this exact casing.
        /// </summary>
        public static string NFRelationViewUserControl_RtfViewer_Loaded_ERROR__RTF_text_is_invalid__ {
            get {
                return ResourceManager.GetString("NFRelationViewUserControl_RtfViewer_Loaded_ERROR__RTF_text_is_invalid__", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Bei_der_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___trat_ein_Fehler_auf_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Bei_der_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___trat_ein_Fehler_auf_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit-and-underscore run at the end belongs to the key. The identifier and the
        /// literal carry it identically.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Der_Volltextindex_für_den_Elvobex_Projektspeicher___0___wurde_erfolgreich_erzeugt_bzw__aktualisiert_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Der_Volltextindex_für_den_Elvobex_Projektspeicher___0___wurde_erfolgreich_erzeugt_bzw__aktualisiert_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Die_Volltextindizierung_für_den_Elvobex_Projektspeicher___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Die_Volltextindizierung_für_den_Elvobex_Projektspeicher___0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next two share the OnCreateFulltextIndex prefix. Each is fetched by its
        /// own complete literal.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndex_Bestätigung {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndex_Bestätigung", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnCreateFulltextIndex_Volltext_Indizierung_läuft___ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnCreateFulltextIndex_Volltext_Indizierung_läuft___", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OnDeleteProject keys run from a bare trailing underscore through the suffixes 2, 3
        /// and 4. Each suffix names its own entry.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnDeleteProject_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_2 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_2", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_3 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix 4 is present in both the identifier and the literal.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnDeleteProject_4 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_4", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_Das_Projekt___0___wurde_im_Projektspeicher_gelöscht_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_Das_Projekt___0___wurde_im_Projektspeicher_gelöscht_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the later one with Zweite in it are separate entries. Callers choose
        /// between them by property.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnDeleteProject_Erste_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_Erste_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_Fehler_beim_Löschen {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_Fehler_beim_Löschen", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_Soll_der_zugehörige_Projektordner_inkl__allen_Dateien_und_Unterordnern_ebenfalls_gelöscht_werden_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_Soll_der_zugehörige_Projektordner_inkl__allen_Dateien_und_Unterordnern_ebenfalls_gelöscht_werden_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnDeleteProject_Zweite_und_letzte_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnDeleteProject_Zweite_und_letzte_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnRepositoryInfo_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnRepositoryInfo_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in a bare underscore, and the next one ends in 2. They are two distinct
        /// keys.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_2 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_2", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit-and-underscore tail is copied unchanged from the identifier into the literal.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Die_Synchronisierung_des_Online_Projekts___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Die_Synchronisierung_des_Online_Projekts___0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncOfflineCopy_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncOfflineCopy_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys with OnSyncWithOnlineSourceCompleted and a numeric suffix are looked up by
        /// their full names, suffix included.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_2 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_2", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_3 {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_3", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Das_Offline_Projekt___0___wurde_erfolgreich_mit_seiner_Online_Kopie_synchronisiert_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Das_Offline_Projekt___0___wurde_erfolgreich_mit_seiner_Online_Kopie_synchronisiert_", resourceCulture);
            }
        }
        
        public static string NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Die_Synchronisierung_des_Offline_Projekts___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Die_Synchronisierung_des_Offline_Projekts___0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two numbered segments inside this key stay exactly as in the identifier.
        /// </summary>
        public static string NFRepositoryItemViewModel_OnSyncWithOnlineSource_Synchronisierung_des_Offline_Projekts___0___in_den_Online_Projektspeicher___1___läuft___ {
            get {
                return ResourceManager.GetString("NFRepositoryItemViewModel_OnSyncWithOnlineSource_Synchronisierung_des_Offline_Projekts___0___in_den_Online_Projektspeicher___1___läuft___", resourceCulture);
            }
        }
        
        /// <summary>
        /// The search-action keys differ by letter case as well as by suffix. C# identifiers are
        /// case-sensitive, and each literal keeps the same casing as its property, so every variant
        /// reads its own entry.
        /// </summary>
        public static string NFSearchViewModel_OnAction__ENTH_LT_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__ENTH_LT_3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same stem as the previous property but different casing and suffix. Both differences are
        /// part of the key.
        /// </summary>
        public static string NFSearchViewModel_OnAction__Enth_lt_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__Enth_lt_2", resourceCulture);
            }
        }
        
        public static string NFSearchViewModel_OnAction__NICHT_3 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__NICHT_3", resourceCulture);
            }
        }
        
        public static string NFSearchViewModel_OnAction__Nicht_2 {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__Nicht_2", resourceCulture);
            }
        }
        
        /// <summary>
        /// This short key ends in an underscore with no suffix, and it is distinct from the
        /// suffixed upper-case variants.
        /// </summary>
        public static string NFSearchViewModel_OnAction__enth_lt_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__enth_lt_", resourceCulture);
            }
        }
        
        public static string NFSearchViewModel_OnAction__nicht_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__nicht_", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key with leading and trailing underscores. Both underscores are part of the name
        /// passed to the lookup.
        /// </summary>
        public static string NFSearchViewModel_OnAction__oder_ {
            get {
                return ResourceManager.GetString("NFSearchViewModel_OnAction__oder_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the next share the OnAttachViaDialog prefix and then diverge. Each getter
        /// passes its full literal.
        /// </summary>
        public static string NFViewerViewModel_OnAttachViaDialog__0__verwendet_ein_anderes_Projekt_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnAttachViaDialog__0__verwendet_ein_anderes_Projekt_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnAttachViaDialog__0__verwendet_einen_anderen_Dokumentenspeicher__1__ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnAttachViaDialog__0__verwendet_einen_anderen_Dokumentenspeicher__1__", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnLoadFile_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnLoadFile_", resourceCulture);
            }
        }
        
        /// <summary>
        /// An all-upper-case final segment is kept as is in the key.
        /// </summary>
        public static string NFViewerViewModel_StructureNodeSelectedInTree_EINZELN {
            get {
                return ResourceManager.GetString("NFViewerViewModel_StructureNodeSelectedInTree_EINZELN", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_Title_VOLLBILDANSICHT {
            get {
                return ResourceManager.GetString("NFViewerViewModel_Title_VOLLBILDANSICHT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key matches the identifier exactly, umlaut included.
        /// </summary>
        public static string SelectTagDefinitionsView_Title_Merkmal_auswählen {
            get {
                return ResourceManager.GetString("SelectTagDefinitionsView_Title_Merkmal_auswählen", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key keeps underscores throughout, exactly like its identifier. Unlike the
        /// properties that follow, no character differs between the name and the key.
        /// </summary>
        public static string _90d033e1_27h6_483f_bb64_d93db0535d8b {
            get {
                return ResourceManager.GetString("_90d033e1_27h6_483f_bb64_d93db0535d8b", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on the identifier and the key differ. The key contains hyphens, which C# does
        /// not allow in an identifier, so the property name uses underscores in their place and the
        /// literal supplies the exact key. A text search for the hyphenated key will not find these
        /// properties by name, so search for the underscore form instead.
        /// </summary>
        public static string _94ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_94ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        /// <summary>
        /// The leading underscore is part of the key as well as of the identifier. The literal
        /// carries it together with the hyphens.
        /// </summary>
        public static string _E7CB68F4_53D8_446A_8DEE_B12386F3EE3C {
            get {
                return ResourceManager.GetString("_E7CB68F4-53D8-446A-8DEE-B12386F3EE3C", resourceCulture);
            }
        }
        
        /// <summary>
        /// These keys share every group except the last and differ only in their final digits. The
        /// identifier and the literal carry the same digits, and a copied getter that updates only
        /// one of the two silently reads a neighbouring entry or one that does not exist.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000023 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000023", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000024 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000024", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000025 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000025", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000026 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000026", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000027 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000027", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000028 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000028", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbering in this series is not contiguous within this class. Each property stands
        /// alone, and the digits in its name have no bearing on the digits in any other.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000044 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000044", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000045 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000045", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000046 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000046", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000047 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000047", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000048 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000048", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000049 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000049", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000050 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000050", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000051 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000051", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000052 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000052", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000053 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000053", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000054 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000054", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000055 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000055", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same series pattern: underscores in the identifier, hyphens in the literal, and matching
        /// final digits in both.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000075 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000075", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000076 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000076", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000077 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000077", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000078 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000078", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000079 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000079", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000080 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000080", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000081 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000081", resourceCulture);
            }
        }
        
        public static string _E7CB88F4_53D8_446A_8DEE_000000000082 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000082", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last property of the hyphenated series. Its key and identifier follow the same
        /// hyphen-to-underscore rule as the ones before it.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000083 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000083", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three keys starting with spanda_ share a prefix. Each getter asks for its full name,
        /// so spanda_userdic never returns the entry of spanda_userdic_personal or
        /// spanda_userdictionary.
        /// </summary>
        public static string spanda_userdic {
            get {
                return ResourceManager.GetString("spanda_userdic", resourceCulture);
            }
        }
        
        public static string spanda_userdic_personal {
            get {
                return ResourceManager.GetString("spanda_userdic_personal", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is longer than spanda_userdic and is not a variant of it in the lookup.
        /// Exact-name matching treats it as unrelated.
        /// </summary>
        public static string spanda_userdictionary {
            get {
                return ResourceManager.GetString("spanda_userdictionary", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain identifier whose key is identical to it. No character differs between the two.
        /// </summary>
        public static string AttachmentPoolAsProject {
            get {
                return ResourceManager.GetString("AttachmentPoolAsProject", resourceCulture);
            }
        }
        
        public static string SharedAttachmentPool {
            get {
                return ResourceManager.GetString("SharedAttachmentPool", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case prefix in the last segment is part of the key.
        /// </summary>
        public static string NFSettingsFilePoolViewModel_txtBrowseDialogueDescription {
            get {
                return ResourceManager.GetString("NFSettingsFilePoolViewModel_txtBrowseDialogueDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal matches this identifier letter for letter. This spelling, not the one in
        /// the neighbouring title property, is what the resource entry must use for the lookup to
        /// succeed.
        /// </summary>
        public static string NFSettingsFilePool_WWARNUNG_TEXT {
            get {
                return ResourceManager.GetString("NFSettingsFilePool_WWARNUNG_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key shares its stem with the previous property but is spelled differently in that
        /// stem. Each property reads only the entry its own literal names.
        /// </summary>
        public static string NFSettingsFilePool_WARNUNG_TITLE {
            get {
                return ResourceManager.GetString("NFSettingsFilePool_WARNUNG_TITLE", resourceCulture);
            }
        }
    }
}
