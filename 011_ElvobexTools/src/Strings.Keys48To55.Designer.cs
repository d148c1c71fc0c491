namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _48a581d8_368b_41be_9519_6867f0779509 {
            get {
                return ResourceManager.GetString("_48a581d8_368b_41be_9519_6867f0779509", resourceCulture);
            }
        }
        
        public static string _48a9df53_b5a3_4479_b257_67a1d448f1f2 {
            get {
                return ResourceManager.GetString("_48a9df53_b5a3_4479_b257_67a1d448f1f2", resourceCulture);
            }
        }
        
        public static string _48d224bb_0346_49b3_af7f_9f501c7ac6d1 {
            get {
                return ResourceManager.GetString("_48d224bb_0346_49b3_af7f_9f501c7ac6d1", resourceCulture);
            }
        }
        
        public static string _48dfb8e2_33dd_4ddd_be92_e40fcd7cbbb9 {
            get {
                return ResourceManager.GetString("_48dfb8e2_33dd_4ddd_be92_e40fcd7cbbb9", resourceCulture);
            }
        }
        
        public static string _492d53fc_8962_4b18_9e2a_94d03348755e {
            get {
                return ResourceManager.GetString("_492d53fc_8962_4b18_9e2a_94d03348755e", resourceCulture);
            }
        }
        
        public static string _495dac16_be63_4504_bb5e_365c605f01bf {
            get {
                return ResourceManager.GetString("_495dac16_be63_4504_bb5e_365c605f01bf", resourceCulture);
            }
        }
        
        public static string _49731832_a6ff_49ae_9702_9f4f193f94c5 {
            get {
                return ResourceManager.GetString("_49731832_a6ff_49ae_9702_9f4f193f94c5", resourceCulture);
            }
        }
        
        public static string _49861d2d_b94e_453e_ade6_8adb22376442 {
            get {
                return ResourceManager.GetString("_49861d2d_b94e_453e_ade6_8adb22376442", resourceCulture);
            }
        }
        
        public static string _49991f8e_dbbf_41c4_a1ca_12136ab53d91 {
            get {
                return ResourceManager.GetString("_49991f8e_dbbf_41c4_a1ca_12136ab53d91", resourceCulture);
            }
        }
        
        public static string _49a4226c_fc26_48ed_acc2_ae9aa02b9450 {
            get {
                return ResourceManager.GetString("_49a4226c_fc26_48ed_acc2_ae9aa02b9450", resourceCulture);
            }
        }
        
        public static string _49ae8b8d_c4ca_4aaf_8bb5_dd1e39607549 {
            get {
                return ResourceManager.GetString("_49ae8b8d_c4ca_4aaf_8bb5_dd1e39607549", resourceCulture);
            }
        }
        
        public static string _49afce50_f65a_470a_abe5_08dc77eb86c2 {
            get {
                return ResourceManager.GetString("_49afce50_f65a_470a_abe5_08dc77eb86c2", resourceCulture);
            }
        }
        
        public static string _49d8bba8_a29d_403d_8ee6_8f41227fd344 {
            get {
                return ResourceManager.GetString("_49d8bba8_a29d_403d_8ee6_8f41227fd344", resourceCulture);
            }
        }
        
        public static string _49e6b784_c4f8_4a9e_a1a9_8d2f3c448a28 {
            get {
                return ResourceManager.GetString("_49e6b784_c4f8_4a9e_a1a9_8d2f3c448a28", resourceCulture);
            }
        }
        
        public static string _4a013b7c_a66f_4426_9a28_0f005de3ee05 {
            get {
                return ResourceManager.GetString("_4a013b7c_a66f_4426_9a28_0f005de3ee05", resourceCulture);
            }
        }
        
        public static string _4a05c713_4a70_49a9_85ca_1a1319f14355 {
            get {
                return ResourceManager.GetString("_4a05c713_4a70_49a9_85ca_1a1319f14355", resourceCulture);
            }
        }
        
        public static string _4a0941f2_67cc_4415_a550_c4b9d6750727 {
            get {
                return ResourceManager.GetString("_4a0941f2_67cc_4415_a550_c4b9d6750727", resourceCulture);
            }
        }
        
        public static string _4a15ad88_d225_4d62_bc50_a972e5630b48 {
            get {
                return ResourceManager.GetString("_4a15ad88_d225_4d62_bc50_a972e5630b48", resourceCulture);
            }
        }
        
        public static string _4a1f9bd6_f0b1_4613_8b6b_8c2819a91b2b {
            get {
                return ResourceManager.GetString("_4a1f9bd6_f0b1_4613_8b6b_8c2819a91b2b", resourceCulture);
            }
        }
        
        public static string _4a3388a8_fcc9_4c6b_91ae_e6300b00035a {
            get {
                return ResourceManager.GetString("_4a3388a8_fcc9_4c6b_91ae_e6300b00035a", resourceCulture);
            }
        }
        
        public static string _4a5a1a99_6daf_4b9b_bd20_6b4b1eb8a05e {
            get {
                return ResourceManager.GetString("_4a5a1a99_6daf_4b9b_bd20_6b4b1eb8a05e", resourceCulture);
            }
        }
        
        public static string _4a7454ab_396d_4537_9a38_097ae25b64fd {
            get {
                return ResourceManager.GetString("_4a7454ab_396d_4537_9a38_097ae25b64fd", resourceCulture);
            }
        }
        
        public static string _4a7fb97a_4f43_4737_be80_f7516e902aca {
            get {
                return ResourceManager.GetString("_4a7fb97a_4f43_4737_be80_f7516e902aca", resourceCulture);
            }
        }
        
        public static string _4ab2877e_623c_4b91_bd02_893bc39509ed {
            get {
                return ResourceManager.GetString("_4ab2877e_623c_4b91_bd02_893bc39509ed", resourceCulture);
            }
        }
        
        public static string _4aca95b8_4f59_40e6_bac9_cc4f4ebc6ea7 {
            get {
                return ResourceManager.GetString("_4aca95b8_4f59_40e6_bac9_cc4f4ebc6ea7", resourceCulture);
            }
        }
        
        public static string _4b0c23ac_4787_48c1_9f05_4cefcd58b9de {
            get {
                return ResourceManager.GetString("_4b0c23ac_4787_48c1_9f05_4cefcd58b9de", resourceCulture);
            }
        }
        
        public static string _4b2b8a6d_a4d9_481f_b5f4_6cdea718aa1f {
            get {
                return ResourceManager.GetString("_4b2b8a6d_a4d9_481f_b5f4_6cdea718aa1f", resourceCulture);
            }
        }
        
        public static string _4b3b9344_ae7e_40fc_b6a7_f8c20c7fa2f1 {
            get {
                return ResourceManager.GetString("_4b3b9344_ae7e_40fc_b6a7_f8c20c7fa2f1", resourceCulture);
            }
        }
        
        public static string _4b702a7d_068c_45f6_ac0a_3a3af6f6bc66 {
            get {
                return ResourceManager.GetString("_4b702a7d_068c_45f6_ac0a_3a3af6f6bc66", resourceCulture);
            }
        }
        
        public static string _4b95cceb_fda7_47cd_84e5_2b5e8ade35af {
            get {
                return ResourceManager.GetString("_4b95cceb_fda7_47cd_84e5_2b5e8ade35af", resourceCulture);
            }
        }
        
        public static string _4b9b33d5_110e_4fe2_90b0_b52514b4f2b4 {
            get {
                return ResourceManager.GetString("_4b9b33d5_110e_4fe2_90b0_b52514b4f2b4", resourceCulture);
            }
        }
        
        public static string _4ba6f595_d025_456a_943e_cf2674350868 {
            get {
                return ResourceManager.GetString("_4ba6f595_d025_456a_943e_cf2674350868", resourceCulture);
            }
        }
        
        public static string _4bb936f8_4167_43c7_b7e2_f2d044b6829f {
            get {
                return ResourceManager.GetString("_4bb936f8_4167_43c7_b7e2_f2d044b6829f", resourceCulture);
            }
        }
        
        public static string _4bc35167_087b_4ec3_83a8_3fcea5f7e464 {
            get {
                return ResourceManager.GetString("_4bc35167_087b_4ec3_83a8_3fcea5f7e464", resourceCulture);
            }
        }
        
        public static string _4bd50e9e_6e5a_4fdf_baa3_71aec7140893 {
            get {
                return ResourceManager.GetString("_4bd50e9e_6e5a_4fdf_baa3_71aec7140893", resourceCulture);
            }
        }
        
        public static string _4bf56235_3388_40f2_b944_0651500e0f20 {
            get {
                return ResourceManager.GetString("_4bf56235_3388_40f2_b944_0651500e0f20", resourceCulture);
            }
        }
        
        public static string _4c0fa067_078c_479d_9ea6_ab3d22784a56 {
            get {
                return ResourceManager.GetString("_4c0fa067_078c_479d_9ea6_ab3d22784a56", resourceCulture);
            }
        }
        
        public static string _4c1b0daf_8e7f_4d2c_ac46_4ad22c272b13 {
            get {
                return ResourceManager.GetString("_4c1b0daf_8e7f_4d2c_ac46_4ad22c272b13", resourceCulture);
            }
        }
        
        public static string _4c53ecf5_ac5e_46b0_bd1a_6d39ff669143 {
            get {
                return ResourceManager.GetString("_4c53ecf5_ac5e_46b0_bd1a_6d39ff669143", resourceCulture);
            }
        }
        
        public static string _4c58296e_1916_49d3_9605_ab6933e69272 {
            get {
                return ResourceManager.GetString("_4c58296e_1916_49d3_9605_ab6933e69272", resourceCulture);
            }
        }
        
        public static string _4c69b95c_9a59_411b_94c2_074bcd68dab9 {
            get {
                return ResourceManager.GetString("_4c69b95c_9a59_411b_94c2_074bcd68dab9", resourceCulture);
            }
        }
        
        public static string _4c6be6f6_8f8b_4826_8e10_cb102d1f02b9 {
            get {
                return ResourceManager.GetString("_4c6be6f6_8f8b_4826_8e10_cb102d1f02b9", resourceCulture);
            }
        }
        
        public static string _4c6d8d20_d694_4b3d_a3b7_3baeb396d955 {
            get {
                return ResourceManager.GetString("_4c6d8d20_d694_4b3d_a3b7_3baeb396d955", resourceCulture);
            }
        }
        
        public static string _4c71adb3_d16c_40cd_a68c_1f95c208fc2b {
            get {
                return ResourceManager.GetString("_4c71adb3_d16c_40cd_a68c_1f95c208fc2b", resourceCulture);
            }
        }
        
        public static string _4c7726d9_a1db_47e2_a52e_d0d4d8d1e181 {
            get {
                return ResourceManager.GetString("_4c7726d9_a1db_47e2_a52e_d0d4d8d1e181", resourceCulture);
            }
        }
        
        public static string _4c87ee42_199b_4538_9d26_4abfd652f173 {
            get {
                return ResourceManager.GetString("_4c87ee42_199b_4538_9d26_4abfd652f173", resourceCulture);
            }
        }
        
        public static string _4c9b7980_2d54_4397_898d_3bb586a89fbd {
            get {
                return ResourceManager.GetString("_4c9b7980_2d54_4397_898d_3bb586a89fbd", resourceCulture);
            }
        }
        
        public static string _4cb77a22_5abe_455e_8d97_86ab73c9fc0a {
            get {
                return ResourceManager.GetString("_4cb77a22_5abe_455e_8d97_86ab73c9fc0a", resourceCulture);
            }
        }
        
        public static string _4ccac3c3_7c4f_492f_96ae_b1de8abd0b3d {
            get {
                return ResourceManager.GetString("_4ccac3c3_7c4f_492f_96ae_b1de8abd0b3d", resourceCulture);
            }
        }
        
        public static string _4cedcf55_7caa_440b_97b0_af24acfd7416 {
            get {
                return ResourceManager.GetString("_4cedcf55_7caa_440b_97b0_af24acfd7416", resourceCulture);
            }
        }
        
        public static string _4d22c2fd_1235_4c4b_8478_c615f1c33c68 {
            get {
                return ResourceManager.GetString("_4d22c2fd_1235_4c4b_8478_c615f1c33c68", resourceCulture);
            }
        }
        
        public static string _4D339504_2120_486A_85A4_003C9F42673C {
            get {
                return ResourceManager.GetString("_4D339504-2120-486A-85A4-003C9F42673C", resourceCulture);
            }
        }
        
        public static string _4d381129_b8a3_465c_b171_e2c738f8ffd8 {
            get {
                return ResourceManager.GetString("_4d381129_b8a3_465c_b171_e2c738f8ffd8", resourceCulture);
            }
        }
        
        public static string _4D52E8B5_59AB_436A_B3C3_DA6CACBA2B15 {
            get {
                return ResourceManager.GetString("_4D52E8B5-59AB-436A-B3C3-DA6CACBA2B15", resourceCulture);
            }
        }
        
        public static string _4dd09af1_3325_4ea1_bf3d_b8a85865646c {
            get {
                return ResourceManager.GetString("_4dd09af1_3325_4ea1_bf3d_b8a85865646c", resourceCulture);
            }
        }
        
        public static string _4e5b38f3_d346_4bfc_bd92_daed41f3ca4d {
            get {
                return ResourceManager.GetString("_4e5b38f3_d346_4bfc_bd92_daed41f3ca4d", resourceCulture);
            }
        }
        
        public static string _4e81f735_b41a_4098_aa35_d17294604589 {
            get {
                return ResourceManager.GetString("_4e81f735_b41a_4098_aa35_d17294604589", resourceCulture);
            }
        }
        
        public static string _4e84b0f3_c96e_45ae_b0a7_539e2a48b7aa {
            get {
                return ResourceManager.GetString("_4e84b0f3_c96e_45ae_b0a7_539e2a48b7aa", resourceCulture);
            }
        }
        
        public static string _4ea0042a_5cbf_4a6d_be67_9592303f50ea {
            get {
                return ResourceManager.GetString("_4ea0042a_5cbf_4a6d_be67_9592303f50ea", resourceCulture);
            }
        }
        
        public static string _4eae3999_5c59_4fdd_a53b_e5571d23152b {
            get {
                return ResourceManager.GetString("_4eae3999_5c59_4fdd_a53b_e5571d23152b", resourceCulture);
            }
        }
        
        public static string _4ecb42d9_adb8_4cf0_b9d4_87ed545d8d6a {
            get {
                return ResourceManager.GetString("_4ecb42d9_adb8_4cf0_b9d4_87ed545d8d6a", resourceCulture);
            }
        }
        
        public static string _4EDFFAE3_47EA_4F51_ADEE_87372631A7DF {
            get {
                return ResourceManager.GetString("_4EDFFAE3-47EA-4F51-ADEE-87372631A7DF", resourceCulture);
            }
        }
        
        public static string _4ee22945_09aa_49e9_9836_05129d3a91c9 {
            get {
                return ResourceManager.GetString("_4ee22945_09aa_49e9_9836_05129d3a91c9", resourceCulture);
            }
        }
        
        public static string _4ee24d63_cb2a_4cde_a4e2_e2f115b4bd5d {
            get {
                return ResourceManager.GetString("_4ee24d63_cb2a_4cde_a4e2_e2f115b4bd5d", resourceCulture);
            }
        }
        
        public static string _4eefc443_54ba_4a84_bb9d_5f8ec4c28c68 {
            get {
                return ResourceManager.GetString("_4eefc443_54ba_4a84_bb9d_5f8ec4c28c68", resourceCulture);
            }
        }
        
        public static string _4f11d46c_a382_4e82_a3ac_e49b13ed3f09 {
            get {
                return ResourceManager.GetString("_4f11d46c_a382_4e82_a3ac_e49b13ed3f09", resourceCulture);
            }
        }
        
        public static string _4f302fe3_dab9_449d_b3af_dce87beb7d6f {
            get {
                return ResourceManager.GetString("_4f302fe3_dab9_449d_b3af_dce87beb7d6f", resourceCulture);
            }
        }
        
        public static string _4f34139b_2096_4d6c_b653_f596e26aefca {
            get {
                return ResourceManager.GetString("_4f34139b_2096_4d6c_b653_f596e26aefca", resourceCulture);
            }
        }
        
        public static string _4f397b5c_9bdb_483d_8f4e_d54119a9627d {
            get {
                return ResourceManager.GetString("_4f397b5c_9bdb_483d_8f4e_d54119a9627d", resourceCulture);
            }
        }
        
        public static string _4f72f084_a106_4a7a_9ef3_40f3b7ebc06d {
            get {
                return ResourceManager.GetString("_4f72f084_a106_4a7a_9ef3_40f3b7ebc06d", resourceCulture);
            }
        }
        
        public static string _4fad31fc_4394_4597_80f6_2d4098f706a0 {
            get {
                return ResourceManager.GetString("_4fad31fc_4394_4597_80f6_2d4098f706a0", resourceCulture);
            }
        }
        
        public static string _4fbf9ab4_eeeb_4180_90e7_f30cc6858800 {
            get {
                return ResourceManager.GetString("_4fbf9ab4_eeeb_4180_90e7_f30cc6858800", resourceCulture);
            }
        }
        
        public static string _4fd25d07_7e42_473b_bc06_55f724776441 {
            get {
                return ResourceManager.GetString("_4fd25d07_7e42_473b_bc06_55f724776441", resourceCulture);
            }
        }
        
        public static string _50099a86_eb4c_4542_bfcc_ad7de2f9a02c {
            get {
                return ResourceManager.GetString("_50099a86_eb4c_4542_bfcc_ad7de2f9a02c", resourceCulture);
            }
        }
        
        public static string _506400a4_209e_4086_80d4_b0ec0ac5d766 {
            get {
                return ResourceManager.GetString("_506400a4_209e_4086_80d4_b0ec0ac5d766", resourceCulture);
            }
        }
        
        public static string _506bc681_c1df_47ee_a279_bffee48a38cd {
            get {
                return ResourceManager.GetString("_506bc681_c1df_47ee_a279_bffee48a38cd", resourceCulture);
            }
        }
        
        public static string _506e83f2_0599_47ba_a4a3_893f7d50fa93 {
            get {
                return ResourceManager.GetString("_506e83f2_0599_47ba_a4a3_893f7d50fa93", resourceCulture);
            }
        }
        
        public static string _508215f6_1eb6_44f5_9ce0_3fac50fed7f7 {
            get {
                return ResourceManager.GetString("_508215f6_1eb6_44f5_9ce0_3fac50fed7f7", resourceCulture);
            }
        }
        
        public static string _508c3cb4_673d_41c8_b51b_2489bec6a94d {
            get {
                return ResourceManager.GetString("_508c3cb4_673d_41c8_b51b_2489bec6a94d", resourceCulture);
            }
        }
        
        public static string _508f54a2_df23_47f6_b713_a6cf90346600 {
            get {
                return ResourceManager.GetString("_508f54a2_df23_47f6_b713_a6cf90346600", resourceCulture);
            }
        }
        
        public static string _50a5cb70_3e1d_4cd1_8602_6a9798a4865c {
            get {
                return ResourceManager.GetString("_50a5cb70_3e1d_4cd1_8602_6a9798a4865c", resourceCulture);
            }
        }
        
        public static string _51588cf5_e842_4086_b0c7_f3b7598674e8 {
            get {
                return ResourceManager.GetString("_51588cf5_e842_4086_b0c7_f3b7598674e8", resourceCulture);
            }
        }
        
        public static string _51862160_8d3e_41eb_b0a2_3b9a2850720c {
            get {
                return ResourceManager.GetString("_51862160_8d3e_41eb_b0a2_3b9a2850720c", resourceCulture);
            }
        }
        
        public static string _519023fd_fabd_4b6e_8efe_f853f2e5a717 {
            get {
                return ResourceManager.GetString("_519023fd_fabd_4b6e_8efe_f853f2e5a717", resourceCulture);
            }
        }
        
        public static string _51906b95_c7ef_43b5_816b_0ef70aa4d646 {
            get {
                return ResourceManager.GetString("_51906b95_c7ef_43b5_816b_0ef70aa4d646", resourceCulture);
            }
        }
        
        public static string _51e7e5a9_d7dc_4933_927a_96ffb97dc2ad {
            get {
                return ResourceManager.GetString("_51e7e5a9_d7dc_4933_927a_96ffb97dc2ad", resourceCulture);
            }
        }
        
        public static string _51FF8B8E_0ABF_4ECA_B4D1_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D1-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _51FF8B8E_0ABF_4ECA_B4D2_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D2-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4D3_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D3-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4D4_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D4-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4D5_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D5-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4D7_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D7-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _51FF8B8E_0ABF_4ECA_B4D8_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D8-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _51FF8B8E_0ABF_4ECA_B4D9_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4D9-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _51FF8B8E_0ABF_4ECA_B4DA_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4DA-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4DB_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4DB-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4DC_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4DC-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _51FF8B8E_0ABF_4ECA_B4DD_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_51FF8B8E-0ABF-4ECA-B4DD-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _520b24f2_3a38_45d4_9c9e_dabf478433e1 {
            get {
                return ResourceManager.GetString("_520b24f2_3a38_45d4_9c9e_dabf478433e1", resourceCulture);
            }
        }
        
        public static string _521a41ec_ee60_4dcb_bf01_30634b3c432e {
            get {
                return ResourceManager.GetString("_521a41ec_ee60_4dcb_bf01_30634b3c432e", resourceCulture);
            }
        }
        
        public static string _522943ce_4d3d_4960_8e70_841ebbd42ef3 {
            get {
                return ResourceManager.GetString("_522943ce_4d3d_4960_8e70_841ebbd42ef3", resourceCulture);
            }
        }
        
        public static string _522e2c31_5095_472a_bfd2_bdd991f15689 {
            get {
                return ResourceManager.GetString("_522e2c31_5095_472a_bfd2_bdd991f15689", resourceCulture);
            }
        }
        
        public static string _52334e9f_2062_4b52_b56c_30375476f14b {
            get {
                return ResourceManager.GetString("_52334e9f_2062_4b52_b56c_30375476f14b", resourceCulture);
            }
        }
        
        public static string _523372b9_c9a5_46f1_8b36_71a6e64bf7b6 {
            get {
                return ResourceManager.GetString("_523372b9_c9a5_46f1_8b36_71a6e64bf7b6", resourceCulture);
            }
        }
        
        public static string _52971cc3_1dac_4a2e_a393_d041a596233f {
            get {
                return ResourceManager.GetString("_52971cc3_1dac_4a2e_a393_d041a596233f", resourceCulture);
            }
        }
        
        public static string _52dba701_cd77_489d_8d01_d0d412c6d0cf {
            get {
                return ResourceManager.GetString("_52dba701_cd77_489d_8d01_d0d412c6d0cf", resourceCulture);
            }
        }
        
        public static string _52eee68d_e719_40d1_b03e_2441b29b9297 {
            get {
                return ResourceManager.GetString("_52eee68d_e719_40d1_b03e_2441b29b9297", resourceCulture);
            }
        }
        
        public static string _52f41b79_9fab_4a32_a2fb_b93254080fa6 {
            get {
                return ResourceManager.GetString("_52f41b79_9fab_4a32_a2fb_b93254080fa6", resourceCulture);
            }
        }
        
        public static string _52FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_52FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _5307b7c0_48b4_40c9_883e_97209fbef1a0 {
            get {
                return ResourceManager.GetString("_5307b7c0_48b4_40c9_883e_97209fbef1a0", resourceCulture);
            }
        }
        
        public static string _5308a5c9_a677_4e31_bfb8_8cbf1baa43ec {
            get {
                return ResourceManager.GetString("_5308a5c9_a677_4e31_bfb8_8cbf1baa43ec", resourceCulture);
            }
        }
        
        public static string _530c32b7_d72b_433c_ad85_8b0283c5d7ca {
            get {
                return ResourceManager.GetString("_530c32b7_d72b_433c_ad85_8b0283c5d7ca", resourceCulture);
            }
        }
        
        public static string _531a373d_2b38_4f59_a980_a68e5a308ba8 {
            get {
                return ResourceManager.GetString("_531a373d_2b38_4f59_a980_a68e5a308ba8", resourceCulture);
            }
        }
        
        public static string _532708d8_53dd_4f07_bb4a_6c33fa67eac0 {
            get {
                return ResourceManager.GetString("_532708d8_53dd_4f07_bb4a_6c33fa67eac0", resourceCulture);
            }
        }
        
        public static string _536A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_536A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }
        
        public static string _536f9506_6d1b_4d43_bed1_49bcca2d7330 {
            get {
                return ResourceManager.GetString("_536f9506_6d1b_4d43_bed1_49bcca2d7330", resourceCulture);
            }
        }
        
        public static string _537d77a1_843b_4b05_8333_f3a8a9ccd275 {
            get {
                return ResourceManager.GetString("_537d77a1_843b_4b05_8333_f3a8a9ccd275", resourceCulture);
            }
        }
        
        public static string _53b6634d_dbdc_4644_8893_2db00fbe634f {
            get {
                return ResourceManager.GetString("_53b6634d_dbdc_4644_8893_2db00fbe634f", resourceCulture);
            }
        }
        
        public static string _53FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_53FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _543b6433_b860_4d8d_84df_13d39930375a {
            get {
                return ResourceManager.GetString("_543b6433_b860_4d8d_84df_13d39930375a", resourceCulture);
            }
        }
        
        public static string _54402f60_d8b3_4cc2_985c_60d2eebd5fc2 {
            get {
                return ResourceManager.GetString("_54402f60_d8b3_4cc2_985c_60d2eebd5fc2", resourceCulture);
            }
        }
        
        public static string _5444c750_19fc_494c_b122_b01967986c6a {
            get {
                return ResourceManager.GetString("_5444c750_19fc_494c_b122_b01967986c6a", resourceCulture);
            }
        }
        
        public static string _546482dd_8b0c_4bba_a934_f94e0bc52711 {
            get {
                return ResourceManager.GetString("_546482dd_8b0c_4bba_a934_f94e0bc52711", resourceCulture);
            }
        }
        
        public static string _546A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_546A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }
        
        public static string _5490ad80_8943_4e07_af21_a2d51118b9d2 {
            get {
                return ResourceManager.GetString("_5490ad80_8943_4e07_af21_a2d51118b9d2", resourceCulture);
            }
        }
        
        public static string _54b5b327_9fce_474c_8729_85ab8b0a9ce0 {
            get {
                return ResourceManager.GetString("_54b5b327_9fce_474c_8729_85ab8b0a9ce0", resourceCulture);
            }
        }
        
        public static string _54ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_54ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _54fa8a39_9ffc_46db_85bb_4a25626cd15f {
            get {
                return ResourceManager.GetString("_54fa8a39_9ffc_46db_85bb_4a25626cd15f", resourceCulture);
            }
        }
        
        public static string _54FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_54FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }
        
        public static string _5519ca5c_7897_4478_a52f_5f18fbed1c55 {
            get {
                return ResourceManager.GetString("_5519ca5c_7897_4478_a52f_5f18fbed1c55", resourceCulture);
            }
        }
        
        public static string _5523dcb0_3ded_4112_a24a_b6a80632ef57 {
            get {
                return ResourceManager.GetString("_5523dcb0_3ded_4112_a24a_b6a80632ef57", resourceCulture);
            }
        }
        
        public static string _556A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_556A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }
        
        public static string _55ae7fe6_d00f_4f54_a65f_320fa76ecf1f {
            get {
                return ResourceManager.GetString("_55ae7fe6_d00f_4f54_a65f_320fa76ecf1f", resourceCulture);
            }
        }
        
        public static string _55bb7442_bd7c_4380_8f34_689ca77bfa84 {
            get {
                return ResourceManager.GetString("_55bb7442_bd7c_4380_8f34_689ca77bfa84", resourceCulture);
            }
        }
        
        public static string _55cffeab_bc2d_4c41_882f_d8053ee5e572 {
            get {
                return ResourceManager.GetString("_55cffeab_bc2d_4c41_882f_d8053ee5e572", resourceCulture);
            }
        }
        
        public static string _55ee2954_36e1_42e5_a186_6ddd1ec56c0b {
            get {
                return ResourceManager.GetString("_55ee2954_36e1_42e5_a186_6ddd1ec56c0b", resourceCulture);
            }
        }
    }
}
