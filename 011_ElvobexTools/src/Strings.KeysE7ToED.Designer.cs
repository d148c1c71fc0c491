namespace Elvobex.Tools {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie ResGen
    // (mit der Option /str) erneut aus oder erstellen Sie Ihr VS-Projekt neu.
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog (XZ-Serie) ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000101 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Binäreingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000102 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogausgang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000103 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogeingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000104 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogausgang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000105 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000105", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogeingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000106 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000106", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kabelbrucherkennung ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000107 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000107", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kabelbrucherkennung ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000108 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000108", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Binäreingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000109 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000109", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kreiszähler ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000110 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000110", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogeingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000111 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000111", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zug-/Drucktest-Objekte ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000112 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000112", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogausgang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000113 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000113", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Binäreingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000114 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000114", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Meldung ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000115 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000115", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogeingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000116 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000116", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Binäreingang ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000117 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000117", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Magnetfeld-Sensor-Einheit ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000118 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000118", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 9-Achsen-IMU ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000119 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000119", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFRegulator ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000120 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000120", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFIMUModul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000121 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000121", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPWMModul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000122 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000122", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tank ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000123 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000123", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relay ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000124 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000124", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPT1000ExtModul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000125 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000125", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die serial number ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000126 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000126", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Oven R007 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000127 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000127", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFVM25CH Version 2 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000128 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFVM25CH ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000129 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000129", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFVM1CH ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000130 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000130", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFIO12CH ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000131 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000131", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPTT ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000132 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000132", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPSP1000 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000133 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000133", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFBM1 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000134 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000134", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sim Bubble Point Module v1.1 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000135 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000135", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sim Tension Stand v1.1 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000136 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000136", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS25_HV mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000137 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000137", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS25_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000138 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000138", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS25 mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000139 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000139", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS15_HV mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000140 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000140", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS15_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000141 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000141", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS15 mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000142 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000142", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS60_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000143 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000143", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS60_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000144 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000144", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS60 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000145 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000145", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS30_HV-1 mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000146 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000146", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS30_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000147 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000147", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS30_HM mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000148 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000148", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS30 ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000149 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000149", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFIO3_8_EX mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000150 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000150", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFIO8_16_EX mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000151 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000151", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFIO12_24_EX mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000152 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000152", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFVP22_EX mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000153 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000153", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3x250A AC/DC WattMonitoring Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000154 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000154", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 6x30A solid-state Relais Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000155 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000155", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 6x5A solid-state Relais Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000156 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000156", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS6HC ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000157 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000157", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFTemp ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000158 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000158", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS2M mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000159 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000159", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS10M mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000160 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000160", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFAnalogout4_20mA ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000161 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000161", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFAnalogout10V ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000162 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000162", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die einer Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000163 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000163", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPT1000Ext ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000164 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000164", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die einer Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000165 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000165", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFPS20_HR-10M ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000166 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000166", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beleuchtungsmodul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000300 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000300", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzteil ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000301 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000301", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lüftungsmodul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000302 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000302", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tank ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000303 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000303", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DC-Motormodul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000304 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000304", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000305 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000305", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wämeregler-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000306 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000306", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ventilmodul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000307 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000307", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagertemperaturmodul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000308 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000308", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 64-Kanal-Analog-Eingangs Modul (16-bit ADC) ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000309 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000309", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 12-Kanal-Analog-Eingangs Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000310 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000310", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kabelbruch-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000311 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000311", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 9-Achsen Inertialmesseinheit ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000312 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000312", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Magnetfeld-Sensor-Einheit ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000313 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000313", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steckmodul-Platzhalter ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000314 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000314", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1-Kanal-Analog-Eingangs Modul (16-bit ADC) ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000315 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000315", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Temperaturregler-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000316 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000316", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heizelement-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000317 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000317", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PWM-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000318 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000318", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tensionstand ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000319 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000319", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gasstrom-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000320 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000320", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NFRegulator-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000321 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000321", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relais ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000322 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000322", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analogausgang-Modul ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000323 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000323", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zug-/Drucktest-Objekt ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_000000000324 {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-000000000324", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die gesetzte Baudrate -1 ist ungültig bzw. außerhalb des zulässigen Bereichs. ähnelt.
        /// </summary>
        public static string _E7CB88F4_53D8_446A_8DEE_B12386F3EE3C {
            get {
                return ResourceManager.GetString("_E7CB88F4-53D8-446A-8DEE-B12386F3EE3C", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The PT1000 temperature does not correspond to the Lagertemperature. The temperature will be replaced with the Lagertemperature. ähnelt.
        /// </summary>
        public static string _e7d1e38f_bf69_49c0_941f_e07f0c3b1b9f {
            get {
                return ResourceManager.GetString("_e7d1e38f_bf69_49c0_941f_e07f0c3b1b9f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sim PSP Module v1.0 mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _e8137d7f_629a_4eab_9c2f_0250450bb6a2 {
            get {
                return ResourceManager.GetString("_e8137d7f_629a_4eab_9c2f_0250450bb6a2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konfiguriert ähnelt.
        /// </summary>
        public static string _e829a752_67ff_4ea7_86f6_def6b957a1bb {
            get {
                return ResourceManager.GetString("_e829a752_67ff_4ea7_86f6_def6b957a1bb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die binäres Signal für Klimakammer Freigegeben ähnelt.
        /// </summary>
        public static string _e83a9b31_79ed_40dd_b493_0cc4b558f84d {
            get {
                return ResourceManager.GetString("_e83a9b31_79ed_40dd_b493_0cc4b558f84d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'A', 'C', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e8467d11_f5a9_4c66_802a_18e61246a755 {
            get {
                return ResourceManager.GetString("_e8467d11_f5a9_4c66_802a_18e61246a755", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Seriennummer falsch: ähnelt.
        /// </summary>
        public static string _e8586086_5308_4184_b31c_e2dbebe71fe4 {
            get {
                return ResourceManager.GetString("_e8586086_5308_4184_b31c_e2dbebe71fe4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'T', 'H', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e86cfe30_c20a_4106_9996_440a34801682 {
            get {
                return ResourceManager.GetString("_e86cfe30_c20a_4106_9996_440a34801682", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'M', 'C', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e8720367_aec6_46f1_9a26_607f4d171f60 {
            get {
                return ResourceManager.GetString("_e8720367_aec6_46f1_9a26_607f4d171f60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'C', 'C', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e8a35c28_b825_45a5_825a_2c00e214d647 {
            get {
                return ResourceManager.GetString("_e8a35c28_b825_45a5_825a_2c00e214d647", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'C', 'H', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e8a42b2b_c306_4ee1_acb7_99e57fd59b8c {
            get {
                return ResourceManager.GetString("_e8a42b2b_c306_4ee1_acb7_99e57fd59b8c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Version: ähnelt.
        /// </summary>
        public static string _e8c60aba_3eae_4527_b0c3_08a4e3895cd0 {
            get {
                return ResourceManager.GetString("_e8c60aba_3eae_4527_b0c3_08a4e3895cd0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'S', 'U', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e91f0a72_66db_4d0a_aedf_3a8cbc4e641e {
            get {
                return ResourceManager.GetString("_e91f0a72_66db_4d0a_aedf_3a8cbc4e641e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'C', 'T', '0', '#'}; ähnelt.
        /// </summary>
        public static string _e92b1779_0a17_474a_a8ee_e2593c579647 {
            get {
                return ResourceManager.GetString("_e92b1779_0a17_474a_a8ee_e2593c579647", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'D', 'C', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e93a7ed4_1399_4f79_8ee3_8db2ad69c3e4 {
            get {
                return ResourceManager.GetString("_e93a7ed4_1399_4f79_8ee3_8db2ad69c3e4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die $TI{0}#, new string[] { string.Format(&quot;{0:X3}&quot;, time) } ähnelt.
        /// </summary>
        public static string _e99e493f_85ff_44c0_bebe_8370eb5f18a6 {
            get {
                return ResourceManager.GetString("_e99e493f_85ff_44c0_bebe_8370eb5f18a6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {&apos;$&apos;, &apos;S&apos;, &apos;W&apos;, status.Clamped ? &apos;1&apos; : &apos;0&apos;, status.Error ? &apos;1&apos; : &apos;0&apos;,  status.ErrorCode ?? &apos;0&apos;, status.Executing ? &apos;1&apos; : &apos;0&apos;, status.Inverted ? &apos;1&apos; : &apos;0&apos;, status.Running ? &apos;1&apos; : &apos;0&apos;, status.SignalPresent ? &apos;1&apos; : &apos;0&apos;, &apos;#&apos; ähnelt.
        /// </summary>
        public static string _e9aabf8d_a900_4692_89a4_fabb51787eea {
            get {
                return ResourceManager.GetString("_e9aabf8d_a900_4692_89a4_fabb51787eea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'D', 'T', $value, '#'}; ähnelt.
        /// </summary>
        public static string _e9b5d24e_9ace_4d4f_a7ad_286d06c4e081 {
            get {
                return ResourceManager.GetString("_e9b5d24e_9ace_4d4f_a7ad_286d06c4e081", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'W', 'C', Convert.ToByte($value == float.NaN), value &lt;= 100.0f ? '$' : '#'}; ähnelt.
        /// </summary>
        public static string _e9ce5858_59d1_4b2f_a45c_912849a11bc5 {
            get {
                return ResourceManager.GetString("_e9ce5858_59d1_4b2f_a45c_912849a11bc5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'I', 'D', $value, '#'}; ähnelt.
        /// </summary>
        public static string _ea17b2e3_afdf_4e52_9d95_65773e92a2dd {
            get {
                return ResourceManager.GetString("_ea17b2e3_afdf_4e52_9d95_65773e92a2dd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {&apos;$&apos;, &apos;C&apos;, &apos;K&apos;, (byte) value, &apos;#&apos; ähnelt.
        /// </summary>
        public static string _ea401ed0_8cc1_4ed7_a059_7ef5b30837d4 {
            get {
                return ResourceManager.GetString("_ea401ed0_8cc1_4ed7_a059_7ef5b30837d4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'S', 'S', (byte) ($value), '#'} ähnelt.
        /// </summary>
        public static string _ea4a7ade_7f22_422b_82ce_21d1f3ceeb30 {
            get {
                return ResourceManager.GetString("_ea4a7ade_7f22_422b_82ce_21d1f3ceeb30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'E', 'T', (byte) ($value), '#'} ähnelt.
        /// </summary>
        public static string _ea4a7ade_7f22_422b_82ce_21d1f3ceeb30_2 {
            get {
                return ResourceManager.GetString("_ea4a7ade_7f22_422b_82ce_21d1f3ceeb30_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {&apos;$&apos;, &apos;E&apos;, &apos;F&apos;, (byte)(b.State == true ? 1 : 0), &apos;#&apos; ähnelt.
        /// </summary>
        public static string _ea4e0414_8544_49a6_9913_e5eba4a1e343 {
            get {
                return ResourceManager.GetString("_ea4e0414_8544_49a6_9913_e5eba4a1e343", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Serial Number: ähnelt.
        /// </summary>
        public static string _ea5c5c99_c1e1_431a_8f2b_f9577369e49f {
            get {
                return ResourceManager.GetString("_ea5c5c99_c1e1_431a_8f2b_f9577369e49f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {&apos;$&apos;, &apos;H&apos;, &apos;I&apos;, (byte)$value, &apos;#&apos; ähnelt.
        /// </summary>
        public static string _ea655528_987a_4c8c_b808_312c5f3a8a5f {
            get {
                return ResourceManager.GetString("_ea655528_987a_4c8c_b808_312c5f3a8a5f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zug- / Druckversuchs-Objekt ähnelt.
        /// </summary>
        public static string _ea78a855_b872_4015_b888_885092f2727e {
            get {
                return ResourceManager.GetString("_ea78a855_b872_4015_b888_885092f2727e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ZP-Winkel ähnelt.
        /// </summary>
        public static string _eaada4a4_bee1_4055_80a1_817119331ed8 {
            get {
                return ResourceManager.GetString("_eaada4a4_bee1_4055_80a1_817119331ed8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zug-/Drucktest. Serial: ähnelt.
        /// </summary>
        public static string _eaf2c3cd_d87c_4069_9ab5_c7f7193f42d9 {
            get {
                return ResourceManager.GetString("_eaf2c3cd_d87c_4069_9ab5_c7f7193f42d9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerät ½wurde entnommen und wird initialisiert½. ähnelt.
        /// </summary>
        public static string _eaf66eb8_7eb5_4126_99ca_e81299fea27b {
            get {
                return ResourceManager.GetString("_eaf66eb8_7eb5_4126_99ca_e81299fea27b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unbekannte Analog-Ausgang-Korrektur ähnelt.
        /// </summary>
        public static string _eb0a2a81_113d_4c0c_9b6b_a518da0e33a6 {
            get {
                return ResourceManager.GetString("_eb0a2a81_113d_4c0c_9b6b_a518da0e33a6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'S', 'K', $value, '#'} ähnelt.
        /// </summary>
        public static string _eb1edfe7_dfe3_462b_ae38_c4361c10708f {
            get {
                return ResourceManager.GetString("_eb1edfe7_dfe3_462b_ae38_c4361c10708f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'R', 'C', $value, '#'}; ähnelt.
        /// </summary>
        public static string _eb2c6a64_c1ba_4c99_b705_5b287416cc84 {
            get {
                return ResourceManager.GetString("_eb2c6a64_c1ba_4c99_b705_5b287416cc84", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'D', 'E', $value, '#'}; ähnelt.
        /// </summary>
        public static string _eb327150_37d8_4ca1_a67a_c4d044146dd9 {
            get {
                return ResourceManager.GetString("_eb327150_37d8_4ca1_a67a_c4d044146dd9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {&apos;$&apos;, &apos;T&apos;, &apos;P&apos;, (byte)(state ? 1 : 0),&apos;#&apos;} ähnelt.
        /// </summary>
        public static string _eb44ac73_0db6_4e60_8b2d_36856caa2fed {
            get {
                return ResourceManager.GetString("_eb44ac73_0db6_4e60_8b2d_36856caa2fed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'T', 'M', $value, '#'} ähnelt.
        /// </summary>
        public static string _eb773dcd_9ddc_4481_b3f9_2465a8adad5b {
            get {
                return ResourceManager.GetString("_eb773dcd_9ddc_4481_b3f9_2465a8adad5b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'V', 'T', $value, '#'} ähnelt.
        /// </summary>
        public static string _eb8e415c_d8e6_43d2_9ddc_a103454aace2 {
            get {
                return ResourceManager.GetString("_eb8e415c_d8e6_43d2_9ddc_a103454aace2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'V', 'I', $value, '#'}; ähnelt.
        /// </summary>
        public static string _eba61644_836c_4873_86a2_c64a6c3ce238 {
            get {
                return ResourceManager.GetString("_eba61644_836c_4873_86a2_c64a6c3ce238", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elvobex GmbH-Modul ähnelt.
        /// </summary>
        public static string _ebd47261_dd4a_4694_803f_5a615a39c55b {
            get {
                return ResourceManager.GetString("_ebd47261_dd4a_4694_803f_5a615a39c55b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Korrekturtabelle für Analog-Sensor wurde gelöscht ähnelt.
        /// </summary>
        public static string _ebfb0166_9234_4d01_b301_056bbd7ef672 {
            get {
                return ResourceManager.GetString("_ebfb0166_9234_4d01_b301_056bbd7ef672", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rücksetzmodus of unexpected ähnelt.
        /// </summary>
        public static string _ec02e51b_2a32_42bb_96dd_1ea49ec9cadd {
            get {
                return ResourceManager.GetString("_ec02e51b_2a32_42bb_96dd_1ea49ec9cadd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'T', 'S', $value, '#'}; ähnelt.
        /// </summary>
        public static string _ec17009a_6f57_4522_97ba_69c02633d482 {
            get {
                return ResourceManager.GetString("_ec17009a_6f57_4522_97ba_69c02633d482", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'H', 'A', $value, '#'}; ähnelt.
        /// </summary>
        public static string _ec470db7_5632_4713_adeb_3eeee4dc46bf {
            get {
                return ResourceManager.GetString("_ec470db7_5632_4713_adeb_3eeee4dc46bf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Haltetemperatur liegt außerhalb des zulässigen Bereichs ähnelt.
        /// </summary>
        public static string _ec48ec55_03b2_4a71_b73a_2c9d054173c5 {
            get {
                return ResourceManager.GetString("_ec48ec55_03b2_4a71_b73a_2c9d054173c5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die $HC{byte}{byte}#, _observer.Int13h ähnelt.
        /// </summary>
        public static string _ecaeec07_d345_4026_b41e_f7d675303221 {
            get {
                return ResourceManager.GetString("_ecaeec07_d345_4026_b41e_f7d675303221", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {'$', 'T', 'P', $value, '#'}; ähnelt.
        /// </summary>
        public static string _eccae7b4_bc7e_469c_bec4_6569764d2ab1 {
            get {
                return ResourceManager.GetString("_eccae7b4_bc7e_469c_bec4_6569764d2ab1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Heizrate liegt außerhalb des zulässigen Bereichs ähnelt.
        /// </summary>
        public static string _ecd479d9_877c_443f_9831_62a1f3badcd8 {
            get {
                return ResourceManager.GetString("_ecd479d9_877c_443f_9831_62a1f3badcd8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Umgebungstemperatur darf sich nicht √§ndern. ähnelt.
        /// </summary>
        public static string _ecdcef9a_904f_4533_8936_80d9a6b292b3 {
            get {
                return ResourceManager.GetString("_ecdcef9a_904f_4533_8936_80d9a6b292b3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prüfung der Haltingdauer nicht bestanden ähnelt.
        /// </summary>
        public static string _ed19a550_8dee_4611_b21f_5324744a2e7e {
            get {
                return ResourceManager.GetString("_ed19a550_8dee_4611_b21f_5324744a2e7e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sim TenStandSoft v1.1 mit Datenblatt-Adresse ähnelt.
        /// </summary>
        public static string _ed1ca810_8a6c_419a_800e_e297847c7173 {
            get {
                return ResourceManager.GetString("_ed1ca810_8a6c_419a_800e_e297847c7173", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unbekannte Kommunikation ähnelt.
        /// </summary>
        public static string _ed2c968d_cb78_45fa_95b5_1e520e76dc2c {
            get {
                return ResourceManager.GetString("_ed2c968d_cb78_45fa_95b5_1e520e76dc2c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Magnetfeld-Sensor-Einheit ähnelt.
        /// </summary>
        public static string _ED679990_960E_4BB2_BB41_8C2354593E60 {
            get {
                return ResourceManager.GetString("_ED679990-960E-4BB2-BB41-8C2354593E60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die new string {&apos;$&apos;, &apos;F&apos;, &apos;B&apos;, (byte)(b.State == true ? 1 : 0), &apos;#&apos; ähnelt.
        /// </summary>
        public static string _ed771f5f_d3cb_42ac_9dc1_2cc3824c636d {
            get {
                return ResourceManager.GetString("_ed771f5f_d3cb_42ac_9dc1_2cc3824c636d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rücksetzmodus ähnelt.
        /// </summary>
        public static string _ed798ce9_dec3_49b6_b727_fa002c1b0172 {
            get {
                return ResourceManager.GetString("_ed798ce9_dec3_49b6_b727_fa002c1b0172", resourceCulture);
            }
        }
    }
}
