namespace Elvobex.Tools {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string _09d9eb8f_d655_42f0_9cbc_aa8c403deb6b {
            get {
                return ResourceManager.GetString("_09d9eb8f_d655_42f0_9cbc_aa8c403deb6b", resourceCulture);
            }
        }
        
        public static string _09e7d818_f906_429f_b4dc_af57f7cdf465 {
            get {
                return ResourceManager.GetString("_09e7d818_f906_429f_b4dc_af57f7cdf465", resourceCulture);
            }
        }
        
        public static string _09e9ba2d_f2bc_4714_93bb_fffc4996daee {
            get {
                return ResourceManager.GetString("_09e9ba2d_f2bc_4714_93bb_fffc4996daee", resourceCulture);
            }
        }
        
        public static string _0a1f0254_feb1_412e_a645_57928a45e8bb {
            get {
                return ResourceManager.GetString("_0a1f0254_feb1_412e_a645_57928a45e8bb", resourceCulture);
            }
        }
        
        public static string _0a41410a_3ec9_4b72_9ce4_322fbc3b4312 {
            get {
                return ResourceManager.GetString("_0a41410a_3ec9_4b72_9ce4_322fbc3b4312", resourceCulture);
            }
        }
        
        public static string _0a4c19cb_8139_4fa1_947e_5576c71ec2b1 {
            get {
                return ResourceManager.GetString("_0a4c19cb_8139_4fa1_947e_5576c71ec2b1", resourceCulture);
            }
        }
        
        public static string _0a59c328_fcab_410e_acc3_ab2286445938 {
            get {
                return ResourceManager.GetString("_0a59c328_fcab_410e_acc3_ab2286445938", resourceCulture);
            }
        }
        
        public static string _0a78bfba_6fc1_428b_bb00_678e815f4ed4 {
            get {
                return ResourceManager.GetString("_0a78bfba_6fc1_428b_bb00_678e815f4ed4", resourceCulture);
            }
        }
        
        public static string _0ac00b11_dfe1_402c_b080_98fb1bf8da64 {
            get {
                return ResourceManager.GetString("_0ac00b11_dfe1_402c_b080_98fb1bf8da64", resourceCulture);
            }
        }
        
        public static string _0adf0b3b_78ce_495e_b02e_617e8c92d2a8 {
            get {
                return ResourceManager.GetString("_0adf0b3b_78ce_495e_b02e_617e8c92d2a8", resourceCulture);
            }
        }
        
        public static string _0ae47817_d9e1_489b_b007_377ea2d838b2 {
            get {
                return ResourceManager.GetString("_0ae47817_d9e1_489b_b007_377ea2d838b2", resourceCulture);
            }
        }
        
        public static string _0b035b73_de11_4cc5_a8a7_ea631e62758c {
            get {
                return ResourceManager.GetString("_0b035b73_de11_4cc5_a8a7_ea631e62758c", resourceCulture);
            }
        }
        
        public static string _0b1a5f62_cdbc_4ff9_8df1_3b7610e310db {
            get {
                return ResourceManager.GetString("_0b1a5f62_cdbc_4ff9_8df1_3b7610e310db", resourceCulture);
            }
        }
        
        public static string _0b21f46e_0420_41df_a71a_c760d193a36d {
            get {
                return ResourceManager.GetString("_0b21f46e_0420_41df_a71a_c760d193a36d", resourceCulture);
            }
        }
        
        public static string _0b631ada_e5da_452f_901d_dfa369bd888e {
            get {
                return ResourceManager.GetString("_0b631ada_e5da_452f_901d_dfa369bd888e", resourceCulture);
            }
        }
        
        public static string _0b7d03b8_83a3_4a66_8ad0_2e8f3bce484c {
            get {
                return ResourceManager.GetString("_0b7d03b8_83a3_4a66_8ad0_2e8f3bce484c", resourceCulture);
            }
        }
        
        public static string _0b921f0f_3762_430e_9f2b_2ed29ceb9279 {
            get {
                return ResourceManager.GetString("_0b921f0f_3762_430e_9f2b_2ed29ceb9279", resourceCulture);
            }
        }
        
        public static string _0b9fcd9e_6e24_4209_8ea9_0ca0b7d34ba3 {
            get {
                return ResourceManager.GetString("_0b9fcd9e_6e24_4209_8ea9_0ca0b7d34ba3", resourceCulture);
            }
        }
        
        public static string _0ba10eb0_85ec_435d_858e_b8a28964971c {
            get {
                return ResourceManager.GetString("_0ba10eb0_85ec_435d_858e_b8a28964971c", resourceCulture);
            }
        }
        
        public static string _0bc1b205_46ae_49ea_aebb_0fae18b99b57 {
            get {
                return ResourceManager.GetString("_0bc1b205_46ae_49ea_aebb_0fae18b99b57", resourceCulture);
            }
        }
        
        public static string _0bed438b_4d33_472e_bba5_b8099c502085 {
            get {
                return ResourceManager.GetString("_0bed438b_4d33_472e_bba5_b8099c502085", resourceCulture);
            }
        }
        
        public static string _0C0FDD03_0E66_4BE5_98E1_EA1AC35D1831 {
            get {
                return ResourceManager.GetString("_0C0FDD03-0E66-4BE5-98E1-EA1AC35D1831", resourceCulture);
            }
        }
        
        public static string _0c4bd3a7_e662_4606_b270_82fdc36ea3c5 {
            get {
                return ResourceManager.GetString("_0c4bd3a7_e662_4606_b270_82fdc36ea3c5", resourceCulture);
            }
        }
        
        public static string _0c6264ee_c5e2_4913_ac84_c2c08660e715 {
            get {
                return ResourceManager.GetString("_0c6264ee_c5e2_4913_ac84_c2c08660e715", resourceCulture);
            }
        }
        
        public static string _0c938483_8bb6_4b31_9f7b_9d8df35e088f {
            get {
                return ResourceManager.GetString("_0c938483_8bb6_4b31_9f7b_9d8df35e088f", resourceCulture);
            }
        }
        
        public static string _0cc2a0fc_277e_42a0_8227_430128302d69 {
            get {
                return ResourceManager.GetString("_0cc2a0fc_277e_42a0_8227_430128302d69", resourceCulture);
            }
        }
        
        public static string _0cda2b8b_dccf_4332_a5dd_c4cb5ae7bc14 {
            get {
                return ResourceManager.GetString("_0cda2b8b_dccf_4332_a5dd_c4cb5ae7bc14", resourceCulture);
            }
        }
        
        public static string _0d0543dc_8b5f_4531_9a2d_0052fb0731a9 {
            get {
                return ResourceManager.GetString("_0d0543dc_8b5f_4531_9a2d_0052fb0731a9", resourceCulture);
            }
        }
        
        public static string _0d0d5017_5061_428b_a6aa_bc84cbde2ca4 {
            get {
                return ResourceManager.GetString("_0d0d5017_5061_428b_a6aa_bc84cbde2ca4", resourceCulture);
            }
        }
        
        public static string _0d10e357_f5ba_46e1_94ae_6a0cdd11e395 {
            get {
                return ResourceManager.GetString("_0d10e357_f5ba_46e1_94ae_6a0cdd11e395", resourceCulture);
            }
        }
        
        public static string _0d1d55de_131c_40c3_ba5b_34e5fb507b52 {
            get {
                return ResourceManager.GetString("_0d1d55de_131c_40c3_ba5b_34e5fb507b52", resourceCulture);
            }
        }
        
        public static string _0d1e598f_6247_4448_afa5_3f5ed808c312 {
            get {
                return ResourceManager.GetString("_0d1e598f_6247_4448_afa5_3f5ed808c312", resourceCulture);
            }
        }
        
        public static string _0d536501_02d1_444d_802e_9046777663d3 {
            get {
                return ResourceManager.GetString("_0d536501_02d1_444d_802e_9046777663d3", resourceCulture);
            }
        }
        
        public static string _0d64bc9f_14c1_4e10_91e0_26aa639a2804 {
            get {
                return ResourceManager.GetString("_0d64bc9f_14c1_4e10_91e0_26aa639a2804", resourceCulture);
            }
        }
        
        public static string _0d69f23c_8ffe_411e_9c7d_44ec710c61a3 {
            get {
                return ResourceManager.GetString("_0d69f23c_8ffe_411e_9c7d_44ec710c61a3", resourceCulture);
            }
        }
        
        public static string _0da5c282_7725_4568_bd9a_e7ebc426b45f {
            get {
                return ResourceManager.GetString("_0da5c282_7725_4568_bd9a_e7ebc426b45f", resourceCulture);
            }
        }
        
        public static string _0db01037_3273_484e_8f51_4826443ffb3f {
            get {
                return ResourceManager.GetString("_0db01037_3273_484e_8f51_4826443ffb3f", resourceCulture);
            }
        }
        
        public static string _0db8286c_3fe4_43df_981c_461545c309d4 {
            get {
                return ResourceManager.GetString("_0db8286c_3fe4_43df_981c_461545c309d4", resourceCulture);
            }
        }
        
        public static string _0dcf8c27_82f1_4309_84a6_6c32bd941f1e {
            get {
                return ResourceManager.GetString("_0dcf8c27_82f1_4309_84a6_6c32bd941f1e", resourceCulture);
            }
        }
        
        public static string _0e145b70_6de9_4ce6_94c5_9326da338813 {
            get {
                return ResourceManager.GetString("_0e145b70_6de9_4ce6_94c5_9326da338813", resourceCulture);
            }
        }
        
        public static string _0e6084e1_5584_4d40_93f7_0eaa128742b7 {
            get {
                return ResourceManager.GetString("_0e6084e1_5584_4d40_93f7_0eaa128742b7", resourceCulture);
            }
        }
        
        public static string _0ebe98b3_35e9_42d2_bfc5_003e39f7e2f0 {
            get {
                return ResourceManager.GetString("_0ebe98b3_35e9_42d2_bfc5_003e39f7e2f0", resourceCulture);
            }
        }
        
        public static string _0ecfa587_4b2c_4a0e_882f_f173d7e6023e {
            get {
                return ResourceManager.GetString("_0ecfa587_4b2c_4a0e_882f_f173d7e6023e", resourceCulture);
            }
        }
        
        public static string _0ed8ca76_1636_47ef_ab68_c5a8bcc95d06 {
            get {
                return ResourceManager.GetString("_0ed8ca76_1636_47ef_ab68_c5a8bcc95d06", resourceCulture);
            }
        }
        
        public static string _0edc2102_46c2_4422_887f_417471f01d66 {
            get {
                return ResourceManager.GetString("_0edc2102_46c2_4422_887f_417471f01d66", resourceCulture);
            }
        }
        
        public static string _0f66420c_0ff1_4dac_ab81_48f219d7ba92 {
            get {
                return ResourceManager.GetString("_0f66420c_0ff1_4dac_ab81_48f219d7ba92", resourceCulture);
            }
        }
        
        public static string _0f694b6c_4057_4bb1_894a_e4aa492408a7 {
            get {
                return ResourceManager.GetString("_0f694b6c_4057_4bb1_894a_e4aa492408a7", resourceCulture);
            }
        }
        
        public static string _0f762112_078b_4137_8132_6925caa45af1 {
            get {
                return ResourceManager.GetString("_0f762112_078b_4137_8132_6925caa45af1", resourceCulture);
            }
        }
        
        public static string _0f96b042_505f_4d1c_8fab_1021d4e41c5c {
            get {
                return ResourceManager.GetString("_0f96b042_505f_4d1c_8fab_1021d4e41c5c", resourceCulture);
            }
        }
        
        public static string _0fb02be8_a41f_4c36_804c_41f13a1347e5 {
            get {
                return ResourceManager.GetString("_0fb02be8_a41f_4c36_804c_41f13a1347e5", resourceCulture);
            }
        }
        
        public static string _0fdffb2d_e0b5_4a1c_b1b0_8138c0145c20 {
            get {
                return ResourceManager.GetString("_0fdffb2d_e0b5_4a1c_b1b0_8138c0145c20", resourceCulture);
            }
        }
        
        public static string _0FEEE720_2BC9_4DED_B127_25F7EB466662 {
            get {
                return ResourceManager.GetString("_0FEEE720-2BC9-4DED-B127-25F7EB466662", resourceCulture);
            }
        }
        
        public static string _0ff9f532_8f95_43ee_86a1_7a3a58b68993 {
            get {
                return ResourceManager.GetString("_0ff9f532_8f95_43ee_86a1_7a3a58b68993", resourceCulture);
            }
        }
        
        public static string _1007e268_4fea_429a_9eab_53e944bebf4d {
            get {
                return ResourceManager.GetString("_1007e268_4fea_429a_9eab_53e944bebf4d", resourceCulture);
            }
        }
        
        public static string _100a0774_7bf6_4d00_aa70_ff2459334504 {
            get {
                return ResourceManager.GetString("_100a0774_7bf6_4d00_aa70_ff2459334504", resourceCulture);
            }
        }
        
        public static string _101c5c5c_f4e1_459a_a39e_beebacef49ce {
            get {
                return ResourceManager.GetString("_101c5c5c_f4e1_459a_a39e_beebacef49ce", resourceCulture);
            }
        }
        
        public static string _10282e79_301f_4732_aed1_5cf381e943de {
            get {
                return ResourceManager.GetString("_10282e79_301f_4732_aed1_5cf381e943de", resourceCulture);
            }
        }
        
        public static string _10424ace_e33d_46b0_8979_149456dcfcd4 {
            get {
                return ResourceManager.GetString("_10424ace_e33d_46b0_8979_149456dcfcd4", resourceCulture);
            }
        }
        
        public static string _10546aae_c71e_4d68_bf7d_6aec6d54bb59 {
            get {
                return ResourceManager.GetString("_10546aae_c71e_4d68_bf7d_6aec6d54bb59", resourceCulture);
            }
        }
        
        public static string _105784db_85b6_4d40_9d12_8e57cd0b13f8 {
            get {
                return ResourceManager.GetString("_105784db_85b6_4d40_9d12_8e57cd0b13f8", resourceCulture);
            }
        }
        
        public static string _1057dfe5_380d_4260_957e_48d347c77793 {
            get {
                return ResourceManager.GetString("_1057dfe5_380d_4260_957e_48d347c77793", resourceCulture);
            }
        }
        
        public static string _108e1961_9839_45e0_84a4_c0757a4e0bd3 {
            get {
                return ResourceManager.GetString("_108e1961_9839_45e0_84a4_c0757a4e0bd3", resourceCulture);
            }
        }
        
        public static string _1091eed6_c763_4c14_a47b_adbd40329a2b {
            get {
                return ResourceManager.GetString("_1091eed6_c763_4c14_a47b_adbd40329a2b", resourceCulture);
            }
        }
        
        public static string _1096f806_3f03_46b9_9835_48dab2bb6ffd {
            get {
                return ResourceManager.GetString("_1096f806_3f03_46b9_9835_48dab2bb6ffd", resourceCulture);
            }
        }
        
        public static string _109df12e_7b98_433e_ae94_b08cfadce318 {
            get {
                return ResourceManager.GetString("_109df12e_7b98_433e_ae94_b08cfadce318", resourceCulture);
            }
        }
        
        public static string _11026069_aed1_4b21_82c0_d4206851d4d7 {
            get {
                return ResourceManager.GetString("_11026069_aed1_4b21_82c0_d4206851d4d7", resourceCulture);
            }
        }
        
        public static string _110d4809_e724_439f_bc31_ecddf5958a72 {
            get {
                return ResourceManager.GetString("_110d4809_e724_439f_bc31_ecddf5958a72", resourceCulture);
            }
        }
        
        public static string _111afd89_5647_41cc_b9af_a82fc8c53008 {
            get {
                return ResourceManager.GetString("_111afd89_5647_41cc_b9af_a82fc8c53008", resourceCulture);
            }
        }
        
        public static string _1135c473_4132_42aa_8d07_4f40c2976682 {
            get {
                return ResourceManager.GetString("_1135c473_4132_42aa_8d07_4f40c2976682", resourceCulture);
            }
        }
        
        public static string _11532837_dd82_4cc2_8e04_2294745f509b {
            get {
                return ResourceManager.GetString("_11532837_dd82_4cc2_8e04_2294745f509b", resourceCulture);
            }
        }
        
        public static string _1194a8d4_3709_437f_b3c6_61d9704f5085 {
            get {
                return ResourceManager.GetString("_1194a8d4_3709_437f_b3c6_61d9704f5085", resourceCulture);
            }
        }
        
        public static string _11ce3a69_9347_4646_949a_22108b809392 {
            get {
                return ResourceManager.GetString("_11ce3a69_9347_4646_949a_22108b809392", resourceCulture);
            }
        }
        
        public static string _11da711a_9f71_48f9_a771_d9d546b4ae86 {
            get {
                return ResourceManager.GetString("_11da711a_9f71_48f9_a771_d9d546b4ae86", resourceCulture);
            }
        }
        
        public static string _11f0e0a2_6709_48da_91fb_15f13c32f3b3 {
            get {
                return ResourceManager.GetString("_11f0e0a2_6709_48da_91fb_15f13c32f3b3", resourceCulture);
            }
        }
        
        public static string _121a32a4_70ba_4f7c_9b0f_c7802f7d9906 {
            get {
                return ResourceManager.GetString("_121a32a4_70ba_4f7c_9b0f_c7802f7d9906", resourceCulture);
            }
        }
        
        public static string _12227bbc_f3dc_44c0_9d36_bf51528e2479 {
            get {
                return ResourceManager.GetString("_12227bbc_f3dc_44c0_9d36_bf51528e2479", resourceCulture);
            }
        }
        
        public static string _12407978_c932_4482_9c03_7897532bb1f5 {
            get {
                return ResourceManager.GetString("_12407978_c932_4482_9c03_7897532bb1f5", resourceCulture);
            }
        }
        
        public static string _124bc0c9_2730_4c08_aba3_105436aab847 {
            get {
                return ResourceManager.GetString("_124bc0c9_2730_4c08_aba3_105436aab847", resourceCulture);
            }
        }
        
        public static string _125aef94_629c_4581_8623_7db67bfa120c {
            get {
                return ResourceManager.GetString("_125aef94_629c_4581_8623_7db67bfa120c", resourceCulture);
            }
        }
        
        public static string _129b2ecd_4cc2_4ac3_8c80_75b3f6a86161 {
            get {
                return ResourceManager.GetString("_129b2ecd_4cc2_4ac3_8c80_75b3f6a86161", resourceCulture);
            }
        }
        
        public static string _12fcb0f6_de5c_402d_86e5_54c21b102ee1 {
            get {
                return ResourceManager.GetString("_12fcb0f6_de5c_402d_86e5_54c21b102ee1", resourceCulture);
            }
        }
        
        public static string _12fe9b47_e64a_45fe_bca8_32c6b3bfa9e4 {
            get {
                return ResourceManager.GetString("_12fe9b47_e64a_45fe_bca8_32c6b3bfa9e4", resourceCulture);
            }
        }
        
        public static string _13025c3c_cf0b_473d_9031_7b063fe5114d {
            get {
                return ResourceManager.GetString("_13025c3c_cf0b_473d_9031_7b063fe5114d", resourceCulture);
            }
        }
        
        public static string _13121a63_cfa2_466f_bf60_96495d6f8a7f {
            get {
                return ResourceManager.GetString("_13121a63_cfa2_466f_bf60_96495d6f8a7f", resourceCulture);
            }
        }
        
        public static string _135fbf71_a230_4267_acca_b2b59d443767 {
            get {
                return ResourceManager.GetString("_135fbf71_a230_4267_acca_b2b59d443767", resourceCulture);
            }
        }
        
        public static string _1381c599_3330_410b_85f8_1b3500a18a0f {
            get {
                return ResourceManager.GetString("_1381c599_3330_410b_85f8_1b3500a18a0f", resourceCulture);
            }
        }
        
        public static string _13973dc7_322e_413f_94a9_48f430d3a0b9 {
            get {
                return ResourceManager.GetString("_13973dc7_322e_413f_94a9_48f430d3a0b9", resourceCulture);
            }
        }
        
        public static string _13bc9eee_9b00_4a70_8af6_5f51ddad3feb {
            get {
                return ResourceManager.GetString("_13bc9eee_9b00_4a70_8af6_5f51ddad3feb", resourceCulture);
            }
        }
        
        public static string _13ddae18_be20_4f14_bf11_d3f08adbc588 {
            get {
                return ResourceManager.GetString("_13ddae18_be20_4f14_bf11_d3f08adbc588", resourceCulture);
            }
        }
        
        public static string _13f11956_d0d2_458b_bf26_057847457def {
            get {
                return ResourceManager.GetString("_13f11956_d0d2_458b_bf26_057847457def", resourceCulture);
            }
        }
        
        public static string _14294f5a_7a88_4f2a_ad40_d721eb6a9f7a {
            get {
                return ResourceManager.GetString("_14294f5a_7a88_4f2a_ad40_d721eb6a9f7a", resourceCulture);
            }
        }
        
        public static string _142b170f_65c4_493e_8a53_df36763da2a3 {
            get {
                return ResourceManager.GetString("_142b170f_65c4_493e_8a53_df36763da2a3", resourceCulture);
            }
        }
        
        public static string _1452ec57_ab12_4a61_b7f9_e822bcd8fdfb {
            get {
                return ResourceManager.GetString("_1452ec57_ab12_4a61_b7f9_e822bcd8fdfb", resourceCulture);
            }
        }
        
        public static string _146ff309_95ec_44c1_a820_ddafb6608a7b {
            get {
                return ResourceManager.GetString("_146ff309_95ec_44c1_a820_ddafb6608a7b", resourceCulture);
            }
        }
        
        public static string _1473c833_09e7_416f_b500_1450c12f8bc2 {
            get {
                return ResourceManager.GetString("_1473c833_09e7_416f_b500_1450c12f8bc2", resourceCulture);
            }
        }
        
        public static string _1480d92b_49d9_4a10_8fcc_f09b5fdd2d2b {
            get {
                return ResourceManager.GetString("_1480d92b_49d9_4a10_8fcc_f09b5fdd2d2b", resourceCulture);
            }
        }
        
        public static string _14b3758a_7b3d_46d0_b5ca_bc90c871f2ab {
            get {
                return ResourceManager.GetString("_14b3758a_7b3d_46d0_b5ca_bc90c871f2ab", resourceCulture);
            }
        }
        
        public static string _14ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_14ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _14ECA569_33B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_14ECA569-33B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _14ECA569_43B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_14ECA569-43B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _14ECB569_43B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_14ECB569-43B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _14ECC569_43B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_14ECC569-43B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _150ab2cd_3c7d_4e49_a92c_5b6bb098efd5 {
            get {
                return ResourceManager.GetString("_150ab2cd_3c7d_4e49_a92c_5b6bb098efd5", resourceCulture);
            }
        }
        
        public static string _15276ff8_59f8_4760_a562_813f1c349944 {
            get {
                return ResourceManager.GetString("_15276ff8_59f8_4760_a562_813f1c349944", resourceCulture);
            }
        }
        
        public static string _1536bfab_1e15_460f_aa02_e33053b59c4e {
            get {
                return ResourceManager.GetString("_1536bfab_1e15_460f_aa02_e33053b59c4e", resourceCulture);
            }
        }
        
        public static string _154c8053_d7bc_4be9_9e5f_3d3948e4c1fe {
            get {
                return ResourceManager.GetString("_154c8053_d7bc_4be9_9e5f_3d3948e4c1fe", resourceCulture);
            }
        }
        
        public static string _1553f562_a79b_4c38_a0ce_0dfadbb0cb24 {
            get {
                return ResourceManager.GetString("_1553f562_a79b_4c38_a0ce_0dfadbb0cb24", resourceCulture);
            }
        }
        
        public static string _15980239_9676_4871_a7d8_eddaaa6d4c90 {
            get {
                return ResourceManager.GetString("_15980239_9676_4871_a7d8_eddaaa6d4c90", resourceCulture);
            }
        }
        
        public static string _159f490d_88c1_4164_b039_53c0d2f1387c {
            get {
                return ResourceManager.GetString("_159f490d_88c1_4164_b039_53c0d2f1387c", resourceCulture);
            }
        }
        
        public static string _15a82649_4704_4bd3_b33a_294199f92443 {
            get {
                return ResourceManager.GetString("_15a82649_4704_4bd3_b33a_294199f92443", resourceCulture);
            }
        }
        
        public static string _15b27408_b4d4_4b63_b2d9_fa7ad6b7513e {
            get {
                return ResourceManager.GetString("_15b27408_b4d4_4b63_b2d9_fa7ad6b7513e", resourceCulture);
            }
        }
        
        public static string _15c88142_582d_4ef7_8eca_3fc5ac9a819f {
            get {
                return ResourceManager.GetString("_15c88142_582d_4ef7_8eca_3fc5ac9a819f", resourceCulture);
            }
        }
        
        public static string _15f2d381_ff0d_41e0_9dee_19dcf0921ea2 {
            get {
                return ResourceManager.GetString("_15f2d381_ff0d_41e0_9dee_19dcf0921ea2", resourceCulture);
            }
        }
        
        public static string _15f3b089_335e_4ab7_8843_93f2ac677b4c {
            get {
                return ResourceManager.GetString("_15f3b089_335e_4ab7_8843_93f2ac677b4c", resourceCulture);
            }
        }
        
        public static string _160b2ab6_a0b1_49cf_a23f_64cc26a97b6a {
            get {
                return ResourceManager.GetString("_160b2ab6_a0b1_49cf_a23f_64cc26a97b6a", resourceCulture);
            }
        }
        
        public static string _161315ff_aa83_4b93_b898_d7f41788815e {
            get {
                return ResourceManager.GetString("_161315ff_aa83_4b93_b898_d7f41788815e", resourceCulture);
            }
        }
        
        public static string _16420733_75bc_419b_97c3_70f97005ac63 {
            get {
                return ResourceManager.GetString("_16420733_75bc_419b_97c3_70f97005ac63", resourceCulture);
            }
        }
        
        public static string _164d0b7c_1477_4e16_9372_d2cfac8a89fc {
            get {
                return ResourceManager.GetString("_164d0b7c_1477_4e16_9372_d2cfac8a89fc", resourceCulture);
            }
        }
        
        public static string _1658e6dc_2368_4133_a74c_b94c8a23a85c {
            get {
                return ResourceManager.GetString("_1658e6dc_2368_4133_a74c_b94c8a23a85c", resourceCulture);
            }
        }
        
        public static string _1676cea1_88f1_40f4_937d_4679abe959f6 {
            get {
                return ResourceManager.GetString("_1676cea1_88f1_40f4_937d_4679abe959f6", resourceCulture);
            }
        }
        
        public static string _16940d0a_0715_4d8e_af56_b12728969617 {
            get {
                return ResourceManager.GetString("_16940d0a_0715_4d8e_af56_b12728969617", resourceCulture);
            }
        }
        
        public static string _16aaf7f6_b877_4262_938b_b243c1b80faf {
            get {
                return ResourceManager.GetString("_16aaf7f6_b877_4262_938b_b243c1b80faf", resourceCulture);
            }
        }
        
        public static string _16c7256b_9eed_4b72_b96a_2f9d1f74c632 {
            get {
                return ResourceManager.GetString("_16c7256b_9eed_4b72_b96a_2f9d1f74c632", resourceCulture);
            }
        }
        
        public static string _16da9cc5_e342_42f1_93da_f79a115dd77d {
            get {
                return ResourceManager.GetString("_16da9cc5_e342_42f1_93da_f79a115dd77d", resourceCulture);
            }
        }
        
        public static string _16fe3725_c03c_4c16_a474_69328b7614c2 {
            get {
                return ResourceManager.GetString("_16fe3725_c03c_4c16_a474_69328b7614c2", resourceCulture);
            }
        }
        
        public static string _170d4329_f096_4378_9766_d2844f1cb61a {
            get {
                return ResourceManager.GetString("_170d4329_f096_4378_9766_d2844f1cb61a", resourceCulture);
            }
        }
        
        public static string _1713e93b_2441_4cdc_8cc8_5a200898256c {
            get {
                return ResourceManager.GetString("_1713e93b_2441_4cdc_8cc8_5a200898256c", resourceCulture);
            }
        }
        
        public static string _171fb764_4a85_4c3e_acd6_f669afda5344 {
            get {
                return ResourceManager.GetString("_171fb764_4a85_4c3e_acd6_f669afda5344", resourceCulture);
            }
        }
        
        public static string _172b48ab_ab13_44dd_b18d_631277ba0abb {
            get {
                return ResourceManager.GetString("_172b48ab_ab13_44dd_b18d_631277ba0abb", resourceCulture);
            }
        }
        
        public static string _1731b753_c3be_497f_babe_2307ae6a7b16 {
            get {
                return ResourceManager.GetString("_1731b753_c3be_497f_babe_2307ae6a7b16", resourceCulture);
            }
        }
        
        public static string _1753f40d_1dc5_4786_a09e_24d728c61c10 {
            get {
                return ResourceManager.GetString("_1753f40d_1dc5_4786_a09e_24d728c61c10", resourceCulture);
            }
        }
        
        public static string _17756615_cf77_4479_930a_ba5ec53e67ef {
            get {
                return ResourceManager.GetString("_17756615_cf77_4479_930a_ba5ec53e67ef", resourceCulture);
            }
        }
        
        public static string _17f68c48_40b9_4a29_a99a_9c004ecaa68f {
            get {
                return ResourceManager.GetString("_17f68c48_40b9_4a29_a99a_9c004ecaa68f", resourceCulture);
            }
        }
        
        public static string _17f950f6_daf8_4849_bdf1_1eb0ef250dd6 {
            get {
                return ResourceManager.GetString("_17f950f6_daf8_4849_bdf1_1eb0ef250dd6", resourceCulture);
            }
        }
        
        public static string _18227b21_4940_4a2a_bdca_dc0b094c7e8b {
            get {
                return ResourceManager.GetString("_18227b21_4940_4a2a_bdca_dc0b094c7e8b", resourceCulture);
            }
        }
        
        public static string _182d3132_298d_4080_bd19_808c25e20072 {
            get {
                return ResourceManager.GetString("_182d3132_298d_4080_bd19_808c25e20072", resourceCulture);
            }
        }
        
        public static string _1837dbb7_6efb_4747_a95f_81ccc456c44f {
            get {
                return ResourceManager.GetString("_1837dbb7_6efb_4747_a95f_81ccc456c44f", resourceCulture);
            }
        }
        
        public static string _18493159_fe2c_40a1_a498_1c0b64b5da2d {
            get {
                return ResourceManager.GetString("_18493159_fe2c_40a1_a498_1c0b64b5da2d", resourceCulture);
            }
        }
        
        public static string _18579841_3f4f_4920_a2a5_f8434e414ba1 {
            get {
                return ResourceManager.GetString("_18579841_3f4f_4920_a2a5_f8434e414ba1", resourceCulture);
            }
        }
        
        public static string _185cd9fd_a56b_4457_be93_1e94a98e7e19 {
            get {
                return ResourceManager.GetString("_185cd9fd_a56b_4457_be93_1e94a98e7e19", resourceCulture);
            }
        }
        
        public static string _186165d4_20cc_4e67_8586_17dc072a0b72 {
            get {
                return ResourceManager.GetString("_186165d4_20cc_4e67_8586_17dc072a0b72", resourceCulture);
            }
        }
        
        public static string _18797ac9_29c3_4373_b754_03b66d4faa67 {
            get {
                return ResourceManager.GetString("_18797ac9_29c3_4373_b754_03b66d4faa67", resourceCulture);
            }
        }
    }
}
