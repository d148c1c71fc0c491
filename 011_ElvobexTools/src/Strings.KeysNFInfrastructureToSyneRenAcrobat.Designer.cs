namespace Elvobex.Tools
{
    public partial class Strings {
        
        public static string NFInfrastructureClientService_TagConfigurationChanged__Neu____ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_TagConfigurationChanged__Neu____", resourceCulture);
            }
        }
        
        public static string NFInfrastructureClientService_UpdateTagLists_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_UpdateTagLists_Das_Schlagwort___0___existiert_bereits_in_" +
                        "der_Schlagwortliste_für___1___", resourceCulture);
            }
        }
        
        public static string NFItemRowViewModel_Tag1Id__Neu____ {
            get {
                return ResourceManager.GetString("NFItemRowViewModel_Tag1Id__Neu____", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_AddDroppedMailMessageWithAttachments__an_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_AddDroppedMailMessageWithAttachments__an_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_" +
                        "Mail_Anbindung___0___", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_CreateNewTag_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_CreateNewTag_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortl" +
                        "iste_für___1___", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_CreateNewTag_Neues_Schlagwort {
            get {
                return ResourceManager.GetString("NFItemsViewModel_CreateNewTag_Neues_Schlagwort", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_CreateNewTag_Elvobex {
            get {
                return ResourceManager.GetString("NFItemsViewModel_CreateNewTag_Elvobex", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnAttachDocument_Datei_wählen {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnAttachDocument_Datei_wählen", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnAttachDocument_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnAttachDocument_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnAttachToMail_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnAttachToMail_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnCopyAttachmentToClipboard_Mit_den_gewählten_Verweiszeilen_sind_keine_Dateien_verknüpft_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnCopyAttachmentToClipboard_Mit_den_gewählten_Verweiszeilen_sind_keine_D" +
                        "ateien_verknüpft_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnDelete_Möchten_Sie_den_Verweis___0___wirklich_löschen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnDelete_Möchten_Sie_den_Verweis___0___wirklich_löschen_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Verweise_wirklich_löschen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Verweise_wirklich_löschen_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnDelete_Möchten_Sie_die_Verknüpfung_zum_Verweis___0___wirklich_löschen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnDelete_Möchten_Sie_die_Verknüpfung_zum_Verweis___0___wirklich_lösche" +
                        "n_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Verweises___0___wirklich_entfernen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Verweises___0_" +
                        "__wirklich_entfernen_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewählten_Verweise_wirklich_entfernen_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewäh" +
                        "lten_Verweise_wirklich_entfernen_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnExportDocuments_Export_Verzeichnis {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnExportDocuments_Export_Verzeichnis", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnExportToZip_Exportdatei__ZIP_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnExportToZip_Exportdatei__ZIP_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnExportToZip_ZIP____zip____zip {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnExportToZip_ZIP____zip____zip", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnNewEmptyListItem_Neuer_Kommentar {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnNewEmptyListItem_Neuer_Kommentar", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___ {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht_" +
                        "_über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___", resourceCulture);
            }
        }
        
        public static string NFItemsViewModel_OnViewDocument_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFItemsViewModel_OnViewDocument_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFItemsViewUserControl_TreeListView_SelectionChanged__Mehrfachauswahl_ {
            get {
                return ResourceManager.GetString("NFItemsViewUserControl_TreeListView_SelectionChanged__Mehrfachauswahl_", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___ {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der" +
                        "_E_Mail_Anbindung___0___", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_ {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_ {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_m" +
                        "öglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNewSubNodeQueryListItems_Neue_Abfrage_für_Verweise {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNewSubNodeQueryListItems_Neue_Abfrage_für_Verweise", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Ergebnis__Verknüpfungen_auf_Strukturpunkte_ {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Ergebnis__Verknüpfungen_auf_Struktur" +
                        "punkte_", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Neue_Abfrage_für_Strukturpunkte {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Neue_Abfrage_für_Strukturpunkte", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFITreeNodeViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFITreeNodeViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFLicenseView_Title_Lizenz_Anforderung_für_diesen_Computer {
            get {
                return ResourceManager.GetString("NFLicenseView_Title_Lizenz_Anforderung_für_diesen_Computer", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_Initialize_ {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_Initialize_", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnOk_ {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnOk_", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnOk_Lizenz_Datensatz_speichern_unter {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnOk_Lizenz_Datensatz_speichern_unter", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnOk_Möchten_Sie_die_Lizenz_Anforderung_jetzt_per_E_Mail_versenden_ {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnOk_Möchten_Sie_die_Lizenz_Anforderung_jetzt_per_E_Mail_versenden_", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnOk_NF_Lizenz_Datensatz____nflicrec____nflicrec {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnOk_NF_Lizenz_Datensatz____nflicrec____nflicrec", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnSelectImageFile_ {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnSelectImageFile_", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnSelectImageFile_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnSelectImageFile_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnSelectImageFile_PNG_Datei_wählen {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnSelectImageFile_PNG_Datei_wählen", resourceCulture);
            }
        }
        
        public static string NFLicenseViewModel_OnSelectImageFile_PNG_Dateien___png {
            get {
                return ResourceManager.GetString("NFLicenseViewModel_OnSelectImageFile_PNG_Dateien___png", resourceCulture);
            }
        }
        
        public static string NFMigrationManager_AddDescendantsNf5_Zeile_ {
            get {
                return ResourceManager.GetString("NFMigrationManager_AddDescendantsNf5_Zeile_", resourceCulture);
            }
        }
        
        public static string NFMigrationManager_AddDescendantsNf5_Zeile_1 {
            get {
                return ResourceManager.GetString("NFMigrationManager_AddDescendantsNf5_Zeile_1", resourceCulture);
            }
        }
        
        public static string NFMigrationManager_MigrateFromPreVersion6DoWork____Migriert_von_Elvobex_4_ {
            get {
                return ResourceManager.GetString("NFMigrationManager_MigrateFromPreVersion6DoWork____Migriert_von_Elvobex_4_", resourceCulture);
            }
        }
        
        public static string NFMigrationManager_MigrateNf5_Relationsspalte__0_ {
            get {
                return ResourceManager.GetString("NFMigrationManager_MigrateNf5_Relationsspalte__0_", resourceCulture);
            }
        }
        
        public static string NFMigrationManager_MigrateNf5_Tabellenspalte__0_ {
            get {
                return ResourceManager.GetString("NFMigrationManager_MigrateNf5_Tabellenspalte__0_", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_Initialize__Ohne_Vorlage_ {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_Initialize__Ohne_Vorlage_", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_ {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_2 {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_2", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_3 {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_3", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_Die_Anlage_von_Projekt___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_Die_Anlage_von_Projekt___0___wurde_vorzeitig_abge" +
                        "brochen_", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_Fehler", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnImportCompleted_Hinweis {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnImportCompleted_Hinweis", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnOk_ {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnOk_", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnOk_2 {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnOk_2", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnOk_Das_neue_Projekt___0___wird_angelegt___ {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnOk_Das_neue_Projekt___0___wird_angelegt___", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnOk_Wichtiger_Hinweis {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnOk_Wichtiger_Hinweis", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnSelectTemplateProject_Elvobex_Projekt_Export____nfx____nfx {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnSelectTemplateProject_Elvobex_Projekt_Export____nfx____nfx", resourceCulture);
            }
        }
        
        public static string NFNewProjectViewModel_OnSelectTemplateProject_Projektvorlage_wählen {
            get {
                return ResourceManager.GetString("NFNewProjectViewModel_OnSelectTemplateProject_Projektvorlage_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryFirstPageViewModel_DisplayName_Name_und_Typ_des_neuen_Projektspeichers {
            get {
                return ResourceManager.GetString("NFNewRepositoryFirstPageViewModel_DisplayName_Name_und_Typ_des_neuen_Projektspeichers", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_DisplayName_Datenspeicher_und_Volltextindex_für_Projektspeicher___0__ {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_DisplayName_Datenspeicher_und_Volltextindex_für_Proje" +
                        "ktspeicher___0__", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_OnSelectFolder_Verzeichnis_für_Standardspeicher_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_OnSelectFolder_Verzeichnis_für_Standardspeicher_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_OnSelectFulltextIndexFolder_Verzeichnis_für_Volltextindex_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_OnSelectFulltextIndexFolder_Verzeichnis_für_Volltextin" +
                        "dex_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindungsdaten {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindun" +
                        "gsdaten", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten", resourceCulture);
            }
        }
        
        public static string NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_ {
            get {
                return ResourceManager.GetString("NFNewRepositorySecondPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_DisplayName_Dokumentspeicher_und_zugehörige_Verzeichnisse_für_Projektspeicher___0__ {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_DisplayName_Dokumentspeicher_und_zugehörige_Verzeichnis" +
                        "se_für_Projektspeicher___0__", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnSelectClassicProjectFilesBaseFolder_Basisverzeichnis_für_klassische_Dateiablage_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnSelectClassicProjectFilesBaseFolder_Basisverzeichnis_" +
                        "für_klassische_Dateiablage_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnSelectDownloadFolder_Download_Verzeichnis_für_Standardspeicher_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnSelectDownloadFolder_Download_Verzeichnis_für_Standar" +
                        "dspeicher_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnSelectFilestoreFolder_Verzeichnis_für_Dateispeicher_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnSelectFilestoreFolder_Verzeichnis_für_Dateispeicher_w" +
                        "ählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnSelectSqlFilestoreFolder_SERVER_seitiges_Basisverzeichnis_für_SQL_Server_FILESTREAM_wählen {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnSelectSqlFilestoreFolder_SERVER_seitiges_Basisverzeic" +
                        "hnis_für_SQL_Server_FILESTREAM_wählen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindungsdaten {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Fehler_beim_Test_der_SQL_Verbindun" +
                        "gsdaten", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_der_SQL_Verbindungsdaten", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_ {
            get {
                return ResourceManager.GetString("NFNewRepositoryThirdPageViewModel_OnTestSqlConnection_Test_wurde_erfolgreich_ausgeführt_", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_ButtonFinishText_Ausführen {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_ButtonFinishText_Ausführen", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_angelegt_ {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Der_Elvobex_Projektspeicher___0___wurde_erfolgre" +
                        "ich_angelegt_", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Der_zugehörige_Elvobex_Dateispeicher_wurde_erfolgreich_auf_dem_Datenbankserver_angelegt_ {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Der_zugehörige_Elvobex_Dateispeicher_wurde_erfolg" +
                        "reich_auf_dem_Datenbankserver_angelegt_", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Fehler_bei_Erzeugung_des_Elvobex_Projektspeichers {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Fehler_bei_Erzeugung_des_Elvobex_Projektspeicher" +
                        "s", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Dateispeichers {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Dateispeichers", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Projektspeichers {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Fehler_beim_Anlegen_des_Elvobex_Projektspeichers", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Dateispeicher {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Dateispeicher", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Projektspeicher {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewModel_OnFinish_Elvobex_Projektspeicher", resourceCulture);
            }
        }
        
        public static string NFNewRepositoryWizardViewUserControl_Title_Assistent__Anlegen_eines_neuen_Elvobex_Projektspeichers {
            get {
                return ResourceManager.GetString("NFNewRepositoryWizardViewUserControl_Title_Assistent__Anlegen_eines_neuen_Elvobex_Projek" +
                        "tspeichers", resourceCulture);
            }
        }
        
        public static string NFNewStructureNodeView_Title_Neue_Strukturpunkte {
            get {
                return ResourceManager.GetString("NFNewStructureNodeView_Title_Neue_Strukturpunkte", resourceCulture);
            }
        }
        
        public static string NFNewTagViewModel_NFNewTagViewModel_Neues_Schlagwort {
            get {
                return ResourceManager.GetString("NFNewTagViewModel_NFNewTagViewModel_Neues_Schlagwort", resourceCulture);
            }
        }
        
        public static string NFNfxImportProvider_Execute__Importierte_KOPIE__ {
            get {
                return ResourceManager.GetString("NFNfxImportProvider_Execute__Importierte_KOPIE__", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfControlViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfControlViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfControlViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFNonGuiPdfControlViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerView_CreateXfdf_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerView_CreateXfdf_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerView_GetPageCount_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerView_GetPageCount_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_Herkunftsnachweis {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewUserControl_AddOriginFilenamePageAnnotations_Herkunftsnachweis", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_Elvobex_Akten_Paginierung {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewUserControl_AddSheetNumbersAsAnnotations_Elvobex_Akten_Paginierung", resourceCulture);
            }
        }
        
        public static string NFNonGuiPdfViewerViewUserControl_SaveAndRemoveExistingAnnotations_ {
            get {
                return ResourceManager.GetString("NFNonGuiPdfViewerViewUserControl_SaveAndRemoveExistingAnnotations_", resourceCulture);
            }
        }
        
        public static string NFPdfViewerViewUserControl_OpenPdfFile_ {
            get {
                return ResourceManager.GetString("NFPdfViewerViewUserControl_OpenPdfFile_", resourceCulture);
            }
        }
        
        public static string SyneRenAcrobatDeployer_EnsureAcrobatNotRunning_ {
            get {
                return ResourceManager.GetString("SyneRenAcrobatDeployer_EnsureAcrobatNotRunning_", resourceCulture);
            }
        }
    }
}
