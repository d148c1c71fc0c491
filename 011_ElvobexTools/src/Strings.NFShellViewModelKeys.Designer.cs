namespace Elvobex.Tools {
    
    
    public partial class Strings {
        
        public static string NFShellViewE2A_Window_KeyUp_Die_Vollbild_Konfiguration__OHNE_PROJEKT__wurde_erfolgreich_gespeichert_ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_Die_Vollbild_Konfiguration__OHNE_PROJEKT__wurde_erfolgreich_ge" +
                        "speichert_", resourceCulture);
            }
        }
        
        public static string NFShellViewE2A_Window_KeyUp_Die_Vollbild_Konfiguration__PROJEKT_GEÖFFNET__wurde_erfolgreich_gespeichert_ {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_Die_Vollbild_Konfiguration__PROJEKT_GEÖFFNET__wurde_erfolgreich" +
                        "_gespeichert_", resourceCulture);
            }
        }
        
        public static string NFShellViewE2A_Window_KeyUp_Elvobex {
            get {
                return ResourceManager.GetString("NFShellViewE2A_Window_KeyUp_Elvobex", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_AllProjectsClosed__Kein_Repository_selektiert____ {
            get {
                return ResourceManager.GetString("NFShellViewModel_AllProjectsClosed__Kein_Repository_selektiert____", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense___Lizenznehmer__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense___Lizenznehmer__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense___NUR_ANZEIGE_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense___NUR_ANZEIGE_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense__NUR_ANZEIGE_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense__NUR_ANZEIGE_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_1 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_1", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_10 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_10", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_11 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_11", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_3 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_3", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_4 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_4", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_5 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_5", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_6 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_6", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_7 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_7", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_8 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_8", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_9 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_9", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_ANZEIGE_MODUS_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_ANZEIGE_MODUS_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_ANZEIGE_MODUS__Derzeit_ist_keine_freie_Lizenz_verfügbar_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_ANZEIGE_MODUS__Derzeit_ist_keine_freie_Lizenz_verfügbar_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_ANZEIGE_MODUS__Zeitbegrenzte_Lizenz_ist_abgelaufen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_ANZEIGE_MODUS__Zeitbegrenzte_Lizenz_ist_abgelaufen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenznehmer__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenznehmer__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__Evaluation__TS___Verbleibende_Tage___0_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__Evaluation__TS___Verbleibende_Tage___0_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__Evaluation__Verbleibende_Tage___0_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__Evaluation__Verbleibende_Tage___0_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__HW_ID {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__HW_ID", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__HW_ID__bis__0_d__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__HW_ID__bis__0_d__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__TS {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__TS", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__TS___0__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__TS___0__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__TS___0_d__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__TS___0_d__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__TS___0_d___1__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__TS___0_d___1__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__Volumen__Rahmenvertrag {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__Volumen__Rahmenvertrag", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__Volumen__Rahmenvertrag__Vertrags__Lizenznummer__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__Volumen__Rahmenvertrag__Vertrags__Lizenznummer__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Lizenztyp__Zeitbegrenzung___0_d__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Lizenztyp__Zeitbegrenzung___0_d__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Elvobex_7_Lizenzdatei____nf7lic____nf7lic {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Elvobex_7_Lizenzdatei____nf7lic____nf7lic", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Elvobex_Lizenzdatei_auswählen {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Elvobex_Lizenzdatei_auswählen", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Elvobex_Lizenzschutz {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Elvobex_Lizenzschutz", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Oder_möchten_Sie_jetzt_eine__neue__Lizenzdatei_installieren_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Oder_möchten_Sie_jetzt_eine__neue__Lizenzdatei_installieren_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Produkt_ist_lizensiert_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Produkt_ist_lizensiert_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicense_Produkt_ist_NICHT_lizensiert_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicense_Produkt_ist_NICHT_lizensiert_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_CheckLicensePostProcessing_Elvobex_Manager_6 {
            get {
                return ResourceManager.GetString("NFShellViewModel_CheckLicensePostProcessing_Elvobex_Manager_6", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_DownloadAndInstallUpdate_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_DownloadAndInstallUpdate_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_DownloadAndInstallUpdate_Das_Software_Update__0__wird_herunter_geladen___ {
            get {
                return ResourceManager.GetString("NFShellViewModel_DownloadAndInstallUpdate_Das_Software_Update__0__wird_herunter_geladen___", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_DownloadAndInstallUpdate_Elvobex {
            get {
                return ResourceManager.GetString("NFShellViewModel_DownloadAndInstallUpdate_Elvobex", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_DownloadAndInstallUpdate_Soll_das_Software_Update__0__jetzt_ausgeführt_werden___Dazu_wird_Elvobex_beendet_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_DownloadAndInstallUpdate_Soll_das_Software_Update__0__jetzt_ausgeführt_we" +
                        "rden___Dazu_wird_Elvobex_beendet_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_3 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_3", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_4 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_4", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_Der_Elvobex_Hyperlink_besitzt_kein_gültiges_bzw__unterstütztes_Format_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_Der_Elvobex_Hyperlink_besitzt_kein_gültiges_bz" +
                        "w__unterstütztes_Format_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlink_Ungültiger_Elvobex_Hyperlink {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlink_Ungültiger_Elvobex_Hyperlink", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_3 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_3", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_Das_Ziel_des_externen_NF5_Hyperlinks_konnte_nicht_ermittelt_werden__ggf__ist_es_zwischenzeitlich_im_Ziel_Projekt_gelöscht_worden__ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_Das_Ziel_des_externen_NF5_Hyperlinks_konnte" +
                        "_nicht_ermittelt_werden__ggf__ist_es_zwischenzeitlich_im_Ziel_Projekt_gelöscht_" +
                        "worden__", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_Der_externe_NF5_Hyperlink_wurde_erfolgreich_konvertiert_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_Der_externe_NF5_Hyperlink_wurde_erfolgreich" +
                        "_konvertiert_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Die_Projektdatei___0___konnte_nicht_geöffnet_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Die_Projekt" +
                        "datei___0___konnte_nicht_geöffnet_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Es_konnte_kein_Projekt_Objekt_in_der_Projektdatei___0___ermittelt_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Es_konnte_kein" +
                        "_Projekt_Objekt_in_der_Projektdatei___0___ermittelt_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Es_konnte_keine_Elvobex_Engine_ermittelt_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_ExecuteElvobexHyperlinkNode____Es_konnte_kei" +
                        "ne_Elvobex_Engine_ermittelt_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ExecuteElvobexHyperlinkNode_Elvobex_Projekt_Datei____nfdat____nfdat {
            get {
                return ResourceManager.GetString("NFShellViewModel_ExecuteElvobexHyperlinkNode_Elvobex_Projekt_Datei____nfdat____nfdat", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_GetEngines_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_GetEngines_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_GetEngines_Der_Elvobex_Dienst___0___existiert_nicht_bzw__kann_nicht_erreicht_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_GetEngines_Der_Elvobex_Dienst___0___existiert_nicht_bzw__kann_nicht_errei" +
                        "cht_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_LoadModules_5 {
            get {
                return ResourceManager.GetString("NFShellViewModel_LoadModules_5", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_NFShellViewModel___TRACE_MODE_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_NFShellViewModel___TRACE_MODE_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_NoRepositoryAvailable__Kein_Repository_vorhanden____ {
            get {
                return ResourceManager.GetString("NFShellViewModel_NoRepositoryAvailable__Kein_Repository_vorhanden____", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnValvariaSyncOfflineToOnline_Synchronisierung_des_Offline_Projekts___0___in_den_Online_Projektspeicher___1___läuft___ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnValvariaSyncOfflineToOnline_Synchronisierung_des_Offline_Projekts___0___in_" +
                        "den_Online_Projektspeicher___1___läuft___", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnValvariaSyncOnlineToOffline_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnValvariaSyncOnlineToOffline_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnValvariaSyncOnlineToOffline_Hinweis {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnValvariaSyncOnlineToOffline_Hinweis", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnValvariaSyncOnlineToOffline_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnValvariaSyncOnlineToOffline_Synchronisierung_des_Projekts___0___in_den_Offli" +
                        "ne_Projektspeicher_läuft___", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnAttachToStructure_Dateien_wählen__Mehrfachauswahl_möglich_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnAttachToStructure_Dateien_wählen__Mehrfachauswahl_möglich_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnCancelBackgroundOperation_Hintergrund_Operation_wird_abgebrochen___ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnCancelBackgroundOperation_Hintergrund_Operation_wird_abgebrochen___", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnOpenProject_Elvobex_Projekt_Datei____nfdat___nf5____nfdat___nf5 {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnOpenProject_Elvobex_Projekt_Datei____nfdat___nf5____nfdat___nf5", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnOpenProject_Elvobex_Projektdatei_wählen {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnOpenProject_Elvobex_Projektdatei_wählen", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnResetGui_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnResetGui_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnResetGui_Bestätigung {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnResetGui_Bestätigung", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnResetGui_Möchten_Sie_die_Benutzeroberfläche_des_Elvobex_Manager_auf_die_Vorgabeeinstellungen_zurücksetzen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnResetGui_Möchten_Sie_die_Benutzeroberfläche_des_Elvobex_Manager_auf_die" +
                        "_Vorgabeeinstellungen_zurücksetzen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnShowAttachmentDialog_Datei_wählen {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnShowAttachmentDialog_Datei_wählen", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOfflineToOnlineCompleted_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOfflineToOnlineCompleted_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOfflineToOnlineCompleted_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOfflineToOnlineCompleted_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOfflineToOnlineCompleted_Das_Offline_Projekt___0___wurde_erfolgreich_mit_seiner_Online_Kopie_synchronisiert_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOfflineToOnlineCompleted_Das_Offline_Projekt___0___wurde_erfolgreich" +
                        "_mit_seiner_Online_Kopie_synchronisiert_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOfflineToOnlineCompleted_Die_Synchronisierung_des_Offline_Projekts___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOfflineToOnlineCompleted_Die_Synchronisierung_des_Offline_Projekts__" +
                        "_0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted__Sammlung {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted__Sammlung", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted_Das_Online_Projekt___0___wurde_erfolgreich_" +
                        "in_die_Offline_Kopie_synchronisiert_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted_Die_Synchronisierung_des_Online_Projekts___0___wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted_Die_Synchronisierung_des_Online_Projekts___" +
                        "0___wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_OnSyncOnlineToOfflineCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFShellViewModel_OnSyncOnlineToOfflineCompleted_Fehler", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ProjectClosed_Damit_Änderungen_an_den_Schlagwortlisten_korrekt_übernommen_und_angezeigt_werden__werden_nun_alle_bereits_geöffneten_Projekte_neu_geladen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ProjectClosed_Damit_Änderungen_an_den_Schlagwortlisten_korrekt_übernommen" +
                        "_und_angezeigt_werden__werden_nun_alle_bereits_geöffneten_Projekte_neu_geladen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_RepositoryInNavigationSelected__Kein_Projektspeicher_selektiert____ {
            get {
                return ResourceManager.GetString("NFShellViewModel_RepositoryInNavigationSelected__Kein_Projektspeicher_selektiert____", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_SelectedRecentStructureItem_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_SelectedRecentStructureItem_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_SelectedRecentStructureItem_Projekt_öffnen {
            get {
                return ResourceManager.GetString("NFShellViewModel_SelectedRecentStructureItem_Projekt_öffnen", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady__Benutzerdefiniert {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady__Benutzerdefiniert", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady__Ohne_Projektspeicher {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady__Ohne_Projektspeicher", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady__Standard {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady__Standard", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_3 {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_3", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_angelegt_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Der_Elvobex_Projektspeicher___0___wurde_erfolgreich_angelegt_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Ein_erster_Elvobex_Projektspeicher_sollte_angelegt_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Ein_erster_Elvobex_Projektspeicher_sollte_angelegt_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Fehler_bei_Erzeugung_des_Elvobex_Projektspeichers {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Fehler_bei_Erzeugung_des_Elvobex_Projektspeichers", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Fehler_beim_Anlegen_des_Elvobex_Projektspeichers {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Fehler_beim_Anlegen_des_Elvobex_Projektspeichers", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Meine_Projekte {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Meine_Projekte", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Elvobex_Projektspeicher {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Elvobex_Projektspeicher", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_ShellReady_Soll_diese_Abfrage_bezüglich_Projektspeicher_zukünftig_weiterhin_angezeigt_werden_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_ShellReady_Soll_diese_Abfrage_bezüglich_Projektspeicher_zukünftig_weiterhi" +
                        "n_angezeigt_werden_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_2 {
            get {
                return ResourceManager.GetString("NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_2", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_Der_Download_des_Software_Updates__0__wurde_unterbrochen_ {
            get {
                return ResourceManager.GetString("NFShellViewModel_UpdateDownloadClientDownloadFileCompleted_Der_Download_des_Software_Update" +
                        "s__0__wurde_unterbrochen_", resourceCulture);
            }
        }
        
        public static string NFShellViewModel_UpdateDownloadClientDownloadProgressChanged_Das_Software_Update__0__wird_heruntergeladen______1____ {
            get {
                return ResourceManager.GetString("NFShellViewModel_UpdateDownloadClientDownloadProgressChanged_Das_Software_Update__0__wird_h" +
                        "eruntergeladen______1____", resourceCulture);
            }
        }
        
        public static string NFShellViewWindow_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_ {
            get {
                return ResourceManager.GetString("NFShellViewWindow_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_kon" +
                        "nten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_ni" +
                        "cht_angezeigt_", resourceCulture);
            }
        }
        
        public static string NFShellViewWindow_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Protokollfenster__dazu_das_Protokollfenster_ggf__einblenden__ {
            get {
                return ResourceManager.GetString("NFShellViewWindow_OnWaitCursorTimedEvent_Nähere_Angaben_zu_den_Ursachen_erhalten_Sie_im_Pro" +
                        "tokollfenster__dazu_das_Protokollfenster_ggf__einblenden__", resourceCulture);
            }
        }
        
        public static string NFShellViewWindow_OnWaitCursorTimedEvent_Wichtiger_Hinweis {
            get {
                return ResourceManager.GetString("NFShellViewWindow_OnWaitCursorTimedEvent_Wichtiger_Hinweis", resourceCulture);
            }
        }
    }
}
