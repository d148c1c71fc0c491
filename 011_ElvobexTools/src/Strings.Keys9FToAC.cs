/*
 * Gives read-only static access to a run of named text entries of the Strings class, one property
 * per entry key. Each getter passes its own string literal, together with the class's shared
 * resourceCulture value, to ResourceManager.GetString and returns the result at once, so nothing
 * is stored here and every read performs a fresh lookup. ResourceManager and resourceCulture are
 * static members of Strings shared by all of these getters, so the culture held at the moment of a
 * read decides which text comes back. Callers make no set-up call of their own; they just read a
 * property. The members run in key order, ignoring case, so a key's property can be found by
 * scanning.
 */
namespace Elvobex.Tools {
    public partial class Strings {
        
        /// <summary>
        /// The property name and the string literal in its getter are spelled alike, but only the
        /// literal reaches the lookup. Renaming the property changes only how callers refer to it.
        /// Editing the literal points the getter at a different entry, even though the name stays
        /// the same.
        /// </summary>
        public static string _9f914141_36a0_4388_a30c_3733c519571d {
            get {
                // The value from GetString comes back unchanged, whatever the lookup produced. The
                // getter adds no default text, trimming or formatting, so callers get the raw
                // entry and must handle an absent one themselves.
                return ResourceManager.GetString("_9f914141_36a0_4388_a30c_3733c519571d", resourceCulture);
            }
        }
        
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot begin with a digit and
        /// this key starts with 9. Every member here keeps that prefix, whatever character follows
        /// it.
        /// </summary>
        public static string _9fad1303_322c_47cd_8440_1a7d2389014d {
            get {
                return ResourceManager.GetString("_9fad1303_322c_47cd_8440_1a7d2389014d", resourceCulture);
            }
        }
        
        /// <summary>
        /// With no setter, any assignment to this property fails to compile. The text can only be
        /// changed in the entry data the lookup reads, not through this class.
        /// </summary>
        public static string _9fc2957f_a1ee_43a4_b265_621fa5c5da0b {
            get {
                return ResourceManager.GetString("_9fc2957f_a1ee_43a4_b265_621fa5c5da0b", resourceCulture);
            }
        }
        
        public static string _9fc788b8_2203_481e_b751_b5cba5fe3a51 {
            get {
                return ResourceManager.GetString("_9fc788b8_2203_481e_b751_b5cba5fe3a51", resourceCulture);
            }
        }
        
        /// <summary>
        /// resourceCulture is read fresh on each call rather than captured once. If another part of
        /// Strings changes it between two reads, the same property can return different text on the
        /// second read.
        /// </summary>
        public static string _9fd7b022_17c6_4938_b20a_af58a151be13 {
            get {
                return ResourceManager.GetString("_9fd7b022_17c6_4938_b20a_af58a151be13", resourceCulture);
            }
        }
        
        public static string _9fe40736_0e5a_4d0f_92e5_0483045de2d4 {
            get {
                return ResourceManager.GetString("_9fe40736_0e5a_4d0f_92e5_0483045de2d4", resourceCulture);
            }
        }
        
        public static string _9fe4392b_65a7_4fe5_872e_cc6bb0658b0a {
            get {
                return ResourceManager.GetString("_9fe4392b_65a7_4fe5_872e_cc6bb0658b0a", resourceCulture);
            }
        }
        
        public static string _9fe5d5c6_487d_4cca_b443_25b90065ed81 {
            get {
                return ResourceManager.GetString("_9fe5d5c6_487d_4cca_b443_25b90065ed81", resourceCulture);
            }
        }
        
        public static string _9fe87c60_21bf_4e24_9e3b_1b3b1c259549 {
            get {
                return ResourceManager.GetString("_9fe87c60_21bf_4e24_9e3b_1b3b1c259549", resourceCulture);
            }
        }
        
        public static string _9ff771bb_08d3_4178_84d9_a889225834f7 {
            get {
                return ResourceManager.GetString("_9ff771bb_08d3_4178_84d9_a889225834f7", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key starts with a letter, which would be a legal identifier start, yet the property
        /// still carries the underscore. That keeps one naming rule for the whole run, so a key
        /// always maps to its property name the same way.
        /// </summary>
        public static string _a04afa9a_ad87_4b6e_a8c8_959aecefa83c {
            get {
                return ResourceManager.GetString("_a04afa9a_ad87_4b6e_a8c8_959aecefa83c", resourceCulture);
            }
        }
        
        public static string _a0bd82da_647f_417f_bbe9_758c36930544 {
            get {
                return ResourceManager.GetString("_a0bd82da_647f_417f_bbe9_758c36930544", resourceCulture);
            }
        }
        
        public static string _a0ca5766_4c04_4339_a9fb_effedf7a46a9 {
            get {
                return ResourceManager.GetString("_a0ca5766_4c04_4339_a9fb_effedf7a46a9", resourceCulture);
            }
        }
        
        public static string _a0d027ca_4d7d_4659_a83d_123ab499ddcc {
            get {
                return ResourceManager.GetString("_a0d027ca_4d7d_4659_a83d_123ab499ddcc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal differs from the one at _a1d033e1_27h6_483f_bb64_d93db0535d8b only in its
        /// second character. They are two separate entries with two properties, so take care not to
        /// swap them when adding or editing references.
        /// </summary>
        public static string _a0d033e1_27h6_483f_bb64_d93db0535d8b {
            get {
                return ResourceManager.GetString("_a0d033e1_27h6_483f_bb64_d93db0535d8b", resourceCulture);
            }
        }
        
        public static string _a11b12db_8bdb_434f_bdbf_cc83358482c2 {
            get {
                return ResourceManager.GetString("_a11b12db_8bdb_434f_bdbf_cc83358482c2", resourceCulture);
            }
        }
        
        public static string _a13320ce_6854_46d9_bdc9_64496ae46e81 {
            get {
                return ResourceManager.GetString("_a13320ce_6854_46d9_bdc9_64496ae46e81", resourceCulture);
            }
        }
        
        public static string _a1349ea9_f2e0_466e_96ee_f489375c4cae {
            get {
                return ResourceManager.GetString("_a1349ea9_f2e0_466e_96ee_f489375c4cae", resourceCulture);
            }
        }
        
        public static string _a139e9a5_9226_48d5_b0f4_be9cdbef0997 {
            get {
                return ResourceManager.GetString("_a139e9a5_9226_48d5_b0f4_be9cdbef0997", resourceCulture);
            }
        }
        
        public static string _a13eb1f3_f492_4dd7_8591_1fcaa7437202 {
            get {
                return ResourceManager.GetString("_a13eb1f3_f492_4dd7_8591_1fcaa7437202", resourceCulture);
            }
        }
        
        public static string _a1610a18_0d4f_4158_978b_7a31397039ae {
            get {
                return ResourceManager.GetString("_a1610a18_0d4f_4158_978b_7a31397039ae", resourceCulture);
            }
        }
        
        public static string _a1639d30_3605_4cc1_a8aa_4c6b4d7a1aef {
            get {
                return ResourceManager.GetString("_a1639d30_3605_4cc1_a8aa_4c6b4d7a1aef", resourceCulture);
            }
        }
        
        public static string _a1651d35_6818_4a80_8459_d494d2945bc0 {
            get {
                return ResourceManager.GetString("_a1651d35_6818_4a80_8459_d494d2945bc0", resourceCulture);
            }
        }
        
        public static string _a178182d_a178_4a66_afb3_e432e2925670 {
            get {
                return ResourceManager.GetString("_a178182d_a178_4a66_afb3_e432e2925670", resourceCulture);
            }
        }
        
        public static string _a19795e9_06f3_43ce_a046_6b6966b4d126 {
            get {
                return ResourceManager.GetString("_a19795e9_06f3_43ce_a046_6b6966b4d126", resourceCulture);
            }
        }
        
        public static string _a1bf3e3a_dd38_4e91_8323_c82464ca908a {
            get {
                return ResourceManager.GetString("_a1bf3e3a_dd38_4e91_8323_c82464ca908a", resourceCulture);
            }
        }
        
        public static string _a1cb6361_a17f_4ce9_acb3_48ec1619c309 {
            get {
                return ResourceManager.GetString("_a1cb6361_a17f_4ce9_acb3_48ec1619c309", resourceCulture);
            }
        }
        
        public static string _a1cc7b0a_4717_4655_8168_736749ab911b {
            get {
                return ResourceManager.GetString("_a1cc7b0a_4717_4655_8168_736749ab911b", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the counterpart of _a0d033e1_27h6_483f_bb64_d93db0535d8b, which differs only in
        /// the second character. Each getter fetches its own entry, and nothing here ties the two
        /// values together.
        /// </summary>
        public static string _a1d033e1_27h6_483f_bb64_d93db0535d8b {
            get {
                return ResourceManager.GetString("_a1d033e1_27h6_483f_bb64_d93db0535d8b", resourceCulture);
            }
        }
        
        public static string _a1d5bfb8_d9be_4a85_a8b6_84f247f982f0 {
            get {
                return ResourceManager.GetString("_a1d5bfb8_d9be_4a85_a8b6_84f247f982f0", resourceCulture);
            }
        }
        
        public static string _a1db2dee_a467_463a_9458_c77772b9aa95 {
            get {
                return ResourceManager.GetString("_a1db2dee_a467_463a_9458_c77772b9aa95", resourceCulture);
            }
        }
        
        public static string _a1faef09_deba_474e_ae98_48527ced8afa {
            get {
                return ResourceManager.GetString("_a1faef09_deba_474e_ae98_48527ced8afa", resourceCulture);
            }
        }
        
        public static string _a2351356_91a6_4c09_af3d_94f5ac6807c5 {
            get {
                return ResourceManager.GetString("_a2351356_91a6_4c09_af3d_94f5ac6807c5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because the getter does the lookup each time, reading this property in a loop repeats
        /// the lookup on every pass. A caller that needs the text many times with an unchanged
        /// culture can read it once into a local variable.
        /// </summary>
        public static string _a2449f82_4834_40d0_af96_589c9b716f78 {
            get {
                return ResourceManager.GetString("_a2449f82_4834_40d0_af96_589c9b716f78", resourceCulture);
            }
        }
        
        public static string _a259eda4_1c52_4905_a79a_22b45ed7b47e {
            get {
                return ResourceManager.GetString("_a259eda4_1c52_4905_a79a_22b45ed7b47e", resourceCulture);
            }
        }
        
        public static string _a260d02a_0615_4487_a6bb_54672db2eb19 {
            get {
                return ResourceManager.GetString("_a260d02a_0615_4487_a6bb_54672db2eb19", resourceCulture);
            }
        }
        
        public static string _a2656f46_dc44_4189_b0a1_bbba9e45f8a5 {
            get {
                return ResourceManager.GetString("_a2656f46_dc44_4189_b0a1_bbba9e45f8a5", resourceCulture);
            }
        }
        
        public static string _a27ec14d_b1f8_4520_afbd_4661948780af {
            get {
                return ResourceManager.GetString("_a27ec14d_b1f8_4520_afbd_4661948780af", resourceCulture);
            }
        }
        
        public static string _a27edeff_4cd7_4b44_8868_b12fb6f618da {
            get {
                return ResourceManager.GetString("_a27edeff_4cd7_4b44_8868_b12fb6f618da", resourceCulture);
            }
        }
        
        public static string _a29452e0_72c2_4cdf_8f56_9976f92bfd9f {
            get {
                return ResourceManager.GetString("_a29452e0_72c2_4cdf_8f56_9976f92bfd9f", resourceCulture);
            }
        }
        
        public static string _a298a9fd_a118_4c88_a510_6099c600f7fc {
            get {
                return ResourceManager.GetString("_a298a9fd_a118_4c88_a510_6099c600f7fc", resourceCulture);
            }
        }
        
        public static string _a2c631c1_aa8a_4831_933b_36b03979d272 {
            get {
                return ResourceManager.GetString("_a2c631c1_aa8a_4831_933b_36b03979d272", resourceCulture);
            }
        }
        
        public static string _a308d454_82b8_45c6_ae16_1d514e5be0f1 {
            get {
                return ResourceManager.GetString("_a308d454_82b8_45c6_ae16_1d514e5be0f1", resourceCulture);
            }
        }
        
        public static string _a37b9527_fd36_4215_b0fb_687fed7275a3 {
            get {
                return ResourceManager.GetString("_a37b9527_fd36_4215_b0fb_687fed7275a3", resourceCulture);
            }
        }
        
        public static string _a3852abd_eaee_4e07_bbf3_f63c3dcc5d28 {
            get {
                return ResourceManager.GetString("_a3852abd_eaee_4e07_bbf3_f63c3dcc5d28", resourceCulture);
            }
        }
        
        public static string _a3bb6635_e978_44c2_90d2_f08d760035d8 {
            get {
                return ResourceManager.GetString("_a3bb6635_e978_44c2_90d2_f08d760035d8", resourceCulture);
            }
        }
        
        public static string _a3bd31bc_b0f7_4f00_90a3_7cf1268dc26c {
            get {
                return ResourceManager.GetString("_a3bd31bc_b0f7_4f00_90a3_7cf1268dc26c", resourceCulture);
            }
        }
        
        public static string _a43cf423_c551_4de5_b8dc_00f635faced6 {
            get {
                return ResourceManager.GetString("_a43cf423_c551_4de5_b8dc_00f635faced6", resourceCulture);
            }
        }
        
        public static string _a44313bb_1a2f_4cf8_a2d6_8ca49549312c {
            get {
                return ResourceManager.GetString("_a44313bb_1a2f_4cf8_a2d6_8ca49549312c", resourceCulture);
            }
        }
        
        public static string _a4451edd_da52_4ca6_a5cb_2c5f3b8130db {
            get {
                return ResourceManager.GetString("_a4451edd_da52_4ca6_a5cb_2c5f3b8130db", resourceCulture);
            }
        }
        
        public static string _a4a6143c_b971_434b_85da_9ae83516ecb3 {
            get {
                return ResourceManager.GetString("_a4a6143c_b971_434b_85da_9ae83516ecb3", resourceCulture);
            }
        }
        
        public static string _a4ba0d87_1b48_43c0_aee5_6b031ad9a0ce {
            get {
                return ResourceManager.GetString("_a4ba0d87_1b48_43c0_aee5_6b031ad9a0ce", resourceCulture);
            }
        }
        
        public static string _a4d2b168_96eb_46ca_9c30_be8467cfe61a {
            get {
                return ResourceManager.GetString("_a4d2b168_96eb_46ca_9c30_be8467cfe61a", resourceCulture);
            }
        }
        
        /// <summary>
        /// Here the property name and the key differ. The key uses hyphens and upper-case letters,
        /// and since hyphens cannot appear in a C# identifier, the property replaces them with
        /// underscores. Only the hyphenated literal is passed to the lookup.
        /// </summary>
        public static string _A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                // The lookup gets the hyphenated literal, not the underscore spelling of the
                // property name. Rewriting this literal to match the property, with underscores,
                // would ask for a differently spelled key.
                return ResourceManager.GetString("_A4ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _a4f583ef_d36d_4ad0_af5e_99b665df7ffa {
            get {
                return ResourceManager.GetString("_a4f583ef_d36d_4ad0_af5e_99b665df7ffa", resourceCulture);
            }
        }
        
        public static string _a5226f67_90c1_4b51_93b8_cb244004ed12 {
            get {
                return ResourceManager.GetString("_a5226f67_90c1_4b51_93b8_cb244004ed12", resourceCulture);
            }
        }
        
        public static string _a53c86ee_1bea_47b4_a34f_55491093b34d {
            get {
                return ResourceManager.GetString("_a53c86ee_1bea_47b4_a34f_55491093b34d", resourceCulture);
            }
        }
        
        public static string _a53e6d82_8b83_4c8c_8d99_27a01a0ba671 {
            get {
                return ResourceManager.GetString("_a53e6d82_8b83_4c8c_8d99_27a01a0ba671", resourceCulture);
            }
        }
        
        public static string _a553aece_0b84_4629_aaca_08f080ccc5c5 {
            get {
                return ResourceManager.GetString("_a553aece_0b84_4629_aaca_08f080ccc5c5", resourceCulture);
            }
        }
        
        public static string _a58552f4_71a8_4982_affb_d35f33792058 {
            get {
                return ResourceManager.GetString("_a58552f4_71a8_4982_affb_d35f33792058", resourceCulture);
            }
        }
        
        public static string _a5c42e47_e5af_416d_b9bd_33835b2c4be5 {
            get {
                return ResourceManager.GetString("_a5c42e47_e5af_416d_b9bd_33835b2c4be5", resourceCulture);
            }
        }
        
        public static string _a61f8e7d_24cf_4ea3_a8de_9859240e6af7 {
            get {
                return ResourceManager.GetString("_a61f8e7d_24cf_4ea3_a8de_9859240e6af7", resourceCulture);
            }
        }
        
        public static string _a6243f14_37b9_444b_beb8_a43ae4fa1999 {
            get {
                return ResourceManager.GetString("_a6243f14_37b9_444b_beb8_a43ae4fa1999", resourceCulture);
            }
        }
        
        public static string _a62604bb_7beb_4ea1_bdcf_0f7d4ef0f431 {
            get {
                return ResourceManager.GetString("_a62604bb_7beb_4ea1_bdcf_0f7d4ef0f431", resourceCulture);
            }
        }
        
        public static string _a6438ee6_a67b_40ed_a301_5f4016572877 {
            get {
                return ResourceManager.GetString("_a6438ee6_a67b_40ed_a301_5f4016572877", resourceCulture);
            }
        }
        
        public static string _a646e65a_a817_4d67_a73c_119a1ba621e5 {
            get {
                return ResourceManager.GetString("_a646e65a_a817_4d67_a73c_119a1ba621e5", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry sits in case-insensitive key order between _a646e65a… and _a67afdc1…. Putting
        /// a new accessor at its sorted position keeps the scan-by-key approach from the overview
        /// working.
        /// </summary>
        public static string _a663a42c_fffc_4c6a_ba81_d78b3f68ff36 {
            get {
                return ResourceManager.GetString("_a663a42c_fffc_4c6a_ba81_d78b3f68ff36", resourceCulture);
            }
        }
        
        public static string _a67afdc1_5912_4e3d_871f_f7715096ca03 {
            get {
                return ResourceManager.GetString("_a67afdc1_5912_4e3d_871f_f7715096ca03", resourceCulture);
            }
        }
        
        public static string _a6b5cb80_afbf_4bdc_bd9a_50ce9b3ece99 {
            get {
                return ResourceManager.GetString("_a6b5cb80_afbf_4bdc_bd9a_50ce9b3ece99", resourceCulture);
            }
        }
        
        public static string _a6c2382b_5ee0_4d68_ab59_20f25bcfc0f8 {
            get {
                return ResourceManager.GetString("_a6c2382b_5ee0_4d68_ab59_20f25bcfc0f8", resourceCulture);
            }
        }
        
        public static string _a6cac55d_c11c_48f4_b883_2e56caab1ead {
            get {
                return ResourceManager.GetString("_a6cac55d_c11c_48f4_b883_2e56caab1ead", resourceCulture);
            }
        }
        
        public static string _a703506e_291d_4e29_b7d1_a39203e8c1e8 {
            get {
                return ResourceManager.GetString("_a703506e_291d_4e29_b7d1_a39203e8c1e8", resourceCulture);
            }
        }
        
        public static string _a71088e9_4968_4c2f_8116_18891788cec7 {
            get {
                return ResourceManager.GetString("_a71088e9_4968_4c2f_8116_18891788cec7", resourceCulture);
            }
        }
        
        public static string _a715b062_0aa9_40f4_8aef_3ebdf25ec066 {
            get {
                return ResourceManager.GetString("_a715b062_0aa9_40f4_8aef_3ebdf25ec066", resourceCulture);
            }
        }
        
        public static string _a753bda6_1f44_4cfe_8338_860b4edc7424 {
            get {
                return ResourceManager.GetString("_a753bda6_1f44_4cfe_8338_860b4edc7424", resourceCulture);
            }
        }
        
        public static string _a7614b74_855d_478a_a98a_fc871d8f72dd {
            get {
                return ResourceManager.GetString("_a7614b74_855d_478a_a98a_fc871d8f72dd", resourceCulture);
            }
        }
        
        public static string _a762c5ff_ad45_4c8a_ba82_90ed68d9f731 {
            get {
                return ResourceManager.GetString("_a762c5ff_ad45_4c8a_ba82_90ed68d9f731", resourceCulture);
            }
        }
        
        public static string _a76662f7_653a_4fc7_85f6_37968e934a25 {
            get {
                return ResourceManager.GetString("_a76662f7_653a_4fc7_85f6_37968e934a25", resourceCulture);
            }
        }
        
        public static string _a77bdf9a_b7d1_41a0_9b10_861a1a2b5f98 {
            get {
                return ResourceManager.GetString("_a77bdf9a_b7d1_41a0_9b10_861a1a2b5f98", resourceCulture);
            }
        }
        
        public static string _a78f832f_326d_4da8_9ccb_56f4784d1926 {
            get {
                return ResourceManager.GetString("_a78f832f_326d_4da8_9ccb_56f4784d1926", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every member here, this getter takes no arguments and picks its culture only from
        /// resourceCulture. To get the text in a different culture, a caller has to change that
        /// shared value or call the lookup directly with another culture.
        /// </summary>
        public static string _a7c37e2f_0f49_4194_9297_195d5ddbc725 {
            get {
                return ResourceManager.GetString("_a7c37e2f_0f49_4194_9297_195d5ddbc725", resourceCulture);
            }
        }
        
        public static string _a7c8adb2_dcec_43ef_af65_1d2543c9f6c6 {
            get {
                return ResourceManager.GetString("_a7c8adb2_dcec_43ef_af65_1d2543c9f6c6", resourceCulture);
            }
        }
        
        public static string _a80b43d5_f292_4f22_b748_15a81a2f068e {
            get {
                return ResourceManager.GetString("_a80b43d5_f292_4f22_b748_15a81a2f068e", resourceCulture);
            }
        }
        
        public static string _a82cc969_8de9_45d2_a0bf_1d6b3f9bafd0 {
            get {
                return ResourceManager.GetString("_a82cc969_8de9_45d2_a0bf_1d6b3f9bafd0", resourceCulture);
            }
        }
        
        public static string _a837c490_0028_463d_8d83_5d8f05e1ee25 {
            get {
                return ResourceManager.GetString("_a837c490_0028_463d_8d83_5d8f05e1ee25", resourceCulture);
            }
        }
        
        public static string _a85f23e2_338f_435a_862f_a1f152f2148b {
            get {
                return ResourceManager.GetString("_a85f23e2_338f_435a_862f_a1f152f2148b", resourceCulture);
            }
        }
        
        public static string _a897d9e0_408b_4060_ac7b_12fb5d3e408f {
            get {
                return ResourceManager.GetString("_a897d9e0_408b_4060_ac7b_12fb5d3e408f", resourceCulture);
            }
        }
        
        public static string _a8b378f8_9af9_4e99_bf9e_1e4d900cdcb5 {
            get {
                return ResourceManager.GetString("_a8b378f8_9af9_4e99_bf9e_1e4d900cdcb5", resourceCulture);
            }
        }
        
        public static string _a8ed5d62_8790_4456_95e5_2cc04fb68992 {
            get {
                return ResourceManager.GetString("_a8ed5d62_8790_4456_95e5_2cc04fb68992", resourceCulture);
            }
        }
        
        public static string _a8f366d8_27cd_440b_992d_9eb5008497cd {
            get {
                return ResourceManager.GetString("_a8f366d8_27cd_440b_992d_9eb5008497cd", resourceCulture);
            }
        }
        
        public static string _a8f931e1_eb1d_49f9_85c5_1e62a2996c2d {
            get {
                return ResourceManager.GetString("_a8f931e1_eb1d_49f9_85c5_1e62a2996c2d", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the first of three keys with the same base. The next two add the suffixes _1 and
        /// _2, and each of the three names its own entry.
        /// </summary>
        public static string _a92843e0_4d61_436f_9af2_342f89e82858 {
            get {
                return ResourceManager.GetString("_a92843e0_4d61_436f_9af2_342f89e82858", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix _1 is part of the literal, so this reads a different entry from the
        /// unsuffixed key above it. Dropping the suffix would make this getter return the same text
        /// as _a92843e0_4d61_436f_9af2_342f89e82858.
        /// </summary>
        public static string _a92843e0_4d61_436f_9af2_342f89e82858_1 {
            get {
                return ResourceManager.GetString("_a92843e0_4d61_436f_9af2_342f89e82858_1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix _2 completes the set of three related keys. As with _1, the suffix is kept in
        /// both the property name and the literal, so each of the three properties stays tied to
        /// its own entry.
        /// </summary>
        public static string _a92843e0_4d61_436f_9af2_342f89e82858_2 {
            get {
                return ResourceManager.GetString("_a92843e0_4d61_436f_9af2_342f89e82858_2", resourceCulture);
            }
        }
        
        public static string _a92b2709_56c1_47a4_9969_5810e43d67ad {
            get {
                return ResourceManager.GetString("_a92b2709_56c1_47a4_9969_5810e43d67ad", resourceCulture);
            }
        }
        
        public static string _a963e2d3_8cea_490d_9dad_5aa1d75ac971 {
            get {
                return ResourceManager.GetString("_a963e2d3_8cea_490d_9dad_5aa1d75ac971", resourceCulture);
            }
        }
        
        public static string _a96a8ca3_0d53_42fa_8de4_d7d19ec15250 {
            get {
                return ResourceManager.GetString("_a96a8ca3_0d53_42fa_8de4_d7d19ec15250", resourceCulture);
            }
        }
        
        public static string _a988b621_2cc4_41bc_aa78_821b44961727 {
            get {
                return ResourceManager.GetString("_a988b621_2cc4_41bc_aa78_821b44961727", resourceCulture);
            }
        }
        
        public static string _a98d5dbf_5673_4a74_8b6d_e460400aabfe {
            get {
                return ResourceManager.GetString("_a98d5dbf_5673_4a74_8b6d_e460400aabfe", resourceCulture);
            }
        }
        
        public static string _a99e27d3_1c6c_4e57_ad09_66624a80c2c6 {
            get {
                return ResourceManager.GetString("_a99e27d3_1c6c_4e57_ad09_66624a80c2c6", resourceCulture);
            }
        }
        
        public static string _a9a183e7_ccbe_4165_838b_f3173154e857 {
            get {
                return ResourceManager.GetString("_a9a183e7_ccbe_4165_838b_f3173154e857", resourceCulture);
            }
        }
        
        public static string _a9b507c9_363c_45ac_91af_3e2103a438c7 {
            get {
                return ResourceManager.GetString("_a9b507c9_363c_45ac_91af_3e2103a438c7", resourceCulture);
            }
        }
        
        public static string _a9ccf021_b853_4bf1_8a77_6f93db87a61b {
            get {
                return ResourceManager.GetString("_a9ccf021_b853_4bf1_8a77_6f93db87a61b", resourceCulture);
            }
        }
        
        public static string _a9d12de5_7875_4827_99ab_32f5dca9d7d3 {
            get {
                return ResourceManager.GetString("_a9d12de5_7875_4827_99ab_32f5dca9d7d3", resourceCulture);
            }
        }
        
        public static string _a9db8bd9_1a7c_4e20_90e7_a612a0039c0f {
            get {
                return ResourceManager.GetString("_a9db8bd9_1a7c_4e20_90e7_a612a0039c0f", resourceCulture);
            }
        }
        
        public static string _a9e5eb52_85a8_4966_972f_a252e1881716 {
            get {
                return ResourceManager.GetString("_a9e5eb52_85a8_4966_972f_a252e1881716", resourceCulture);
            }
        }
        
        public static string _a9fb08e9_541a_4be7_8950_d655be0820c2 {
            get {
                return ResourceManager.GetString("_a9fb08e9_541a_4be7_8950_d655be0820c2", resourceCulture);
            }
        }
        
        public static string _aa007737_5236_40f2_a55b_06e153bb7a21 {
            get {
                return ResourceManager.GetString("_aa007737_5236_40f2_a55b_06e153bb7a21", resourceCulture);
            }
        }
        
        public static string _aa1e3c2d_7f3c_407c_b105_f449961b5190 {
            get {
                return ResourceManager.GetString("_aa1e3c2d_7f3c_407c_b105_f449961b5190", resourceCulture);
            }
        }
        
        public static string _aa357bab_12b7_4ac2_90e8_e4bb4c069188 {
            get {
                return ResourceManager.GetString("_aa357bab_12b7_4ac2_90e8_e4bb4c069188", resourceCulture);
            }
        }
        
        public static string _aa51f890_317a_4d11_afc9_7ee1183d35f6 {
            get {
                return ResourceManager.GetString("_aa51f890_317a_4d11_afc9_7ee1183d35f6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like _A4ECA569_23B1_4F1D_9AE8_FD93A322E4C6, this property's name uses underscores while
        /// its key uses hyphens and upper case. Despite the upper-case spelling, it is still placed
        /// by case-insensitive order among the lower-case keys around it.
        /// </summary>
        public static string _AA593EEC_89E2_42A9_B722_1F847E79E28E {
            get {
                // Only this hyphenated, upper-case literal identifies the entry. Changing its
                // letter case or separators asks the lookup for a different name.
                return ResourceManager.GetString("_AA593EEC-89E2-42A9-B722-1F847E79E28E", resourceCulture);
            }
        }
        
        public static string _aa8a23a7_6b9f_4a64_8916_5068a33f2160 {
            get {
                return ResourceManager.GetString("_aa8a23a7_6b9f_4a64_8916_5068a33f2160", resourceCulture);
            }
        }
        
        public static string _aa98aa37_553e_48ad_afcd_217bb2aff84f {
            get {
                return ResourceManager.GetString("_aa98aa37_553e_48ad_afcd_217bb2aff84f", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the third member in the run whose key keeps hyphens and upper case while the
        /// property uses underscores. When adding a similar key, follow the same pattern: hyphens
        /// go in the literal and underscores in the name.
        /// </summary>
        public static string _AABB9EDC_3C57_404E_950B_3E115312A8F7 {
            get {
                // The literal here must stay exactly as written, with hyphens and upper case, for
                // the getter to keep reading the same entry.
                return ResourceManager.GetString("_AABB9EDC-3C57-404E-950B-3E115312A8F7", resourceCulture);
            }
        }
        
        public static string _aac46953_e3da_4c52_afc3_cedc602effa9 {
            get {
                return ResourceManager.GetString("_aac46953_e3da_4c52_afc3_cedc602effa9", resourceCulture);
            }
        }
        
        public static string _aadb6fa3_a36c_41b3_b9ce_0c8b36546935 {
            get {
                return ResourceManager.GetString("_aadb6fa3_a36c_41b3_b9ce_0c8b36546935", resourceCulture);
            }
        }
        
        public static string _ab289ebf_973c_4dd8_b935_ac04613958e4 {
            get {
                return ResourceManager.GetString("_ab289ebf_973c_4dd8_b935_ac04613958e4", resourceCulture);
            }
        }
        
        public static string _ab358a09_d607_4e49_8d2e_98801dddcd5c {
            get {
                return ResourceManager.GetString("_ab358a09_d607_4e49_8d2e_98801dddcd5c", resourceCulture);
            }
        }
        
        public static string _ab39026e_24b6_4c78_8685_a9c779c72be4 {
            get {
                return ResourceManager.GetString("_ab39026e_24b6_4c78_8685_a9c779c72be4", resourceCulture);
            }
        }
        
        public static string _ab3ce34e_4814_432e_afcb_9bef3b4594e3 {
            get {
                return ResourceManager.GetString("_ab3ce34e_4814_432e_afcb_9bef3b4594e3", resourceCulture);
            }
        }
        
        public static string _ab4d89f2_104e_432a_8a9d_74b6193f6795 {
            get {
                return ResourceManager.GetString("_ab4d89f2_104e_432a_8a9d_74b6193f6795", resourceCulture);
            }
        }
        
        public static string _ab65be53_a74e_4f52_ae0a_411ee5fd7421 {
            get {
                return ResourceManager.GetString("_ab65be53_a74e_4f52_ae0a_411ee5fd7421", resourceCulture);
            }
        }
        
        public static string _ab67cc09_bf8c_40b7_a3f4_893d34d31748 {
            get {
                return ResourceManager.GetString("_ab67cc09_bf8c_40b7_a3f4_893d34d31748", resourceCulture);
            }
        }
        
        public static string _ab70a0e7_9dee_4e94_b744_5fdc2580b1e0 {
            get {
                return ResourceManager.GetString("_ab70a0e7_9dee_4e94_b744_5fdc2580b1e0", resourceCulture);
            }
        }
        
        public static string _ab7d45fa_d9cb_4c8c_846d_18a8a245cd2a {
            get {
                return ResourceManager.GetString("_ab7d45fa_d9cb_4c8c_846d_18a8a245cd2a", resourceCulture);
            }
        }
        
        /// <summary>
        /// Property names only need to be unique within the Strings class, and each GUID-style key
        /// gives one name. Adding a property whose name already exists elsewhere in the class fails
        /// to compile.
        /// </summary>
        public static string _aba9bf71_b4de_40c8_b852_8ba2addaaf4d {
            get {
                return ResourceManager.GetString("_aba9bf71_b4de_40c8_b852_8ba2addaaf4d", resourceCulture);
            }
        }
        
        public static string _abc521b7_efcc_4b38_b829_d1ddc54f9f11 {
            get {
                return ResourceManager.GetString("_abc521b7_efcc_4b38_b829_d1ddc54f9f11", resourceCulture);
            }
        }
        
        public static string _abd24c60_fc9d_4596_a04f_bae1127c2740 {
            get {
                return ResourceManager.GetString("_abd24c60_fc9d_4596_a04f_bae1127c2740", resourceCulture);
            }
        }
        
        public static string _abd956cf_933d_4130_a665_8113a11d0fa0 {
            get {
                return ResourceManager.GetString("_abd956cf_933d_4130_a665_8113a11d0fa0", resourceCulture);
            }
        }
        
        public static string _abda299c_7c91_458c_bbcd_b84421ab331b {
            get {
                return ResourceManager.GetString("_abda299c_7c91_458c_bbcd_b84421ab331b", resourceCulture);
            }
        }
        
        public static string _abf798dd_fce6_4889_9ebe_a374009fb756 {
            get {
                return ResourceManager.GetString("_abf798dd_fce6_4889_9ebe_a374009fb756", resourceCulture);
            }
        }
        
        public static string _abfa1848_6d0b_4731_8455_84d23b52ae0f {
            get {
                return ResourceManager.GetString("_abfa1848_6d0b_4731_8455_84d23b52ae0f", resourceCulture);
            }
        }
        
        public static string _ac01e2ee_5e0c_4bd2_9f8c_6f12478f5594 {
            get {
                return ResourceManager.GetString("_ac01e2ee_5e0c_4bd2_9f8c_6f12478f5594", resourceCulture);
            }
        }
        
        public static string _ac088d61_4f9f_410a_955e_5b90a07f7f1c {
            get {
                return ResourceManager.GetString("_ac088d61_4f9f_410a_955e_5b90a07f7f1c", resourceCulture);
            }
        }
        
        public static string _ac259b5c_567e_4ac2_b62a_f488adc80ae7 {
            get {
                return ResourceManager.GetString("_ac259b5c_567e_4ac2_b62a_f488adc80ae7", resourceCulture);
            }
        }
        
        public static string _ac430113_f648_44eb_9853_8ed9ce086578 {
            get {
                return ResourceManager.GetString("_ac430113_f648_44eb_9853_8ed9ce086578", resourceCulture);
            }
        }
        
        public static string _ac4fbb55_9291_459e_9051_bb0021e49af9 {
            get {
                return ResourceManager.GetString("_ac4fbb55_9291_459e_9051_bb0021e49af9", resourceCulture);
            }
        }
        
        public static string _ac6b6bcf_9fc7_42f8_becc_8fe50063425a {
            get {
                return ResourceManager.GetString("_ac6b6bcf_9fc7_42f8_becc_8fe50063425a", resourceCulture);
            }
        }
        
        public static string _ac71373e_71ed_420b_b16f_8f78d15e1f6c {
            get {
                return ResourceManager.GetString("_ac71373e_71ed_420b_b16f_8f78d15e1f6c", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last accessor in the sequence. It follows the same pattern as every member
        /// above: a static, read-only getter that looks up its literal key in the current
        /// resourceCulture each time it is read.
        /// </summary>
        public static string _ac74bc55_d21d_4018_8af5_fbdb9da0be59 {
            get {
                return ResourceManager.GetString("_ac74bc55_d21d_4018_8af5_fbdb9da0be59", resourceCulture);
            }
        }
    }
}
