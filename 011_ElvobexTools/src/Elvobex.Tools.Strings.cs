/*
 * Exposes a set of localized text entries as static read-only properties. Each getter fetches its
 * string at the moment it is read by passing a fixed key and the class's shared resourceCulture to
 * ResourceManager.GetString. No property keeps a value of its own, so every read reflects whatever
 * culture resourceCulture holds at that time. The getters share only ResourceManager and
 * resourceCulture and never call one another, so they can be read in any order. Most keys repeat
 * the property name exactly, but a few use hyphens where the property name has underscores.
 */
namespace Elvobex.Tools {
    public partial class Strings {
        
        /// <summary>
        /// The property name and the string literal passed to GetString are independent. Renaming
        /// the property leaves the lookup unchanged, while editing the literal changes which
        /// resource entry is read, and a literal that matches no entry yields null.
        /// </summary>
        public static string _18e28159_9300_4bba_b07d_f3f9b5fa88d8 {
            get {
                // When resourceCulture is null, ResourceManager uses the current thread's UI
                // culture. If the chosen culture has no entry for this key, lookup falls back
                // through parent cultures to the neutral resources. If the key exists in none of
                // them, GetString returns null rather than throwing, so callers must expect null.
                return ResourceManager.GetString("_18e28159_9300_4bba_b07d_f3f9b5fa88d8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every getter from here on follows the same shape, a single GetString call with its own
        /// literal key, so any rule stated for one applies to each.
        /// </summary>
        public static string _18fcaf17_c828_4a89_b535_b3f8cef54e6d {
            get {
                return ResourceManager.GetString("_18fcaf17_c828_4a89_b535_b3f8cef54e6d", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is cached in the property itself. Two reads of the same property can therefore
        /// return different text if resourceCulture is changed between them, and code that needs
        /// one consistent value should read it once into a local.
        /// </summary>
        public static string _191770e7_b9f3_45ab_8e67_175faa75fda3 {
            get {
                return ResourceManager.GetString("_191770e7_b9f3_45ab_8e67_175faa75fda3", resourceCulture);
            }
        }
        
        public static string _1956a626_c06d_43a0_bce3_09a0b248f203 {
            get {
                return ResourceManager.GetString("_1956a626_c06d_43a0_bce3_09a0b248f203", resourceCulture);
            }
        }
        
        public static string _195bc1d0_36b9_47ff_a7ac_0c152c4535b8 {
            get {
                return ResourceManager.GetString("_195bc1d0_36b9_47ff_a7ac_0c152c4535b8", resourceCulture);
            }
        }
        
        public static string _1966ca82_6033_4ce7_9c9d_95c16f4179e5 {
            get {
                return ResourceManager.GetString("_1966ca82_6033_4ce7_9c9d_95c16f4179e5", resourceCulture);
            }
        }
        
        public static string _1976ddb8_f134_48f9_beb2_d953674886d7 {
            get {
                return ResourceManager.GetString("_1976ddb8_f134_48f9_beb2_d953674886d7", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal matches this property's own name character for character, which is the
        /// pattern most entries follow; keeping them aligned lets a reader find the resource entry
        /// by searching for the property name.
        /// </summary>
        public static string _1979fa56_72ff_445d_9976_b78ee5a37f2d {
            get {
                return ResourceManager.GetString("_1979fa56_72ff_445d_9976_b78ee5a37f2d", resourceCulture);
            }
        }
        
        public static string _1986f41c_bbef_4e45_bf50_f05059f43bf7 {
            get {
                return ResourceManager.GetString("_1986f41c_bbef_4e45_bf50_f05059f43bf7", resourceCulture);
            }
        }
        
        public static string _19964442_1fce_4d4d_b88b_b1f1b7761ec6 {
            get {
                return ResourceManager.GetString("_19964442_1fce_4d4d_b88b_b1f1b7761ec6", resourceCulture);
            }
        }
        
        public static string _199c1a80_2d22_4f77_876d_45aebd230dd0 {
            get {
                return ResourceManager.GetString("_199c1a80_2d22_4f77_876d_45aebd230dd0", resourceCulture);
            }
        }
        
        public static string _199d17e2_15d8_4852_8af1_53beecf36dde {
            get {
                return ResourceManager.GetString("_199d17e2_15d8_4852_8af1_53beecf36dde", resourceCulture);
            }
        }
        
        public static string _19cd2cd9_eb6c_47ac_9429_9ec2b41292ae {
            get {
                return ResourceManager.GetString("_19cd2cd9_eb6c_47ac_9429_9ec2b41292ae", resourceCulture);
            }
        }
        
        public static string _1a0c45a2_d1ca_4d54_8d16_a7f8d9b9e8e6 {
            get {
                return ResourceManager.GetString("_1a0c45a2_d1ca_4d54_8d16_a7f8d9b9e8e6", resourceCulture);
            }
        }
        
        public static string _1a116085_77d9_449d_bd59_1db09569a820 {
            get {
                return ResourceManager.GetString("_1a116085_77d9_449d_bd59_1db09569a820", resourceCulture);
            }
        }
        
        public static string _1a4af493_aa31_4164_98af_5bd5b7817cd4 {
            get {
                return ResourceManager.GetString("_1a4af493_aa31_4164_98af_5bd5b7817cd4", resourceCulture);
            }
        }
        
        public static string _1ac22da1_246e_44a3_82aa_fd4e89bee00f {
            get {
                return ResourceManager.GetString("_1ac22da1_246e_44a3_82aa_fd4e89bee00f", resourceCulture);
            }
        }
        
        public static string _1adbda97_86c0_4bbb_a501_adca3d544a56 {
            get {
                return ResourceManager.GetString("_1adbda97_86c0_4bbb_a501_adca3d544a56", resourceCulture);
            }
        }
        
        public static string _1b0eecf6_b40d_4541_95e5_ab5a83876cad {
            get {
                return ResourceManager.GetString("_1b0eecf6_b40d_4541_95e5_ab5a83876cad", resourceCulture);
            }
        }
        
        /// <summary>
        /// A null result from this or any other getter passes straight to the caller with no
        /// default substituted, so formatting or concatenating the value without a null check can
        /// fail or produce an empty segment.
        /// </summary>
        public static string _1b2dda9f_7fee_4358_a65b_3f1785df5d4e {
            get {
                return ResourceManager.GetString("_1b2dda9f_7fee_4358_a65b_3f1785df5d4e", resourceCulture);
            }
        }
        
        public static string _1b494f4b_e76c_44f4_b7c3_f804facf91cf {
            get {
                return ResourceManager.GetString("_1b494f4b_e76c_44f4_b7c3_f804facf91cf", resourceCulture);
            }
        }
        
        public static string _1b6c3799_cc63_469e_af03_c52f02f65dfb {
            get {
                return ResourceManager.GetString("_1b6c3799_cc63_469e_af03_c52f02f65dfb", resourceCulture);
            }
        }
        
        public static string _1ba784ab_7a3d_46a8_b071_481aa15c9285 {
            get {
                return ResourceManager.GetString("_1ba784ab_7a3d_46a8_b071_481aa15c9285", resourceCulture);
            }
        }
        
        public static string _1bbc1893_393b_4d90_9c43_8b1bd6ea53e3 {
            get {
                return ResourceManager.GetString("_1bbc1893_393b_4d90_9c43_8b1bd6ea53e3", resourceCulture);
            }
        }
        
        public static string _1bbf4a94_5ccc_48ab_a557_4017562eae2b {
            get {
                return ResourceManager.GetString("_1bbf4a94_5ccc_48ab_a557_4017562eae2b", resourceCulture);
            }
        }
        
        public static string _1bd1efd3_b4dd_4a58_b05d_4dabd6a6a556 {
            get {
                return ResourceManager.GetString("_1bd1efd3_b4dd_4a58_b05d_4dabd6a6a556", resourceCulture);
            }
        }
        
        public static string _1c046994_aceb_41b5_be0d_6fbccd5ce8da {
            get {
                return ResourceManager.GetString("_1c046994_aceb_41b5_be0d_6fbccd5ce8da", resourceCulture);
            }
        }
        
        public static string _1c0bb761_9c4c_4cc4_8e08_caf00aac15f5 {
            get {
                return ResourceManager.GetString("_1c0bb761_9c4c_4cc4_8e08_caf00aac15f5", resourceCulture);
            }
        }
        
        public static string _1c1780f1_6f65_4a5f_8c74_f5ff249b4db3 {
            get {
                return ResourceManager.GetString("_1c1780f1_6f65_4a5f_8c74_f5ff249b4db3", resourceCulture);
            }
        }
        
        public static string _1c2a6e2a_6063_4aa3_b8a0_97c6296c522c {
            get {
                return ResourceManager.GetString("_1c2a6e2a_6063_4aa3_b8a0_97c6296c522c", resourceCulture);
            }
        }
        
        public static string _1c3f9544_fada_4b01_a2b6_77960291fdf6 {
            get {
                return ResourceManager.GetString("_1c3f9544_fada_4b01_a2b6_77960291fdf6", resourceCulture);
            }
        }
        
        public static string _1c569790_4b6b_4e5f_ad62_e447d5a3227c {
            get {
                return ResourceManager.GetString("_1c569790_4b6b_4e5f_ad62_e447d5a3227c", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any number of threads can read these getters at once; each call only passes a key and a
        /// culture to the ResourceManager and shares no other state.
        /// </summary>
        public static string _1c5c29d0_2d4c_4a0a_be24_842f09680f0e {
            get {
                return ResourceManager.GetString("_1c5c29d0_2d4c_4a0a_be24_842f09680f0e", resourceCulture);
            }
        }
        
        public static string _1c63436d_fc6f_4cd5_94f4_18deffcb1da2 {
            get {
                return ResourceManager.GetString("_1c63436d_fc6f_4cd5_94f4_18deffcb1da2", resourceCulture);
            }
        }
        
        public static string _1c9e68c0_2b1b_4ed5_961b_b3e9c9a8d2d9 {
            get {
                return ResourceManager.GetString("_1c9e68c0_2b1b_4ed5_961b_b3e9c9a8d2d9", resourceCulture);
            }
        }
        
        public static string _1ca5559e_c864_4d63_ad0d_811e93db26dd {
            get {
                return ResourceManager.GetString("_1ca5559e_c864_4d63_ad0d_811e93db26dd", resourceCulture);
            }
        }
        
        public static string _1cb8cdc1_8c2e_4243_be72_bd8c67e076f6 {
            get {
                return ResourceManager.GetString("_1cb8cdc1_8c2e_4243_be72_bd8c67e076f6", resourceCulture);
            }
        }
        
        public static string _1cd5709d_ed4d_4107_917d_b4234be848a4 {
            get {
                return ResourceManager.GetString("_1cd5709d_ed4d_4107_917d_b4234be848a4", resourceCulture);
            }
        }
        
        public static string _1ce67104_0c0a_4190_8cd2_79781d8ae19d {
            get {
                return ResourceManager.GetString("_1ce67104_0c0a_4190_8cd2_79781d8ae19d", resourceCulture);
            }
        }
        
        public static string _1cff47ea_69df_4582_873b_a0f020dc0752 {
            get {
                return ResourceManager.GetString("_1cff47ea_69df_4582_873b_a0f020dc0752", resourceCulture);
            }
        }
        
        public static string _1d430f8f_483a_4431_a2d0_4fb496c72163 {
            get {
                return ResourceManager.GetString("_1d430f8f_483a_4431_a2d0_4fb496c72163", resourceCulture);
            }
        }
        
        public static string _1d437cb7_b080_437f_a33d_7cfd05dd6990 {
            get {
                return ResourceManager.GetString("_1d437cb7_b080_437f_a33d_7cfd05dd6990", resourceCulture);
            }
        }
        
        public static string _1d4e2b2d_77a2_43bc_b98d_2db176f92ada {
            get {
                return ResourceManager.GetString("_1d4e2b2d_77a2_43bc_b98d_2db176f92ada", resourceCulture);
            }
        }
        
        public static string _1d5bbbf0_ed0d_4950_b9cf_0ee2fa86e75b {
            get {
                return ResourceManager.GetString("_1d5bbbf0_ed0d_4950_b9cf_0ee2fa86e75b", resourceCulture);
            }
        }
        
        public static string _1d7118f9_1865_4303_a826_3fd34d668da8 {
            get {
                return ResourceManager.GetString("_1d7118f9_1865_4303_a826_3fd34d668da8", resourceCulture);
            }
        }
        
        public static string _1d99ca07_c6f3_4257_b496_6c161c27c3db {
            get {
                return ResourceManager.GetString("_1d99ca07_c6f3_4257_b496_6c161c27c3db", resourceCulture);
            }
        }
        
        public static string _1da88813_c3a5_4069_b25a_c78f366b7acc {
            get {
                return ResourceManager.GetString("_1da88813_c3a5_4069_b25a_c78f366b7acc", resourceCulture);
            }
        }
        
        public static string _1db24323_1b3a_4cac_b784_1c6d281ab2db {
            get {
                return ResourceManager.GetString("_1db24323_1b3a_4cac_b784_1c6d281ab2db", resourceCulture);
            }
        }
        
        public static string _1dcfe3fc_5937_4088_8b8a_bd2569305309 {
            get {
                return ResourceManager.GetString("_1dcfe3fc_5937_4088_8b8a_bd2569305309", resourceCulture);
            }
        }
        
        public static string _1df335a0_cb3b_49d1_b3b2_399e128e0f1f {
            get {
                return ResourceManager.GetString("_1df335a0_cb3b_49d1_b3b2_399e128e0f1f", resourceCulture);
            }
        }
        
        public static string _1e0f33ed_c436_4b72_93a4_f1a173c41b45 {
            get {
                return ResourceManager.GetString("_1e0f33ed_c436_4b72_93a4_f1a173c41b45", resourceCulture);
            }
        }
        
        public static string _1ec5501a_d73f_49cc_afff_f9214ae7be0b {
            get {
                return ResourceManager.GetString("_1ec5501a_d73f_49cc_afff_f9214ae7be0b", resourceCulture);
            }
        }
        
        public static string _1edf8abe_db5c_4970_90c0_5c0986ab9bcc {
            get {
                return ResourceManager.GetString("_1edf8abe_db5c_4970_90c0_5c0986ab9bcc", resourceCulture);
            }
        }
        
        public static string _1ef4014f_c233_417f_be0c_28d9489864ba {
            get {
                return ResourceManager.GetString("_1ef4014f_c233_417f_be0c_28d9489864ba", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property name uses uppercase hex digits and underscores, but the key on the next
        /// line keeps hyphens. A hyphen is not legal in a C# identifier, so for this entry the
        /// property name cannot mirror the key, and a search by property name will not find the
        /// resource entry.
        /// </summary>
        public static string _1F09FAAF_2CEF_49A5_BF21_9E84483C1D1A {
            get {
                // The key is matched as written, with uppercase letters and hyphens.
                // ResourceManager compares keys case-sensitively unless IgnoreCase is set, so
                // rewriting this literal in lowercase or with underscores, like its neighbours,
                // would stop it from finding this entry.
                return ResourceManager.GetString("_1F09FAAF-2CEF-49A5-BF21-9E84483C1D1A", resourceCulture);
            }
        }
        
        public static string _1f1db951_6985_4558_be84_177c4909d213 {
            get {
                return ResourceManager.GetString("_1f1db951_6985_4558_be84_177c4909d213", resourceCulture);
            }
        }
        
        public static string _1f58c40f_bc45_4cf3_9169_da286102883c {
            get {
                return ResourceManager.GetString("_1f58c40f_bc45_4cf3_9169_da286102883c", resourceCulture);
            }
        }
        
        public static string _1ffedfa0_0656_4356_b2e2_095c8e0857a8 {
            get {
                return ResourceManager.GetString("_1ffedfa0_0656_4356_b2e2_095c8e0857a8", resourceCulture);
            }
        }
        
        /// <summary>
        /// The order of properties in this class has no effect on lookup. Entries are sorted by key
        /// text as if case were ignored, which is why the uppercase hyphenated entries sit among
        /// lowercase neighbours.
        /// </summary>
        public static string _2007e368_e20b_4eba_8646_3b099a7db5d5 {
            get {
                return ResourceManager.GetString("_2007e368_e20b_4eba_8646_3b099a7db5d5", resourceCulture);
            }
        }
        
        public static string _203f1624_58af_44ec_bf96_add1fa459988 {
            get {
                return ResourceManager.GetString("_203f1624_58af_44ec_bf96_add1fa459988", resourceCulture);
            }
        }
        
        public static string _20437c3e_d84e_4794_b123_17650380283f {
            get {
                return ResourceManager.GetString("_20437c3e_d84e_4794_b123_17650380283f", resourceCulture);
            }
        }
        
        public static string _2056b064_9d0e_4dc9_acf6_c64c77b31e7a {
            get {
                return ResourceManager.GetString("_2056b064_9d0e_4dc9_acf6_c64c77b31e7a", resourceCulture);
            }
        }
        
        public static string _208ac97b_d952_432a_8226_33e80d077a6a {
            get {
                return ResourceManager.GetString("_208ac97b_d952_432a_8226_33e80d077a6a", resourceCulture);
            }
        }
        
        public static string _208b458c_c611_4e43_bbc3_b107e910ae46 {
            get {
                return ResourceManager.GetString("_208b458c_c611_4e43_bbc3_b107e910ae46", resourceCulture);
            }
        }
        
        public static string _20ce3c38_7437_4f8e_a971_b37264fd0fb5 {
            get {
                return ResourceManager.GetString("_20ce3c38_7437_4f8e_a971_b37264fd0fb5", resourceCulture);
            }
        }
        
        public static string _20d0bb88_f3c7_48fe_ad10_ca6a8f326ba8 {
            get {
                return ResourceManager.GetString("_20d0bb88_f3c7_48fe_ad10_ca6a8f326ba8", resourceCulture);
            }
        }
        
        public static string _20f379b0_1591_4e1b_a724_a258761de202 {
            get {
                return ResourceManager.GetString("_20f379b0_1591_4e1b_a724_a258761de202", resourceCulture);
            }
        }
        
        public static string _20f81e37_ae8c_49cd_a87a_fe643ce5a75f {
            get {
                return ResourceManager.GetString("_20f81e37_ae8c_49cd_a87a_fe643ce5a75f", resourceCulture);
            }
        }
        
        public static string _213c2b8d_a9f6_4ebc_a0ca_781cb1bd722e {
            get {
                return ResourceManager.GetString("_213c2b8d_a9f6_4ebc_a0ca_781cb1bd722e", resourceCulture);
            }
        }
        
        public static string _215433a7_f9c6_4427_91eb_5160de1059a5 {
            get {
                return ResourceManager.GetString("_215433a7_f9c6_4427_91eb_5160de1059a5", resourceCulture);
            }
        }
        
        public static string _2160619f_e17c_4533_9fb1_aea312b82431 {
            get {
                return ResourceManager.GetString("_2160619f_e17c_4533_9fb1_aea312b82431", resourceCulture);
            }
        }
        
        public static string _217ecdf7_69d0_4431_8bc2_8b9e8088c702 {
            get {
                return ResourceManager.GetString("_217ecdf7_69d0_4431_8bc2_8b9e8088c702", resourceCulture);
            }
        }
        
        public static string _21aa920d_54a8_4226_ae66_46e5c4c84e7a {
            get {
                return ResourceManager.GetString("_21aa920d_54a8_4226_ae66_46e5c4c84e7a", resourceCulture);
            }
        }
        
        public static string _21c6f0eb_7262_4bdc_aa2c_a8ca5a63aa38 {
            get {
                return ResourceManager.GetString("_21c6f0eb_7262_4bdc_aa2c_a8ca5a63aa38", resourceCulture);
            }
        }
        
        public static string _21cb26f2_7d89_4137_b403_b699dd776e94 {
            get {
                return ResourceManager.GetString("_21cb26f2_7d89_4137_b403_b699dd776e94", resourceCulture);
            }
        }
        
        public static string _21eb58dd_116c_4d6a_a709_badbe6d507ad {
            get {
                return ResourceManager.GetString("_21eb58dd_116c_4d6a_a709_badbe6d507ad", resourceCulture);
            }
        }
        
        public static string _220201dd_21fb_4870_9c99_e8148d800a2a {
            get {
                return ResourceManager.GetString("_220201dd_21fb_4870_9c99_e8148d800a2a", resourceCulture);
            }
        }
        
        public static string _224d67b1_a1cc_4b4b_8824_2ac4464f8fd9 {
            get {
                return ResourceManager.GetString("_224d67b1_a1cc_4b4b_8824_2ac4464f8fd9", resourceCulture);
            }
        }
        
        public static string _2264a38d_34e6_4785_8df2_cdce7ba06727 {
            get {
                return ResourceManager.GetString("_2264a38d_34e6_4785_8df2_cdce7ba06727", resourceCulture);
            }
        }
        
        public static string _2276436b_5993_47a3_bade_2d974f8f2411 {
            get {
                return ResourceManager.GetString("_2276436b_5993_47a3_bade_2d974f8f2411", resourceCulture);
            }
        }
        
        public static string _2279fbee_6386_403f_9747_1a57f3b66674 {
            get {
                return ResourceManager.GetString("_2279fbee_6386_403f_9747_1a57f3b66674", resourceCulture);
            }
        }
        
        public static string _227f9d9d_530a_4bf5_92bb_969249602336 {
            get {
                return ResourceManager.GetString("_227f9d9d_530a_4bf5_92bb_969249602336", resourceCulture);
            }
        }
        
        public static string _2295e444_a921_489d_bf95_930efddcdad9 {
            get {
                return ResourceManager.GetString("_2295e444_a921_489d_bf95_930efddcdad9", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the others, this getter takes no arguments; any placeholders inside the returned
        /// text are filled by the caller, not here.
        /// </summary>
        public static string _22e9d233_5d9a_4191_b896_9011fd6142fc {
            get {
                return ResourceManager.GetString("_22e9d233_5d9a_4191_b896_9011fd6142fc", resourceCulture);
            }
        }
        
        public static string _22ff4d66_6b44_4495_b152_858ce445c754 {
            get {
                return ResourceManager.GetString("_22ff4d66_6b44_4495_b152_858ce445c754", resourceCulture);
            }
        }
        
        public static string _230405fa_02d7_41d6_8d55_4ce66fa70e67 {
            get {
                return ResourceManager.GetString("_230405fa_02d7_41d6_8d55_4ce66fa70e67", resourceCulture);
            }
        }
        
        public static string _23056b99_dc64_4b5e_84f3_a3d7383413ba {
            get {
                return ResourceManager.GetString("_23056b99_dc64_4b5e_84f3_a3d7383413ba", resourceCulture);
            }
        }
        
        public static string _23288808_19f3_4f46_b614_f5b20d71a2d9 {
            get {
                return ResourceManager.GetString("_23288808_19f3_4f46_b614_f5b20d71a2d9", resourceCulture);
            }
        }
        
        public static string _232d133b_d0e1_4a68_aee9_b2e966fd8ed0 {
            get {
                return ResourceManager.GetString("_232d133b_d0e1_4a68_aee9_b2e966fd8ed0", resourceCulture);
            }
        }
        
        public static string _23425546_b274_4245_aead_fa394fcdee6b {
            get {
                return ResourceManager.GetString("_23425546_b274_4245_aead_fa394fcdee6b", resourceCulture);
            }
        }
        
        public static string _23505d6a_3104_47b3_9014_edc42e803945 {
            get {
                return ResourceManager.GetString("_23505d6a_3104_47b3_9014_edc42e803945", resourceCulture);
            }
        }
        
        public static string _23593580_8246_48f8_bdea_bf305ae56bb3 {
            get {
                return ResourceManager.GetString("_23593580_8246_48f8_bdea_bf305ae56bb3", resourceCulture);
            }
        }
        
        public static string _23817e64_ddfc_4441_82d7_e42535dc3ca6 {
            get {
                return ResourceManager.GetString("_23817e64_ddfc_4441_82d7_e42535dc3ca6", resourceCulture);
            }
        }
        
        public static string _238405ec_a923_4563_9933_888dd9c3be8e {
            get {
                return ResourceManager.GetString("_238405ec_a923_4563_9933_888dd9c3be8e", resourceCulture);
            }
        }
        
        public static string _23a78065_d064_4454_a7dc_425b101c2a69 {
            get {
                return ResourceManager.GetString("_23a78065_d064_4454_a7dc_425b101c2a69", resourceCulture);
            }
        }
        
        public static string _2417bdb7_ce0c_4f1f_ab8b_fc5a63ba7e49 {
            get {
                return ResourceManager.GetString("_2417bdb7_ce0c_4f1f_ab8b_fc5a63ba7e49", resourceCulture);
            }
        }
        
        public static string _2421c5d4_1b16_4a06_9c77_94444304c3e0 {
            get {
                return ResourceManager.GetString("_2421c5d4_1b16_4a06_9c77_94444304c3e0", resourceCulture);
            }
        }
        
        public static string _2442abef_dd37_4d6a_9372_829e1cd31ae4 {
            get {
                return ResourceManager.GetString("_2442abef_dd37_4d6a_9372_829e1cd31ae4", resourceCulture);
            }
        }
        
        public static string _24476dda_895c_4497_b6d0_1c494d4eebb6 {
            get {
                return ResourceManager.GetString("_24476dda_895c_4497_b6d0_1c494d4eebb6", resourceCulture);
            }
        }
        
        public static string _246fb255_bfdb_4eb3_83f5_0e25992c59ce {
            get {
                return ResourceManager.GetString("_246fb255_bfdb_4eb3_83f5_0e25992c59ce", resourceCulture);
            }
        }
        
        public static string _248aed9e_1ae8_4bd5_b397_1bebd633ecc6 {
            get {
                return ResourceManager.GetString("_248aed9e_1ae8_4bd5_b397_1bebd633ecc6", resourceCulture);
            }
        }
        
        public static string _24a32e45_7f75_4db4_ab3f_780c8db8a563 {
            get {
                return ResourceManager.GetString("_24a32e45_7f75_4db4_ab3f_780c8db8a563", resourceCulture);
            }
        }
        
        public static string _24a82228_d26c_4046_8ec8_f5ac31070c66 {
            get {
                return ResourceManager.GetString("_24a82228_d26c_4046_8ec8_f5ac31070c66", resourceCulture);
            }
        }
        
        public static string _24b6c448_6052_4480_bf92_542ddd73c679 {
            get {
                return ResourceManager.GetString("_24b6c448_6052_4480_bf92_542ddd73c679", resourceCulture);
            }
        }
        
        public static string _24de14b4_3f51_45e1_ad30_2c765e81aede {
            get {
                return ResourceManager.GetString("_24de14b4_3f51_45e1_ad30_2c765e81aede", resourceCulture);
            }
        }
        
        public static string _24eb50f7_9c0f_4693_aeb0_4e97626de7dd {
            get {
                return ResourceManager.GetString("_24eb50f7_9c0f_4693_aeb0_4e97626de7dd", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and the next differ in a single character of their names, and their keys
        /// differ the same way, so they read two separate entries. Swapping either name or key
        /// would silently return the other entry's text.
        /// </summary>
        public static string _24ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                // The hyphenated uppercase key must match the entry exactly; the property name
                // above substitutes underscores only because hyphens cannot appear in identifiers.
                return ResourceManager.GetString("_24ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with the property just above; only the second-to-last hex digit of name and key
        /// differs, C there and D here.
        /// </summary>
        public static string _24ECA569_23B1_4F1D_9AE8_FD93A322E4D6 {
            get {
                // As with its pair, the literal keeps hyphens and uppercase letters, and changing
                // either would make GetString miss the entry.
                return ResourceManager.GetString("_24ECA569-23B1-4F1D-9AE8-FD93A322E4D6", resourceCulture);
            }
        }
        
        public static string _251060c3_22fd_4421_b663_07fbcba82b5d {
            get {
                return ResourceManager.GetString("_251060c3_22fd_4421_b663_07fbcba82b5d", resourceCulture);
            }
        }
        
        public static string _25578ed1_b8c9_492c_b6a7_ebcd7ba574c9 {
            get {
                return ResourceManager.GetString("_25578ed1_b8c9_492c_b6a7_ebcd7ba574c9", resourceCulture);
            }
        }
        
        public static string _2561a47f_400c_4801_b499_e69be9f62ddc {
            get {
                return ResourceManager.GetString("_2561a47f_400c_4801_b499_e69be9f62ddc", resourceCulture);
            }
        }
        
        public static string _257bb4e8_481e_4915_8881_f204c590de50 {
            get {
                return ResourceManager.GetString("_257bb4e8_481e_4915_8881_f204c590de50", resourceCulture);
            }
        }
        
        public static string _259f5285_9aaa_499b_a305_5c9dc3ffb37b {
            get {
                return ResourceManager.GetString("_259f5285_9aaa_499b_a305_5c9dc3ffb37b", resourceCulture);
            }
        }
        
        public static string _25ac7304_7da8_4f6f_a3bd_008a47faed03 {
            get {
                return ResourceManager.GetString("_25ac7304_7da8_4f6f_a3bd_008a47faed03", resourceCulture);
            }
        }
        
        public static string _25c6567e_6a39_49d9_9ee9_865af1483000 {
            get {
                return ResourceManager.GetString("_25c6567e_6a39_49d9_9ee9_865af1483000", resourceCulture);
            }
        }
        
        public static string _25ee42ca_c12d_4692_adee_ef46e1fb16b4 {
            get {
                return ResourceManager.GetString("_25ee42ca_c12d_4692_adee_ef46e1fb16b4", resourceCulture);
            }
        }
        
        /// <summary>
        /// If resourceCulture names a culture whose satellite resources lack this key but the
        /// neutral resources have it, the neutral text is returned, so a missing translation shows
        /// up as the fallback-language string rather than null.
        /// </summary>
        public static string _25f625f0_b199_4484_b0ee_6a2f15b42f8b {
            get {
                return ResourceManager.GetString("_25f625f0_b199_4484_b0ee_6a2f15b42f8b", resourceCulture);
            }
        }
        
        public static string _25ff644d_4d4e_43e4_886b_3ee178a17adf {
            get {
                return ResourceManager.GetString("_25ff644d_4d4e_43e4_886b_3ee178a17adf", resourceCulture);
            }
        }
        
        public static string _264159f0_44d5_46c2_907e_53f0aed26d10 {
            get {
                return ResourceManager.GetString("_264159f0_44d5_46c2_907e_53f0aed26d10", resourceCulture);
            }
        }
        
        public static string _2652855d_d118_4a69_be7f_2ab013378601 {
            get {
                return ResourceManager.GetString("_2652855d_d118_4a69_be7f_2ab013378601", resourceCulture);
            }
        }
        
        public static string _268f53ed_c00d_4cf6_adaf_429074313646 {
            get {
                return ResourceManager.GetString("_268f53ed_c00d_4cf6_adaf_429074313646", resourceCulture);
            }
        }
        
        public static string _269fe454_64b5_4d0f_9ce6_4557445121d5 {
            get {
                return ResourceManager.GetString("_269fe454_64b5_4d0f_9ce6_4557445121d5", resourceCulture);
            }
        }
        
        public static string _26a097e5_7471_4729_8d2f_83010649acd2 {
            get {
                return ResourceManager.GetString("_26a097e5_7471_4729_8d2f_83010649acd2", resourceCulture);
            }
        }
        
        public static string _26e350f2_b8cd_4a74_9066_732eaba6551c {
            get {
                return ResourceManager.GetString("_26e350f2_b8cd_4a74_9066_732eaba6551c", resourceCulture);
            }
        }
        
        public static string _26fe69f0_0232_47d3_9712_9e92cf438389 {
            get {
                return ResourceManager.GetString("_26fe69f0_0232_47d3_9712_9e92cf438389", resourceCulture);
            }
        }
        
        public static string _2706215c_300e_4c87_8f80_dc7f696452ad {
            get {
                return ResourceManager.GetString("_2706215c_300e_4c87_8f80_dc7f696452ad", resourceCulture);
            }
        }
        
        public static string _272eda95_0579_4c27_a41d_68a9b9408b1e {
            get {
                return ResourceManager.GetString("_272eda95_0579_4c27_a41d_68a9b9408b1e", resourceCulture);
            }
        }
        
        public static string _272fc5a6_67af_462f_b0d9_4505198c310a {
            get {
                return ResourceManager.GetString("_272fc5a6_67af_462f_b0d9_4505198c310a", resourceCulture);
            }
        }
        
        public static string _27301365_14bf_4261_af46_4858891dd2ca {
            get {
                return ResourceManager.GetString("_27301365_14bf_4261_af46_4858891dd2ca", resourceCulture);
            }
        }
        
        public static string _273a8ffa_00d3_47c2_a2b4_a9e373fc1c0e {
            get {
                return ResourceManager.GetString("_273a8ffa_00d3_47c2_a2b4_a9e373fc1c0e", resourceCulture);
            }
        }
        
        public static string _275e8dd0_c750_48aa_9f9e_07e5ef35e8ae {
            get {
                return ResourceManager.GetString("_275e8dd0_c750_48aa_9f9e_07e5ef35e8ae", resourceCulture);
            }
        }
        
        public static string _27dffc10_62b2_4e06_a6cb_848e6f692589 {
            get {
                return ResourceManager.GetString("_27dffc10_62b2_4e06_a6cb_848e6f692589", resourceCulture);
            }
        }
        
        public static string _2822259e_636b_4dfc_a6d8_9e94d874d06c {
            get {
                return ResourceManager.GetString("_2822259e_636b_4dfc_a6d8_9e94d874d06c", resourceCulture);
            }
        }
        
        public static string _2824463b_5cce_450a_9c4e_30a553a8af04 {
            get {
                return ResourceManager.GetString("_2824463b_5cce_450a_9c4e_30a553a8af04", resourceCulture);
            }
        }
        
        public static string _2841739f_eba7_439d_9955_3acab2391bae {
            get {
                return ResourceManager.GetString("_2841739f_eba7_439d_9955_3acab2391bae", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another entry whose key uses hyphens and uppercase hex, so the property name again
        /// replaces the hyphens with underscores while the key below keeps the original form.
        /// </summary>
        public static string _28448213_E769_4AF4_9A70_FCDBC4CC7342 {
            get {
                // The literal must stay exactly as written, with hyphens and uppercase letters,
                // for the case-sensitive lookup to find this entry.
                return ResourceManager.GetString("_28448213-E769-4AF4-9A70-FCDBC4CC7342", resourceCulture);
            }
        }
        
        public static string _284caf5a_bb57_4b35_a762_766e525e8bb0 {
            get {
                return ResourceManager.GetString("_284caf5a_bb57_4b35_a762_766e525e8bb0", resourceCulture);
            }
        }
        
        public static string _285ea7f7_7f7b_44d3_ad07_579d7bd354e2 {
            get {
                return ResourceManager.GetString("_285ea7f7_7f7b_44d3_ad07_579d7bd354e2", resourceCulture);
            }
        }
        
        public static string _28661094_37b6_4f8a_904e_687a7b67e819 {
            get {
                return ResourceManager.GetString("_28661094_37b6_4f8a_904e_687a7b67e819", resourceCulture);
            }
        }
        
        public static string _28765161_18d8_4280_a3ea_3ee257ab3711 {
            get {
                return ResourceManager.GetString("_28765161_18d8_4280_a3ea_3ee257ab3711", resourceCulture);
            }
        }
        
        public static string _28d59e6d_0140_4469_83e4_dbc915d59e94 {
            get {
                return ResourceManager.GetString("_28d59e6d_0140_4469_83e4_dbc915d59e94", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding a new entry takes both a key in the resource data and a getter of this same
        /// shape. A getter whose key exists in no resource set compiles fine but returns null at
        /// run time.
        /// </summary>
        public static string _28d9b9cf_3ee6_4154_a53a_cf9dc6bdcb24 {
            get {
                return ResourceManager.GetString("_28d9b9cf_3ee6_4154_a53a_cf9dc6bdcb24", resourceCulture);
            }
        }
    }
}
