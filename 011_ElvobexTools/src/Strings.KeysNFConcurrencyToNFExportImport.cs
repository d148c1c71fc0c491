/*
 * Provides localized user-interface texts as static, read-only string properties. Each getter asks
 * the class's ResourceManager for one named entry, in the culture held in resourceCulture. The key
 * passed to the lookup is a literal identical to the property's own name, so the property name and
 * the resource entry name must be kept in step by hand. Nothing is cached, combined or formatted
 * here. Every read performs a fresh lookup and hands back the raw stored text, which is null when
 * no resource set holds that entry.
 */
namespace Elvobex.Tools
{
    public partial class Strings
    {
        /// <summary>
        /// The key literal equals the property name. Renaming only the property keeps reading the
        /// old entry. Changing only the literal makes GetString find no entry and return null
        /// instead of text. An exception (MissingManifestResourceException) is raised only when no
        /// resource set can be located at all for the neutral culture.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel__Unbekannt_
        {
            // resourceCulture is forwarded as the culture argument. When it is null,
            // ResourceManager uses the current UI culture of the calling thread. A culture that
            // lacks this entry falls back through its parent cultures down to the neutral
            // resources before null is returned.
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel__Unbekannt_", resourceCulture); }
        }

        /// <summary>
        /// The lookup runs again on every access and its result is not stored. If resourceCulture
        /// changes between two reads, the second read reflects the new culture immediately.
        /// ResourceManager keeps its own loaded resource sets, so a repeat read does not reload
        /// resource data.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Anbindung
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Anbindung", resourceCulture); }
        }

        /// <summary>
        /// Resource names are compared case-sensitively unless IgnoreCase is set on the manager.
        /// The mixed-case segment in this key must therefore match the stored entry's spelling
        /// exactly, letter by letter.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_CustomEntity
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_CustomEntity", resourceCulture); }
        }

        /// <summary>
        /// The trailing underscore is part of the key. Dropping it, or any of the doubled
        /// underscores, yields a different name that no longer resolves, and the getter would then
        /// return null.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Datei_objekt_
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Datei_objekt_", resourceCulture); }
        }

        /// <summary>
        /// Each sibling in this group shares a prefix but is an independent entry. Within this
        /// class an entry is reachable only through its own property; there is no lookup by kind or
        /// by index.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Dokument
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Dokument", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Kommentar
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Kommentar", resourceCulture); }
        }

        /// <summary>
        /// Like its siblings, this getter performs one GetString call and returns its result
        /// unchanged. Any labelling or combination with other values is the caller's concern.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projekt
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projekt", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projektspeicher
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Projektspeicher", resourceCulture); }
        }

        /// <summary>
        /// Adding another entry to this group needs two matching edits: a new resource entry, and a
        /// new property whose literal equals that entry's name. Neither edit works without the
        /// other.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Relationsspalte
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Relationsspalte", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Strukturpunkt
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Strukturpunkt", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Suchergebnis
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Suchergebnis", resourceCulture); }
        }

        /// <summary>
        /// Lookups for keys that share a prefix do not affect one another. A missing entry makes
        /// only its own getter return null, while its neighbours keep resolving normally.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Tabellenspalte
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Tabellenspalte", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Tag_Schlagwort
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Tag_Schlagwort", resourceCulture); }
        }

        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Verweis
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Verweis", resourceCulture); }
        }

        /// <summary>
        /// The return value can be null, as for every getter in this class, when the entry is
        /// missing in every culture tried. Callers that concatenate or measure the text must allow
        /// for that.
        /// </summary>
        public static string NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Zugriffsrechte
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictItemRowViewModel_NFConcurrencyConflictItemRowViewModel_Zugriffsrechte", resourceCulture); }
        }

        /// <summary>
        /// Because the property is static, reading it needs no instance. The text is resolved
        /// against resourceCulture at the moment of each read, not when the class is first loaded.
        /// </summary>
        public static string NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff
        {
            get { return ResourceManager.GetString("NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff", resourceCulture); }
        }

        /// <summary>
        /// The text is returned verbatim. Any concatenation with other text, such as a node name,
        /// happens in the caller and not here.
        /// </summary>
        public static string NFCutCopyPasteManager_InsertAsStructureNode_Kopie_von_
        {
            get { return ResourceManager.GetString("NFCutCopyPasteManager_InsertAsStructureNode_Kopie_von_", resourceCulture); }
        }

        /// <summary>
        /// No string.Format call is made in this getter. If the stored text holds composite-format
        /// items, the caller must supply the arguments, and any mismatch surfaces there as a
        /// FormatException rather than here.
        /// </summary>
        public static string NFDeleteRepositoryFirstPageViewModel_DisplayName_Projektspeicher___0___löschen
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryFirstPageViewModel_DisplayName_Projektspeicher___0___löschen", resourceCulture); }
        }

        public static string NFDeleteRepositoryWizardViewModel_ButtonFinishText_Löschen
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_ButtonFinishText_Löschen", resourceCulture); }
        }

        /// <summary>
        /// This key ends right after the member segment with a bare underscore. It is still a
        /// complete and distinct key, and it shares nothing with the longer OnFinish_ keys that
        /// follow.
        /// </summary>
        public static string NFDeleteRepositoryWizardViewModel_OnFinish_
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_OnFinish_", resourceCulture); }
        }

        /// <summary>
        /// Key length does not matter to ResourceManager. The entire literal, including each
        /// doubled underscore and the umlaut, must match the stored name character for character.
        /// </summary>
        public static string NFDeleteRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_im_angegebenen_Umfang_gelöscht_bzw__entfernt_
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_im_angegebenen_Umfang_gelöscht_bzw__entfernt_", resourceCulture); }
        }

        public static string NFDeleteRepositoryWizardViewModel_OnFinish_Fehler_beim_Löschen_des_Elvobex_Projektspeichers___0__
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_OnFinish_Fehler_beim_Löschen_des_Elvobex_Projektspeichers___0__", resourceCulture); }
        }

        public static string NFDeleteRepositoryWizardViewModel_OnFinish_Löschen_erfolgreich
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_OnFinish_Löschen_erfolgreich", resourceCulture); }
        }

        /// <summary>
        /// Each OnFinish_ entry resolves independently. Editing the stored text of one of them
        /// leaves the others unchanged.
        /// </summary>
        public static string NFDeleteRepositoryWizardViewModel_OnFinish_Sicherheitsabfrage
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewModel_OnFinish_Sicherheitsabfrage", resourceCulture); }
        }

        public static string NFDeleteRepositoryWizardViewUserControl_Title_Assistent__Löschen_eines_Elvobex_Projektspeichers
        {
            get { return ResourceManager.GetString("NFDeleteRepositoryWizardViewUserControl_Title_Assistent__Löschen_eines_Elvobex_Projektspeichers", resourceCulture); }
        }

        /// <summary>
        /// The key's bare trailing underscore and the Dateisperre suffix of the next key make two
        /// separate entries, read by two separate getters.
        /// </summary>
        public static string NFDocumentClientService_Download_
        {
            get { return ResourceManager.GetString("NFDocumentClientService_Download_", resourceCulture); }
        }

        public static string NFDocumentClientService_Download_Dateisperre
        {
            get { return ResourceManager.GetString("NFDocumentClientService_Download_Dateisperre", resourceCulture); }
        }

        /// <summary>
        /// Numeric suffixes such as _2, _3 and _4 only make the keys unique. This getter implies no
        /// order or link among them, and each resolves its own entry.
        /// </summary>
        public static string NFDocumentViewModel_ImportDocument_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_2
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_2", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_3
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_3", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_4
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_4", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_Bestätigung
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_Bestätigung", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_Datei_existiert_bereits
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_Datei_existiert_bereits", resourceCulture); }
        }

        /// <summary>
        /// This key shares its last segment with the NFDocumentClientService Dateisperre key, but
        /// the two are separate entries. Changing the text of one leaves the other as it was.
        /// </summary>
        public static string NFDocumentViewModel_ImportDocument_Dateisperre
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_Dateisperre", resourceCulture); }
        }

        public static string NFDocumentViewModel_ImportDocument_Hinweis
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ImportDocument_Hinweis", resourceCulture); }
        }

        /// <summary>
        /// C# accepts Unicode letters such as umlauts in identifiers. The key literal must use the
        /// same composed characters as the stored name, because a decomposed spelling is a
        /// different string and would miss the entry.
        /// </summary>
        public static string NFDocumentViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnDelete_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_", resourceCulture); }
        }

        /// <summary>
        /// The suffix _2 sets this entry apart from the key with a bare trailing underscore just
        /// above. Both are read with the same resourceCulture.
        /// </summary>
        public static string NFDocumentViewModel_OnDelete_2
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_2", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnDelete_Folgende_Dateien_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_Folgende_Dateien_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_", resourceCulture); }
        }

        /// <summary>
        /// This key and the next differ in their wording after OnDelete_. Each getter reads only
        /// its own entry, and neither falls back to the other when its text is missing.
        /// </summary>
        public static string NFDocumentViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Dateien_wirklich_aus_dem_Dokumentenspeicher_entfernen_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Dateien_wirklich_aus_dem_Dokumentenspeicher_entfernen_", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnDelete_Möchten_Sie_die_Datei___0___wirklich_aus_dem_Dokumentenspeicher_entfernen_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnDelete_Möchten_Sie_die_Datei___0___wirklich_aus_dem_Dokumentenspeicher_entfernen_", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnExportDocuments_Export_Verzeichnis
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnExportDocuments_Export_Verzeichnis", resourceCulture); }
        }

        /// <summary>
        /// The stored text is handed back without any check of its content or shape. A value that
        /// does not suit its use shows up only where the caller consumes it.
        /// </summary>
        public static string NFDocumentViewModel_OnExportToZip_Exportdatei__ZIP_
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnExportToZip_Exportdatei__ZIP_", resourceCulture); }
        }

        /// <summary>
        /// However long the literal, the getter still performs a single GetString call. It returns
        /// null if the literal and the stored name differ in even one character.
        /// </summary>
        public static string NFDocumentViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___", resourceCulture); }
        }

        public static string NFDocumentViewModel_OnViewDocument_Elvobex_Manager
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_OnViewDocument_Elvobex_Manager", resourceCulture); }
        }

        /// <summary>
        /// This pair and the ProjectFileivated pair below share everything after the member
        /// segment, yet the four keys are distinct. Each resolves its own entry.
        /// </summary>
        public static string NFDocumentViewModel_ProjectActivated_Dokumente_in_Projekt___0__
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ProjectActivated_Dokumente_in_Projekt___0__", resourceCulture); }
        }

        public static string NFDocumentViewModel_ProjectActivated_Dokumentspeicher_von___0__
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ProjectActivated_Dokumentspeicher_von___0__", resourceCulture); }
        }

        /// <summary>
        /// The key is matched exactly as spelled here. Editing this entry's stored text does not
        /// change what the ProjectActivated getters above return.
        /// </summary>
        public static string NFDocumentViewModel_ProjectFileivated_Dokumente_in_Projekt___0__
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ProjectFileivated_Dokumente_in_Projekt___0__", resourceCulture); }
        }

        public static string NFDocumentViewModel_ProjectFileivated_Dokumentspeicher_von___0__
        {
            get { return ResourceManager.GetString("NFDocumentViewModel_ProjectFileivated_Dokumentspeicher_von___0__", resourceCulture); }
        }

        /// <summary>
        /// The key ends in a bare underscore after Execute. It is a standalone entry with no
        /// relation to the other NFDocxExportProvider keys.
        /// </summary>
        public static string NFDocxExportProvider_Execute_
        {
            get { return ResourceManager.GetString("NFDocxExportProvider_Execute_", resourceCulture); }
        }

        /// <summary>
        /// The segment after GetTitleText_ is kept exactly as written, including its mixed case and
        /// doubled underscores, because any change produces a name that no longer matches.
        /// </summary>
        public static string NFDocxExportProvider_GetTitleText___Bl___0__d_A__
        {
            get { return ResourceManager.GetString("NFDocxExportProvider_GetTitleText___Bl___0__d_A__", resourceCulture); }
        }

        public static string NFDocxExportProvider_InsertText_Standard
        {
            get { return ResourceManager.GetString("NFDocxExportProvider_InsertText_Standard", resourceCulture); }
        }

        public static string NFDocxExportProvider_InsertText_Verweis
        {
            get { return ResourceManager.GetString("NFDocxExportProvider_InsertText_Verweis", resourceCulture); }
        }

        public static string NFDocxExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte
        {
            get { return ResourceManager.GetString("NFDocxExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte", resourceCulture); }
        }

        /// <summary>
        /// This key and the next one differ only in their segment after HeadingPrefixes_. Both are
        /// separate entries, each read only by its own getter.
        /// </summary>
        public static string NFDocxImportProvider__HeadingPrefixes_berschrift
        {
            get { return ResourceManager.GetString("NFDocxImportProvider__HeadingPrefixes_berschrift", resourceCulture); }
        }

        public static string NFDocxImportProvider__HeadingPrefixes_überschrift
        {
            get { return ResourceManager.GetString("NFDocxImportProvider__HeadingPrefixes_überschrift", resourceCulture); }
        }

        /// <summary>
        /// The key happens to be spelled in English. Which language the returned text is in depends
        /// on the resource files found for resourceCulture, not on the key's spelling.
        /// </summary>
        public static string NFDocxImportProvider_Execute_Failed_to_create_MS_Word_application__Check_whether_word_installation_is_correct_
        {
            get { return ResourceManager.GetString("NFDocxImportProvider_Execute_Failed_to_create_MS_Word_application__Check_whether_word_installation_is_correct_", resourceCulture); }
        }

        /// <summary>
        /// The literal must match the stored name exactly as spelled, including the doubled and
        /// tripled underscores around the zero.
        /// </summary>
        public static string NFDocxImportProvider_Execute_MS_Word_can_not_open_fhe_file___0___
        {
            get { return ResourceManager.GetString("NFDocxImportProvider_Execute_MS_Word_can_not_open_fhe_file___0___", resourceCulture); }
        }

        /// <summary>
        /// The key with a bare trailing underscore and the next key, which ends in Elvobex, are two
        /// distinct entries resolved independently.
        /// </summary>
        public static string NFEIPClient_Send_
        {
            get { return ResourceManager.GetString("NFEIPClient_Send_", resourceCulture); }
        }

        public static string NFEIPClient_Send_Elvobex
        {
            get { return ResourceManager.GetString("NFEIPClient_Send_Elvobex", resourceCulture); }
        }

        public static string NFEnterPasswordView_Title_Kennwort_für_Repository
        {
            get { return ResourceManager.GetString("NFEnterPasswordView_Title_Kennwort_für_Repository", resourceCulture); }
        }

        /// <summary>
        /// If this entry is missing, the getter returns null rather than a fallback string. Any
        /// dialog built from it then receives null.
        /// </summary>
        public static string NFEnterPasswordViewModel_OnOk_Das_eingegebene_Kennwort_ist_ungültig_
        {
            get { return ResourceManager.GetString("NFEnterPasswordViewModel_OnOk_Das_eingegebene_Kennwort_ist_ungültig_", resourceCulture); }
        }

        public static string NFEnterPasswordViewModel_OnOk_Hinweis
        {
            get { return ResourceManager.GetString("NFEnterPasswordViewModel_OnOk_Hinweis", resourceCulture); }
        }

        /// <summary>
        /// The NFExportFirstPageViewModel keys below resemble several
        /// NFExportImportController_Export_ keys further down, but they are separate entries.
        /// Editing the text under one prefix leaves the matching text under the other prefix
        /// unchanged.
        /// </summary>
        public static string NFExportFirstPageViewModel_DisplayName_Dateiformat__Auswahl__Ziel
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_DisplayName_Dateiformat__Auswahl__Ziel", resourceCulture); }
        }

        public static string NFExportFirstPageViewModel_OnSelectUri_
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_", resourceCulture); }
        }

        /// <summary>
        /// Nothing here checks the shape of the returned text. Whatever the stored entry holds
        /// reaches the caller unchanged.
        /// </summary>
        public static string NFExportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm", resourceCulture); }
        }

        public static string NFExportFirstPageViewModel_OnSelectUri_Microsoft_Word____docx____docx
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_Microsoft_Word____docx____docx", resourceCulture); }
        }

        public static string NFExportFirstPageViewModel_OnSelectUri_Elvobex
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_Elvobex", resourceCulture); }
        }

        public static string NFExportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx", resourceCulture); }
        }

        public static string NFExportFirstPageViewModel_OnSelectUri_Zieldatei_wählen
        {
            get { return ResourceManager.GetString("NFExportFirstPageViewModel_OnSelectUri_Zieldatei_wählen", resourceCulture); }
        }

        /// <summary>
        /// The CreateMergedPdf entries are all independent lookups. A missing entry affects only
        /// its own getter, while the others go on resolving normally.
        /// </summary>
        public static string NFExportImportController_CreateMergedPdf_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_____Die_zugehörige_Akte_kann_nicht_geladen_werden____
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_____Die_zugehörige_Akte_kann_nicht_geladen_werden____", resourceCulture); }
        }

        /// <summary>
        /// This key and the next one differ only in the number of trailing underscores, so they
        /// name two separate entries. Keeping the exact count is required for each to resolve.
        /// </summary>
        public static string NFExportImportController_CreateMergedPdf___Seite__0_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf___Seite__0_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf___Seite__0__
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf___Seite__0__", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf__Akte_ohne_Namen_bzw__Aktenzeichen_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf__Akte_ohne_Namen_bzw__Aktenzeichen_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Akte__
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Akte__", resourceCulture); }
        }

        /// <summary>
        /// The long key is matched exactly. The getter neither formats nor checks any format items
        /// in the stored text; that work belongs to the caller.
        /// </summary>
        public static string NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_angebundenen_Seiten_aus_der_PDF_Datei___0___konnten_nicht_extrahiert_und_hinzugefügt_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_Datei___0___konnte_nicht_aus_dem_Dateispeicher_entnommen_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Die_Herkunftsnachweise_konnten_in_der_PDF_Datei___0___nicht_bzw__nicht_vollständig_erzeugt_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_Herkunftsnachweise_konnten_in_der_PDF_Datei___0___nicht_bzw__nicht_vollständig_erzeugt_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Die_PDF_Datei_für_die_Zusammenfassung_konnte_nicht_angelegt_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_PDF_Datei_für_die_Zusammenfassung_konnte_nicht_angelegt_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Die_Seitennummern_konnten_aus_dem_Anbindungsziel_Wert___0___nicht_ermittelt_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_Seitennummern_konnten_aus_dem_Anbindungsziel_Wert___0___nicht_ermittelt_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Die_zugehörigen_Dokumente_konnten_nicht_vollständig_im_Elvobex_Dateispeicher_gefunden_werden_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Die_zugehörigen_Dokumente_konnten_nicht_vollständig_im_Elvobex_Dateispeicher_gefunden_werden_", resourceCulture); }
        }

        public static string NFExportImportController_CreateMergedPdf_Es_existieren_keine_Verweise_mit_geeigneten_PDF_Anbindungen_
        {
            get { return ResourceManager.GetString("NFExportImportController_CreateMergedPdf_Es_existieren_keine_Verweise_mit_geeigneten_PDF_Anbindungen_", resourceCulture); }
        }

        /// <summary>
        /// The numbered Export_ keys are independent of one another. Reusing an existing suffix for
        /// new text would make two callers share one entry.
        /// </summary>
        public static string NFExportImportController_Export_
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_", resourceCulture); }
        }

        public static string NFExportImportController_Export_2
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_2", resourceCulture); }
        }

        public static string NFExportImportController_Export_3
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_3", resourceCulture); }
        }

        public static string NFExportImportController_Export_4
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_4", resourceCulture); }
        }

        public static string NFExportImportController_Export_berschrift
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_berschrift", resourceCulture); }
        }

        /// <summary>
        /// If the stored text holds format items with their own format strings, those are read only
        /// when the caller formats the result. This getter neither knows nor checks how many
        /// arguments the text expects.
        /// </summary>
        public static string NFExportImportController_Export_Dauer_des_letzten_Exports___0_00___1_00___2_00_
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Dauer_des_letzten_Exports___0_00___1_00___2_00_", resourceCulture); }
        }

        public static string NFExportImportController_Export_Der_Export_von___0___läuft___
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Der_Export_von___0___läuft___", resourceCulture); }
        }

        /// <summary>
        /// This entry is separate from the NFExportFirstPageViewModel_OnSelectUri_ key with the
        /// same ending. Each must be maintained in its own resource entry.
        /// </summary>
        public static string NFExportImportController_Export_HTML____html____html_HTML____htm____htm
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_HTML____html____html_HTML____htm____htm", resourceCulture); }
        }

        public static string NFExportImportController_Export_Microsoft_Word____docx____docx
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Microsoft_Word____docx____docx", resourceCulture); }
        }

        public static string NFExportImportController_Export_Elvobex
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Elvobex", resourceCulture); }
        }

        public static string NFExportImportController_Export_Elvobex_Export____nfx____nfx
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Elvobex_Export____nfx____nfx", resourceCulture); }
        }

        public static string NFExportImportController_Export_PDF____pdf____pdf
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_PDF____pdf____pdf", resourceCulture); }
        }

        /// <summary>
        /// The read happens on whatever thread calls it. Only when resourceCulture is null does
        /// that thread's UI culture decide which text comes back.
        /// </summary>
        public static string NFExportImportController_Export_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___", resourceCulture); }
        }

        public static string NFExportImportController_Export_Zieldatei_speichern_unter
        {
            get { return ResourceManager.GetString("NFExportImportController_Export_Zieldatei_speichern_unter", resourceCulture); }
        }

        /// <summary>
        /// This key and the VORLAGE key that follows are distinct entries, each returned verbatim
        /// without any surrounding text added here.
        /// </summary>
        public static string NFExportImportController_ExportWorker_DoWork__KOPIE__
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_DoWork__KOPIE__", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_DoWork__VORLAGE__
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_DoWork__VORLAGE__", resourceCulture); }
        }

        /// <summary>
        /// The numbered RunWorkerCompleted keys resolve independently. When resourceCulture is set,
        /// the culture used is the same regardless of which thread runs the completion handling.
        /// </summary>
        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted__Unbekannt_
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted__Unbekannt_", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_2
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_2", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_3
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_3", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_4
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_4", resourceCulture); }
        }

        /// <summary>
        /// Placeholders in the stored text, if any, stay unformatted here. The caller pairs them
        /// with values such as the project name.
        /// </summary>
        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_Der_Export_von___0___wurde_vorzeitig_abgebrochen_
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_Der_Export_von___0___wurde_vorzeitig_abgebrochen_", resourceCulture); }
        }

        public static string NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis
        {
            get { return ResourceManager.GetString("NFExportImportController_ExportWorker_RunWorkerCompleted_Hinweis", resourceCulture); }
        }

        /// <summary>
        /// Import_ and its numbered siblings are separate entries. Adding a new numbered key needs
        /// both a resource entry and a property whose literal spells the same name.
        /// </summary>
        public static string NFExportImportController_Import_
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_", resourceCulture); }
        }

        public static string NFExportImportController_Import_2
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_2", resourceCulture); }
        }

        public static string NFExportImportController_Import_3
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_3", resourceCulture); }
        }

        public static string NFExportImportController_Import_5
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_5", resourceCulture); }
        }

        public static string NFExportImportController_Import_6
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_6", resourceCulture); }
        }

        public static string NFExportImportController_Import_7
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_7", resourceCulture); }
        }

        /// <summary>
        /// Short keys such as this one follow the same rule as long ones: one exact-name lookup in
        /// resourceCulture, with null returned if nothing matches.
        /// </summary>
        public static string NFExportImportController_Import_Achtung_
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_Achtung_", resourceCulture); }
        }

        public static string NFExportImportController_Import_Bestätigung
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_Bestätigung", resourceCulture); }
        }

        public static string NFExportImportController_Import_Der_Import_von___0___läuft___
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_Der_Import_von___0___läuft___", resourceCulture); }
        }

        /// <summary>
        /// Several getters in this class read entries whose names end in similar words, but each
        /// name is qualified by its own prefix. This entry is distinct from every other one.
        /// </summary>
        public static string NFExportImportController_Import_Fehler
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_Fehler", resourceCulture); }
        }

        public static string NFExportImportController_Import_Wichtiger_Hinweis
        {
            get { return ResourceManager.GetString("NFExportImportController_Import_Wichtiger_Hinweis", resourceCulture); }
        }

        /// <summary>
        /// The RunWorkerCompleted keys for import are separate from the export ones above, even
        /// where their suffixes match. Each resolves its own entry.
        /// </summary>
        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_
        {
            get { return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_", resourceCulture); }
        }

        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_2
        {
            get { return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_2", resourceCulture); }
        }

        /// <summary>
        /// This getter, like every one in the class, returns the result of a single GetString call
        /// without caching it. A culture change before the next read takes effect at once.
        /// </summary>
        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_6
        {
            get { return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_6", resourceCulture); }
        }
    }
}
