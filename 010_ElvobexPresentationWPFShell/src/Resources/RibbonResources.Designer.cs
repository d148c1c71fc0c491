#pragma warning disable 1591

namespace Elvobex.Presentation.WPF.Shell.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RibbonResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RibbonResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((RibbonResources.resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elvobex.Presentation.WPF.Shell.Resources.RibbonResources", typeof(RibbonResources).Assembly);
                    RibbonResources.resourceMan = temp;
                }
                return RibbonResources.resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return RibbonResources.resourceCulture;
            }
            set {
                RibbonResources.resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Close => ResourceManager.GetString("Close", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Maximize.
        /// </summary>
        public static string Maximize => ResourceManager.GetString("Maximize", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Minimize.
        /// </summary>
        public static string Minimize => ResourceManager.GetString("Minimize", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        public static string Restore => ResourceManager.GetString("Restore", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Customize.
        /// </summary>
        public static string RibbonViewQATCustomize => ResourceManager.GetString("RibbonViewQATCustomize", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Minimize the Ribbon.
        /// </summary>
        public static string RibbonViewQATMinimize => ResourceManager.GetString("RibbonViewQATMinimize", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Restore the Ribbon.
        /// </summary>
        public static string RibbonViewQATRestore => ResourceManager.GetString("RibbonViewQATRestore", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Show on top of the RibbonView.
        /// </summary>
        public static string RibbonViewQATShowAbove => ResourceManager.GetString("RibbonViewQATShowAbove", resourceCulture);

        /// <summary>
        ///   Looks up a localized string similar to Show below the RibbonView.
        /// </summary>
        public static string RibbonViewQATShowBelow => ResourceManager.GetString("RibbonViewQATShowBelow", resourceCulture);
    }
}

#pragma warning restore 1591
