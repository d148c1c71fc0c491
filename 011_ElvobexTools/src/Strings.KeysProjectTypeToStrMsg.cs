/*
 * Exposes localized UI and message texts as static read-only properties of the partial Strings
 * class. Each getter looks up the resource key equal to its own property name through the shared
 * ResourceManager, passing resourceCulture as the culture. Nothing is cached here, so each read
 * repeats the lookup and reflects the culture in effect at that moment.
 */
namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string ProjectTypeSubjectPrincipalMappings {
            get {
                // GetString falls back through parent cultures to the neutral resources. A null
                // resourceCulture means the current UI culture is used, and a key found in no
                // culture yields null rather than an exception.
                return ResourceManager.GetString("ProjectTypeSubjectPrincipalMappings", resourceCulture);
            }
        }
        
        public static string ProjectTypeTags {
            get {
                return ResourceManager.GetString("ProjectTypeTags", resourceCulture);
            }
        }
        
        public static string ProjectTypeTemplate {
            get {
                return ResourceManager.GetString("ProjectTypeTemplate", resourceCulture);
            }
        }
        
        public static string ProjectTypeTextTemplates {
            get {
                return ResourceManager.GetString("ProjectTypeTextTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key contains a non-ASCII character, so the resource entry must match it exactly,
        /// including the sharp s, or the lookup returns null.
        /// </summary>
        public static string Schließen {
            get {
                return ResourceManager.GetString("Schließen", resourceCulture);
            }
        }
        
        public static string SelectFilesForAttachment {
            get {
                return ResourceManager.GetString("SelectFilesForAttachment", resourceCulture);
            }
        }
        
        public static string SettingsAttachmentsViewModel_OnSelectAttachmentPoolFolder_OrdnerFürGlobalenAnbindungsPool {
            get {
                // The two literals are joined at compile time into one constant key identical to
                // the property name; the split only affects layout.
                return ResourceManager.GetString("SettingsAttachmentsViewModel_OnSelectAttachmentPoolFolder_OrdnerFürGlobalenAnbindun" +
                        "gsPool", resourceCulture);
            }
        }
        
        public static string ShowMessageBox_Title_Elvobex_Manager {
            get {
                return ResourceManager.GetString("ShowMessageBox_Title_Elvobex_Manager", resourceCulture);
            }
        }

        public static string SplashInit {
            get {
                return ResourceManager.GetString("SplashInit", resourceCulture);
            }
        }
        
        public static string SplashLastInits {
            get {
                return ResourceManager.GetString("SplashLastInits", resourceCulture);
            }
        }
        
        public static string StandardTextEditorTemplateFilename {
            get {
                return ResourceManager.GetString("StandardTextEditorTemplateFilename", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string is matched exactly, so renaming or renumbering one of these numbered
        /// resource entries must be mirrored in its getter.
        /// </summary>
        public static string strMsgFileHandler01 {
            get {
                return ResourceManager.GetString("strMsgFileHandler01", resourceCulture);
            }
        }
        
        public static string strMsgFileHandler02 {
            get {
                return ResourceManager.GetString("strMsgFileHandler02", resourceCulture);
            }
        }
        
        public static string strMsgPDFOptionsDlg01 {
            get {
                return ResourceManager.GetString("strMsgPDFOptionsDlg01", resourceCulture);
            }
        }
        
        public static string strMsgPDFOptionsDlg02 {
            get {
                return ResourceManager.GetString("strMsgPDFOptionsDlg02", resourceCulture);
            }
        }
        
        public static string strMsgPDFOptionsDlg03 {
            // As with every getter here, a missing entry reaches callers as null.
            get {
                return ResourceManager.GetString("strMsgPDFOptionsDlg03", resourceCulture);
            }
        }
    }
}
