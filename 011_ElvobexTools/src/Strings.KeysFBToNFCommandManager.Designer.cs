namespace Elvobex.Tools {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {
        
        public static string _fbfcb89b_c2a7_4456_9db7_5df3f0e237c6 {
            get {
                return ResourceManager.GetString("_fbfcb89b_c2a7_4456_9db7_5df3f0e237c6", resourceCulture);
            }
        }
        
        
        public static string _fbfec201_35fe_4788_a51b_a86e729b5e4d {
            get {
                return ResourceManager.GetString("_fbfec201_35fe_4788_a51b_a86e729b5e4d", resourceCulture);
            }
        }
        
        
        public static string _fc2f2b53_3a14_4391_a81a_a1b3eba1a676 {
            get {
                return ResourceManager.GetString("_fc2f2b53_3a14_4391_a81a_a1b3eba1a676", resourceCulture);
            }
        }
        
        
        public static string _fc38e47d_815f_489f_a619_3fcba24ce96d {
            get {
                return ResourceManager.GetString("_fc38e47d_815f_489f_a619_3fcba24ce96d", resourceCulture);
            }
        }
        
        
        public static string _fc4492d9_f59f_416b_908f_d867343783ba {
            get {
                return ResourceManager.GetString("_fc4492d9_f59f_416b_908f_d867343783ba", resourceCulture);
            }
        }
        
        
        public static string _fc5e8602_d4a4_4ac5_94a1_941b5c47acad {
            get {
                return ResourceManager.GetString("_fc5e8602_d4a4_4ac5_94a1_941b5c47acad", resourceCulture);
            }
        }
        
        
        public static string _fc8587e1_3349_4ab1_9e05_01297d06995c {
            get {
                return ResourceManager.GetString("_fc8587e1_3349_4ab1_9e05_01297d06995c", resourceCulture);
            }
        }
        
        
        public static string _fc8c0401_b9f0_45b9_90a1_ccd5056d731e {
            get {
                return ResourceManager.GetString("_fc8c0401_b9f0_45b9_90a1_ccd5056d731e", resourceCulture);
            }
        }
        
        
        public static string _fc99cde3_71de_427e_ab0e_7f6cc71e1acc {
            get {
                return ResourceManager.GetString("_fc99cde3_71de_427e_ab0e_7f6cc71e1acc", resourceCulture);
            }
        }
        
        
        public static string _fcbaac36_b707_40d6_88c0_8d312b67421c {
            get {
                return ResourceManager.GetString("_fcbaac36_b707_40d6_88c0_8d312b67421c", resourceCulture);
            }
        }
        
        
        public static string _fce90331_46be_44c9_bd63_4f1f1e6e8bb1 {
            get {
                return ResourceManager.GetString("_fce90331_46be_44c9_bd63_4f1f1e6e8bb1", resourceCulture);
            }
        }
        
        
        public static string _fd206f62_4443_4177_ac86_9d3a1e14ca66 {
            get {
                return ResourceManager.GetString("_fd206f62_4443_4177_ac86_9d3a1e14ca66", resourceCulture);
            }
        }
        
        
        public static string _fd39fef3_6881_4a8b_90af_68a6dcb76729 {
            get {
                return ResourceManager.GetString("_fd39fef3_6881_4a8b_90af_68a6dcb76729", resourceCulture);
            }
        }
        
        
        public static string _FD71E48A_20E0_4289_8572_7224FFB46C67 {
            get {
                return ResourceManager.GetString("_FD71E48A-20E0-4289-8572-7224FFB46C67", resourceCulture);
            }
        }
        
        
        public static string _fdab1dea_b8a5_4166_9d46_cfd5cc9055cd {
            get {
                return ResourceManager.GetString("_fdab1dea_b8a5_4166_9d46_cfd5cc9055cd", resourceCulture);
            }
        }
        
        
        public static string _fdb55632_abbf_4cc3_9ddf_a206a7841048 {
            get {
                return ResourceManager.GetString("_fdb55632_abbf_4cc3_9ddf_a206a7841048", resourceCulture);
            }
        }
        
        
        public static string _fdc85b69_0d98_4462_94d9_5e95b14afe9a {
            get {
                return ResourceManager.GetString("_fdc85b69_0d98_4462_94d9_5e95b14afe9a", resourceCulture);
            }
        }
        
        
        public static string _fdf76fbd_b804_40ef_8107_0a9c794e2fe7 {
            get {
                return ResourceManager.GetString("_fdf76fbd_b804_40ef_8107_0a9c794e2fe7", resourceCulture);
            }
        }
        
        
        public static string _fdf9046f_bb53_4ef7_a84a_1d62523562a6 {
            get {
                return ResourceManager.GetString("_fdf9046f_bb53_4ef7_a84a_1d62523562a6", resourceCulture);
            }
        }
        
        
        public static string _fe0616e9_1dee_446c_9e39_a69d2af29264 {
            get {
                return ResourceManager.GetString("_fe0616e9_1dee_446c_9e39_a69d2af29264", resourceCulture);
            }
        }
        
        
        public static string _fe29ad12_9e22_4e1a_9ea6_ea08f10fdf11 {
            get {
                return ResourceManager.GetString("_fe29ad12_9e22_4e1a_9ea6_ea08f10fdf11", resourceCulture);
            }
        }
        
        
        public static string _fe5e7d54_fa43_46e6_ab1e_01002bfdd948 {
            get {
                return ResourceManager.GetString("_fe5e7d54_fa43_46e6_ab1e_01002bfdd948", resourceCulture);
            }
        }
        
        
        public static string _fe6e9c84_91a4_438d_86fd_58503567fa9f {
            get {
                return ResourceManager.GetString("_fe6e9c84_91a4_438d_86fd_58503567fa9f", resourceCulture);
            }
        }
        
        
        public static string _febbac20_125e_487d_af95_6514e863f04b {
            get {
                return ResourceManager.GetString("_febbac20_125e_487d_af95_6514e863f04b", resourceCulture);
            }
        }
        
        
        public static string _fec47044_62ea_466f_9ed0_3821d2d7e554 {
            get {
                return ResourceManager.GetString("_fec47044_62ea_466f_9ed0_3821d2d7e554", resourceCulture);
            }
        }
        
        
        public static string _ff111b41_a74f_4fef_946f_25e2a549e853 {
            get {
                return ResourceManager.GetString("_ff111b41_a74f_4fef_946f_25e2a549e853", resourceCulture);
            }
        }
        
        
        public static string _ff5ba365_88d1_4e34_9c07_4ee9713fbfb3 {
            get {
                return ResourceManager.GetString("_ff5ba365_88d1_4e34_9c07_4ee9713fbfb3", resourceCulture);
            }
        }
        
        
        public static string _ff6233e8_edcd_41ce_b273_5e187d09df43 {
            get {
                return ResourceManager.GetString("_ff6233e8_edcd_41ce_b273_5e187d09df43", resourceCulture);
            }
        }
        
        
        public static string _ffaab87c_b2ee_4dcf_854b_7cb8114c6467 {
            get {
                return ResourceManager.GetString("_ffaab87c_b2ee_4dcf_854b_7cb8114c6467", resourceCulture);
            }
        }
        
        
        public static string _ffc162fa_fa08_41e0_ace7_68faec8cfcd5 {
            get {
                return ResourceManager.GetString("_ffc162fa_fa08_41e0_ace7_68faec8cfcd5", resourceCulture);
            }
        }
        
        
        public static string AttachmentTitle {
            get {
                return ResourceManager.GetString("AttachmentTitle", resourceCulture);
            }
        }
        
        
        public static string BasisverzeichnisFürAngebundeneDateien {
            get {
                return ResourceManager.GetString("BasisverzeichnisFürAngebundeneDateien", resourceCulture);
            }
        }
        
        
        public static string ExceptionDialogTitle {
            get {
                return ResourceManager.GetString("ExceptionDialogTitle", resourceCulture);
            }
        }
        
        
        public static string ExceptionFurtherExceptions {
            get {
                return ResourceManager.GetString("ExceptionFurtherExceptions", resourceCulture);
            }
        }
        
        
        public static string ExceptionMailBody {
            get {
                return ResourceManager.GetString("ExceptionMailBody", resourceCulture);
            }
        }
        
        
        public static string ExceptionMailBody2 {
            get {
                return ResourceManager.GetString("ExceptionMailBody2", resourceCulture);
            }
        }
        
        
        public static string ExceptionMailSendTo {
            get {
                return ResourceManager.GetString("ExceptionMailSendTo", resourceCulture);
            }
        }
        
        
        public static string ExceptionMailSubject {
            get {
                return ResourceManager.GetString("ExceptionMailSubject", resourceCulture);
            }
        }
        
        
        public static string ExceptionMessage {
            get {
                return ResourceManager.GetString("ExceptionMessage", resourceCulture);
            }
        }
        
        
        public static string ExceptionStackTrace {
            get {
                return ResourceManager.GetString("ExceptionStackTrace", resourceCulture);
            }
        }
        
        
        public static string ExceptionText {
            get {
                return ResourceManager.GetString("ExceptionText", resourceCulture);
            }
        }
        
        
        public static string ExceptionText2 {
            get {
                return ResourceManager.GetString("ExceptionText2", resourceCulture);
            }
        }
        
        
        public static string ExceptionTitleEngine {
            get {
                return ResourceManager.GetString("ExceptionTitleEngine", resourceCulture);
            }
        }
        
        
        public static string ExceptionTitleManager {
            get {
                return ResourceManager.GetString("ExceptionTitleManager", resourceCulture);
            }
        }
        
        
        public static string ExceptionTitleManager2 {
            get {
                return ResourceManager.GetString("ExceptionTitleManager2", resourceCulture);
            }
        }
        
        
        public static string ExportDocumentTemplateFilename {
            get {
                return ResourceManager.GetString("ExportDocumentTemplateFilename", resourceCulture);
            }
        }
        
        
        public static string FileHandler_Export_Adobe_PDF_Files____pdf____pdf_Adobe_PDF_A____pdf____pdf {
            get {
                return ResourceManager.GetString("FileHandler_Export_Adobe_PDF_Files____pdf____pdf_Adobe_PDF_A____pdf____pdf", resourceCulture);
            }
        }
        
        
        public static string FileHandler_Export_Exporting_to_PDF_A_not_possible {
            get {
                return ResourceManager.GetString("FileHandler_Export_Exporting_to_PDF_A_not_possible", resourceCulture);
            }
        }
        
        
        public static string FileHandler_Export_Please_check_digital_signature_settings_in_the_PDF_options_dialog_ {
            get {
                return ResourceManager.GetString("FileHandler_Export_Please_check_digital_signature_settings_in_the_PDF_options_dialog_", resourceCulture);
            }
        }
        
        
        public static string FileHandler_FileOpen_Datei_wählen {
            get {
                return ResourceManager.GetString("FileHandler_FileOpen_Datei_wählen", resourceCulture);
            }
        }
        
        
        public static string FileHandler_FileOpen_Unterstützte_Formate____rtf___doc___docx___html___htm___txt___pdf___tx____rtf___doc___docx___html___htm___txt___pdf___tx {
            get {
                return ResourceManager.GetString("FileHandler_FileOpen_Unterstützte_Formate____rtf___doc___docx___html___htm___txt___pdf___tx____rtf___doc___docx___html___htm___txt___pdf___tx", resourceCulture);
            }
        }
        
        
        public static string FileHandler_FileSaveAs_Der_Export_in_eine_PDF_A_Datei_wird_von_der_aktuellen_Elvobex_Lizenz_nicht_unterstützt_ {
            get {
                return ResourceManager.GetString("FileHandler_FileSaveAs_Der_Export_in_eine_PDF_A_Datei_wird_von_der_aktuellen_Elvobex_Lizenz_nicht_unterstützt_", resourceCulture);
            }
        }
        
        
        public static string FileHandler_FileSaveAs_Hinweis {
            get {
                return ResourceManager.GetString("FileHandler_FileSaveAs_Hinweis", resourceCulture);
            }
        }
        
        
        public static string FileHandler_FileSaveAs_Warning {
            get {
                return ResourceManager.GetString("FileHandler_FileSaveAs_Warning", resourceCulture);
            }
        }
        
        
        public static string FileHandler_RecentFileSelected_Question {
            get {
                return ResourceManager.GetString("FileHandler_RecentFileSelected_Question", resourceCulture);
            }
        }
        
        
        public static string FileHandler_RecentFileSelected_Save_changes_to_ {
            get {
                return ResourceManager.GetString("FileHandler_RecentFileSelected_Save_changes_to_", resourceCulture);
            }
        }
        
        
        public static string FileSheetBackShort {
            get {
                return ResourceManager.GetString("FileSheetBackShort", resourceCulture);
            }
        }
        
        
        public static string FileSheetFrontShort {
            get {
                return ResourceManager.GetString("FileSheetFrontShort", resourceCulture);
            }
        }
        
        
        public static string GoTo_lstPage_Selected_Page_ {
            get {
                return ResourceManager.GetString("GoTo_lstPage_Selected_Page_", resourceCulture);
            }
        }
        
        
        public static string GoTo_lstSection_Selected_Section_ {
            get {
                return ResourceManager.GetString("GoTo_lstSection_Selected_Section_", resourceCulture);
            }
        }

        
        public static string GoTo_lstSection_Selected_Section_2 {
            get {
                return ResourceManager.GetString("GoTo_lstSection_Selected_Section_2", resourceCulture);
            }
        }

        public static string HelpNotFound {
            get {
                return ResourceManager.GetString("HelpNotFound", resourceCulture);
            }
        }
        
        
        public static string LicenseRemoveMailBody {
            get {
                return ResourceManager.GetString("LicenseRemoveMailBody", resourceCulture);
            }
        }
        
        
        public static string LicenseRemoveMailBody2 {
            get {
                return ResourceManager.GetString("LicenseRemoveMailBody2", resourceCulture);
            }
        }
        
        
        public static string LicenseRemoveMailSubject {
            get {
                return ResourceManager.GetString("LicenseRemoveMailSubject", resourceCulture);
            }
        }

        public static string LicenseRequestMailBody {
            get {
                return ResourceManager.GetString("LicenseRequestMailBody", resourceCulture);
            }
        }
        
        
        public static string LicenseRequestMailBody2 {
            get {
                return ResourceManager.GetString("LicenseRequestMailBody2", resourceCulture);
            }
        }
        
        
        public static string LicenseRequestMailSendTo {
            get {
                return ResourceManager.GetString("LicenseRequestMailSendTo", resourceCulture);
            }
        }
        
        
        public static string LicenseRequestMailSubject {
            get {
                return ResourceManager.GetString("LicenseRequestMailSubject", resourceCulture);
            }
        }
        
        
        public static string LoadingAttachmentModule {
            get {
                return ResourceManager.GetString("LoadingAttachmentModule", resourceCulture);
            }
        }
        
        
        public static string LoadingDatailsModule {
            get {
                return ResourceManager.GetString("LoadingDatailsModule", resourceCulture);
            }
        }
        
        
        public static string LoadingDocumentModule {
            get {
                return ResourceManager.GetString("LoadingDocumentModule", resourceCulture);
            }
        }
        
        
        public static string LoadingExportImportModule {
            get {
                return ResourceManager.GetString("LoadingExportImportModule", resourceCulture);
            }
        }
        
        
        public static string LoadingItemsModule {
            get {
                return ResourceManager.GetString("LoadingItemsModule", resourceCulture);
            }
        }
        
        
        public static string LoadingNavigationModule {
            get {
                return ResourceManager.GetString("LoadingNavigationModule", resourceCulture);
            }
        }
        
        
        public static string LoadingProjectModule {
            get {
                return ResourceManager.GetString("LoadingProjectModule", resourceCulture);
            }
        }
        
        
        public static string LoadingPropertiesModule {
            get {
                return ResourceManager.GetString("LoadingPropertiesModule", resourceCulture);
            }
        }
        
        
        public static string LoadingRelationModule {
            get {
                return ResourceManager.GetString("LoadingRelationModule", resourceCulture);
            }
        }
        
        
        public static string LoadingSearchModule {
            get {
                return ResourceManager.GetString("LoadingSearchModule", resourceCulture);
            }
        }
        
        
        public static string LoadingViewerModule {
            get {
                return ResourceManager.GetString("LoadingViewerModule", resourceCulture);
            }
        }
        
        
        public static string LoadingVisualizationsModule {
            get {
                return ResourceManager.GetString("LoadingVisualizationsModule", resourceCulture);
            }
        }
        
        
        public static string MyProjectStore {
            get {
                return ResourceManager.GetString("MyProjectStore", resourceCulture);
            }
        }
        
        
        public static string NewProjectTitle {
            get {
                return ResourceManager.GetString("NewProjectTitle", resourceCulture);
            }
        }
        
        
        public static string NewRepositoryTypeOffline {
            get {
                return ResourceManager.GetString("NewRepositoryTypeOffline", resourceCulture);
            }
        }
        
        
        public static string NewRepositoryTypeSQLDB {
            get {
                return ResourceManager.GetString("NewRepositoryTypeSQLDB", resourceCulture);
            }
        }
        
        
        public static string NewRepositoryTypeStandard {
            get {
                return ResourceManager.GetString("NewRepositoryTypeStandard", resourceCulture);
            }
        }
        
        
        public static string NFAddJurisLinkView_Title_juris_Dokument_ID_als_Verweis_hinzufügen {
            get {
                return ResourceManager.GetString("NFAddJurisLinkView_Title_juris_Dokument_ID_als_Verweis_hinzufügen", resourceCulture);
            }
        }
        
        
        public static string NFAddJurisLinkViewModel_Title_juris_Dokument_ID_als_Verweis_hinzufügen {
            get {
                return ResourceManager.GetString("NFAddJurisLinkViewModel_Title_juris_Dokument_ID_als_Verweis_hinzufügen", resourceCulture);
            }
        }
        
        
        public static string NFAddUrlLinkView_Title_URL_als_Verweis_hinzufügen {
            get {
                return ResourceManager.GetString("NFAddUrlLinkView_Title_URL_als_Verweis_hinzufügen", resourceCulture);
            }
        }
        
        
        public static string NFAddUrlLinkViewModel_Title_URL_Link_hinzufügen {
            get {
                return ResourceManager.GetString("NFAddUrlLinkViewModel_Title_URL_Link_hinzufügen", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentApplicationJuris_StartAndShow_ {
            get {
                return ResourceManager.GetString("NFAttachmentApplicationJuris_StartAndShow_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentApplicationJuris_StartAndShow_Hinweis {
            get {
                return ResourceManager.GetString("NFAttachmentApplicationJuris_StartAndShow_Hinweis", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_AttachByDialog_Anbindungen_werden_erzeugt___ {
            get {
                return ResourceManager.GetString("NFAttachmentController_AttachByDialog_Anbindungen_werden_erzeugt___", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_AttachSilent_Anbindung_wird_erzeugt___ {
            get {
                return ResourceManager.GetString("NFAttachmentController_AttachSilent_Anbindung_wird_erzeugt___", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_AttachSilent_Die_Akte_enthält_bereits_einen_Verweis_auf_diese_PDF_Datei_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_AttachSilent_Die_Akte_enthält_bereits_einen_Verweis_auf_diese_PDF_Datei_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_AttachSilent_Eine_Akte_darf_nur_PDF_Dateien_als_Verweise_enthalten_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_AttachSilent_Eine_Akte_darf_nur_PDF_Dateien_als_Verweise_enthalten_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_AttachSilent_Es_ist_kein_Strukturpunkt_selektiert_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_AttachSilent_Es_ist_kein_Strukturpunkt_selektiert_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_ConvertAnnotationTextToRtf__Der_Text_Inhalt_des_HTML_Dokumentes_konnte_nicht_konvertiert_werden__ {
            get {
                return ResourceManager.GetString("NFAttachmentController_ConvertAnnotationTextToRtf__Der_Text_Inhalt_des_HTML_Dokumentes_konnte_nicht_konvertiert_werden__", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_GetRelationColumn__Unbenannt__ {
            get {
                return ResourceManager.GetString("NFAttachmentController_GetRelationColumn__Unbenannt__", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_MultipleAttachSilent_Die_Akte_enthält_bereits_Verweise_auf_eine_bzw__mehrere_der_PDF_Dateien_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_MultipleAttachSilent_Die_Akte_enthält_bereits_Verweise_auf_eine_bzw__mehrere_der_PDF_Dateien_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_OpenDocument_Das_Dokument_oder_die_Datei_existiert_nicht_bzw__konnte_nicht_gefunden_werden_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_OpenDocument_Das_Dokument_oder_die_Datei_existiert_nicht_bzw__konnte_nicht_gefunden_werden_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_OpenDocumentByAttachment_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_OpenDocumentByAttachment_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_OpenDocumentByAttachment_2 {
            get {
                return ResourceManager.GetString("NFAttachmentController_OpenDocumentByAttachment_2", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_PrivateCheckUploadPrerequisits_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_PrivateCheckUploadPrerequisits_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_PrivateCheckUploadPrerequisits_2 {
            get {
                return ResourceManager.GetString("NFAttachmentController_PrivateCheckUploadPrerequisits_2", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_PrivateCheckUploadPrerequisits_Bestätigung {
            get {
                return ResourceManager.GetString("NFAttachmentController_PrivateCheckUploadPrerequisits_Bestätigung", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_PrivateCheckUploadPrerequisits_Datei_existiert_bereits {
            get {
                return ResourceManager.GetString("NFAttachmentController_PrivateCheckUploadPrerequisits_Datei_existiert_bereits", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_ShowAttachmentDialog_Hinweis {
            get {
                return ResourceManager.GetString("NFAttachmentController_ShowAttachmentDialog_Hinweis", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentController_ShowAttachmentDialog_Sie_besitzen_keine_Schreibrechte_für_das_aktuelle_Projekt_oder_es_ist_kein_Projekt_geöffnet_ {
            get {
                return ResourceManager.GetString("NFAttachmentController_ShowAttachmentDialog_Sie_besitzen_keine_Schreibrechte_für_das_aktuelle_Projekt_oder_es_ist_kein_Projekt_geöffnet_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewModel__OkButtonText_Anbinden {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewModel__OkButtonText_Anbinden", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewModel_Initialize_Übernehmen {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewModel_Initialize_Übernehmen", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_ClearFormattingHandler__Normal_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_ClearFormattingHandler__Normal_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_EditBookmarkHandler_Target_name_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_EditBookmarkHandler_Target_name_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileOpenHandler_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileOpenHandler_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileOpenHandler_Bestätigung {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileOpenHandler_Bestätigung", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileOpenHandler_Fehler_beim_Öffnen {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileOpenHandler_Fehler_beim_Öffnen", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileOpenHandler_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileOpenHandler_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileSaveQuestion_Question {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileSaveQuestion_Question", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FileSaveQuestion_Save_changes_to_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FileSaveQuestion_Save_changes_to_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FontHighlightMoreColorsHandler_Font_Highlight_Color {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FontHighlightMoreColorsHandler_Font_Highlight_Color", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_FontMoreColorsHandler_Font_Color {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_FontMoreColorsHandler_Font_Color", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_LoadStringInTextEditor_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_LoadStringInTextEditor_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_LoadStringInTextEditor_____Unbekanntes_Textformat____ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_LoadStringInTextEditor_____Unbekanntes_Textformat____", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_LoadStringInTextEditor_Elvobex_Manager {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_LoadStringInTextEditor_Elvobex_Manager", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_MergePrint_Merge_failed___0_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_MergePrint_Merge_failed___0_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Browse_for_Folder {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Browse_for_Folder", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Merge_failed__ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Merge_failed__", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Merge_successful___0__documents_were_created_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_MergeToMultipleFiles_Merge_successful___0__documents_were_created_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_RefreshCheckedNodesList__Leer_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_RefreshCheckedNodesList__Leer_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_RemoveHF_Use_only_TXTextControl_HeaderFooterType_Header_or_TXTextControl_HeaderFooterType_Footer_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_RemoveHF_Use_only_TXTextControl_HeaderFooterType_Header_or_TXTextControl_HeaderFooterType_Footer_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_SelectDataSource_Extensible_Markup_Language____xml____xml {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_SelectDataSource_Extensible_Markup_Language____xml____xml", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_Drop_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_Drop_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_Drop_Bestätigung {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_Drop_Bestätigung", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_Drop_Fehler_beim_Öffnen {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_Drop_Fehler_beim_Öffnen", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_Drop_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_Drop_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_HypertextLinkClicked_ {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_HypertextLinkClicked_", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_HypertextLinkClicked_Hyperlink_Fehler {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_HypertextLinkClicked_Hyperlink_Fehler", resourceCulture);
            }
        }
        
        
        public static string NFAttachmentDialogViewUserControl_TxTextControl_KeyDown_Error_saving_document {
            get {
                return ResourceManager.GetString("NFAttachmentDialogViewUserControl_TxTextControl_KeyDown_Error_saving_document", resourceCulture);
            }
        }

        public static string NFBitmapViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_ {
            get {
                return ResourceManager.GetString("NFBitmapViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_", resourceCulture);
            }
        }
        
        
        public static string NFBitmapViewerViewModel_OnNotImplemented_Hinweis {
            get {
                return ResourceManager.GetString("NFBitmapViewerViewModel_OnNotImplemented_Hinweis", resourceCulture);
            }
        }
        
        
        public static string NFComApplication_CreateOpenProject_Neues_Projekt__0_g_ {
            get {
                return ResourceManager.GetString("NFComApplication_CreateOpenProject_Neues_Projekt__0_g_", resourceCulture);
            }
        }
        
        
        public static string NFCommandManager_RedoEditWorker_Wiederherstellen____ {
            get {
                return ResourceManager.GetString("NFCommandManager_RedoEditWorker_Wiederherstellen____", resourceCulture);
            }
        }
        
        public static string NFCommandManager_UndoEditWorker_Rückgängig____ {
            get {
                return ResourceManager.GetString("NFCommandManager_UndoEditWorker_Rückgängig____", resourceCulture);
            }
        }

    }
}
