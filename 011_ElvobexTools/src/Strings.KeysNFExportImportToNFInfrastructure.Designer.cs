namespace Elvobex.Tools {
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {
        
        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_7 {
            get {
                return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_7", resourceCulture);
            }
        }

        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_8 {
            get {
                return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_8", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dauer des letzten Imports: {0:00}:{1:00}:{2:00} ähnelt.
        /// </summary>
        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_Dauer_des_letzten_Imports___0_00___1_00___2_00_ {
            get {
                return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_Dauer_des_letzten_Imports___0_00___1_00___2_00_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Import von &apos;{0}&apos; wurde vorzeitig abgebrochen. ähnelt.
        /// </summary>
        public static string NFExportImportController_ImportWorker_RunWorkerCompleted_Der_Import_von___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFExportImportController_ImportWorker_RunWorkerCompleted_Der_Import_von___0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_ {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_2 {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_2", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_3 {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_3", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_4 {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_4", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_5 {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_5", resourceCulture);
            }
        }

        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_Dauer_des_letzten__NF5_Imports___0_00___1_00___2_00_ {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_Dauer_des_letzten__NF5_Imports___0_00___1_00___2_00_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Import des Elvobex 5 Projekts &apos;{0}&apos; wurde vorzeitig abgebrochen. ähnelt.
        /// </summary>
        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_Der_Import_des_Elvobex_5_Projekts___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_Der_Import_des_Elvobex_5_Projekts___0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis &amp; Warnung ähnelt.
        /// </summary>
        public static string NFExportImportController_MigrationWorker_RunWorkerCompleted_Hinweis___Warnung {
            get {
                return ResourceManager.GetString("NFExportImportController_MigrationWorker_RunWorkerCompleted_Hinweis___Warnung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Textmarken und Optionen ähnelt.
        /// </summary>
        public static string NFExportSecondPageViewModel_DisplayName_Textmarken_und_Optionen {
            get {
                return ResourceManager.GetString("NFExportSecondPageViewModel_DisplayName_Textmarken_und_Optionen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum ähnelt.
        /// </summary>
        public static string NFExportSecondPageViewModel_NFExportSecondPageViewModel_Datum {
            get {
                return ResourceManager.GetString("NFExportSecondPageViewModel_NFExportSecondPageViewModel_Datum", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuell ähnelt.
        /// </summary>
        public static string NFExportSecondPageViewModel_NFExportSecondPageViewModel_Manuell {
            get {
                return ResourceManager.GetString("NFExportSecondPageViewModel_NFExportSecondPageViewModel_Manuell", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Titel ähnelt.
        /// </summary>
        public static string NFExportSecondPageViewModel_NFExportSecondPageViewModel_Titel {
            get {
                return ResourceManager.GetString("NFExportSecondPageViewModel_NFExportSecondPageViewModel_Titel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relationstabellen ähnelt.
        /// </summary>
        public static string NFExportThirdPageViewModel_DisplayName_Relationstabellen {
            get {
                return ResourceManager.GetString("NFExportThirdPageViewModel_DisplayName_Relationstabellen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tabellen ähnelt.
        /// </summary>
        public static string NFExportThirdPageViewModel_DisplayName_Tabellen {
            get {
                return ResourceManager.GetString("NFExportThirdPageViewModel_DisplayName_Tabellen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateiordner ähnelt.
        /// </summary>
        public static string NFFilePoolRowViewModel_TypeText_Dateiordner {
            get {
                return ResourceManager.GetString("NFFilePoolRowViewModel_TypeText_Dateiordner", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_AddDroppedMailMessageOrAttachment_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_AddDroppedMailMessageOrAttachment_", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFile_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFile_", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFile_2 {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFile_2", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFile_3 {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFile_3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestätigung ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_CopyFile_Bestätigung {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFile_Bestätigung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_CopyFile_Fehler {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFile_Fehler", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFolder_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFolder_", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFolder_2 {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFolder_2", resourceCulture);
            }
        }

        public static string NFFilePoolViewModel_CopyFolder_3 {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_CopyFolder_3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateien wählen (Mehrfachauswahl möglich) ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Löschen von Dateien ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlermeldung: &apos;{0}&apos; ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Fehlermeldung___0_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Fehlermeldung___0_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Folgende Elemente konnten wegen Zugriffsverletzungen (z.B. in anderer Applikation noch geöffnet) oder aufgrund anderer technischer Ursachen nicht gelöscht werden: ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Folgende_Elemente_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Folgende_Elemente_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschbestätigung ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Löschbestätigung {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Löschbestätigung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie das Element &apos;{0}&apos; löschen? ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Möchten_Sie_das_Element___0___löschen_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Möchten_Sie_das_Element___0___löschen_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die {0} ausgewählten Elemente löschen? ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Elemente_löschen_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Elemente_löschen_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export Verzeichnis ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnExportDocuments_Export_Verzeichnis {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnExportDocuments_Export_Verzeichnis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Exportdatei (ZIP) ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnExportToZip_Exportdatei__ZIP_ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnExportToZip_Exportdatei__ZIP_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte aktivieren Sie zunächst das Modul &quot;Schnellansicht&quot; über das Ribbon-Menü &quot;Start&quot; (dort im Bereich &quot;Benutzeroberfläche&quot;). ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___ {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFFilePoolViewModel_OnViewDocument_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFFilePoolViewModel_OnViewDocument_Elvobex_Manager", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_ApplicationReady_Version__0___32_Bit_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_ApplicationReady_Version__0___32_Bit_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Handbuch zu Elvobex Admin (PDF) ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Handbuch_zu_Elvobex_Admin_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Handbuch_zu_Elvobex_Admin_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Handbuch zu Elvobex Manager (PDF) ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Handbuch_zu_Elvobex_Manager_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Handbuch_zu_Elvobex_Manager_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hilfe zu Elvobex Admin (CHM) ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Hilfe_zu_Elvobex_Admin_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Hilfe_zu_Elvobex_Admin_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hilfe zu Elvobex Manager (CHM) ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Hilfe_zu_Elvobex_Manager_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Hilfe_zu_Elvobex_Manager_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Admin Handbuch ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Elvobex_Admin_Handbuch {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Elvobex_Admin_Handbuch", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Admin Hilfe ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Elvobex_Admin_Hilfe {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Elvobex_Admin_Hilfe", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager Handbuch ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Elvobex_Manager_Handbuch {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Elvobex_Manager_Handbuch", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager Hilfe ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_Initialize_Elvobex_Manager_Hilfe {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_Initialize_Elvobex_Manager_Hilfe", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_1 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_1", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_2 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_2", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_3 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_3", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_4 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_4", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnDeactivateLicense_6 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_6", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz Datensatz speichern unter ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnDeactivateLicense_Lizenz_Datensatz_speichern_unter {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_Lizenz_Datensatz_speichern_unter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Lizenz-Deaktivierung jetzt per E-Mail versenden? ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnDeactivateLicense_Möchten_Sie_die_Lizenz_Deaktivierung_jetzt_per_E_Mail_versenden_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_Möchten_Sie_die_Lizenz_Deaktivierung_jetzt_per_E_Mail_versenden_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NF Lizenz Datensatz (*.nflicrec)|*.nflicrec ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnDeactivateLicense_NF_Lizenz_Datensatz____nflicrec____nflicrec {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_NF_Lizenz_Datensatz____nflicrec____nflicrec", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnDeactivateLicense_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnDeactivateLicense_Elvobex_Manager", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für die Installation der Lizenzdatei muss das aktuelle Benutzerkonto über lokale Administrator-Rechte verfügen. ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnInstallLicense_Für_die_Installation_der_Lizenzdatei_muss_das_aktuelle_Benutzerkonto_über_lokale_Administrator_Rechte_verfügen_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnInstallLicense_Für_die_Installation_der_Lizenzdatei_muss_das_aktuelle_Benutzerkonto_über_lokale_Administrator_Rechte_verfügen_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex 7 Lizenzdatei (*.nf7lic)|*.nf7lic ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnInstallLicense_Elvobex_7_Lizenzdatei____nf7lic____nf7lic {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnInstallLicense_Elvobex_7_Lizenzdatei____nf7lic____nf7lic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Lizenzdatei auswählen ähnelt.
        /// </summary>
        public static string NFHelpInfoViewModel_OnInstallLicense_Elvobex_Lizenzdatei_auswählen {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnInstallLicense_Elvobex_Lizenzdatei_auswählen", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnReactivateLicense_ {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnReactivateLicense_", resourceCulture);
            }
        }

        public static string NFHelpInfoViewModel_OnReactivateLicense_2 {
            get {
                return ResourceManager.GetString("NFHelpInfoViewModel_OnReactivateLicense_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erzeugt mit Elvobex ähnelt.
        /// </summary>
        public static string NFHtmlExportProvider_Execute_Erzeugt_mit_Elvobex {
            get {
                return ResourceManager.GetString("NFHtmlExportProvider_Execute_Erzeugt_mit_Elvobex", resourceCulture);
            }
        }

        public static string NFHtmlExportProvider_GetTitleText___Bl___0__d_A__ {
            get {
                return ResourceManager.GetString("NFHtmlExportProvider_GetTitleText___Bl___0__d_A__", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebundene Dokumente &amp; Kommentare ähnelt.
        /// </summary>
        public static string NFHtmlExportProvider_InsertText_Angebundene_Dokumente___Kommentare {
            get {
                return ResourceManager.GetString("NFHtmlExportProvider_InsertText_Angebundene_Dokumente___Kommentare", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blatt {0} der Akte ähnelt.
        /// </summary>
        public static string NFHtmlExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte {
            get {
                return ResourceManager.GetString("NFHtmlExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenquelle ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_DisplayName_Datenquelle {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_DisplayName_Datenquelle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basisverzeichnis auswählen ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Basisverzeichnis_auswählen {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Basisverzeichnis_auswählen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HTML (*.html)|*.html|HTML (*.htm)|*.htm ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Microsoft Word (*.docx)|*.docx ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Microsoft_Word____docx____docx {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Microsoft_Word____docx____docx", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex 5 (*.nf5)|*.nf5 ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Elvobex_5____nf5____nf5 {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Elvobex_5____nf5____nf5", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Export (*.nfx)|*.nfx ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quelldatei wählen ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Quelldatei_wählen {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Quelldatei_wählen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verzeichnis-Import ähnelt.
        /// </summary>
        public static string NFImportFirstPageViewModel_OnSelectUri_Verzeichnis_Import {
            get {
                return ResourceManager.GetString("NFImportFirstPageViewModel_OnSelectUri_Verzeichnis_Import", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziel ähnelt.
        /// </summary>
        public static string NFImportSecondPageViewModel_DisplayName_Ziel {
            get {
                return ResourceManager.GetString("NFImportSecondPageViewModel_DisplayName_Ziel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basisverzeichnis für Projekt ähnelt.
        /// </summary>
        public static string NFImportSecondPageViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt {
            get {
                return ResourceManager.GetString("NFImportSecondPageViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basisverzeichnis für Dateiablage ähnelt.
        /// </summary>
        public static string NFImportSecondPageViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage {
            get {
                return ResourceManager.GetString("NFImportSecondPageViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optionen ähnelt.
        /// </summary>
        public static string NFImportThirdPageViewModel_DisplayName_Optionen {
            get {
                return ResourceManager.GetString("NFImportThirdPageViewModel_DisplayName_Optionen", resourceCulture);
            }
        }

        public static string NFImportWizardViewModel_OnFinish_ {
            get {
                return ResourceManager.GetString("NFImportWizardViewModel_OnFinish_", resourceCulture);
            }
        }

        public static string NFImportWizardViewModel_OnFinish__Importierte_KOPIE__ {
            get {
                return ResourceManager.GetString("NFImportWizardViewModel_OnFinish__Importierte_KOPIE__", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFImportWizardViewModel_OnFinish_Hinweis {
            get {
                return ResourceManager.GetString("NFImportWizardViewModel_OnFinish_Hinweis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  CreateOpenProject(): Der Projektspeicher mit der ID {0} ist nicht verfügbar. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Der_Projektspeicher_mit_der_ID__0__ist_nicht_verfügbar_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Der_Projektspeicher_mit_der_ID__0__ist_nicht_verfügbar_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  CreateOpenProject(): Ein geöffnetes Projekt für den externen Projektkontext &apos;{0}&apos; konnte nicht gefunden werden. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Ein_geöffnetes_Projekt_für_den_externen_Projektkontext___0___konnte_nicht_gefunden_werden_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Ein_geöffnetes_Projekt_für_den_externen_Projektkontext___0___konnte_nicht_gefunden_werden_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  CreateOpenProject(): Es ist kein Projektspeicher verfügbar. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Es_ist_kein_Projektspeicher_verfügbar_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Es_ist_kein_Projektspeicher_verfügbar_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  CreateOpenProject(): Externer Projektkontext &apos;{0}&apos;. Es ist kein aktives Projekt vorhanden. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Externer_Projektkontext___0____Es_ist_kein_aktives_Projekt_vorhanden_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Externer_Projektkontext___0____Es_ist_kein_aktives_Projekt_vorhanden_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  an ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ExpandMailMessageFile__an_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ExpandMailMessageFile__an_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausnahme bei der Extraktion der E-Mail-Anbindung &apos;{0}&apos;: ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ExpandMailMessageFile_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ExpandMailMessageFile_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Projekt bzw. der Projektspeicher, mit dem das Objekt verknüpft ist, existiert nicht bzw. kann nicht erreicht werden. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_FindAndSelectNode_Das_Projekt_bzw__der_Projektspeicher__mit_dem_das_Objekt_verknüpft_ist__existiert_nicht_bzw__kann_nicht_erreicht_werden_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_FindAndSelectNode_Das_Projekt_bzw__der_Projektspeicher__mit_dem_das_Objekt_verknüpft_ist__existiert_nicht_bzw__kann_nicht_erreicht_werden_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_FindAndSelectNode_Hinweis {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_FindAndSelectNode_Hinweis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_GetFileTypeString__Datei {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_GetFileTypeString__Datei", resourceCulture);
            }
        }

        public static string NFInfrastructureClientService_InstallLicenseFile_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_InstallLicenseFile_", resourceCulture);
            }
        }
        
        public static string NFInfrastructureClientService_InstallLicenseFile_2 {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_InstallLicenseFile_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Elvobex Lizenz wurde erfolgreich installiert. ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_InstallLicenseFile_Die_Elvobex_Lizenz_wurde_erfolgreich_installiert_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_InstallLicenseFile_Die_Elvobex_Lizenz_wurde_erfolgreich_installiert_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex Manager ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_InstallLicenseFile_Elvobex_Manager", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Akte (Erstes Blatt) ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Akte__Erstes_Blatt_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Akte__Erstes_Blatt_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anker ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Anker {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Anker", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Annotation ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Annotation {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Annotation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arbeitsblatt ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Arbeitsblatt {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Arbeitsblatt", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bereich ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Bereich {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Bereich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blatt (Akte) ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Blatt__Akte_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Blatt__Akte_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Dokument {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Dokument", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Folie (ID) ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Folie__ID_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Folie__ID_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Folie (Nummer) ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Folie__Nummer_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Folie__Nummer_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hyperlink ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Hyperlink {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Hyperlink", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lokaler Bereich ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Lokaler_Bereich {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Lokaler_Bereich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Elvobex {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Elvobex", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seite ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Seite {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Seite", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seiten (Von - bis) ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Seiten__Von__bis_ {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Seiten__Von__bis_", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Softlink ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Softlink {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Softlink", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Startzeit und Dauer ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Startzeit_und_Dauer {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Startzeit_und_Dauer", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Struktur ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Struktur {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Struktur", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Textmarke ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Textmarke {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Textmarke", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültiger Link ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Ungültiger_Link {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Ungültiger_Link", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zellbereich ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Zellbereich {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Zellbereich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziel ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_NFInfrastructureClientService_Ziel {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_NFInfrastructureClientService_Ziel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ShowMessageBox__Abbrechen {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ShowMessageBox__Abbrechen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ShowMessageBox__Ja {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ShowMessageBox__Ja", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nein ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ShowMessageBox__Nein {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ShowMessageBox__Nein", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ShowMessageBox__OK {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ShowMessageBox__OK", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wiederholen ähnelt.
        /// </summary>
        public static string NFInfrastructureClientService_ShowMessageBox__Wiederholen {
            get {
                return ResourceManager.GetString("NFInfrastructureClientService_ShowMessageBox__Wiederholen", resourceCulture);
            }
        }
    }
}
