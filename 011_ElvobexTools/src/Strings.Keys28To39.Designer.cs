namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _28ec8f98_b320_4f7c_a095_e8cd58d35009 {
            get {
                return ResourceManager.GetString("_28ec8f98_b320_4f7c_a095_e8cd58d35009", resourceCulture);
            }
        }
        
        public static string _2921e8f9_71bd_46ab_85d1_4040696bfbc3 {
            get {
                return ResourceManager.GetString("_2921e8f9_71bd_46ab_85d1_4040696bfbc3", resourceCulture);
            }
        }
        
        public static string _292d2484_bf4f_45b6_9c2a_6a02f105efa4 {
            get {
                return ResourceManager.GetString("_292d2484_bf4f_45b6_9c2a_6a02f105efa4", resourceCulture);
            }
        }
        
        public static string _293acec3_cc9d_4f85_aab2_05d66ca6ae26 {
            get {
                return ResourceManager.GetString("_293acec3_cc9d_4f85_aab2_05d66ca6ae26", resourceCulture);
            }
        }
        
        public static string _2973bb7e_e84e_4519_9393_cc665236af19 {
            get {
                return ResourceManager.GetString("_2973bb7e_e84e_4519_9393_cc665236af19", resourceCulture);
            }
        }
        
        public static string _298d0e84_9f09_437e_ae83_5274124164bb {
            get {
                return ResourceManager.GetString("_298d0e84_9f09_437e_ae83_5274124164bb", resourceCulture);
            }
        }
        
        public static string _2998b1be_b72c_4da4_8362_4e1dc2ecc173 {
            get {
                return ResourceManager.GetString("_2998b1be_b72c_4da4_8362_4e1dc2ecc173", resourceCulture);
            }
        }
        
        public static string _29b2adf3_a0e9_4060_9341_1f9d493728b6 {
            get {
                return ResourceManager.GetString("_29b2adf3_a0e9_4060_9341_1f9d493728b6", resourceCulture);
            }
        }
        
        public static string _29b8324b_9098_494d_bd75_5cd39a9a7afb {
            get {
                return ResourceManager.GetString("_29b8324b_9098_494d_bd75_5cd39a9a7afb", resourceCulture);
            }
        }
        
        public static string _29d96ad4_c356_437f_bb8a_73a3412c5ee4 {
            get {
                return ResourceManager.GetString("_29d96ad4_c356_437f_bb8a_73a3412c5ee4", resourceCulture);
            }
        }
        
        public static string _29da7dea_bbbc_422e_804d_5c9d5cf19ae1 {
            get {
                return ResourceManager.GetString("_29da7dea_bbbc_422e_804d_5c9d5cf19ae1", resourceCulture);
            }
        }
        
        public static string _2a090de8_b0b5_4d3d_a73a_d20a182aff38 {
            get {
                return ResourceManager.GetString("_2a090de8_b0b5_4d3d_a73a_d20a182aff38", resourceCulture);
            }
        }
        
        public static string _2a12512a_b45b_48a1_be7e_ec7262c683a5 {
            get {
                return ResourceManager.GetString("_2a12512a_b45b_48a1_be7e_ec7262c683a5", resourceCulture);
            }
        }
        
        public static string _2a22bcb2_6763_41d6_930f_c9d41195bc74 {
            get {
                return ResourceManager.GetString("_2a22bcb2_6763_41d6_930f_c9d41195bc74", resourceCulture);
            }
        }
        
        public static string _2a2ffaa5_707e_40b1_827d_35283e84875b {
            get {
                return ResourceManager.GetString("_2a2ffaa5_707e_40b1_827d_35283e84875b", resourceCulture);
            }
        }
        
        public static string _2a3e549a_463b_46d8_95c4_7f0064b61c4e {
            get {
                return ResourceManager.GetString("_2a3e549a_463b_46d8_95c4_7f0064b61c4e", resourceCulture);
            }
        }
        
        public static string _2a719275_b0db_4e75_83e6_cb575eeb3233 {
            get {
                return ResourceManager.GetString("_2a719275_b0db_4e75_83e6_cb575eeb3233", resourceCulture);
            }
        }
        
        public static string _2a767ef8_f38b_4075_a506_7b0000131187 {
            get {
                return ResourceManager.GetString("_2a767ef8_f38b_4075_a506_7b0000131187", resourceCulture);
            }
        }
        
        public static string _2aaf468d_d110_4cad_93f4_78e080a4e24f {
            get {
                return ResourceManager.GetString("_2aaf468d_d110_4cad_93f4_78e080a4e24f", resourceCulture);
            }
        }
        
        public static string _2af38c61_b648_46e0_a461_a62ac7c8758b {
            get {
                return ResourceManager.GetString("_2af38c61_b648_46e0_a461_a62ac7c8758b", resourceCulture);
            }
        }
        
        public static string _2b00c820_beac_439c_b05c_291668cf389c {
            get {
                return ResourceManager.GetString("_2b00c820_beac_439c_b05c_291668cf389c", resourceCulture);
            }
        }
        
        public static string _2b06d3be_1836_4ab6_b6a5_44258a747198 {
            get {
                return ResourceManager.GetString("_2b06d3be_1836_4ab6_b6a5_44258a747198", resourceCulture);
            }
        }
        
        public static string _2b0b6f3c_fa92_41dd_b776_1e382e5b4180 {
            get {
                return ResourceManager.GetString("_2b0b6f3c_fa92_41dd_b776_1e382e5b4180", resourceCulture);
            }
        }
        
        public static string _2b2260ee_e6f2_474b_a215_98c68ab986f9 {
            get {
                return ResourceManager.GetString("_2b2260ee_e6f2_474b_a215_98c68ab986f9", resourceCulture);
            }
        }
        
        public static string _2b230339_a7c7_4308_b87d_81a564c57195 {
            get {
                return ResourceManager.GetString("_2b230339_a7c7_4308_b87d_81a564c57195", resourceCulture);
            }
        }
        
        public static string _2b2a038d_eb65_4171_8b0b_393f04ac325b {
            get {
                return ResourceManager.GetString("_2b2a038d_eb65_4171_8b0b_393f04ac325b", resourceCulture);
            }
        }
        
        public static string _2b73dc10_de42_4b41_a689_43ca26e7ceb3 {
            get {
                return ResourceManager.GetString("_2b73dc10_de42_4b41_a689_43ca26e7ceb3", resourceCulture);
            }
        }
        
        public static string _2b8a5b2e_656a_466d_853a_90cf49b90d39 {
            get {
                return ResourceManager.GetString("_2b8a5b2e_656a_466d_853a_90cf49b90d39", resourceCulture);
            }
        }
        
        public static string _2b8fe1b2_1d3f_48f0_b71a_973fbf6aa0d2 {
            get {
                return ResourceManager.GetString("_2b8fe1b2_1d3f_48f0_b71a_973fbf6aa0d2", resourceCulture);
            }
        }
        
        public static string _2b9baed4_4483_437a_a36d_128fff071158 {
            get {
                return ResourceManager.GetString("_2b9baed4_4483_437a_a36d_128fff071158", resourceCulture);
            }
        }
        
        public static string _2bbd7916_9058_45a2_a69c_f020d2368d11 {
            get {
                return ResourceManager.GetString("_2bbd7916_9058_45a2_a69c_f020d2368d11", resourceCulture);
            }
        }
        
        public static string _2bbea253_87e3_4ae0_9e73_cb3928bd0615 {
            get {
                return ResourceManager.GetString("_2bbea253_87e3_4ae0_9e73_cb3928bd0615", resourceCulture);
            }
        }
        
        public static string _2be76048_b1a3_4cf3_878c_fe7fc81afa00 {
            get {
                return ResourceManager.GetString("_2be76048_b1a3_4cf3_878c_fe7fc81afa00", resourceCulture);
            }
        }
        
        public static string _2bf75831_bf38_4f7c_9e81_ea1eeae97aed {
            get {
                return ResourceManager.GetString("_2bf75831_bf38_4f7c_9e81_ea1eeae97aed", resourceCulture);
            }
        }
        
        public static string _2c14e971_38e3_45a8_9100_e5d46569b601 {
            get {
                return ResourceManager.GetString("_2c14e971_38e3_45a8_9100_e5d46569b601", resourceCulture);
            }
        }
        
        public static string _2c3eb0da_655a_4690_813c_bc2e13fffb18 {
            get {
                return ResourceManager.GetString("_2c3eb0da_655a_4690_813c_bc2e13fffb18", resourceCulture);
            }
        }
        
        public static string _2c4e52dc_ff57_4a68_a3f3_8f1dc4ce768e {
            get {
                return ResourceManager.GetString("_2c4e52dc_ff57_4a68_a3f3_8f1dc4ce768e", resourceCulture);
            }
        }
        
        public static string _2c851568_e744_45e3_a75e_964c0eb8b5ea {
            get {
                return ResourceManager.GetString("_2c851568_e744_45e3_a75e_964c0eb8b5ea", resourceCulture);
            }
        }
        
        public static string _2cae0410_f019_4316_870a_4eda1c1f4ce1 {
            get {
                return ResourceManager.GetString("_2cae0410_f019_4316_870a_4eda1c1f4ce1", resourceCulture);
            }
        }
        
        public static string _2cd3faca_a716_4c07_8a04_d8eb0b4cecec {
            get {
                return ResourceManager.GetString("_2cd3faca_a716_4c07_8a04_d8eb0b4cecec", resourceCulture);
            }
        }
        
        public static string _2ce4e1ee_6066_4315_b3b7_c754eb217196 {
            get {
                return ResourceManager.GetString("_2ce4e1ee_6066_4315_b3b7_c754eb217196", resourceCulture);
            }
        }
        
        public static string _2d0ae7ff_b35a_4731_95d5_18553fb54c9c {
            get {
                return ResourceManager.GetString("_2d0ae7ff_b35a_4731_95d5_18553fb54c9c", resourceCulture);
            }
        }
        
        public static string _2d58436a_1d41_4887_b2ba_5f4264c96fcf {
            get {
                return ResourceManager.GetString("_2d58436a_1d41_4887_b2ba_5f4264c96fcf", resourceCulture);
            }
        }
        
        public static string _2d598f60_e045_4a99_b61a_5ab17a826a4a {
            get {
                return ResourceManager.GetString("_2d598f60_e045_4a99_b61a_5ab17a826a4a", resourceCulture);
            }
        }
        
        public static string _2d6bc290_f102_4171_a9ab_1051825834cd {
            get {
                return ResourceManager.GetString("_2d6bc290_f102_4171_a9ab_1051825834cd", resourceCulture);
            }
        }
        
        public static string _2D75100F_E908_4EB0_BACC_6EB0E6C5AEA4 {
            get {
                return ResourceManager.GetString("_2D75100F-E908-4EB0-BACC-6EB0E6C5AEA4", resourceCulture);
            }
        }
        
        public static string _2d80d9dd_222f_4bf4_ad77_d4f331bbc3bd {
            get {
                return ResourceManager.GetString("_2d80d9dd_222f_4bf4_ad77_d4f331bbc3bd", resourceCulture);
            }
        }
        
        public static string _2d8b08a5_f6e9_476d_8dbc_b150207827e6 {
            get {
                return ResourceManager.GetString("_2d8b08a5_f6e9_476d_8dbc_b150207827e6", resourceCulture);
            }
        }
        
        public static string _2d8c45ac_221a_445e_ba63_4a5c3cac282a {
            get {
                return ResourceManager.GetString("_2d8c45ac_221a_445e_ba63_4a5c3cac282a", resourceCulture);
            }
        }
        
        public static string _2da9ac59_6690_4849_960a_b20c0edccec8 {
            get {
                return ResourceManager.GetString("_2da9ac59_6690_4849_960a_b20c0edccec8", resourceCulture);
            }
        }
        
        public static string _2db4b4c7_2c8f_4db1_b8b0_8c012e5f8e1f {
            get {
                return ResourceManager.GetString("_2db4b4c7_2c8f_4db1_b8b0_8c012e5f8e1f", resourceCulture);
            }
        }
        
        public static string _2db598b7_2add_477f_a22f_f27565255be4 {
            get {
                return ResourceManager.GetString("_2db598b7_2add_477f_a22f_f27565255be4", resourceCulture);
            }
        }
        
        public static string _2dd01cf2_0e1a_4134_9b4f_daf23558e59a {
            get {
                return ResourceManager.GetString("_2dd01cf2_0e1a_4134_9b4f_daf23558e59a", resourceCulture);
            }
        }
        
        public static string _2e0f8d69_a2e6_48f0_beb8_c47fcc543959 {
            get {
                return ResourceManager.GetString("_2e0f8d69_a2e6_48f0_beb8_c47fcc543959", resourceCulture);
            }
        }
        
        public static string _2e205724_9749_4969_91ed_b3466eb9ad75 {
            get {
                return ResourceManager.GetString("_2e205724_9749_4969_91ed_b3466eb9ad75", resourceCulture);
            }
        }
        
        public static string _2e662c95_561a_469d_8041_50314fa8186d {
            get {
                return ResourceManager.GetString("_2e662c95_561a_469d_8041_50314fa8186d", resourceCulture);
            }
        }
        
        public static string _2e7d9cab_d8c6_44a3_b7af_980c8d628305 {
            get {
                return ResourceManager.GetString("_2e7d9cab_d8c6_44a3_b7af_980c8d628305", resourceCulture);
            }
        }
        
        public static string _2e826faa_1502_400f_a0db_b9a718a53c91 {
            get {
                return ResourceManager.GetString("_2e826faa_1502_400f_a0db_b9a718a53c91", resourceCulture);
            }
        }
        
        public static string _2eb24d2f_01cd_482c_9dac_8a639ac66879 {
            get {
                return ResourceManager.GetString("_2eb24d2f_01cd_482c_9dac_8a639ac66879", resourceCulture);
            }
        }
        
        public static string _2eb558e4_c900_4f8e_91a7_d5a275f946e8 {
            get {
                return ResourceManager.GetString("_2eb558e4_c900_4f8e_91a7_d5a275f946e8", resourceCulture);
            }
        }
        
        public static string _2f1fc51f_1c58_4bc2_8b94_b92d2ad24fed {
            get {
                return ResourceManager.GetString("_2f1fc51f_1c58_4bc2_8b94_b92d2ad24fed", resourceCulture);
            }
        }
        
        public static string _2f4e590b_9c84_4a84_aca1_bbdbba19ff57 {
            get {
                return ResourceManager.GetString("_2f4e590b_9c84_4a84_aca1_bbdbba19ff57", resourceCulture);
            }
        }
        
        public static string _2fab266e_acb7_4249_b6ea_9704b13077c0 {
            get {
                return ResourceManager.GetString("_2fab266e_acb7_4249_b6ea_9704b13077c0", resourceCulture);
            }
        }
        
        public static string _2fc9d24e_9b8f_40c0_bc40_e657cd0e8550 {
            get {
                return ResourceManager.GetString("_2fc9d24e_9b8f_40c0_bc40_e657cd0e8550", resourceCulture);
            }
        }
        
        public static string _2feff2d6_fe6d_4a11_a172_99a0e3f87faa {
            get {
                return ResourceManager.GetString("_2feff2d6_fe6d_4a11_a172_99a0e3f87faa", resourceCulture);
            }
        }
        
        public static string _2ff44139_0b0f_4ec6_b87e_16c7ab000a9d {
            get {
                return ResourceManager.GetString("_2ff44139_0b0f_4ec6_b87e_16c7ab000a9d", resourceCulture);
            }
        }
        
        public static string _300afff3_51e5_4705_b224_c66712ab693e {
            get {
                return ResourceManager.GetString("_300afff3_51e5_4705_b224_c66712ab693e", resourceCulture);
            }
        }
        
        public static string _301b5d45_13e4_4ddc_b686_d9546d4e77db {
            get {
                return ResourceManager.GetString("_301b5d45_13e4_4ddc_b686_d9546d4e77db", resourceCulture);
            }
        }
        
        public static string _301ea96b_9fff_4893_ba96_a35521510f95 {
            get {
                return ResourceManager.GetString("_301ea96b_9fff_4893_ba96_a35521510f95", resourceCulture);
            }
        }
        
        public static string _3048bfaa_67eb_41a5_b790_f26c85a1f726 {
            get {
                return ResourceManager.GetString("_3048bfaa_67eb_41a5_b790_f26c85a1f726", resourceCulture);
            }
        }
        
        public static string _30a555ca_d763_4f35_9b01_e7a66d0299de {
            get {
                return ResourceManager.GetString("_30a555ca_d763_4f35_9b01_e7a66d0299de", resourceCulture);
            }
        }
        
        public static string _30d3e2c4_23f0_49ea_8876_3ad96e99291a {
            get {
                return ResourceManager.GetString("_30d3e2c4_23f0_49ea_8876_3ad96e99291a", resourceCulture);
            }
        }
        
        public static string _31152ab1_2edc_4a3e_9f91_52f29f390102 {
            get {
                return ResourceManager.GetString("_31152ab1_2edc_4a3e_9f91_52f29f390102", resourceCulture);
            }
        }
        
        public static string _31301776_ff5a_4d3e_9269_ddc97492e434 {
            get {
                return ResourceManager.GetString("_31301776_ff5a_4d3e_9269_ddc97492e434", resourceCulture);
            }
        }
        
        public static string _31631526_e237_4859_8481_c47ad2e5c3ab {
            get {
                return ResourceManager.GetString("_31631526_e237_4859_8481_c47ad2e5c3ab", resourceCulture);
            }
        }
        
        public static string _31642d30_1f9e_48a8_b709_461d805ee8c0 {
            get {
                return ResourceManager.GetString("_31642d30_1f9e_48a8_b709_461d805ee8c0", resourceCulture);
            }
        }
        
        public static string _318467aa_2ef0_4d27_a929_ea30fb80cb98 {
            get {
                return ResourceManager.GetString("_318467aa_2ef0_4d27_a929_ea30fb80cb98", resourceCulture);
            }
        }
        
        public static string _321df6a1_70b1_4781_aaeb_0601ff54804b {
            get {
                return ResourceManager.GetString("_321df6a1_70b1_4781_aaeb_0601ff54804b", resourceCulture);
            }
        }
        
        public static string _322ecb46_f134_4068_a216_e94896c60d82 {
            get {
                return ResourceManager.GetString("_322ecb46_f134_4068_a216_e94896c60d82", resourceCulture);
            }
        }
        
        public static string _324f4776_4ba5_4dc8_ab89_e3a997dfca68 {
            get {
                return ResourceManager.GetString("_324f4776_4ba5_4dc8_ab89_e3a997dfca68", resourceCulture);
            }
        }
        
        public static string _327955b7_fd03_428e_a1cc_59b65dc8c412 {
            get {
                return ResourceManager.GetString("_327955b7_fd03_428e_a1cc_59b65dc8c412", resourceCulture);
            }
        }
        
        public static string _327a1ef5_3704_456b_9d9e_27bcbfbaf603 {
            get {
                return ResourceManager.GetString("_327a1ef5_3704_456b_9d9e_27bcbfbaf603", resourceCulture);
            }
        }
        
        public static string _32829835_fc44_463e_b3bc_774c715f497a {
            get {
                return ResourceManager.GetString("_32829835_fc44_463e_b3bc_774c715f497a", resourceCulture);
            }
        }
        
        public static string _329b80aa_6912_4b02_9c7e_5b0f9975d501 {
            get {
                return ResourceManager.GetString("_329b80aa_6912_4b02_9c7e_5b0f9975d501", resourceCulture);
            }
        }
        
        public static string _32c566e8_12ac_48cb_bcb3_6864103056b9 {
            get {
                return ResourceManager.GetString("_32c566e8_12ac_48cb_bcb3_6864103056b9", resourceCulture);
            }
        }
        
        public static string _32d2870e_5a1b_42cf_9d50_cb53da410568 {
            get {
                return ResourceManager.GetString("_32d2870e_5a1b_42cf_9d50_cb53da410568", resourceCulture);
            }
        }
        
        public static string _32ee913f_b655_4c30_bc1f_87b5bb1a5fcf {
            get {
                return ResourceManager.GetString("_32ee913f_b655_4c30_bc1f_87b5bb1a5fcf", resourceCulture);
            }
        }
        
        public static string _32f1f6d4_3e15_4af0_a9cc_521f43cd290f {
            get {
                return ResourceManager.GetString("_32f1f6d4_3e15_4af0_a9cc_521f43cd290f", resourceCulture);
            }
        }
        
        public static string _3302b062_1bb5_4bb4_904e_6a5b4428f034 {
            get {
                return ResourceManager.GetString("_3302b062_1bb5_4bb4_904e_6a5b4428f034", resourceCulture);
            }
        }
        
        public static string _331bd771_6a44_40c6_9f04_815549a30148 {
            get {
                return ResourceManager.GetString("_331bd771_6a44_40c6_9f04_815549a30148", resourceCulture);
            }
        }
        
        public static string _33c1224d_0efe_4393_a9e7_3601726c1fdf {
            get {
                return ResourceManager.GetString("_33c1224d_0efe_4393_a9e7_3601726c1fdf", resourceCulture);
            }
        }
        
        public static string _33f8ff56_d7ad_4e0a_b744_6edd88ef3e64 {
            get {
                return ResourceManager.GetString("_33f8ff56_d7ad_4e0a_b744_6edd88ef3e64", resourceCulture);
            }
        }
        
        public static string _33fe9731_b549_4af9_85b0_33e5704e126a {
            get {
                return ResourceManager.GetString("_33fe9731_b549_4af9_85b0_33e5704e126a", resourceCulture);
            }
        }
        
        public static string _3406fb9a_a73a_405b_a225_2ab503d9ec9f {
            get {
                return ResourceManager.GetString("_3406fb9a_a73a_405b_a225_2ab503d9ec9f", resourceCulture);
            }
        }
        
        public static string _341e517d_f604_4055_9f8e_91e45b5dd38b {
            get {
                return ResourceManager.GetString("_341e517d_f604_4055_9f8e_91e45b5dd38b", resourceCulture);
            }
        }
        
        public static string _343c9cce_86e5_4e6d_af19_cdf6ecdcfb73 {
            get {
                return ResourceManager.GetString("_343c9cce_86e5_4e6d_af19_cdf6ecdcfb73", resourceCulture);
            }
        }
        
        public static string _346f3948_75da_4812_8d83_9c24313b079d {
            get {
                return ResourceManager.GetString("_346f3948_75da_4812_8d83_9c24313b079d", resourceCulture);
            }
        }
        
        public static string _34ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_34ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _34f611ac_09d9_46e4_a784_2f818a243602 {
            get {
                return ResourceManager.GetString("_34f611ac_09d9_46e4_a784_2f818a243602", resourceCulture);
            }
        }
        
        public static string _351988d9_b63f_4905_9d55_140029181958 {
            get {
                return ResourceManager.GetString("_351988d9_b63f_4905_9d55_140029181958", resourceCulture);
            }
        }
        
        public static string _353396f7_7925_4a04_9955_fdee1c885b7e {
            get {
                return ResourceManager.GetString("_353396f7_7925_4a04_9955_fdee1c885b7e", resourceCulture);
            }
        }
        
        public static string _354dbccd_4269_4f27_8d5f_543f11239698 {
            get {
                return ResourceManager.GetString("_354dbccd_4269_4f27_8d5f_543f11239698", resourceCulture);
            }
        }
        
        public static string _35716ee7_857e_4844_be39_70e587bf8e13 {
            get {
                return ResourceManager.GetString("_35716ee7_857e_4844_be39_70e587bf8e13", resourceCulture);
            }
        }
        
        public static string _3576d24a_5f33_4ba7_874c_e6ab7c4ada5a {
            get {
                return ResourceManager.GetString("_3576d24a_5f33_4ba7_874c_e6ab7c4ada5a", resourceCulture);
            }
        }
        
        public static string _3577bf70_e7ea_431c_86aa_6797176e6da7 {
            get {
                return ResourceManager.GetString("_3577bf70_e7ea_431c_86aa_6797176e6da7", resourceCulture);
            }
        }
        
        public static string _357d39f0_af11_42b4_a5a8_2945e444167c {
            get {
                return ResourceManager.GetString("_357d39f0_af11_42b4_a5a8_2945e444167c", resourceCulture);
            }
        }
        
        public static string _3582bd3e_829d_4715_97c8_bb6d89ec12cf {
            get {
                return ResourceManager.GetString("_3582bd3e_829d_4715_97c8_bb6d89ec12cf", resourceCulture);
            }
        }
        
        public static string _358eec84_fcc8_4331_9d23_37b44a4ca7d4 {
            get {
                return ResourceManager.GetString("_358eec84_fcc8_4331_9d23_37b44a4ca7d4", resourceCulture);
            }
        }
        
        public static string _3593570d_c3ce_488a_8616_9a314c8a27a4 {
            get {
                return ResourceManager.GetString("_3593570d_c3ce_488a_8616_9a314c8a27a4", resourceCulture);
            }
        }
        
        public static string _35ed3f58_f0b6_44e2_bcf1_cec1afabd642 {
            get {
                return ResourceManager.GetString("_35ed3f58_f0b6_44e2_bcf1_cec1afabd642", resourceCulture);
            }
        }
        
        public static string _362c77b1_22ec_4ea8_b6cd_a56f4ab8d481 {
            get {
                return ResourceManager.GetString("_362c77b1_22ec_4ea8_b6cd_a56f4ab8d481", resourceCulture);
            }
        }
        
        public static string _362f6331_86a1_4842_8b8b_5b9df8066cb7 {
            get {
                return ResourceManager.GetString("_362f6331_86a1_4842_8b8b_5b9df8066cb7", resourceCulture);
            }
        }
        
        public static string _365cd0f9_f38b_4514_9388_d8378eaaa003 {
            get {
                return ResourceManager.GetString("_365cd0f9_f38b_4514_9388_d8378eaaa003", resourceCulture);
            }
        }
        
        public static string _365f242d_ee84_4a61_9c25_5cecfe33e97d {
            get {
                return ResourceManager.GetString("_365f242d_ee84_4a61_9c25_5cecfe33e97d", resourceCulture);
            }
        }
        
        public static string _36738fca_b011_4029_b01c_7db3d3d99914 {
            get {
                return ResourceManager.GetString("_36738fca_b011_4029_b01c_7db3d3d99914", resourceCulture);
            }
        }
        
        public static string _3674813b_d79b_4bb2_aa3e_5a74cd74afbe {
            get {
                return ResourceManager.GetString("_3674813b_d79b_4bb2_aa3e_5a74cd74afbe", resourceCulture);
            }
        }
        
        public static string _3676b96c_ba11_4d78_831c_2378f84e3ac4 {
            get {
                return ResourceManager.GetString("_3676b96c_ba11_4d78_831c_2378f84e3ac4", resourceCulture);
            }
        }
        
        public static string _368e19b7_0fe7_4d9e_8dc4_8af53d7eeabc {
            get {
                return ResourceManager.GetString("_368e19b7_0fe7_4d9e_8dc4_8af53d7eeabc", resourceCulture);
            }
        }
        
        public static string _3690039b_85f4_4cf4_a278_5f1cb37811cb {
            get {
                return ResourceManager.GetString("_3690039b_85f4_4cf4_a278_5f1cb37811cb", resourceCulture);
            }
        }
        
        public static string _36938b01_9ff2_4767_9f19_f59e13e3d5d8 {
            get {
                return ResourceManager.GetString("_36938b01_9ff2_4767_9f19_f59e13e3d5d8", resourceCulture);
            }
        }
        
        public static string _36946b96_11f2_47ca_a2b7_050d15934648 {
            get {
                return ResourceManager.GetString("_36946b96_11f2_47ca_a2b7_050d15934648", resourceCulture);
            }
        }
        
        public static string _36a808c2_6890_46f1_9508_4df32b35ad57 {
            get {
                return ResourceManager.GetString("_36a808c2_6890_46f1_9508_4df32b35ad57", resourceCulture);
            }
        }
        
        public static string _36b288fa_0373_403c_a9fe_aa481a6c0b4b {
            get {
                return ResourceManager.GetString("_36b288fa_0373_403c_a9fe_aa481a6c0b4b", resourceCulture);
            }
        }
        
        public static string _36be06ad_a7cd_4a39_8a1a_e0a4dfe3333a {
            get {
                return ResourceManager.GetString("_36be06ad_a7cd_4a39_8a1a_e0a4dfe3333a", resourceCulture);
            }
        }
        
        public static string _36c1cce2_fd2a_43b4_a89e_4272324116a1 {
            get {
                return ResourceManager.GetString("_36c1cce2_fd2a_43b4_a89e_4272324116a1", resourceCulture);
            }
        }
        
        public static string _36de6118_7ba1_410a_9cf4_f2ef170bd672 {
            get {
                return ResourceManager.GetString("_36de6118_7ba1_410a_9cf4_f2ef170bd672", resourceCulture);
            }
        }
        
        public static string _36f96afd_8fde_4ae2_acac_3353f050b6b1 {
            get {
                return ResourceManager.GetString("_36f96afd_8fde_4ae2_acac_3353f050b6b1", resourceCulture);
            }
        }
        
        public static string _3712395f_ff73_40c9_9b16_0e306c304bf5 {
            get {
                return ResourceManager.GetString("_3712395f_ff73_40c9_9b16_0e306c304bf5", resourceCulture);
            }
        }
        
        public static string _37277dca_500f_4ded_b7b0_04ad44ab3805 {
            get {
                return ResourceManager.GetString("_37277dca_500f_4ded_b7b0_04ad44ab3805", resourceCulture);
            }
        }
        
        public static string _374ad51f_aa36_485c_bcbd_955a18e93412 {
            get {
                return ResourceManager.GetString("_374ad51f_aa36_485c_bcbd_955a18e93412", resourceCulture);
            }
        }
        
        public static string _374e1007_be33_4df0_ac26_2d82c2f2b136 {
            get {
                return ResourceManager.GetString("_374e1007_be33_4df0_ac26_2d82c2f2b136", resourceCulture);
            }
        }
        
        public static string _3784dff5_fa31_471e_9b47_c0a178d84662 {
            get {
                return ResourceManager.GetString("_3784dff5_fa31_471e_9b47_c0a178d84662", resourceCulture);
            }
        }
        
        public static string _37f337a5_51fc_4a0f_87ea_e387f303f996 {
            get {
                return ResourceManager.GetString("_37f337a5_51fc_4a0f_87ea_e387f303f996", resourceCulture);
            }
        }
        
        public static string _37f50e1f_51be_4f32_b9e6_caa482d85481 {
            get {
                return ResourceManager.GetString("_37f50e1f_51be_4f32_b9e6_caa482d85481", resourceCulture);
            }
        }
        
        public static string _3809789a_e842_46ad_9904_83dd4e491b8d {
            get {
                return ResourceManager.GetString("_3809789a_e842_46ad_9904_83dd4e491b8d", resourceCulture);
            }
        }
        
        public static string _3818beab_7d32_4e97_99ed_f0c95255cf62 {
            get {
                return ResourceManager.GetString("_3818beab_7d32_4e97_99ed_f0c95255cf62", resourceCulture);
            }
        }
        
        public static string _381ff5eb_f22c_4d82_84aa_e14659b29770 {
            get {
                return ResourceManager.GetString("_381ff5eb_f22c_4d82_84aa_e14659b29770", resourceCulture);
            }
        }
        
        public static string _38304318_2852_429b_9d65_7d7c5dd43d93 {
            get {
                return ResourceManager.GetString("_38304318_2852_429b_9d65_7d7c5dd43d93", resourceCulture);
            }
        }
        
        public static string _388acc0e_13f4_49c5_bbd6_3a583f50c055 {
            get {
                return ResourceManager.GetString("_388acc0e_13f4_49c5_bbd6_3a583f50c055", resourceCulture);
            }
        }
        
        public static string _38bfc7cc_6db8_4771_92d7_5941f29c32a0 {
            get {
                return ResourceManager.GetString("_38bfc7cc_6db8_4771_92d7_5941f29c32a0", resourceCulture);
            }
        }
        
        public static string _393809db_6cca_4885_a298_8a4be1bd7880 {
            get {
                return ResourceManager.GetString("_393809db_6cca_4885_a298_8a4be1bd7880", resourceCulture);
            }
        }
        
        public static string _3994bee9_6146_4948_a35f_67ce99b81e3b {
            get {
                return ResourceManager.GetString("_3994bee9_6146_4948_a35f_67ce99b81e3b", resourceCulture);
            }
        }
    }
}
