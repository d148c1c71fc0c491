namespace Elvobex.Tools {
    using System;
    
    
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Installationsabbruch durch Anwender ähnelt.
        /// </summary>
        public static string SyneRenAcrobatDeployer_EnsureAcrobatNotRunning_Installationsabbruch_durch_Anwender {
            get {
                return ResourceManager.GetString("SyneRenAcrobatDeployer_EnsureAcrobatNotRunning_Installationsabbruch_durch_Anwend" +
                    "er", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adobe Acrobat ist nicht installiert ähnelt.
        /// </summary>
        public static string SyneRenAcrobatDeployer_GetPluginState_Adobe_Acrobat_ist_nicht_installiert {
            get {
                return ResourceManager.GetString("SyneRenAcrobatDeployer_GetPluginState_Adobe_Acrobat_ist_nicht_installiert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex 7.0 Plugin für Adobe Acrobat 7.0 und höher ähnelt.
        /// </summary>
        public static string SyneRenAcrobatDeployer_GetTitle_Elvobex_7_Plugin_für_Adobe_Acrobat_7_0_und_höher {
            get {
                return ResourceManager.GetString("SyneRenAcrobatDeployer_GetTitle_Elvobex_7_Plugin_für_Adobe_Acrobat_7_0_und_höher" +
                    "", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Plugin &apos;{0}&apos; konnte nicht aktualisiert werden! Wahrscheinlich ist die Anwendung geöffnet. Schließen Sie die Anwendung und wiederholen Sie die Installation.
        ///
        ///{1} ähnelt.
        /// </summary>
        public static string SyneRenAcrobatDeployer_InternalDeploy_Das_Plugin___0___konnte_nicht_aktualisiert_werden__Wahrscheinlich_ist_die_Anwendung_geöffnet__Schließen_Sie_die_Anwendung_und_wiederholen_Sie_die_Installation_____1___ {
            get {
                return ResourceManager.GetString("SyneRenAcrobatDeployer_InternalDeploy_Das_Plugin___0___konnte_nicht_aktualisiert" +
                    "_werden__Wahrscheinlich_ist_die_Anwendung_geöffnet__Schließen_Sie_die_Anwendung" +
                    "_und_wiederholen_Sie_die_Installation_____1___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passende Office Version nicht installiert ähnelt.
        /// </summary>
        public static string DortaViaDeployer_GetPluginState_Passende_Office_Version_nicht_installiert {
            get {
                return ResourceManager.GetString("DortaViaDeployer_GetPluginState_Passende_Office_Version_nicht_installiert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex 7.0 Add-In für Microsoft Word, PowerPoint, Excel und Outlook 2003 oder höher (nicht für Office 2010  64 Bit!) ähnelt.
        /// </summary>
        public static string DortaViaDeployer_GetTitle_Elvobex_7_Add_In_für_Microsoft_Word__PowerPoint__Excel_und_Outlook_2003_oder_höher__nicht_für_Office_2010_64_Bit {
            get {
                return ResourceManager.GetString("DortaViaDeployer_GetTitle_Elvobex_7_Add_In_für_Microsoft_Word__PowerPoint_" +
                    "_Excel_und_Outlook_2003_oder_höher__nicht_für_Office_2010_64_Bit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt &apos;{0}&apos; wird geladen ähnelt.
        /// </summary>
        public static string NFProjectController_OpenAndSelectProject_Projekt___0___wird_geladen {
            get {
                return ResourceManager.GetString("NFProjectController_OpenAndSelectProject_Projekt___0___wird_geladen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenProjectAsFile(): Die bereits geöffnete Projektdatei &apos;{0}&apos; wurde selektiert. ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_bereits_geöffnete_Projektdatei___0___wurde_selektiert_ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_bereits_geöffnete_" +
                    "Projektdatei___0___wurde_selektiert_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenProjectAsFile(): Die Projektdatei &apos;{0}&apos; konnte nicht geöffnet werden. ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_Projektdatei___0___konnte_nicht_geöffnet_werden_ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_Projektdatei___0___" +
                    "konnte_nicht_geöffnet_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenProjectAsFile(): Es konnte kein Projekt Objekt in der Projektdatei &apos;{0}&apos; ermittelt werden. ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_kein_Projekt_Objekt_in_der_Projektdatei___0___ermittelt_werden_ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_kein_Projekt_" +
                    "Objekt_in_der_Projektdatei___0___ermittelt_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenProjectAsFile(): Es konnte keine Elvobex Engine ermittelt werden. ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_keine_Elvobex_Engine_ermittelt_werden_ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_keine_Normfal" +
                    "l_Engine_ermittelt_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige wird konfiguriert... ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectWorker_DoWork_Anzeige_wird_konfiguriert___ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectWorker_DoWork_Anzeige_wird_konfiguriert___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die öffnen..? ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectWorker_RunWorkerCompleted_ {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectWorker_RunWorkerCompleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ?? ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectWorker_RunWorkerCompleted_2 {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectWorker_RunWorkerCompleted_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string NFProjectController_OpenProjectWorker_RunWorkerCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFProjectController_OpenProjectWorker_RunWorkerCompleted_Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrepareProjectAsFile(): ähnelt.
        /// </summary>
        public static string NFProjectController_PrepareProjectAsFile_ {
            get {
                return ResourceManager.GetString("NFProjectController_PrepareProjectAsFile_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrepareProjectAsFile(): Leermetadaten ermittelt....? ähnelt.
        /// </summary>
        public static string NFProjectController_PrepareProjectAsFile_2 {
            get {
                return ResourceManager.GetString("NFProjectController_PrepareProjectAsFile_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrepareProjectAsFile(): Projektmetadaten ermittelt....? ähnelt.
        /// </summary>
        public static string NFProjectController_PrepareProjectAsFile_3 {
            get {
                return ResourceManager.GetString("NFProjectController_PrepareProjectAsFile_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFProjectController_PrepareProjectAsFile_Hinweis {
            get {
                return ResourceManager.GetString("NFProjectController_PrepareProjectAsFile_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex ähnelt.
        /// </summary>
        public static string NFProjectController_PrepareProjectAsFile_Elvobex {
            get {
                return ResourceManager.GetString("NFProjectController_PrepareProjectAsFile_Elvobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenAndSelectProject(): ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_OpenAndSelectProject_ {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_OpenAndSelectProject_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OpenAndSelectProject(): Das Projekt existiert nicht ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_OpenAndSelectProject_2 {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_OpenAndSelectProject_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt öffnen ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_OpenAndSelectProject_Projekt_öffnen {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_OpenAndSelectProject_Projekt_öffnen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RefreshNavigation(): ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_RefreshNavigation_ {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_RefreshNavigation_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RefreshNavigation(): Erzeuge Instanz. ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_RefreshNavigation_2 {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_RefreshNavigation_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RefreshNavigation(): Instanz erzeugt. ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_RefreshNavigation_3 {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_RefreshNavigation_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RefreshNavigation(): Dauer Initialisierung von Elvobex Projektspeicher: {0}:{1}:{2}.{3} ähnelt.
        /// </summary>
        public static string NFProjectNavigationViewModel_RefreshNavigation_Dauer_Initialisierung_von_Elvobex_Projektspeicher___0_____1_00___2_00___3_00_ {
            get {
                return ResourceManager.GetString("NFProjectNavigationViewModel_RefreshNavigation_Dauer_Initialisierung_von_Elvobex" +
                    "_Projektspeicher___0_____1_00___2_00___3_00_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Relationsspalte &apos;{0}&apos; ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Tabellenspalte &apos;{0}&apos; ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnAddRelationColumn_Neue_Tabellenspalte__0_ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnAddRelationColumn_Neue_Tabellenspalte__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Projekt besitzt keine zu wartenden Elemente! ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnMaintenance_Das_Projekt_besitzt_keine_zu_wartenden_Elemente_ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnMaintenance_Das_Projekt_besitzt_keine_zu_wartenden_Element" +
                    "e_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projekt Wartung ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnMaintenance_Projekt_Wartung {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnMaintenance_Projekt_Wartung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu wartende Elemente wurden erkannt und erfolgreich aktualisiert bzw. bereinigt! ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnMaintenance_Zu_wartende_Elemente_wurden_erkannt_und_erfolgreich_aktualisiert_bzw__bereinigt_ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnMaintenance_Zu_wartende_Elemente_wurden_erkannt_und_erfol" +
                    "greich_aktualisiert_bzw__bereinigt_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Wurzel-Strukturpunkte ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewSubNode_Neue_Wurzel_Strukturpunkte {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewSubNode_Neue_Wurzel_Strukturpunkte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Sammelordner ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Dokumentenordner ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Akte / Neues Aktenzeichen ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Schlagwortklasse ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Vorlagensatz ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewTemplateSet {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewTemplateSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Textvorlage ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnNewTextEditorTemplate {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnNewTextEditorTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie wirklich alle leeren Relationsspalten entfernen? ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leeren_Relationspalten_entfernen_ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leere" +
                    "n_Relationspalten_entfernen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherheitsabfrage ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte blenden Sie zunächst die Ansicht `Eigenschaften` ein: unter Ribbonmenü: Start-&gt; Benutzeroberfläche -&gt;... ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnShowProperties_Bitte_blenden_Sie_zunächst_die_Ansicht__Eigenschaften__ein__unter_Ribbonmenü__Start_____Benutzeroberfläche___ {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnShowProperties_Bitte_blenden_Sie_zunächst_die_Ansicht__Eigens" +
                    "chaften__ein__unter_Ribbonmenü__Start_____Benutzeroberfläche___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex ähnelt.
        /// </summary>
        public static string NFProjectNodeViewModel_OnShowProperties_Elvobex {
            get {
                return ResourceManager.GetString("NFProjectNodeViewModel_OnShowProperties_Elvobex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Mehrfachauswahl) ähnelt.
        /// </summary>
        public static string NFProjectRibbonTabViewModel_TreeNodesSelected__Mehrfachauswahl_ {
            get {
                return ResourceManager.GetString("NFProjectRibbonTabViewModel_TreeNodesSelected__Mehrfachauswahl_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hyperlink erzeugen nach?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_nach__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_nach__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hyperlink erzeugen unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hyperlink erzeugen vor?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_vor__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_vor__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopie erzeugen nach?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Kopie_erzeugen_nach__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Kopie_erzeugen_nach__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopie erzeugen unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopie erzeugen vor?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Kopie_erzeugen_vor__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Kopie_erzeugen_vor__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronkopie erzeugen nach?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_nach__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_nach__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronkopie erzeugen unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Synchronkopie erzeugen vor?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_vor__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_vor__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verknüpfung erzeugen nach?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_nach__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_nach__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verknüpfung erzeugen unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verknüpfung erzeugen vor?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_vor__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_vor__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verschieben nach?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verschieben_nach__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verschieben_nach__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verschieben unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verschieben_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verschieben_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verschieben vor?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Verschieben_vor__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Verschieben_vor__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zur Liste? (Kopie?) unter... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Zur_Liste__Kopie__unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Zur_Liste__Kopie__unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zur Liste? (Verschieben?) unter... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Zur_Liste__Verschieben__unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Zur_Liste__Verschieben__unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zur Liste unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Zur_Liste_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Zur_Liste_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zur Struktur unter?... ähnelt.
        /// </summary>
        public static string NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__ {
            get {
                return ResourceManager.GetString("NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LoadExpandedState(): ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_LoadExpandedState_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_LoadExpandedState_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestätigung ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_LoadExpandedState_Bestätigung {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_LoadExpandedState_Bestätigung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MoveTreeNodes(): ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_MoveTreeNodes_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_MoveTreeNodes_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MoveTreeNodes(): Übergebene Nodes werden Synchronisiert... ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_MoveTreeNodes_2 {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_MoveTreeNodes_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operation nicht möglich ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_MoveTreeNodes_Operation_nicht_möglich {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_MoveTreeNodes_Operation_nicht_möglich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Strukturpunkt mit Anbindung verschieben ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_MoveTreeNodes_Strukturpunkt_mit_Anbindung_verschieben {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_MoveTreeNodes_Strukturpunkt_mit_Anbindung_verschieben", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UpdateFilePaginationWorker_RunWorkerCompleted(): ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UpdateFilePaginationWorker_RunWorkerCompleted(): -&gt;Hole Akte.. ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_2 {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Paginierung der Akte konnte nicht vollständig ausgeführt werden! ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_konnte_nicht_vollständig_ausgeführt_werden_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginier" +
                    "ung_der_Akte_konnte_nicht_vollständig_ausgeführt_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Paginierung der Akte wurde erfolgreich erzeugt bzw. aktualisiert! ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_wurde_erfolgreich_erzeugt_bzw__aktualisiert_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginier" +
                    "ung_der_Akte_wurde_erfolgreich_erzeugt_bzw__aktualisiert_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Paginierung der Akte wurde vorzeitig abgebrochen! ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_wurde_vorzeitig_abgebrochen_ {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginier" +
                    "ung_der_Akte_wurde_vorzeitig_abgebrochen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Fehler {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Fehler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis ähnelt.
        /// </summary>
        public static string NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Hinweis {
            get {
                return ResourceManager.GetString("NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Hinweis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anbindungsziel ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_Anbindungsziel {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_Anbindungsziel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blatt ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_Blatt {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_Blatt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seite ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_Seite {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_Seite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die URI ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_URI {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_URI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziel-Wert ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ziel/Wert ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert__2_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert__2_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Informationen ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Klassische Dateiverwaltung unter ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Klassische_Dateiverwaltung_unter {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Klassische_Dateiverwaltung_unter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ort ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Ort {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Ort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwortgeschützt ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Passwortgeschützt {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Passwortgeschützt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volltextindex ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Volltextindex {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Volltextindex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bemerkungen ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_StructureNodePropertiesMetaData_Bemerkungen {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_StructureNodePropertiesMetaData_Bemerkungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_StructureNodePropertiesMetaData_Datum {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_StructureNodePropertiesMetaData_Datum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Titel ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_StructureNodePropertiesMetaData_Titel {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_StructureNodePropertiesMetaData_Titel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Typ ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relationsspalte ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ListItemPropertiesMetaData_Relationsspalte {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ListItemPropertiesMetaData_Relationsspalte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlagwörter ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tabellenspalte ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ListItemPropertiesMetaData_Tabellenspalte {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ListItemPropertiesMetaData_Tabellenspalte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisiert am ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_am {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_am", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisiert an ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_an {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_an", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisiert durch ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_durch {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_durch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anbindungen ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Anbindungen {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Anbindungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basis ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Basis {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Basis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Projektname (editierbar) ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Der_Projektname__editierbar__ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Der_Projektname__editierbar__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anzahl der in diesem Projekt gespeicherten Anbindungen... ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Anbindungen_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gesp" +
                    "eicherten_Anbindungen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anzahl der in diesem Projekt gespeicherten Objekte... ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Objekte_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gesp" +
                    "eicherten_Objekte_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anzahl der in diesem Projekt gespeicherten Strukturpunkte... ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Strukturpunkte_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gesp" +
                    "eicherten_Strukturpunkte_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anzahl der in diesem Projekt gespeicherten Verweise... ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Verweise_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gesp" +
                    "eicherten_Verweise_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstellt am ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_am {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_am", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstellt an ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_an {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_an", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstellt durch ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_durch {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_durch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Klassische Dateiverwaltung ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Klassische_Dateiverwaltung {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Klassische_Dateiverwaltung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meldung bei letzter Synchronisation ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Meldung_bei_letzter_Synchronisation {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Meldung_bei_letzter_Synchronisation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projektname ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Projektname {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Projektname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Projektverzeichnis ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Projektverzeichnis {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Projektverzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statistik ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Statistik {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Statistik", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Strukturpunkte ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Strukturpunkte {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Strukturpunkte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verweise ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Verweise {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Verweise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zuletzt synchronisiert am ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_am {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_am", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zuletzt synchronisiert durch ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_durch {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_durch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateispeicher (Ort) ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Ort_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Ort_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dateispeicher (Typ) ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Typ_ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Typ_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Name des Elvobex Projektspeichers (editierbar) ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Der_Name_des_Elvobex_Projektspeichers__editierbar__ {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Der_Name_des_Elvobex_Projektspei" +
                    "chers__editierbar__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download Verzeichnis ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Download_Verzeichnis {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Download_Verzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Identität ähnelt.
        /// </summary>
        public static string NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität {
            get {
                return ResourceManager.GetString("NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität", resourceCulture);
            }
        }
    }
}
