namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _63de107f_e35f_4e0e_86a4_e96269aa3872 {
            get {
                return ResourceManager.GetString("_63de107f_e35f_4e0e_86a4_e96269aa3872", resourceCulture);
            }
        }
        
        public static string _63dfb154_8536_46f4_9395_43966a2c6bbb {
            get {
                return ResourceManager.GetString("_63dfb154_8536_46f4_9395_43966a2c6bbb", resourceCulture);
            }
        }
        
        public static string _63e76d1d_687e_4113_b841_57103eb4a2a4 {
            get {
                return ResourceManager.GetString("_63e76d1d_687e_4113_b841_57103eb4a2a4", resourceCulture);
            }
        }
        
        public static string _641714b2_eb7c_4cad_82f9_b8c4e263582d {
            get {
                return ResourceManager.GetString("_641714b2_eb7c_4cad_82f9_b8c4e263582d", resourceCulture);
            }
        }
        
        public static string _642be3a6_a25d_4f6b_b8bd_c328d0f3d2e7 {
            get {
                return ResourceManager.GetString("_642be3a6_a25d_4f6b_b8bd_c328d0f3d2e7", resourceCulture);
            }
        }
        
        public static string _64913e2b_c399_45cc_af91_3d3d49555c56 {
            get {
                return ResourceManager.GetString("_64913e2b_c399_45cc_af91_3d3d49555c56", resourceCulture);
            }
        }
        
        public static string _64a76621_46b5_456b_88ed_647f4a1df479 {
            get {
                return ResourceManager.GetString("_64a76621_46b5_456b_88ed_647f4a1df479", resourceCulture);
            }
        }
        
        public static string _64ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_64ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _64fd7739_0a65_4dbe_b7cd_7f3c5fd7f960 {
            get {
                return ResourceManager.GetString("_64fd7739_0a65_4dbe_b7cd_7f3c5fd7f960", resourceCulture);
            }
        }
        
        public static string _650ca7a4_bdd9_451e_8971_590603abb76b {
            get {
                return ResourceManager.GetString("_650ca7a4_bdd9_451e_8971_590603abb76b", resourceCulture);
            }
        }
        
        public static string _650e6231_f604_486f_9545_d8d6ab13f950 {
            get {
                return ResourceManager.GetString("_650e6231_f604_486f_9545_d8d6ab13f950", resourceCulture);
            }
        }
        
        public static string _6529c7da_78d2_43fc_b3f1_3fec156f0346 {
            get {
                return ResourceManager.GetString("_6529c7da_78d2_43fc_b3f1_3fec156f0346", resourceCulture);
            }
        }
        
        public static string _653db618_4ab0_415f_a27e_5d69021c29c9 {
            get {
                return ResourceManager.GetString("_653db618_4ab0_415f_a27e_5d69021c29c9", resourceCulture);
            }
        }
        
        public static string _657c1fb9_c2e9_4494_b7f4_76c0ae9e26f7 {
            get {
                return ResourceManager.GetString("_657c1fb9_c2e9_4494_b7f4_76c0ae9e26f7", resourceCulture);
            }
        }
        
        public static string _65a1ee93_abf1_44fc_b6b6_e5f436b511d8 {
            get {
                return ResourceManager.GetString("_65a1ee93_abf1_44fc_b6b6_e5f436b511d8", resourceCulture);
            }
        }
        
        public static string _65af17ba_4387_4761_9650_518fa1482298 {
            get {
                return ResourceManager.GetString("_65af17ba_4387_4761_9650_518fa1482298", resourceCulture);
            }
        }
        
        public static string _65af2588_3776_4786_a39a_5e7dbf82e968 {
            get {
                return ResourceManager.GetString("_65af2588_3776_4786_a39a_5e7dbf82e968", resourceCulture);
            }
        }
        
        public static string _65b3f287_21de_42d9_9392_4b5aca4a9449 {
            get {
                return ResourceManager.GetString("_65b3f287_21de_42d9_9392_4b5aca4a9449", resourceCulture);
            }
        }
        
        public static string _65d393f0_0a50_4c1c_99c1_7a70ebb7e077 {
            get {
                return ResourceManager.GetString("_65d393f0_0a50_4c1c_99c1_7a70ebb7e077", resourceCulture);
            }
        }
        
        public static string _65fd9b53_ead8_4493_bf50_58f942e94047 {
            get {
                return ResourceManager.GetString("_65fd9b53_ead8_4493_bf50_58f942e94047", resourceCulture);
            }
        }
        
        public static string _6611a484_53a8_4e47_87f9_fee15f7f1811 {
            get {
                return ResourceManager.GetString("_6611a484_53a8_4e47_87f9_fee15f7f1811", resourceCulture);
            }
        }
        
        public static string _6636cd19_41a3_4c32_a0fa_551d4260b552 {
            get {
                return ResourceManager.GetString("_6636cd19_41a3_4c32_a0fa_551d4260b552", resourceCulture);
            }
        }
        
        public static string _66ad917a_7639_475b_8cee_0ac24b1617ea {
            get {
                return ResourceManager.GetString("_66ad917a_7639_475b_8cee_0ac24b1617ea", resourceCulture);
            }
        }
        
        public static string _66b7e69e_846d_4f82_8820_b4f052310073 {
            get {
                return ResourceManager.GetString("_66b7e69e_846d_4f82_8820_b4f052310073", resourceCulture);
            }
        }
        
        public static string _66C96541_FD1E_4730_96A3_2427BDEBD02A {
            get {
                return ResourceManager.GetString("_66C96541-FD1E-4730-96A3-2427BDEBD02A", resourceCulture);
            }
        }
        
        public static string _66d499b2_c74c_4520_b9bb_7b3ec5dd4dcd {
            get {
                return ResourceManager.GetString("_66d499b2_c74c_4520_b9bb_7b3ec5dd4dcd", resourceCulture);
            }
        }
        
        public static string _66f5587b_2018_47fb_983c_4c4e0af59210 {
            get {
                return ResourceManager.GetString("_66f5587b_2018_47fb_983c_4c4e0af59210", resourceCulture);
            }
        }
        
        public static string _66ff60bc_1c6d_4be1_9cdb_6084bd501194 {
            get {
                return ResourceManager.GetString("_66ff60bc_1c6d_4be1_9cdb_6084bd501194", resourceCulture);
            }
        }
        
        public static string _671bc0ce_753b_4062_b9e6_d133c6de5cac {
            get {
                return ResourceManager.GetString("_671bc0ce_753b_4062_b9e6_d133c6de5cac", resourceCulture);
            }
        }
        
        public static string _673b4b05_57b7_4d7c_af14_bebca2e4ef7f {
            get {
                return ResourceManager.GetString("_673b4b05_57b7_4d7c_af14_bebca2e4ef7f", resourceCulture);
            }
        }
        
        public static string _67b386cb_219e_4b3c_9e7a_27be74eafc59 {
            get {
                return ResourceManager.GetString("_67b386cb_219e_4b3c_9e7a_27be74eafc59", resourceCulture);
            }
        }
        
        public static string _67be1c8e_9f1f_461a_8878_b91fe1c8f8d6 {
            get {
                return ResourceManager.GetString("_67be1c8e_9f1f_461a_8878_b91fe1c8f8d6", resourceCulture);
            }
        }
        
        public static string _67d115a4_900e_41a0_a5a0_4621921b0599 {
            get {
                return ResourceManager.GetString("_67d115a4_900e_41a0_a5a0_4621921b0599", resourceCulture);
            }
        }
        
        public static string _6800191e_730d_4ab0_8847_921ed7075cab {
            get {
                return ResourceManager.GetString("_6800191e_730d_4ab0_8847_921ed7075cab", resourceCulture);
            }
        }
        
        public static string _681124e3_1df2_453f_8476_6744e6ffbb40 {
            get {
                return ResourceManager.GetString("_681124e3_1df2_453f_8476_6744e6ffbb40", resourceCulture);
            }
        }
        
        public static string _682b186a_3b50_4c89_8efb_54bebea294ce {
            get {
                return ResourceManager.GetString("_682b186a_3b50_4c89_8efb_54bebea294ce", resourceCulture);
            }
        }
        
        public static string _684000b9_4f5c_476c_aaa9_199f0e52da28 {
            get {
                return ResourceManager.GetString("_684000b9_4f5c_476c_aaa9_199f0e52da28", resourceCulture);
            }
        }
        
        public static string _687415fb_e5fa_47bb_91a9_292740eca4da {
            get {
                return ResourceManager.GetString("_687415fb_e5fa_47bb_91a9_292740eca4da", resourceCulture);
            }
        }
        
        public static string _6878f11c_743b_4f94_a151_53d35f97a0ff {
            get {
                return ResourceManager.GetString("_6878f11c_743b_4f94_a151_53d35f97a0ff", resourceCulture);
            }
        }
        
        public static string _688d239d_b2a5_470d_ba07_4e68d6c92c84 {
            get {
                return ResourceManager.GetString("_688d239d_b2a5_470d_ba07_4e68d6c92c84", resourceCulture);
            }
        }
        
        public static string _689EA2B0_D333_4855_AE3C_60BBA9CB6E19 {
            get {
                return ResourceManager.GetString("_689EA2B0-D333-4855-AE3C-60BBA9CB6E19", resourceCulture);
            }
        }
        
        public static string _68d7f19e_c245_4747_92b0_ddea0773baa5 {
            get {
                return ResourceManager.GetString("_68d7f19e_c245_4747_92b0_ddea0773baa5", resourceCulture);
            }
        }
        
        public static string _68dfc775_f73b_4c45_ab51_0017e6a0b979 {
            get {
                return ResourceManager.GetString("_68dfc775_f73b_4c45_ab51_0017e6a0b979", resourceCulture);
            }
        }
        
        public static string _68e1643e_4013_4fc1_b238_06d232464fbd {
            get {
                return ResourceManager.GetString("_68e1643e_4013_4fc1_b238_06d232464fbd", resourceCulture);
            }
        }
        
        public static string _68f57309_c5d0_431b_a6b0_3c80d4c92c77 {
            get {
                return ResourceManager.GetString("_68f57309_c5d0_431b_a6b0_3c80d4c92c77", resourceCulture);
            }
        }
        
        public static string _68ff6b2f_e096_45b1_b09f_42460fc4975c {
            get {
                return ResourceManager.GetString("_68ff6b2f_e096_45b1_b09f_42460fc4975c", resourceCulture);
            }
        }
        
        public static string _6901159f_2089_480d_abb4_8746d97359c9 {
            get {
                return ResourceManager.GetString("_6901159f_2089_480d_abb4_8746d97359c9", resourceCulture);
            }
        }
        
        public static string _6909176a_f0a0_4cfe_a5dd_9e5d6484f366 {
            get {
                return ResourceManager.GetString("_6909176a_f0a0_4cfe_a5dd_9e5d6484f366", resourceCulture);
            }
        }
        
        public static string _6943c23d_9eea_4645_bf23_d8803f4e1697 {
            get {
                return ResourceManager.GetString("_6943c23d_9eea_4645_bf23_d8803f4e1697", resourceCulture);
            }
        }
        
        public static string _6951C796_7C5B_4FDA_9781_881AB40C667E {
            get {
                return ResourceManager.GetString("_6951C796-7C5B-4FDA-9781-881AB40C667E", resourceCulture);
            }
        }
        
        public static string _695e7485_c949_4031_a151_092147b2fade {
            get {
                return ResourceManager.GetString("_695e7485_c949_4031_a151_092147b2fade", resourceCulture);
            }
        }
        
        public static string _69821c62_99fb_457b_a7b6_ea1c35b6003d {
            get {
                return ResourceManager.GetString("_69821c62_99fb_457b_a7b6_ea1c35b6003d", resourceCulture);
            }
        }
        
        public static string _69873273_62b2_41f2_b7a5_0ed00b5c9fa9 {
            get {
                return ResourceManager.GetString("_69873273_62b2_41f2_b7a5_0ed00b5c9fa9", resourceCulture);
            }
        }
        
        public static string _698f2abb_f354_4a51_9ef1_717d8e6c553c {
            get {
                return ResourceManager.GetString("_698f2abb_f354_4a51_9ef1_717d8e6c553c", resourceCulture);
            }
        }
        
        public static string _69915a7f_960e_4144_8e17_57b5cac3e1cb {
            get {
                return ResourceManager.GetString("_69915a7f_960e_4144_8e17_57b5cac3e1cb", resourceCulture);
            }
        }
        
        public static string _69e1aa61_2c2c_4131_9dca_2b97a773a28f {
            get {
                return ResourceManager.GetString("_69e1aa61_2c2c_4131_9dca_2b97a773a28f", resourceCulture);
            }
        }
        
        public static string _69f413c7_a037_49e6_8031_4e90d579babc {
            get {
                return ResourceManager.GetString("_69f413c7_a037_49e6_8031_4e90d579babc", resourceCulture);
            }
        }
        
        public static string _6a4b41c3_c2b1_457a_938c_a5676d30779e {
            get {
                return ResourceManager.GetString("_6a4b41c3_c2b1_457a_938c_a5676d30779e", resourceCulture);
            }
        }
        
        public static string _6a80395c_9110_4943_b865_d7a9dd3f6c03 {
            get {
                return ResourceManager.GetString("_6a80395c_9110_4943_b865_d7a9dd3f6c03", resourceCulture);
            }
        }
        
        public static string _6a8dc6bc_fc24_4f79_8587_350b4e95339c {
            get {
                return ResourceManager.GetString("_6a8dc6bc_fc24_4f79_8587_350b4e95339c", resourceCulture);
            }
        }
        
        public static string _6a9e1a1b_3e12_41b0_b1d0_9c0244900d73 {
            get {
                return ResourceManager.GetString("_6a9e1a1b_3e12_41b0_b1d0_9c0244900d73", resourceCulture);
            }
        }
        
        public static string _6aaf72df_6d4e_45f3_ba05_827dcae7cc99 {
            get {
                return ResourceManager.GetString("_6aaf72df_6d4e_45f3_ba05_827dcae7cc99", resourceCulture);
            }
        }
        
        public static string _6ab8771c_cdca_4fe8_bec8_08fef078d806 {
            get {
                return ResourceManager.GetString("_6ab8771c_cdca_4fe8_bec8_08fef078d806", resourceCulture);
            }
        }
        
        public static string _6acb9404_ff50_444e_affe_c43df6653df3 {
            get {
                return ResourceManager.GetString("_6acb9404_ff50_444e_affe_c43df6653df3", resourceCulture);
            }
        }
        
        public static string _6ad8cf70_1dd4_4604_ba6f_0b69b83654f2 {
            get {
                return ResourceManager.GetString("_6ad8cf70_1dd4_4604_ba6f_0b69b83654f2", resourceCulture);
            }
        }
        
        public static string _6adb90f0_d8f1_49d2_8c2c_ef2125ebe7e4 {
            get {
                return ResourceManager.GetString("_6adb90f0_d8f1_49d2_8c2c_ef2125ebe7e4", resourceCulture);
            }
        }
        
        public static string _6aef4148_1071_44b9_8007_794fcc5959df {
            get {
                return ResourceManager.GetString("_6aef4148_1071_44b9_8007_794fcc5959df", resourceCulture);
            }
        }
        
        public static string _6b163dab_205b_4169_b380_6fe9bd832345 {
            get {
                return ResourceManager.GetString("_6b163dab_205b_4169_b380_6fe9bd832345", resourceCulture);
            }
        }
        
        public static string _6b3a3d00_bf15_4cef_af03_0b34151811f4 {
            get {
                return ResourceManager.GetString("_6b3a3d00_bf15_4cef_af03_0b34151811f4", resourceCulture);
            }
        }
        
        public static string _6b54d1ed_bee8_490b_9485_a8cb243cdaf1 {
            get {
                return ResourceManager.GetString("_6b54d1ed_bee8_490b_9485_a8cb243cdaf1", resourceCulture);
            }
        }
        
        public static string _6b7b02f1_f8c8_40f1_9326_20b8689907ce {
            get {
                return ResourceManager.GetString("_6b7b02f1_f8c8_40f1_9326_20b8689907ce", resourceCulture);
            }
        }
        
        public static string _6bb55650_095d_4b58_86dd_e927064a7ce1 {
            get {
                return ResourceManager.GetString("_6bb55650_095d_4b58_86dd_e927064a7ce1", resourceCulture);
            }
        }
        
        public static string _6bce6a08_ba56_4abd_8926_9b0ce38b706a {
            get {
                return ResourceManager.GetString("_6bce6a08_ba56_4abd_8926_9b0ce38b706a", resourceCulture);
            }
        }
        
        public static string _6bf028ab_9c17_4e5e_93bb_6ac1af0f42fb {
            get {
                return ResourceManager.GetString("_6bf028ab_9c17_4e5e_93bb_6ac1af0f42fb", resourceCulture);
            }
        }
        
        public static string _6bf498d3_6ee7_413c_b841_c20600cb0830 {
            get {
                return ResourceManager.GetString("_6bf498d3_6ee7_413c_b841_c20600cb0830", resourceCulture);
            }
        }
        
        public static string _6c1689f6_196b_405a_8447_abce3de3d681 {
            get {
                return ResourceManager.GetString("_6c1689f6_196b_405a_8447_abce3de3d681", resourceCulture);
            }
        }
        
        public static string _6c2e10fb_a39d_409f_8624_e8565f778091 {
            get {
                return ResourceManager.GetString("_6c2e10fb_a39d_409f_8624_e8565f778091", resourceCulture);
            }
        }
        
        public static string _6c305b58_3973_4783_8966_d001883e5fe1 {
            get {
                return ResourceManager.GetString("_6c305b58_3973_4783_8966_d001883e5fe1", resourceCulture);
            }
        }
        
        public static string _6c34be38_01d7_4fcf_a3fc_ea4ce1efc182 {
            get {
                return ResourceManager.GetString("_6c34be38_01d7_4fcf_a3fc_ea4ce1efc182", resourceCulture);
            }
        }
        
        public static string _6c5e99d3_d64b_4d8f_8aba_d6d4f9d0e98a {
            get {
                return ResourceManager.GetString("_6c5e99d3_d64b_4d8f_8aba_d6d4f9d0e98a", resourceCulture);
            }
        }
        
        public static string _6c7a6f59_4814_4f4d_81d4_692146024b24 {
            get {
                return ResourceManager.GetString("_6c7a6f59_4814_4f4d_81d4_692146024b24", resourceCulture);
            }
        }
        
        public static string _6c7ad639_2fe0_4dec_a640_6325be0dc44d {
            get {
                return ResourceManager.GetString("_6c7ad639_2fe0_4dec_a640_6325be0dc44d", resourceCulture);
            }
        }
        
        public static string _6c7ff51f_03ed_4222_a427_63b9ad06e033 {
            get {
                return ResourceManager.GetString("_6c7ff51f_03ed_4222_a427_63b9ad06e033", resourceCulture);
            }
        }
        
        public static string _6ca5df56_57ab_4f2c_8fd1_7a5dac72195d {
            get {
                return ResourceManager.GetString("_6ca5df56_57ab_4f2c_8fd1_7a5dac72195d", resourceCulture);
            }
        }
        
        public static string _6cc26b3b_cccd_45ac_842a_226b59dae72b {
            get {
                return ResourceManager.GetString("_6cc26b3b_cccd_45ac_842a_226b59dae72b", resourceCulture);
            }
        }
        
        public static string _6ce641e3_d4e2_40f1_9d38_1fd25d4591a3 {
            get {
                return ResourceManager.GetString("_6ce641e3_d4e2_40f1_9d38_1fd25d4591a3", resourceCulture);
            }
        }
        
        public static string _6d22b849_a43a_4da1_9902_f39b9230b82c {
            get {
                return ResourceManager.GetString("_6d22b849_a43a_4da1_9902_f39b9230b82c", resourceCulture);
            }
        }
        
        public static string _6d3010a7_40b3_4221_a013_b660c1feb6a0 {
            get {
                return ResourceManager.GetString("_6d3010a7_40b3_4221_a013_b660c1feb6a0", resourceCulture);
            }
        }
        
        public static string _6d394341_ac0d_407b_ba87_d80d4d31fcaf {
            get {
                return ResourceManager.GetString("_6d394341_ac0d_407b_ba87_d80d4d31fcaf", resourceCulture);
            }
        }
        
        public static string _6d642c4e_175d_4f8f_8ca4_3cb2b343a4ac {
            get {
                return ResourceManager.GetString("_6d642c4e_175d_4f8f_8ca4_3cb2b343a4ac", resourceCulture);
            }
        }
        
        public static string _6d782936_05aa_4abe_b4af_6274903bf942 {
            get {
                return ResourceManager.GetString("_6d782936_05aa_4abe_b4af_6274903bf942", resourceCulture);
            }
        }
        
        public static string _6da33685_85f0_4d8b_8ef5_68a44b665588 {
            get {
                return ResourceManager.GetString("_6da33685_85f0_4d8b_8ef5_68a44b665588", resourceCulture);
            }
        }
        
        public static string _6dc09aac_967d_4db9_9895_a720cef49240 {
            get {
                return ResourceManager.GetString("_6dc09aac_967d_4db9_9895_a720cef49240", resourceCulture);
            }
        }
        
        public static string _6dce1c0d_e348_44af_9f48_c651e02a28e7 {
            get {
                return ResourceManager.GetString("_6dce1c0d_e348_44af_9f48_c651e02a28e7", resourceCulture);
            }
        }
        
        public static string _6dce33f8_f761_4d5b_afbc_153b6fb9bbbb {
            get {
                return ResourceManager.GetString("_6dce33f8_f761_4d5b_afbc_153b6fb9bbbb", resourceCulture);
            }
        }
        
        public static string _6dd1f58c_d3f2_40d1_94c3_7e2ee3657627 {
            get {
                return ResourceManager.GetString("_6dd1f58c_d3f2_40d1_94c3_7e2ee3657627", resourceCulture);
            }
        }
        
        public static string _6dd406ff_917f_40be_af8e_35477416c86c {
            get {
                return ResourceManager.GetString("_6dd406ff_917f_40be_af8e_35477416c86c", resourceCulture);
            }
        }
        
        public static string _6ddef7c7_7253_410e_a8db_76444e59c0ff {
            get {
                return ResourceManager.GetString("_6ddef7c7_7253_410e_a8db_76444e59c0ff", resourceCulture);
            }
        }
        
        public static string _6de0299e_d095_44d5_a097_d0905c9101ae {
            get {
                return ResourceManager.GetString("_6de0299e_d095_44d5_a097_d0905c9101ae", resourceCulture);
            }
        }
        
        public static string _6e022763_6da3_4131_937f_070940a7b9fb {
            get {
                return ResourceManager.GetString("_6e022763_6da3_4131_937f_070940a7b9fb", resourceCulture);
            }
        }
        
        public static string _6e46dd57_843d_431d_ba2b_82b1e5a5d533 {
            get {
                return ResourceManager.GetString("_6e46dd57_843d_431d_ba2b_82b1e5a5d533", resourceCulture);
            }
        }
        
        public static string _6e4b7f17_ff64_4b22_84c0_26d90d8f5983 {
            get {
                return ResourceManager.GetString("_6e4b7f17_ff64_4b22_84c0_26d90d8f5983", resourceCulture);
            }
        }
        
        public static string _6e63a88b_c0f7_483f_849f_0be02beadf39 {
            get {
                return ResourceManager.GetString("_6e63a88b_c0f7_483f_849f_0be02beadf39", resourceCulture);
            }
        }
        
        public static string _6e689cf6_245b_4f7d_9d11_eff1d5e7e865 {
            get {
                return ResourceManager.GetString("_6e689cf6_245b_4f7d_9d11_eff1d5e7e865", resourceCulture);
            }
        }
        
        public static string _6e9a3bce_8d7c_4bed_8401_b322c53673e1 {
            get {
                return ResourceManager.GetString("_6e9a3bce_8d7c_4bed_8401_b322c53673e1", resourceCulture);
            }
        }
        
        public static string _6ea9b96d_9a40_4df9_add0_56a1fc7d191f {
            get {
                return ResourceManager.GetString("_6ea9b96d_9a40_4df9_add0_56a1fc7d191f", resourceCulture);
            }
        }
        
        public static string _6ecfc5d5_392b_4c58_be1b_41be680b00eb {
            get {
                return ResourceManager.GetString("_6ecfc5d5_392b_4c58_be1b_41be680b00eb", resourceCulture);
            }
        }
        
        public static string _6ed9b847_5f6a_4d73_9d1f_b4799398114b {
            get {
                return ResourceManager.GetString("_6ed9b847_5f6a_4d73_9d1f_b4799398114b", resourceCulture);
            }
        }
        
        public static string _6ef22c33_68ce_4b5d_9ea8_9d0846d71603 {
            get {
                return ResourceManager.GetString("_6ef22c33_68ce_4b5d_9ea8_9d0846d71603", resourceCulture);
            }
        }
        
        public static string _6efde294_d81d_4e69_8b44_5a323d1564b7 {
            get {
                return ResourceManager.GetString("_6efde294_d81d_4e69_8b44_5a323d1564b7", resourceCulture);
            }
        }
        
        public static string _6f0278a6_01b1_4568_b5e2_32e2051983e3 {
            get {
                return ResourceManager.GetString("_6f0278a6_01b1_4568_b5e2_32e2051983e3", resourceCulture);
            }
        }
        
        public static string _6f239103_7ccd_4775_bbb6_c70c43282630 {
            get {
                return ResourceManager.GetString("_6f239103_7ccd_4775_bbb6_c70c43282630", resourceCulture);
            }
        }
        
        public static string _6f4fa33e_03e7_4120_bf4b_5d99669aa814 {
            get {
                return ResourceManager.GetString("_6f4fa33e_03e7_4120_bf4b_5d99669aa814", resourceCulture);
            }
        }
        
        public static string _6f7d833c_119a_479c_8a63_033929d4832a {
            get {
                return ResourceManager.GetString("_6f7d833c_119a_479c_8a63_033929d4832a", resourceCulture);
            }
        }
        
        public static string _6f992f67_c153_4a22_adb7_9c33b04a96f2 {
            get {
                return ResourceManager.GetString("_6f992f67_c153_4a22_adb7_9c33b04a96f2", resourceCulture);
            }
        }
        
        public static string _6fa1399f_910f_4343_87c6_e7d8b682ed1a {
            get {
                return ResourceManager.GetString("_6fa1399f_910f_4343_87c6_e7d8b682ed1a", resourceCulture);
            }
        }
        
        public static string _6fcee7a6_4505_4797_8fc9_1c5b1a3ebbe1 {
            get {
                return ResourceManager.GetString("_6fcee7a6_4505_4797_8fc9_1c5b1a3ebbe1", resourceCulture);
            }
        }
        
        public static string _6fd33264_deb0_48a4_a133_3544d80be1e0 {
            get {
                return ResourceManager.GetString("_6fd33264_deb0_48a4_a133_3544d80be1e0", resourceCulture);
            }
        }
        
        public static string _6fe36dc2_1160_408b_b29c_7d6a07ef0283 {
            get {
                return ResourceManager.GetString("_6fe36dc2_1160_408b_b29c_7d6a07ef0283", resourceCulture);
            }
        }
        
        public static string _6ffca0f1_99b8_4bb1_bc0e_ea2c292d0974 {
            get {
                return ResourceManager.GetString("_6ffca0f1_99b8_4bb1_bc0e_ea2c292d0974", resourceCulture);
            }
        }
        
        public static string _702127a1_5aab_4e99_a78b_b11ecb9eac00 {
            get {
                return ResourceManager.GetString("_702127a1_5aab_4e99_a78b_b11ecb9eac00", resourceCulture);
            }
        }
        
        public static string _70436bf3_516d_4ce0_bb75_12fa9ce9af0e {
            get {
                return ResourceManager.GetString("_70436bf3_516d_4ce0_bb75_12fa9ce9af0e", resourceCulture);
            }
        }
        
        public static string _7059ca38_c394_40c1_9284_86cd76ac15b4 {
            get {
                return ResourceManager.GetString("_7059ca38_c394_40c1_9284_86cd76ac15b4", resourceCulture);
            }
        }
        
        public static string _705d9485_a871_41ec_b98c_16b1b33afb30 {
            get {
                return ResourceManager.GetString("_705d9485_a871_41ec_b98c_16b1b33afb30", resourceCulture);
            }
        }
        
        public static string _70623f8d_63a1_46d0_a738_eb893d64061c {
            get {
                return ResourceManager.GetString("_70623f8d_63a1_46d0_a738_eb893d64061c", resourceCulture);
            }
        }
        
        public static string _70773914_9d9d_415c_be14_ce4c3f78c1a5 {
            get {
                return ResourceManager.GetString("_70773914_9d9d_415c_be14_ce4c3f78c1a5", resourceCulture);
            }
        }
        
        public static string _7081052a_4e75_4e4f_9b91_966ed5c120c8 {
            get {
                return ResourceManager.GetString("_7081052a_4e75_4e4f_9b91_966ed5c120c8", resourceCulture);
            }
        }
        
        public static string _70dc9c42_082a_41ba_911d_ebb7a778b7ce {
            get {
                return ResourceManager.GetString("_70dc9c42_082a_41ba_911d_ebb7a778b7ce", resourceCulture);
            }
        }
        
        public static string _70eab86b_01dd_4926_aef9_6d865ac24941 {
            get {
                return ResourceManager.GetString("_70eab86b_01dd_4926_aef9_6d865ac24941", resourceCulture);
            }
        }
        
        public static string _70f7adc9_fcd7_4110_971f_37a34916fad6 {
            get {
                return ResourceManager.GetString("_70f7adc9_fcd7_4110_971f_37a34916fad6", resourceCulture);
            }
        }
        
        public static string _711f6b2d_38e4_46b0_98e1_7470854d698b {
            get {
                return ResourceManager.GetString("_711f6b2d_38e4_46b0_98e1_7470854d698b", resourceCulture);
            }
        }
        
        public static string _713c1772_9b1c_4195_a492_5eb9fc0a538d {
            get {
                return ResourceManager.GetString("_713c1772_9b1c_4195_a492_5eb9fc0a538d", resourceCulture);
            }
        }
        
        public static string _7142da2e_32e1_4a3b_a128_f51a26b07ae5 {
            get {
                return ResourceManager.GetString("_7142da2e_32e1_4a3b_a128_f51a26b07ae5", resourceCulture);
            }
        }
        
        public static string _714ba878_2f37_4776_b68d_223cd67fcaff {
            get {
                return ResourceManager.GetString("_714ba878_2f37_4776_b68d_223cd67fcaff", resourceCulture);
            }
        }
        
        public static string _71bc3f95_6260_48d5_8ffc_d87330ddf029 {
            get {
                return ResourceManager.GetString("_71bc3f95_6260_48d5_8ffc_d87330ddf029", resourceCulture);
            }
        }
        
        public static string _71bc68aa_dabd_4940_b9df_9356bac07b14 {
            get {
                return ResourceManager.GetString("_71bc68aa_dabd_4940_b9df_9356bac07b14", resourceCulture);
            }
        }
        
        public static string _71ce37c3_4e38_4099_af03_23cf4792a2fd {
            get {
                return ResourceManager.GetString("_71ce37c3_4e38_4099_af03_23cf4792a2fd", resourceCulture);
            }
        }
        
        public static string _71f4432a_c54f_465e_bfe4_22af9a0c7653 {
            get {
                return ResourceManager.GetString("_71f4432a_c54f_465e_bfe4_22af9a0c7653", resourceCulture);
            }
        }
        
        public static string _720f10c3_c824_46ba_bff1_61971266d368 {
            get {
                return ResourceManager.GetString("_720f10c3_c824_46ba_bff1_61971266d368", resourceCulture);
            }
        }
        
        public static string _721ea37d_39d2_4e71_abf2_d8f6166c910f {
            get {
                return ResourceManager.GetString("_721ea37d_39d2_4e71_abf2_d8f6166c910f", resourceCulture);
            }
        }
        
        public static string _72412e67_4123_451e_a206_6417d3d46aab {
            get {
                return ResourceManager.GetString("_72412e67_4123_451e_a206_6417d3d46aab", resourceCulture);
            }
        }
        
        public static string _72926ccf_9602_46f2_b88a_acd43d4ffa43 {
            get {
                return ResourceManager.GetString("_72926ccf_9602_46f2_b88a_acd43d4ffa43", resourceCulture);
            }
        }
    }
}
