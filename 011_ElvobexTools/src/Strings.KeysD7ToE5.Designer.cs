namespace Elvobex.Tools {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {

        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-5388-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_5388_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5388-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-5398-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_5398_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5398-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-53A8-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_53A8_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-53A8-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-53B8-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_53B8_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-53B8-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-53C8-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_53C8_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-53C8-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _D7CB18F4-53D8-446A-8DEE-B12386F3EE39 ähnelt.
        /// </summary>
        public static string _D7CB18F4_53D8_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-53D8-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d83943c4_8923_40fd_acd7_f41293477a2c ähnelt.
        /// </summary>
        public static string _d83943c4_8923_40fd_acd7_f41293477a2c {
            get {
                return ResourceManager.GetString("_d83943c4_8923_40fd_acd7_f41293477a2c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d844e3b9_bca4_4fd0_b7ec_e233835b0591 ähnelt.
        /// </summary>
        public static string _d844e3b9_bca4_4fd0_b7ec_e233835b0591 {
            get {
                return ResourceManager.GetString("_d844e3b9_bca4_4fd0_b7ec_e233835b0591", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d858ffb7_ef66_4f44_8ab3_c294b68aaded ähnelt.
        /// </summary>
        public static string _d858ffb7_ef66_4f44_8ab3_c294b68aaded {
            get {
                return ResourceManager.GetString("_d858ffb7_ef66_4f44_8ab3_c294b68aaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d85915c6_fff3_40c4_ad65_0bf4b8acdc7b ähnelt.
        /// </summary>
        public static string _d85915c6_fff3_40c4_ad65_0bf4b8acdc7b {
            get {
                return ResourceManager.GetString("_d85915c6_fff3_40c4_ad65_0bf4b8acdc7b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d859dd3e_03b1_40d2_b047_bbbb4140567a ähnelt.
        /// </summary>
        public static string _d859dd3e_03b1_40d2_b047_bbbb4140567a {
            get {
                return ResourceManager.GetString("_d859dd3e_03b1_40d2_b047_bbbb4140567a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d860718e_1254_4a88_af02_00d06d700041 ähnelt.
        /// </summary>
        public static string _d860718e_1254_4a88_af02_00d06d700041 {
            get {
                return ResourceManager.GetString("_d860718e_1254_4a88_af02_00d06d700041", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8a30e4f_4e44_4114_9137_ccd490a0bfa6 ähnelt.
        /// </summary>
        public static string _d8a30e4f_4e44_4114_9137_ccd490a0bfa6 {
            get {
                return ResourceManager.GetString("_d8a30e4f_4e44_4114_9137_ccd490a0bfa6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8d6dee7_973f_4dab_8e6b_dfa57a578e35 ähnelt.
        /// </summary>
        public static string _d8d6dee7_973f_4dab_8e6b_dfa57a578e35 {
            get {
                return ResourceManager.GetString("_d8d6dee7_973f_4dab_8e6b_dfa57a578e35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8dc92b9_d147_4e0b_87cc_7b72f137ba72 ähnelt.
        /// </summary>
        public static string _d8dc92b9_d147_4e0b_87cc_7b72f137ba72 {
            get {
                return ResourceManager.GetString("_d8dc92b9_d147_4e0b_87cc_7b72f137ba72", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8ed5cf8_4f8a_4d80_82db_757816195e48 ähnelt.
        /// </summary>
        public static string _d8ed5cf8_4f8a_4d80_82db_757816195e48 {
            get {
                return ResourceManager.GetString("_d8ed5cf8_4f8a_4d80_82db_757816195e48", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8f2610a_8757_4845_be2c_7611fddffeac ähnelt.
        /// </summary>
        public static string _d8f2610a_8757_4845_be2c_7611fddffeac {
            get {
                return ResourceManager.GetString("_d8f2610a_8757_4845_be2c_7611fddffeac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d8f569ad_c17d_409d_8bb7_2e1e892797af ähnelt.
        /// </summary>
        public static string _d8f569ad_c17d_409d_8bb7_2e1e892797af {
            get {
                return ResourceManager.GetString("_d8f569ad_c17d_409d_8bb7_2e1e892797af", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d92313c2_3735_489f_8b3e_bc8895105780 ähnelt.
        /// </summary>
        public static string _d92313c2_3735_489f_8b3e_bc8895105780 {
            get {
                return ResourceManager.GetString("_d92313c2_3735_489f_8b3e_bc8895105780", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d93fa041_6114_4120_a5d6_5a32829cf29b ähnelt.
        /// </summary>
        public static string _d93fa041_6114_4120_a5d6_5a32829cf29b {
            get {
                return ResourceManager.GetString("_d93fa041_6114_4120_a5d6_5a32829cf29b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d95da22b_47a7_4fa3_8437_40d5f08ea4a2 ähnelt.
        /// </summary>
        public static string _d95da22b_47a7_4fa3_8437_40d5f08ea4a2 {
            get {
                return ResourceManager.GetString("_d95da22b_47a7_4fa3_8437_40d5f08ea4a2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d96f150b_752a_454a_ad55_3e0b0f820dbb ähnelt.
        /// </summary>
        public static string _d96f150b_752a_454a_ad55_3e0b0f820dbb {
            get {
                return ResourceManager.GetString("_d96f150b_752a_454a_ad55_3e0b0f820dbb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d97db82b_2e39_40ff_91fc_7bc1a03fdc4c ähnelt.
        /// </summary>
        public static string _d97db82b_2e39_40ff_91fc_7bc1a03fdc4c {
            get {
                return ResourceManager.GetString("_d97db82b_2e39_40ff_91fc_7bc1a03fdc4c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d9c41f6b_cad1_4769_803e_c90a4f2457b9 ähnelt.
        /// </summary>
        public static string _d9c41f6b_cad1_4769_803e_c90a4f2457b9 {
            get {
                return ResourceManager.GetString("_d9c41f6b_cad1_4769_803e_c90a4f2457b9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _d9fa6638_5ea9_42da_b3e8_6b1b9f7cb29a ähnelt.
        /// </summary>
        public static string _d9fa6638_5ea9_42da_b3e8_6b1b9f7cb29a {
            get {
                return ResourceManager.GetString("_d9fa6638_5ea9_42da_b3e8_6b1b9f7cb29a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da1835af_defe_4d1e_97ff_fa11d22be1a3 ähnelt.
        /// </summary>
        public static string _da1835af_defe_4d1e_97ff_fa11d22be1a3 {
            get {
                return ResourceManager.GetString("_da1835af_defe_4d1e_97ff_fa11d22be1a3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da45ba43_ddab_4c71_a394_b4157af71d43 ähnelt.
        /// </summary>
        public static string _da45ba43_ddab_4c71_a394_b4157af71d43 {
            get {
                return ResourceManager.GetString("_da45ba43_ddab_4c71_a394_b4157af71d43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da46d8b6_4cc8_48cc_88f6_ef57d29381aa ähnelt.
        /// </summary>
        public static string _da46d8b6_4cc8_48cc_88f6_ef57d29381aa {
            get {
                return ResourceManager.GetString("_da46d8b6_4cc8_48cc_88f6_ef57d29381aa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da659e60_a309_4fa4_a30f_0bda31bbcf0b ähnelt.
        /// </summary>
        public static string _da659e60_a309_4fa4_a30f_0bda31bbcf0b {
            get {
                return ResourceManager.GetString("_da659e60_a309_4fa4_a30f_0bda31bbcf0b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da7c15f8_1c64_4cec_94fb_1ac94ccb80a2 ähnelt.
        /// </summary>
        public static string _da7c15f8_1c64_4cec_94fb_1ac94ccb80a2 {
            get {
                return ResourceManager.GetString("_da7c15f8_1c64_4cec_94fb_1ac94ccb80a2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da7d0f92_86c6_4b37_afb6_caa387bf9b72 ähnelt.
        /// </summary>
        public static string _da7d0f92_86c6_4b37_afb6_caa387bf9b72 {
            get {
                return ResourceManager.GetString("_da7d0f92_86c6_4b37_afb6_caa387bf9b72", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da7d0f92_86c6_4b37_afb6_caa387bf9b82 ähnelt.
        /// </summary>
        public static string _da7d0f92_86c6_4b37_afb6_caa387bf9b82 {
            get {
                return ResourceManager.GetString("_da7d0f92_86c6_4b37_afb6_caa387bf9b82", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da7d0f92_86c6_4b37_afb6_caa387bf9b92 ähnelt.
        /// </summary>
        public static string _da7d0f92_86c6_4b37_afb6_caa387bf9b92 {
            get {
                return ResourceManager.GetString("_da7d0f92_86c6_4b37_afb6_caa387bf9b92", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _da892e73_cf88_46e3_b906_d9c5f95cda2d ähnelt.
        /// </summary>
        public static string _da892e73_cf88_46e3_b906_d9c5f95cda2d {
            get {
                return ResourceManager.GetString("_da892e73_cf88_46e3_b906_d9c5f95cda2d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dab795e3_365c_4c11_83d4_c5b0d048686a ähnelt.
        /// </summary>
        public static string _dab795e3_365c_4c11_83d4_c5b0d048686a {
            get {
                return ResourceManager.GetString("_dab795e3_365c_4c11_83d4_c5b0d048686a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dacc5c31_1f3b_4725_82ca_63b32c596094 ähnelt.
        /// </summary>
        public static string _dacc5c31_1f3b_4725_82ca_63b32c596094 {
            get {
                return ResourceManager.GetString("_dacc5c31_1f3b_4725_82ca_63b32c596094", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _daf991b8_dc89_4a78_bec3_8620fc360147 ähnelt.
        /// </summary>
        public static string _daf991b8_dc89_4a78_bec3_8620fc360147 {
            get {
                return ResourceManager.GetString("_daf991b8_dc89_4a78_bec3_8620fc360147", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _db1f385b_ed38_4b56_85df_ea1fe9b2c1ab ähnelt.
        /// </summary>
        public static string _db1f385b_ed38_4b56_85df_ea1fe9b2c1ab {
            get {
                return ResourceManager.GetString("_db1f385b_ed38_4b56_85df_ea1fe9b2c1ab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _db3aa448_da0a_4913_9bc2_0a582a779b18 ähnelt.
        /// </summary>
        public static string _db3aa448_da0a_4913_9bc2_0a582a779b18 {
            get {
                return ResourceManager.GetString("_db3aa448_da0a_4913_9bc2_0a582a779b18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _db55b9b4_8d57_4133_908b_3b35e144160c ähnelt.
        /// </summary>
        public static string _db55b9b4_8d57_4133_908b_3b35e144160c {
            get {
                return ResourceManager.GetString("_db55b9b4_8d57_4133_908b_3b35e144160c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _db8a2c68_9b9a_42a3_9b38_189a19f4d21e ähnelt.
        /// </summary>
        public static string _db8a2c68_9b9a_42a3_9b38_189a19f4d21e {
            get {
                return ResourceManager.GetString("_db8a2c68_9b9a_42a3_9b38_189a19f4d21e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _db8be38f_196b_47c5_b029_9c86dc6fcab4 ähnelt.
        /// </summary>
        public static string _db8be38f_196b_47c5_b029_9c86dc6fcab4 {
            get {
                return ResourceManager.GetString("_db8be38f_196b_47c5_b029_9c86dc6fcab4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dbb27f9e_85c7_4616_968c_ac80c0b5de20 ähnelt.
        /// </summary>
        public static string _dbb27f9e_85c7_4616_968c_ac80c0b5de20 {
            get {
                return ResourceManager.GetString("_dbb27f9e_85c7_4616_968c_ac80c0b5de20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc0891b9_6a95_48c1_989a_f8581a6d73b5 ähnelt.
        /// </summary>
        public static string _dc0891b9_6a95_48c1_989a_f8581a6d73b5 {
            get {
                return ResourceManager.GetString("_dc0891b9_6a95_48c1_989a_f8581a6d73b5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc10d8f9_c449_4359_b02b_b7f5256df2c1 ähnelt.
        /// </summary>
        public static string _dc10d8f9_c449_4359_b02b_b7f5256df2c1 {
            get {
                return ResourceManager.GetString("_dc10d8f9_c449_4359_b02b_b7f5256df2c1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc124172_af30_4ebc_894f_67f07a0813ee ähnelt.
        /// </summary>
        public static string _dc124172_af30_4ebc_894f_67f07a0813ee {
            get {
                return ResourceManager.GetString("_dc124172_af30_4ebc_894f_67f07a0813ee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc37a1a1_f967_4980_bc97_af2d108cd920 ähnelt.
        /// </summary>
        public static string _dc37a1a1_f967_4980_bc97_af2d108cd920 {
            get {
                return ResourceManager.GetString("_dc37a1a1_f967_4980_bc97_af2d108cd920", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc43f6a4_cb03_48d6_b577_fb9ff576102e ähnelt.
        /// </summary>
        public static string _dc43f6a4_cb03_48d6_b577_fb9ff576102e {
            get {
                return ResourceManager.GetString("_dc43f6a4_cb03_48d6_b577_fb9ff576102e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc4704fc_9c78_4bea_98df_d9c9c440ee1f ähnelt.
        /// </summary>
        public static string _dc4704fc_9c78_4bea_98df_d9c9c440ee1f {
            get {
                return ResourceManager.GetString("_dc4704fc_9c78_4bea_98df_d9c9c440ee1f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc8ceb82_c9e1_47ec_b6b6_e7c44af2c3ad ähnelt.
        /// </summary>
        public static string _dc8ceb82_c9e1_47ec_b6b6_e7c44af2c3ad {
            get {
                return ResourceManager.GetString("_dc8ceb82_c9e1_47ec_b6b6_e7c44af2c3ad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc8ed3e6_1def_466a_b76b_8183211ebaad ähnelt.
        /// </summary>
        public static string _dc8ed3e6_1def_466a_b76b_8183211ebaad {
            get {
                return ResourceManager.GetString("_dc8ed3e6_1def_466a_b76b_8183211ebaad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dc9f70b1_9705_4d17_8e8f_a1d826d5a128 ähnelt.
        /// </summary>
        public static string _dc9f70b1_9705_4d17_8e8f_a1d826d5a128 {
            get {
                return ResourceManager.GetString("_dc9f70b1_9705_4d17_8e8f_a1d826d5a128", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dca9c184_4f90_4eef_94eb_d886c3c5ae75 ähnelt.
        /// </summary>
        public static string _dca9c184_4f90_4eef_94eb_d886c3c5ae75 {
            get {
                return ResourceManager.GetString("_dca9c184_4f90_4eef_94eb_d886c3c5ae75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcb737e3_e602_400a_a60e_ac35775860d8 ähnelt.
        /// </summary>
        public static string _dcb737e3_e602_400a_a60e_ac35775860d8 {
            get {
                return ResourceManager.GetString("_dcb737e3_e602_400a_a60e_ac35775860d8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcc3dc82_3646_498b_a316_2bc9ae0f5a86 ähnelt.
        /// </summary>
        public static string _dcc3dc82_3646_498b_a316_2bc9ae0f5a86 {
            get {
                return ResourceManager.GetString("_dcc3dc82_3646_498b_a316_2bc9ae0f5a86", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcc912f4_da56_4427_9429_20318e195899 ähnelt.
        /// </summary>
        public static string _dcc912f4_da56_4427_9429_20318e195899 {
            get {
                return ResourceManager.GetString("_dcc912f4_da56_4427_9429_20318e195899", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcd5c43f_34e4_48f5_a815_f69be84b0376 ähnelt.
        /// </summary>
        public static string _dcd5c43f_34e4_48f5_a815_f69be84b0376 {
            get {
                return ResourceManager.GetString("_dcd5c43f_34e4_48f5_a815_f69be84b0376", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcf07527_d8b2_48a7_ae42_a28ffcda6102 ähnelt.
        /// </summary>
        public static string _dcf07527_d8b2_48a7_ae42_a28ffcda6102 {
            get {
                return ResourceManager.GetString("_dcf07527_d8b2_48a7_ae42_a28ffcda6102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dcf8c975_5344_4edd_962a_f0d9c7dae4d7 ähnelt.
        /// </summary>
        public static string _dcf8c975_5344_4edd_962a_f0d9c7dae4d7 {
            get {
                return ResourceManager.GetString("_dcf8c975_5344_4edd_962a_f0d9c7dae4d7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dd3b9457_21e7_4f40_a8ce_34d5484bab9c ähnelt.
        /// </summary>
        public static string _dd3b9457_21e7_4f40_a8ce_34d5484bab9c {
            get {
                return ResourceManager.GetString("_dd3b9457_21e7_4f40_a8ce_34d5484bab9c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dd4514ef_3cde_415c_b3dd_d8f8f11677f5 ähnelt.
        /// </summary>
        public static string _dd4514ef_3cde_415c_b3dd_d8f8f11677f5 {
            get {
                return ResourceManager.GetString("_dd4514ef_3cde_415c_b3dd_d8f8f11677f5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dd82644d_e474_4a9e_a0b4_dec989331075 ähnelt.
        /// </summary>
        public static string _dd82644d_e474_4a9e_a0b4_dec989331075 {
            get {
                return ResourceManager.GetString("_dd82644d_e474_4a9e_a0b4_dec989331075", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dd85c8f0_2f79_481b_864a_89909ddb884c ähnelt.
        /// </summary>
        public static string _dd85c8f0_2f79_481b_864a_89909ddb884c {
            get {
                return ResourceManager.GetString("_dd85c8f0_2f79_481b_864a_89909ddb884c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dd8a91c7_6ed7_44b8_913f_cac2ca425009 ähnelt.
        /// </summary>
        public static string _dd8a91c7_6ed7_44b8_913f_cac2ca425009 {
            get {
                return ResourceManager.GetString("_dd8a91c7_6ed7_44b8_913f_cac2ca425009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dda30996_cc7f_4115_88a6_57e59805c6a4 ähnelt.
        /// </summary>
        public static string _dda30996_cc7f_4115_88a6_57e59805c6a4 {
            get {
                return ResourceManager.GetString("_dda30996_cc7f_4115_88a6_57e59805c6a4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _ddafce65_2cb6_40e9_b22f_494cd9ddbe01 ähnelt.
        /// </summary>
        public static string _ddafce65_2cb6_40e9_b22f_494cd9ddbe01 {
            get {
                return ResourceManager.GetString("_ddafce65_2cb6_40e9_b22f_494cd9ddbe01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _ddb6a47d_3804_4a0e_97a5_fda2808c1c5b ähnelt.
        /// </summary>
        public static string _ddb6a47d_3804_4a0e_97a5_fda2808c1c5b {
            get {
                return ResourceManager.GetString("_ddb6a47d_3804_4a0e_97a5_fda2808c1c5b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _ddff47f9_bbaa_462d_a861_759d67b80ef1 ähnelt.
        /// </summary>
        public static string _ddff47f9_bbaa_462d_a861_759d67b80ef1 {
            get {
                return ResourceManager.GetString("_ddff47f9_bbaa_462d_a861_759d67b80ef1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de077bba_33a5_4e7f_b7af_bf8682200d8d ähnelt.
        /// </summary>
        public static string _de077bba_33a5_4e7f_b7af_bf8682200d8d {
            get {
                return ResourceManager.GetString("_de077bba_33a5_4e7f_b7af_bf8682200d8d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de2fe988_ad1f_4f54_83b9_77a56683750f ähnelt.
        /// </summary>
        public static string _de2fe988_ad1f_4f54_83b9_77a56683750f {
            get {
                return ResourceManager.GetString("_de2fe988_ad1f_4f54_83b9_77a56683750f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de34184b_1ec0_4ed5_8996_0e96906265e5 ähnelt.
        /// </summary>
        public static string _de34184b_1ec0_4ed5_8996_0e96906265e5 {
            get {
                return ResourceManager.GetString("_de34184b_1ec0_4ed5_8996_0e96906265e5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de56de81_2ed7_4dea_8fc0_222a5ee98c90 ähnelt.
        /// </summary>
        public static string _de56de81_2ed7_4dea_8fc0_222a5ee98c90 {
            get {
                return ResourceManager.GetString("_de56de81_2ed7_4dea_8fc0_222a5ee98c90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de7f8b7c_9a55_45b6_b41d_c270cfde94ff ähnelt.
        /// </summary>
        public static string _de7f8b7c_9a55_45b6_b41d_c270cfde94ff {
            get {
                return ResourceManager.GetString("_de7f8b7c_9a55_45b6_b41d_c270cfde94ff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de8a8bc8_933f_4c58_b947_eec143e902d1 ähnelt.
        /// </summary>
        public static string _de8a8bc8_933f_4c58_b947_eec143e902d1 {
            get {
                return ResourceManager.GetString("_de8a8bc8_933f_4c58_b947_eec143e902d1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _de918298_5478_49b7_b1c6_9dabdafc8c67 ähnelt.
        /// </summary>
        public static string _de918298_5478_49b7_b1c6_9dabdafc8c67 {
            get {
                return ResourceManager.GetString("_de918298_5478_49b7_b1c6_9dabdafc8c67", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _deb53cfd_38cd_48ca_9c20_f37fae771e01 ähnelt.
        /// </summary>
        public static string _deb53cfd_38cd_48ca_9c20_f37fae771e01 {
            get {
                return ResourceManager.GetString("_deb53cfd_38cd_48ca_9c20_f37fae771e01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _debc0c3d_1968_4750_b9e2_bbae02f188d5 ähnelt.
        /// </summary>
        public static string _debc0c3d_1968_4750_b9e2_bbae02f188d5 {
            get {
                return ResourceManager.GetString("_debc0c3d_1968_4750_b9e2_bbae02f188d5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _dec9a1ef_f993_4b06_ade8_57684eaf5dee ähnelt.
        /// </summary>
        public static string _dec9a1ef_f993_4b06_ade8_57684eaf5dee {
            get {
                return ResourceManager.GetString("_dec9a1ef_f993_4b06_ade8_57684eaf5dee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _def7e350_2af2_4145_9bb3_175307b302c4 ähnelt.
        /// </summary>
        public static string _def7e350_2af2_4145_9bb3_175307b302c4 {
            get {
                return ResourceManager.GetString("_def7e350_2af2_4145_9bb3_175307b302c4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _df0e718b_c4a3_4f28_b9e8_c624bfd66c46 ähnelt.
        /// </summary>
        public static string _df0e718b_c4a3_4f28_b9e8_c624bfd66c46 {
            get {
                return ResourceManager.GetString("_df0e718b_c4a3_4f28_b9e8_c624bfd66c46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _DF7FE80E-6940-4F6E-9F46-309E5B037F54 ähnelt.
        /// </summary>
        public static string _DF7FE80E_6940_4F6E_9F46_309E5B037F54 {
            get {
                return ResourceManager.GetString("_DF7FE80E-6940-4F6E-9F46-309E5B037F54", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e02a9ab1_2422_400c_ac5c_9c50827dd550 ähnelt.
        /// </summary>
        public static string _e02a9ab1_2422_400c_ac5c_9c50827dd550 {
            get {
                return ResourceManager.GetString("_e02a9ab1_2422_400c_ac5c_9c50827dd550", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e02d13d9_9497_4051_bb1d_ef047b54a5a4 ähnelt.
        /// </summary>
        public static string _e02d13d9_9497_4051_bb1d_ef047b54a5a4 {
            get {
                return ResourceManager.GetString("_e02d13d9_9497_4051_bb1d_ef047b54a5a4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e04ca3ed_b76c_458d_9cad_128ed9775178 ähnelt.
        /// </summary>
        public static string _e04ca3ed_b76c_458d_9cad_128ed9775178 {
            get {
                return ResourceManager.GetString("_e04ca3ed_b76c_458d_9cad_128ed9775178", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _E04CB804-73E0-406A-9D32-FDFCC7D739C6 ähnelt.
        /// </summary>
        public static string _E04CB804_73E0_406A_9D32_FDFCC7D739C6 {
            get {
                return ResourceManager.GetString("_E04CB804-73E0-406A-9D32-FDFCC7D739C6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e07f285c_37f7_4e24_b239_e21f5b9bc436 ähnelt.
        /// </summary>
        public static string _e07f285c_37f7_4e24_b239_e21f5b9bc436 {
            get {
                return ResourceManager.GetString("_e07f285c_37f7_4e24_b239_e21f5b9bc436", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e0ae2911_7d8b_46f3_b6f2_527fe6fdf6f6 ähnelt.
        /// </summary>
        public static string _e0ae2911_7d8b_46f3_b6f2_527fe6fdf6f6 {
            get {
                return ResourceManager.GetString("_e0ae2911_7d8b_46f3_b6f2_527fe6fdf6f6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e0ef2a90_3c21_4a20_9030_751cdb761ef7 ähnelt.
        /// </summary>
        public static string _e0ef2a90_3c21_4a20_9030_751cdb761ef7 {
            get {
                return ResourceManager.GetString("_e0ef2a90_3c21_4a20_9030_751cdb761ef7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e10a1d54_5eac_433f_87d3_1dd57b167252 ähnelt.
        /// </summary>
        public static string _e10a1d54_5eac_433f_87d3_1dd57b167252 {
            get {
                return ResourceManager.GetString("_e10a1d54_5eac_433f_87d3_1dd57b167252", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e10e6115_c990_49fe_afe6_ea92573b2544 ähnelt.
        /// </summary>
        public static string _e10e6115_c990_49fe_afe6_ea92573b2544 {
            get {
                return ResourceManager.GetString("_e10e6115_c990_49fe_afe6_ea92573b2544", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e11c9b9c_f9c2_43ca_a081_2c98743d9d77 ähnelt.
        /// </summary>
        public static string _e11c9b9c_f9c2_43ca_a081_2c98743d9d77 {
            get {
                return ResourceManager.GetString("_e11c9b9c_f9c2_43ca_a081_2c98743d9d77", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e14630a6_cba2_4813_a501_614d772286ea ähnelt.
        /// </summary>
        public static string _e14630a6_cba2_4813_a501_614d772286ea {
            get {
                return ResourceManager.GetString("_e14630a6_cba2_4813_a501_614d772286ea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e1551772_9972_4ef4_9d04_c8aa44c53b46 ähnelt.
        /// </summary>
        public static string _e1551772_9972_4ef4_9d04_c8aa44c53b46 {
            get {
                return ResourceManager.GetString("_e1551772_9972_4ef4_9d04_c8aa44c53b46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e1551772_9972_4ef4_9d04_c8aa44c53b46_2 ähnelt.
        /// </summary>
        public static string _e1551772_9972_4ef4_9d04_c8aa44c53b46_2 {
            get {
                return ResourceManager.GetString("_e1551772_9972_4ef4_9d04_c8aa44c53b46_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e15ea1fc_e777_477c_a409_796d6283e13f ähnelt.
        /// </summary>
        public static string _e15ea1fc_e777_477c_a409_796d6283e13f {
            get {
                return ResourceManager.GetString("_e15ea1fc_e777_477c_a409_796d6283e13f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e16d4a74_a846_43a7_8f4b_de3d4a78f06d ähnelt.
        /// </summary>
        public static string _e16d4a74_a846_43a7_8f4b_de3d4a78f06d {
            get {
                return ResourceManager.GetString("_e16d4a74_a846_43a7_8f4b_de3d4a78f06d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e192c567_5baa_4510_967c_598fa19770e4 ähnelt.
        /// </summary>
        public static string _e192c567_5baa_4510_967c_598fa19770e4 {
            get {
                return ResourceManager.GetString("_e192c567_5baa_4510_967c_598fa19770e4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e1dac9d6_4310_418c_95c1_9ad4c677ddaa ähnelt.
        /// </summary>
        public static string _e1dac9d6_4310_418c_95c1_9ad4c677ddaa {
            get {
                return ResourceManager.GetString("_e1dac9d6_4310_418c_95c1_9ad4c677ddaa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e1ee1872_10e2_4e08_af5e_9c6508130947 ähnelt.
        /// </summary>
        public static string _e1ee1872_10e2_4e08_af5e_9c6508130947 {
            get {
                return ResourceManager.GetString("_e1ee1872_10e2_4e08_af5e_9c6508130947", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e1fe6885_cf9b_452b_9dda_4bd9202b9b6a ähnelt.
        /// </summary>
        public static string _e1fe6885_cf9b_452b_9dda_4bd9202b9b6a {
            get {
                return ResourceManager.GetString("_e1fe6885_cf9b_452b_9dda_4bd9202b9b6a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e2191771_136b_435e_9a2e_0577e73f8b8d ähnelt.
        /// </summary>
        public static string _e2191771_136b_435e_9a2e_0577e73f8b8d {
            get {
                return ResourceManager.GetString("_e2191771_136b_435e_9a2e_0577e73f8b8d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e21e32e9_6692_4231_8085_d752f1a042af ähnelt.
        /// </summary>
        public static string _e21e32e9_6692_4231_8085_d752f1a042af {
            get {
                return ResourceManager.GetString("_e21e32e9_6692_4231_8085_d752f1a042af", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e2679ab3_bece_42b7_8ebd_b7ba0b0d0fe0 ähnelt.
        /// </summary>
        public static string _e2679ab3_bece_42b7_8ebd_b7ba0b0d0fe0 {
            get {
                return ResourceManager.GetString("_e2679ab3_bece_42b7_8ebd_b7ba0b0d0fe0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e27a1bf2_f7dc_4770_bdd0_94b714663a90 ähnelt.
        /// </summary>
        public static string _e27a1bf2_f7dc_4770_bdd0_94b714663a90 {
            get {
                return ResourceManager.GetString("_e27a1bf2_f7dc_4770_bdd0_94b714663a90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e282cc94_3fa1_49fe_9e79_46232f0acce0 ähnelt.
        /// </summary>
        public static string _e282cc94_3fa1_49fe_9e79_46232f0acce0 {
            get {
                return ResourceManager.GetString("_e282cc94_3fa1_49fe_9e79_46232f0acce0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e291846b_81ce_492f_b118_dc7d6037ac6c ähnelt.
        /// </summary>
        public static string _e291846b_81ce_492f_b118_dc7d6037ac6c {
            get {
                return ResourceManager.GetString("_e291846b_81ce_492f_b118_dc7d6037ac6c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e298d8b2_3f96_498e_8c26_13c6174f2397 ähnelt.
        /// </summary>
        public static string _e298d8b2_3f96_498e_8c26_13c6174f2397 {
            get {
                return ResourceManager.GetString("_e298d8b2_3f96_498e_8c26_13c6174f2397", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e2bab127_9993_4f32_97d9_0a4e1fa865e8 ähnelt.
        /// </summary>
        public static string _e2bab127_9993_4f32_97d9_0a4e1fa865e8 {
            get {
                return ResourceManager.GetString("_e2bab127_9993_4f32_97d9_0a4e1fa865e8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3026582_2a4a_4211_b704_34e00e2b8af4 ähnelt.
        /// </summary>
        public static string _e3026582_2a4a_4211_b704_34e00e2b8af4 {
            get {
                return ResourceManager.GetString("_e3026582_2a4a_4211_b704_34e00e2b8af4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e319ebd5_a315_4060_a569_45102712096b ähnelt.
        /// </summary>
        public static string _e319ebd5_a315_4060_a569_45102712096b {
            get {
                return ResourceManager.GetString("_e319ebd5_a315_4060_a569_45102712096b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3298b13_5b92_46b5_adce_27e0352f1724 ähnelt.
        /// </summary>
        public static string _e3298b13_5b92_46b5_adce_27e0352f1724 {
            get {
                return ResourceManager.GetString("_e3298b13_5b92_46b5_adce_27e0352f1724", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e33fe723_0fb2_45dd_bb8f_5e32e4ba369d ähnelt.
        /// </summary>
        public static string _e33fe723_0fb2_45dd_bb8f_5e32e4ba369d {
            get {
                return ResourceManager.GetString("_e33fe723_0fb2_45dd_bb8f_5e32e4ba369d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e344d97b_4e49_4cf3_809e_06dbe3cb7fb6 ähnelt.
        /// </summary>
        public static string _e344d97b_4e49_4cf3_809e_06dbe3cb7fb6 {
            get {
                return ResourceManager.GetString("_e344d97b_4e49_4cf3_809e_06dbe3cb7fb6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e357f6b0_4466_4d04_ae12_2f3267731a90 ähnelt.
        /// </summary>
        public static string _e357f6b0_4466_4d04_ae12_2f3267731a90 {
            get {
                return ResourceManager.GetString("_e357f6b0_4466_4d04_ae12_2f3267731a90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e36d1cbe_3817_4743_9d50_7b929306b78d ähnelt.
        /// </summary>
        public static string _e36d1cbe_3817_4743_9d50_7b929306b78d {
            get {
                return ResourceManager.GetString("_e36d1cbe_3817_4743_9d50_7b929306b78d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e36e97ed_8a7f_4a68_9ec4_39c16d604bd9 ähnelt.
        /// </summary>
        public static string _e36e97ed_8a7f_4a68_9ec4_39c16d604bd9 {
            get {
                return ResourceManager.GetString("_e36e97ed_8a7f_4a68_9ec4_39c16d604bd9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e37362d3_00a0_4777_a7d1_bf13f10340bf ähnelt.
        /// </summary>
        public static string _e37362d3_00a0_4777_a7d1_bf13f10340bf {
            get {
                return ResourceManager.GetString("_e37362d3_00a0_4777_a7d1_bf13f10340bf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3debeef_fc70_4e19_a576_cbfad7c05c61 ähnelt.
        /// </summary>
        public static string _e3debeef_fc70_4e19_a576_cbfad7c05c61 {
            get {
                return ResourceManager.GetString("_e3debeef_fc70_4e19_a576_cbfad7c05c61", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3e29d98_b90e_4458_898a_f006a3ae5d99 ähnelt.
        /// </summary>
        public static string _e3e29d98_b90e_4458_898a_f006a3ae5d99 {
            get {
                return ResourceManager.GetString("_e3e29d98_b90e_4458_898a_f006a3ae5d99", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3ee2693_2abb_48b4_a76d_b9d2c3453bd1 ähnelt.
        /// </summary>
        public static string _e3ee2693_2abb_48b4_a76d_b9d2c3453bd1 {
            get {
                return ResourceManager.GetString("_e3ee2693_2abb_48b4_a76d_b9d2c3453bd1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e3f5f576_1d15_4d23_869c_edb36537b25e ähnelt.
        /// </summary>
        public static string _e3f5f576_1d15_4d23_869c_edb36537b25e {
            get {
                return ResourceManager.GetString("_e3f5f576_1d15_4d23_869c_edb36537b25e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4015b51_d6dd_43df_858a_79e4e4056e1b ähnelt.
        /// </summary>
        public static string _e4015b51_d6dd_43df_858a_79e4e4056e1b {
            get {
                return ResourceManager.GetString("_e4015b51_d6dd_43df_858a_79e4e4056e1b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e421be71_eb0d_4af3_b895_a40f9706b13a ähnelt.
        /// </summary>
        public static string _e421be71_eb0d_4af3_b895_a40f9706b13a {
            get {
                return ResourceManager.GetString("_e421be71_eb0d_4af3_b895_a40f9706b13a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4352455_d49e_4b61_b778_3300047bb717 ähnelt.
        /// </summary>
        public static string _e4352455_d49e_4b61_b778_3300047bb717 {
            get {
                return ResourceManager.GetString("_e4352455_d49e_4b61_b778_3300047bb717", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4447b84_5762_4ba7_a630_d4e1c29ac55a ähnelt.
        /// </summary>
        public static string _e4447b84_5762_4ba7_a630_d4e1c29ac55a {
            get {
                return ResourceManager.GetString("_e4447b84_5762_4ba7_a630_d4e1c29ac55a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e457b5a7_d015_4de5_80b4_f007be97b7b4 ähnelt.
        /// </summary>
        public static string _e457b5a7_d015_4de5_80b4_f007be97b7b4 {
            get {
                return ResourceManager.GetString("_e457b5a7_d015_4de5_80b4_f007be97b7b4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e46a1045_61ec_4d5b_be97_291ab189bd90 ähnelt.
        /// </summary>
        public static string _e46a1045_61ec_4d5b_be97_291ab189bd90 {
            get {
                return ResourceManager.GetString("_e46a1045_61ec_4d5b_be97_291ab189bd90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e48fc706_7fc1_4be5_a94f_85c1c8788a28 ähnelt.
        /// </summary>
        public static string _e48fc706_7fc1_4be5_a94f_85c1c8788a28 {
            get {
                return ResourceManager.GetString("_e48fc706_7fc1_4be5_a94f_85c1c8788a28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4914afa_9af4_4eea_bc98_1b38146d8c21 ähnelt.
        /// </summary>
        public static string _e4914afa_9af4_4eea_bc98_1b38146d8c21 {
            get {
                return ResourceManager.GetString("_e4914afa_9af4_4eea_bc98_1b38146d8c21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e497ca74_51a1_4f21_a54f_efb0d170ace0 ähnelt.
        /// </summary>
        public static string _e497ca74_51a1_4f21_a54f_efb0d170ace0 {
            get {
                return ResourceManager.GetString("_e497ca74_51a1_4f21_a54f_efb0d170ace0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4d90258_934f_4476_bda4_dafc6264fe53 ähnelt.
        /// </summary>
        public static string _e4d90258_934f_4476_bda4_dafc6264fe53 {
            get {
                return ResourceManager.GetString("_e4d90258_934f_4476_bda4_dafc6264fe53", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4de1f13_bb7d_407e_b3ce_7a7636ecce99 ähnelt.
        /// </summary>
        public static string _e4de1f13_bb7d_407e_b3ce_7a7636ecce99 {
            get {
                return ResourceManager.GetString("_e4de1f13_bb7d_407e_b3ce_7a7636ecce99", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4ea2f0a_21d1_4668_9caf_e6e4826f5b6c ähnelt.
        /// </summary>
        public static string _e4ea2f0a_21d1_4668_9caf_e6e4826f5b6c {
            get {
                return ResourceManager.GetString("_e4ea2f0a_21d1_4668_9caf_e6e4826f5b6c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e4eaf512_cf02_43f8_91f8_f3fb2e7de0ad ähnelt.
        /// </summary>
        public static string _e4eaf512_cf02_43f8_91f8_f3fb2e7de0ad {
            get {
                return ResourceManager.GetString("_e4eaf512_cf02_43f8_91f8_f3fb2e7de0ad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e51452ca_fa96_4e96_9bc9_de979633cc58 ähnelt.
        /// </summary>
        public static string _e51452ca_fa96_4e96_9bc9_de979633cc58 {
            get {
                return ResourceManager.GetString("_e51452ca_fa96_4e96_9bc9_de979633cc58", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e52ec947_abf7_47a5_a61e_2349f80bc417 ähnelt.
        /// </summary>
        public static string _e52ec947_abf7_47a5_a61e_2349f80bc417 {
            get {
                return ResourceManager.GetString("_e52ec947_abf7_47a5_a61e_2349f80bc417", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e570ab6f_4e44_4902_bb38_17ddb9d54117 ähnelt.
        /// </summary>
        public static string _e570ab6f_4e44_4902_bb38_17ddb9d54117 {
            get {
                return ResourceManager.GetString("_e570ab6f_4e44_4902_bb38_17ddb9d54117", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e58566e8_a5e1_4380_a655_2f86ab1597e8 ähnelt.
        /// </summary>
        public static string _e58566e8_a5e1_4380_a655_2f86ab1597e8 {
            get {
                return ResourceManager.GetString("_e58566e8_a5e1_4380_a655_2f86ab1597e8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e5a84d5e_184d_4afd_a235_27e670072d56 ähnelt.
        /// </summary>
        public static string _e5a84d5e_184d_4afd_a235_27e670072d56 {
            get {
                return ResourceManager.GetString("_e5a84d5e_184d_4afd_a235_27e670072d56", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e5b586a6_5c66_4f0d_a118_04b3faf88eae ähnelt.
        /// </summary>
        public static string _e5b586a6_5c66_4f0d_a118_04b3faf88eae {
            get {
                return ResourceManager.GetString("_e5b586a6_5c66_4f0d_a118_04b3faf88eae", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht nach einer lokalisierten Zeichenfolge, die _e5ca0fa4_a71e_4770_8dcf_a26ea7279d18 ähnelt.
        /// </summary>
        public static string _e5ca0fa4_a71e_4770_8dcf_a26ea7279d18 {
            get {
                return ResourceManager.GetString("_e5ca0fa4_a71e_4770_8dcf_a26ea7279d18", resourceCulture);
            }
        }
    }
}
