namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string NFShellViewWindow_Window_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__ {
            get {
                return ResourceManager.GetString("NFShellViewWindow_Window_Closing_Es_laufen_noch_Hintergrundprozesse__Um_den_Elvobex_Manager_zu_beenden__warten_Sie_bitte_entweder_auf_die_Beendigung_dieser_Prozesse_oder_brechen_Sie_die_Prozesse_vorzeitig_ab__siehe_Schaltfläche_unten_rechts_in_der_Statuszeile__", resourceCulture);
            }
        }
        
        public static string NFShellViewWindow_Window_ContentRendered_ {
            get {
                return ResourceManager.GetString("NFShellViewWindow_Window_ContentRendered_", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_NFStartPageViewModel_Version__0___32_Bit_ {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_NFStartPageViewModel_Version__0___32_Bit_", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_OnOpenProject_Elvobex_Projekt_Datei____nfdat___nf5____nfdat___nf5 {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_OnOpenProject_Elvobex_Projekt_Datei____nfdat___nf5____nfdat___nf5", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_OnOpenProject_Elvobex_Projektdatei_wählen {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_OnOpenProject_Elvobex_Projektdatei_wählen", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_ProjectOpened_ {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_ProjectOpened_", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_SelectedRecentStructureItem_ {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_SelectedRecentStructureItem_", resourceCulture);
            }
        }
        
        public static string NFStartPageViewModel_SelectedRecentStructureItem_Projekt_öffnen {
            get {
                return ResourceManager.GetString("NFStartPageViewModel_SelectedRecentStructureItem_Projekt_öffnen", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Tabellenspalte__0_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Tabellenspalte__0_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnAttachDocument_Datei_wählen {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnAttachDocument_Datei_wählen", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnAttachDocument_Sicherheitsabfrage {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnAttachDocument_Sicherheitsabfrage", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Strukturpunkts___0___wirklich_entfernen_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Strukturpunkts___0___wirklich_entfernen_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewählten_Strukturpunkte_wirklich_entfernen_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewählten_Strukturpunkte_wirklich_entfernen_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnInsertAsChildLink_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnInsertAsChildLink_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnInsertAsChild_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnInsertAsChild_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnInsertAsChildLink_Hinweis {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnInsertAsChildLink_Hinweis", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewEmptyListItem_Neuer_Kommentar {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewEmptyListItem_Neuer_Kommentar", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewNode_Neue_Strukturpunkte__Geschwister_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewNode_Neue_Strukturpunkte__Geschwister_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNode_Neue_Unter_Strukturpunkte__Kinder_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNode_Neue_Unter_Strukturpunkte__Kinder_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeBooleanAnd_UND {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeBooleanAnd_UND", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeBooleanNot_NICHT {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeBooleanNot_NICHT", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeBooleanOr_ODER {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeBooleanOr_ODER", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodeProperty_Neues_Schlagwort {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodeProperty_Neues_Schlagwort", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leeren_Relationspalten_am_aktuellen_Strukturpunkt_entfernen_ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leeren_Relationspalten_am_aktuellen_Strukturpunkt_entfernen_", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnUpdateFilePagination_Paginierung_der_Akte_läuft___ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnUpdateFilePagination_Paginierung_der_Akte_läuft___", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___ {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnViewDocument_Bitte_aktivieren_Sie_zunächst_das_Modul__Schnellansicht__über_das_Ribbon_Menü__Start___dort_im_Bereich__Benutzeroberfläche___", resourceCulture);
            }
        }
        
        public static string NFStructureNodeNodeViewModel_OnViewDocument_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFStructureNodeNodeViewModel_OnViewDocument_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFSyncCopiesDialogViewUserControl_Title_Synchronkopien__Übersicht_ {
            get {
                return ResourceManager.GetString("NFSyncCopiesDialogViewUserControl_Title_Synchronkopien__Übersicht_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileNewHandler_Bestätigung {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileNewHandler_Bestätigung", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileNewHandler_Möchten_Sie_den_gesamten_Inhalt_löschen_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileNewHandler_Möchten_Sie_den_gesamten_Inhalt_löschen_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileOpenHandler_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileOpenHandler_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileOpenHandler_Fehler_beim_Öffnen {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileOpenHandler_Fehler_beim_Öffnen", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileOpenHandler_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileOpenHandler_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileSaveAsHandler_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileSaveAsHandler_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileSaveAsHandler_Fehler_beim_Speichern {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileSaveAsHandler_Fehler_beim_Speichern", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileSaveQuestion_Question {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileSaveQuestion_Question", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FileSaveQuestion_Save_changes_to_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FileSaveQuestion_Save_changes_to_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_FontHighlightMoreColorsHandler_Font_Highlight_Color {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_FontHighlightMoreColorsHandler_Font_Highlight_Color", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_InsertBookmarkHandler_Target_name_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_InsertBookmarkHandler_Target_name_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_LoadStringInTextEditor_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_LoadStringInTextEditor_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_LoadStringInTextEditor_____Unbekanntes_Textformat____ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_LoadStringInTextEditor_____Unbekanntes_Textformat____", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_LoadStringInTextEditor_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_LoadStringInTextEditor_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_MergePrint_Merge_failed___0_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_MergePrint_Merge_failed___0_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_MergeToMultipleFiles_Browse_for_Folder {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_MergeToMultipleFiles_Browse_for_Folder", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_failed__ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_failed__", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_successful___0__documents_were_created_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_MergeToMultipleFiles_Merge_successful___0__documents_were_created_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_RemoveHF_Use_only_TXTextControl_HeaderFooterType_Header_or_TXTextControl_HeaderFooterType_Footer_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_RemoveHF_Use_only_TXTextControl_HeaderFooterType_Header_or_TXTextControl_HeaderFooterType_Footer_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_SelectDataSource_Extensible_Markup_Language____xml____xml {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_SelectDataSource_Extensible_Markup_Language____xml____xml", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_Drop_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_Drop_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_Drop_Bestätigung {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_Drop_Bestätigung", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_Drop_Fehler_beim_Öffnen {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_Drop_Fehler_beim_Öffnen", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_Drop_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_Drop_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_ {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_Hyperlink_Fehler {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_HypertextLinkClicked_Hyperlink_Fehler", resourceCulture);
            }
        }
        
        public static string NFTextEditorViewUserControl_TxTextControl_KeyDown_Error_saving_document {
            get {
                return ResourceManager.GetString("NFTextEditorViewUserControl_TxTextControl_KeyDown_Error_saving_document", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___ {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_AddDroppedMailMessageWithAttachments_Ausnahme_bei_der_Extraktion_der_E_Mail_Anbindung___0___", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_ {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_ {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Diese_Einfüge_Operation_ist_nicht_möglich__Das_Quell_Projekt_darf_vorher_nicht_geschlossen_werden_", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_AddNodesFromClipboardAsChildren_Operation_nicht_möglich", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNewSubNodeQueryListItems_Neue_Abfrage_für_Verweise {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNewSubNodeQueryListItems_Neue_Abfrage_für_Verweise", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Ergebnis__Verknüpfungen_auf_Strukturpunkte_ {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Ergebnis__Verknüpfungen_auf_Strukturpunkte_", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Filter", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Neue_Abfrage_für_Strukturpunkte {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Neue_Abfrage_für_Strukturpunkte", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNewSubNodeQueryStructureNodes_Sortierung", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFTreeNodeViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFTreeNodeViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFUpdaterView_Title_Elvobex_7_Update_Prüfung {
            get {
                return ResourceManager.GetString("NFUpdaterView_Title_Elvobex_7_Update_Prüfung", resourceCulture);
            }
        }
        
        public static string NFViewerController_AddSheetNumbersAsAnnotations_ {
            get {
                return ResourceManager.GetString("NFViewerController_AddSheetNumbersAsAnnotations_", resourceCulture);
            }
        }
        
        public static string NFViewerController_AddSheetNumbersAsAnnotations_2 {
            get {
                return ResourceManager.GetString("NFViewerController_AddSheetNumbersAsAnnotations_2", resourceCulture);
            }
        }
        
        public static string NFViewerController_AddSheetNumbersAsAnnotations_3 {
            get {
                return ResourceManager.GetString("NFViewerController_AddSheetNumbersAsAnnotations_3", resourceCulture);
            }
        }
        
        public static string NFViewerController_AddSheetNumbersAsAnnotations_Dateisperre {
            get {
                return ResourceManager.GetString("NFViewerController_AddSheetNumbersAsAnnotations_Dateisperre", resourceCulture);
            }
        }
        
        public static string NFViewerController_AddSheetNumbersAsAnnotations_Fehler {
            get {
                return ResourceManager.GetString("NFViewerController_AddSheetNumbersAsAnnotations_Fehler", resourceCulture);
            }
        }
        
        public static string NFViewerController_SaveAndRemoveExistingAnnotations_Es_ist_ein_Fehler_beim_Extrahieren_und_Löschen_der_Annotationen_in_der_Datei___0___aufgetreten_ {
            get {
                return ResourceManager.GetString("NFViewerController_SaveAndRemoveExistingAnnotations_Es_ist_ein_Fehler_beim_Extrahieren_und_Löschen_der_Annotationen_in_der_Datei___0___aufgetreten_", resourceCulture);
            }
        }
        
        public static string NFViewerModule_Initialize_ {
            get {
                return ResourceManager.GetString("NFViewerModule_Initialize_", resourceCulture);
            }
        }
        
        public static string NFViewerModule_Initialize_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFViewerModule_Initialize_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFViewerView_Clear_ {
            get {
                return ResourceManager.GetString("NFViewerView_Clear_", resourceCulture);
            }
        }
        
        public static string NFViewerView_Clear_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFViewerView_Clear_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFViewerView_OpenPdfFile_EXTERN {
            get {
                return ResourceManager.GetString("NFViewerView_OpenPdfFile_EXTERN", resourceCulture);
            }
        }
        
        public static string NFViewerView_OpenPdfFile_OUT_OF_BAND {
            get {
                return ResourceManager.GetString("NFViewerView_OpenPdfFile_OUT_OF_BAND", resourceCulture);
            }
        }
        
        public static string NFViewerView_PlayAudio_ {
            get {
                return ResourceManager.GetString("NFViewerView_PlayAudio_", resourceCulture);
            }
        }
        
        public static string NFViewerView_PlayVideo_ {
            get {
                return ResourceManager.GetString("NFViewerView_PlayVideo_", resourceCulture);
            }
        }
        
        public static string NFViewerView_ShowBitmapFile_ {
            get {
                return ResourceManager.GetString("NFViewerView_ShowBitmapFile_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnAttachToStructure_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnAttachToStructure_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnAttachViaDialog_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnAttachViaDialog_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnLoadFile_Datei_wählen {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnLoadFile_Datei_wählen", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnLoadFile_Unterstütze_Formate___pdf___jpg___jpeg___tif___tiff___png___bmp___wav___mp3___m4a___avi___wmv___mpg___mpeg___mp4_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnLoadFile_Unterstütze_Formate___pdf___jpg___jpeg___tif___tiff___png___bmp___wav___mp3___m4a___avi___wmv___mpg___mpeg___mp4_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFViewerViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        public static string NFViewerViewModel_ViewPdfByAttachmentInfo__AKTEN_Anzeige {
            get {
                return ResourceManager.GetString("NFViewerViewModel_ViewPdfByAttachmentInfo__AKTEN_Anzeige", resourceCulture);
            }
        }
        
        public static string NFViewFileSheetView_Title_Gehe_zu_Blatt_der_Akte {
            get {
                return ResourceManager.GetString("NFViewFileSheetView_Title_Gehe_zu_Blatt_der_Akte", resourceCulture);
            }
        }
        
        public static string NFViewFileSheetViewModel_Initialize_Blattnummer__1____0___ {
            get {
                return ResourceManager.GetString("NFViewFileSheetViewModel_Initialize_Blattnummer__1____0___", resourceCulture);
            }
        }
        
        public static string NFViewModel_LogAndShowNonCriticalError_ {
            get {
                return ResourceManager.GetString("NFViewModel_LogAndShowNonCriticalError_", resourceCulture);
            }
        }
        
        public static string NFViewModel_LogAndShowNonCriticalError_Unkritischer_Fehler {
            get {
                return ResourceManager.GetString("NFViewModel_LogAndShowNonCriticalError_Unkritischer_Fehler", resourceCulture);
            }
        }
        
        public static string NFViewModel_LogAndShowNonCriticalError_Während_der_Ausführung_der_Operation_trat_ein_Fehler_auf {
            get {
                return ResourceManager.GetString("NFViewModel_LogAndShowNonCriticalError_Während_der_Ausführung_der_Operation_trat_ein_Fehler_auf", resourceCulture);
            }
        }
        
        public static string ElvobexManagerDialogTitle {
            get {
                return ResourceManager.GetString("ElvobexManagerDialogTitle", resourceCulture);
            }
        }
        
        public static string Page {
            get {
                return ResourceManager.GetString("Page", resourceCulture);
            }
        }
        
        public static string Pages {
            get {
                return ResourceManager.GetString("Pages", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_2 {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_2", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_Specifies_an_image_ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_Specifies_an_image_", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_Specifies_formatted_text_in_the_internal_TX_Text_Control_format_ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_Specifies_formatted_text_in_the_internal_TX_Text_Control_format_", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_Specifies_HTML_format__Hypertext_Markup_Language__ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_Specifies_HTML_format__Hypertext_Markup_Language__", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_Specifies_RTF_format__Rich_Text_Format__ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_Specifies_RTF_format__Rich_Text_Format__", resourceCulture);
            }
        }
        
        public static string PasteSpecial_GetClipboardFormatDescription_Specifies_unformatted_text_ {
            get {
                return ResourceManager.GetString("PasteSpecial_GetClipboardFormatDescription_Specifies_unformatted_text_", resourceCulture);
            }
        }
        
        public static string PDFOptions_buttonBrowseCertFile_Click_Personal_Information_Exchange_File____pfx____pfx {
            get {
                return ResourceManager.GetString("PDFOptions_buttonBrowseCertFile_Click_Personal_Information_Exchange_File____pfx____pfx", resourceCulture);
            }
        }
        
        public static string ProgressLoading {
            get {
                return ResourceManager.GetString("ProgressLoading", resourceCulture);
            }
        }
        
        public static string ProjectTypeEFiles {
            get {
                return ResourceManager.GetString("ProjectTypeEFiles", resourceCulture);
            }
        }
        
        public static string ProjectTypeQueries {
            get {
                return ResourceManager.GetString("ProjectTypeQueries", resourceCulture);
            }
        }
        
        public static string ProjectTypeStandard {
            get {
                return ResourceManager.GetString("ProjectTypeStandard", resourceCulture);
            }
        }
    }
}
