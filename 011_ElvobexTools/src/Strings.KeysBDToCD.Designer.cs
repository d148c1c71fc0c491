namespace Elvobex.Tools {
    public partial class Strings {

        public static string _bd227949_8123_4c21_8a85_30f0a17a19b5 {
            get {
                return ResourceManager.GetString("_bd227949_8123_4c21_8a85_30f0a17a19b5", resourceCulture);
            }
        }
        
        public static string _bd3b144a_a50a_45ba_8179_c7bdc546f9b7 {
            get {
                return ResourceManager.GetString("_bd3b144a_a50a_45ba_8179_c7bdc546f9b7", resourceCulture);
            }
        }
        
        public static string _bd5e767d_abd9_4a14_b3d0_02a3066a0ad7 {
            get {
                return ResourceManager.GetString("_bd5e767d_abd9_4a14_b3d0_02a3066a0ad7", resourceCulture);
            }
        }

        public static string _bd7650ad_119e_4375_a175_b2e2dc56dccd {
            get {
                return ResourceManager.GetString("_bd7650ad_119e_4375_a175_b2e2dc56dccd", resourceCulture);
            }
        }
        
        public static string _bd97afe4_8198_4279_90e8_91ef890d0e62 {
            get {
                return ResourceManager.GetString("_bd97afe4_8198_4279_90e8_91ef890d0e62", resourceCulture);
            }
        }
        
        public static string _bdd43ddc_3511_4c52_9292_0fad9fc96162 {
            get {
                return ResourceManager.GetString("_bdd43ddc_3511_4c52_9292_0fad9fc96162", resourceCulture);
            }
        }

        public static string _bdddba13_247c_4bdb_aa41_2c7d976a9783 {
            get {
                return ResourceManager.GetString("_bdddba13_247c_4bdb_aa41_2c7d976a9783", resourceCulture);
            }
        }
        
        public static string _be091747_a3c8_412e_8e7c_fbe4a33008e9 {
            get {
                return ResourceManager.GetString("_be091747_a3c8_412e_8e7c_fbe4a33008e9", resourceCulture);
            }
        }

        public static string _be20b608_afd9_42ad_9657_12722e738e92 {
            get {
                return ResourceManager.GetString("_be20b608_afd9_42ad_9657_12722e738e92", resourceCulture);
            }
        }
        
        public static string _be320090_8ee0_4388_ae70_cc03174e18b3 {
            get {
                return ResourceManager.GetString("_be320090_8ee0_4388_ae70_cc03174e18b3", resourceCulture);
            }
        }

        public static string _be375663_77ed_413f_af7f_6ad898518ba9 {
            get {
                return ResourceManager.GetString("_be375663_77ed_413f_af7f_6ad898518ba9", resourceCulture);
            }
        }
        
        public static string _be5793c9_e983_4d0c_bfd4_114fbcc81fb5 {
            get {
                return ResourceManager.GetString("_be5793c9_e983_4d0c_bfd4_114fbcc81fb5", resourceCulture);
            }
        }

        public static string _be958e35_7633_49f8_ba2d_0c88c7dd77c4 {
            get {
                return ResourceManager.GetString("_be958e35_7633_49f8_ba2d_0c88c7dd77c4", resourceCulture);
            }
        }
        
        public static string _bec1c33b_52e3_44e0_9e30_87f545e629ec {
            get {
                return ResourceManager.GetString("_bec1c33b_52e3_44e0_9e30_87f545e629ec", resourceCulture);
            }
        }

        public static string _beccd447_640b_40f2_be8d_b5b24dfc2a4a {
            get {
                return ResourceManager.GetString("_beccd447_640b_40f2_be8d_b5b24dfc2a4a", resourceCulture);
            }
        }
        
        public static string _beefc57d_af8c_4727_abdd_dc71e4ea226f {
            get {
                return ResourceManager.GetString("_beefc57d_af8c_4727_abdd_dc71e4ea226f", resourceCulture);
            }
        }

        public static string _BEFA13C5_5BAF_4F16_A69D_9251427BFB27 {
            get {
                return ResourceManager.GetString("_BEFA13C5-5BAF-4F16-A69D-9251427BFB27", resourceCulture);
            }
        }
        
        public static string _bf47933c_a37b_48ed_a391_e4499248a12f {
            get {
                return ResourceManager.GetString("_bf47933c_a37b_48ed_a391_e4499248a12f", resourceCulture);
            }
        }
        
        public static string _bf57d4ee_d871_4bb7_8e97_6148b87c4dbd {
            get {
                return ResourceManager.GetString("_bf57d4ee_d871_4bb7_8e97_6148b87c4dbd", resourceCulture);
            }
        }

        public static string _bf609858_a970_4dc4_8ecf_b49e0610ea5c {
            get {
                return ResourceManager.GetString("_bf609858_a970_4dc4_8ecf_b49e0610ea5c", resourceCulture);
            }
        }
        
        public static string _bf62a4d1_de04_4bde_ae93_f54f17989eb0 {
            get {
                return ResourceManager.GetString("_bf62a4d1_de04_4bde_ae93_f54f17989eb0", resourceCulture);
            }
        }
        
        public static string _bf763c6b_8935_44de_b677_e27980ac1604 {
            get {
                return ResourceManager.GetString("_bf763c6b_8935_44de_b677_e27980ac1604", resourceCulture);
            }
        }

        public static string _bfbd718a_3ffe_4877_9fef_6f0b901119e4 {
            get {
                return ResourceManager.GetString("_bfbd718a_3ffe_4877_9fef_6f0b901119e4", resourceCulture);
            }
        }
        
        public static string _c07e9b13_49b2_4dc0_bf29_7b4e38dc0943 {
            get {
                return ResourceManager.GetString("_c07e9b13_49b2_4dc0_bf29_7b4e38dc0943", resourceCulture);
            }
        }

        public static string _c0a4f506_78a6_4c8a_8ffa_6c09c9cbfb78 {
            get {
                return ResourceManager.GetString("_c0a4f506_78a6_4c8a_8ffa_6c09c9cbfb78", resourceCulture);
            }
        }
        
        public static string _C0B6BEF2_B2C2_4F61_9BD2_59811E9D2BA8 {
            get {
                return ResourceManager.GetString("_C0B6BEF2-B2C2-4F61-9BD2-59811E9D2BA8", resourceCulture);
            }
        }
        
        public static string _C0B6BEF2_B2C2_4F61_9BD2_59812E9D2BA8 {
            get {
                return ResourceManager.GetString("_C0B6BEF2-B2C2-4F61-9BD2-59812E9D2BA8", resourceCulture);
            }
        }

        public static string _C0B6BEF2_B2C2_4F61_9BD2_59813E9D2BA8 {
            get {
                return ResourceManager.GetString("_C0B6BEF2-B2C2-4F61-9BD2-59813E9D2BA8", resourceCulture);
            }
        }
        
        public static string _C0B6BEF2_B2C2_4F61_9BD2_59814E9D2BA8 {
            get {
                return ResourceManager.GetString("_C0B6BEF2-B2C2-4F61-9BD2-59814E9D2BA8", resourceCulture);
            }
        }

        public static string _C0B6BEF2_B2C2_4F61_9BD2_59815E9D2BA8 {
            get {
                return ResourceManager.GetString("_C0B6BEF2-B2C2-4F61-9BD2-59815E9D2BA8", resourceCulture);
            }
        }
        
        public static string _c0c38a72_c732_4413_8943_29644f0be8fb {
            get {
                return ResourceManager.GetString("_c0c38a72_c732_4413_8943_29644f0be8fb", resourceCulture);
            }
        }

        public static string _c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8 {
            get {
                return ResourceManager.GetString("_c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8", resourceCulture);
            }
        }
        
        public static string _c154428f_c8a1_4a9c_9184_0c0d16645361 {
            get {
                return ResourceManager.GetString("_c154428f_c8a1_4a9c_9184_0c0d16645361", resourceCulture);
            }
        }

        public static string _c16e181f_3b60_4cb9_81c9_265b20ecc068 {
            get {
                return ResourceManager.GetString("_c16e181f_3b60_4cb9_81c9_265b20ecc068", resourceCulture);
            }
        }
        
        public static string _c17abb13_6774_4431_80b8_0bd151f5371f {
            get {
                return ResourceManager.GetString("_c17abb13_6774_4431_80b8_0bd151f5371f", resourceCulture);
            }
        }

        public static string _c194c798_4e42_4e07_83c2_6be1bbaae3e4 {
            get {
                return ResourceManager.GetString("_c194c798_4e42_4e07_83c2_6be1bbaae3e4", resourceCulture);
            }
        }
        
        public static string _c1afc925_e665_4a40_8e84_7388f4a32911 {
            get {
                return ResourceManager.GetString("_c1afc925_e665_4a40_8e84_7388f4a32911", resourceCulture);
            }
        }

        public static string _c1c31dfe_a64b_407a_8dcb_979b21bc5b28 {
            get {
                return ResourceManager.GetString("_c1c31dfe_a64b_407a_8dcb_979b21bc5b28", resourceCulture);
            }
        }
        
        public static string _c1e76f02_bee7_4cfb_802b_aeb7f8e2f075 {
            get {
                return ResourceManager.GetString("_c1e76f02_bee7_4cfb_802b_aeb7f8e2f075", resourceCulture);
            }
        }

        public static string _c1f5839b_a86a_4cc9_908d_a4a180a23e20 {
            get {
                return ResourceManager.GetString("_c1f5839b_a86a_4cc9_908d_a4a180a23e20", resourceCulture);
            }
        }
        
        public static string _c1fb1dcf_8220_4744_84b5_1ac79ce82475 {
            get {
                return ResourceManager.GetString("_c1fb1dcf_8220_4744_84b5_1ac79ce82475", resourceCulture);
            }
        }

        public static string _c1ff8252_66fe_425c_b165_82a51ab95ed6 {
            get {
                return ResourceManager.GetString("_c1ff8252_66fe_425c_b165_82a51ab95ed6", resourceCulture);
            }
        }
        
        public static string _c20f56ed_fafc_4b0d_9333_c66a1193447d {
            get {
                return ResourceManager.GetString("_c20f56ed_fafc_4b0d_9333_c66a1193447d", resourceCulture);
            }
        }

        public static string _c222542b_2be3_4d7b_893d_4c374beeab92 {
            get {
                return ResourceManager.GetString("_c222542b_2be3_4d7b_893d_4c374beeab92", resourceCulture);
            }
        }
        
        public static string _c276ff9e_87c6_41c8_8e81_71bd007ed101 {
            get {
                return ResourceManager.GetString("_c276ff9e_87c6_41c8_8e81_71bd007ed101", resourceCulture);
            }
        }

        public static string _c2aede48_f3fe_4607_811d_7659a691799d {
            get {
                return ResourceManager.GetString("_c2aede48_f3fe_4607_811d_7659a691799d", resourceCulture);
            }
        }
        
        public static string _c2c1cff6_31d9_4e2d_a8ae_dce8a364056f {
            get {
                return ResourceManager.GetString("_c2c1cff6_31d9_4e2d_a8ae_dce8a364056f", resourceCulture);
            }
        }

        public static string _c2cf9d7e_232e_4449_b561_a931c441f74d {
            get {
                return ResourceManager.GetString("_c2cf9d7e_232e_4449_b561_a931c441f74d", resourceCulture);
            }
        }
        
        public static string _c2df0aef_bb4f_4ea7_bc22_03082113b19e {
            get {
                return ResourceManager.GetString("_c2df0aef_bb4f_4ea7_bc22_03082113b19e", resourceCulture);
            }
        }

        public static string _c2e341df_1355_4738_8650_406907be0008 {
            get {
                return ResourceManager.GetString("_c2e341df_1355_4738_8650_406907be0008", resourceCulture);
            }
        }
        
        public static string _c2ea496a_81d8_414b_8995_3f7fd6b1c376 {
            get {
                return ResourceManager.GetString("_c2ea496a_81d8_414b_8995_3f7fd6b1c376", resourceCulture);
            }
        }

        public static string _c323ee73_9147_47e9_87c3_bc774ff2e31d {
            get {
                return ResourceManager.GetString("_c323ee73_9147_47e9_87c3_bc774ff2e31d", resourceCulture);
            }
        }
        
        public static string _c32dbd60_0fd0_4191_9567_60241df1cd66 {
            get {
                return ResourceManager.GetString("_c32dbd60_0fd0_4191_9567_60241df1cd66", resourceCulture);
            }
        }

        public static string _c32f8b05_86da_45fa_9d5f_8b1aef23d628 {
            get {
                return ResourceManager.GetString("_c32f8b05_86da_45fa_9d5f_8b1aef23d628", resourceCulture);
            }
        }
        
        public static string _c3333907_d7c5_4f8b_97d5_406b554683d1 {
            get {
                return ResourceManager.GetString("_c3333907_d7c5_4f8b_97d5_406b554683d1", resourceCulture);
            }
        }

        public static string _c346e39f_514a_49c4_9551_2803d1e19790 {
            get {
                return ResourceManager.GetString("_c346e39f_514a_49c4_9551_2803d1e19790", resourceCulture);
            }
        }
        
        public static string _c34dbe77_af4c_4ffc_b3ee_dd31c88e7e32 {
            get {
                return ResourceManager.GetString("_c34dbe77_af4c_4ffc_b3ee_dd31c88e7e32", resourceCulture);
            }
        }

        public static string _c35f55f6_a2f9_4dbd_85a5_95d487d90783 {
            get {
                return ResourceManager.GetString("_c35f55f6_a2f9_4dbd_85a5_95d487d90783", resourceCulture);
            }
        }
        
        public static string _c36201c4_d76f_4c5c_9055_5dcc8793ba95 {
            get {
                return ResourceManager.GetString("_c36201c4_d76f_4c5c_9055_5dcc8793ba95", resourceCulture);
            }
        }

        public static string _c38bad4f_c084_4164_9acb_f095ea91bed9 {
            get {
                return ResourceManager.GetString("_c38bad4f_c084_4164_9acb_f095ea91bed9", resourceCulture);
            }
        }
        
        public static string _c392ad8d_f134_41e9_a215_ff9cfaf20e74 {
            get {
                return ResourceManager.GetString("_c392ad8d_f134_41e9_a215_ff9cfaf20e74", resourceCulture);
            }
        }

        public static string _c3afde22_7aa0_41a9_84ff_2ac645d31189 {
            get {
                return ResourceManager.GetString("_c3afde22_7aa0_41a9_84ff_2ac645d31189", resourceCulture);
            }
        }
        
        public static string _c3ec895b_e0ae_47db_9f5c_e4a52420e606 {
            get {
                return ResourceManager.GetString("_c3ec895b_e0ae_47db_9f5c_e4a52420e606", resourceCulture);
            }
        }

        public static string _c3f06d62_c837_40a1_87af_642f67d21ddd {
            get {
                return ResourceManager.GetString("_c3f06d62_c837_40a1_87af_642f67d21ddd", resourceCulture);
            }
        }
        
        public static string _c3f6e9fa_371c_4627_bc30_1971f263db4b {
            get {
                return ResourceManager.GetString("_c3f6e9fa_371c_4627_bc30_1971f263db4b", resourceCulture);
            }
        }

        public static string _c4146347_202e_4629_a2ee_41dae07f9d9c {
            get {
                return ResourceManager.GetString("_c4146347_202e_4629_a2ee_41dae07f9d9c", resourceCulture);
            }
        }
        
        public static string _c42d00b7_4bce_4478_8c24_b2821d858629 {
            get {
                return ResourceManager.GetString("_c42d00b7_4bce_4478_8c24_b2821d858629", resourceCulture);
            }
        }
        
        public static string _c42e2b70_1f9a_4152_a0d8_f73fb52dd6db {
            get {
                return ResourceManager.GetString("_c42e2b70_1f9a_4152_a0d8_f73fb52dd6db", resourceCulture);
            }
        }
        
        public static string _c44a8dbf_be23_40f4_abf3_729588743101 {
            get {
                return ResourceManager.GetString("_c44a8dbf_be23_40f4_abf3_729588743101", resourceCulture);
            }
        }
        
        public static string _c44edf31_a703_4790_8e43_faa676437ec6 {
            get {
                return ResourceManager.GetString("_c44edf31_a703_4790_8e43_faa676437ec6", resourceCulture);
            }
        }

        public static string _c45292a7_79bc_4f31_9eb9_5b33b5f4d878 {
            get {
                return ResourceManager.GetString("_c45292a7_79bc_4f31_9eb9_5b33b5f4d878", resourceCulture);
            }
        }
        
        public static string _c477337a_e700_48c4_869a_51291b1acd2c {
            get {
                return ResourceManager.GetString("_c477337a_e700_48c4_869a_51291b1acd2c", resourceCulture);
            }
        }

        public static string _c479010e_c256_4e90_90d8_c952c1f9a5d4 {
            get {
                return ResourceManager.GetString("_c479010e_c256_4e90_90d8_c952c1f9a5d4", resourceCulture);
            }
        }
        
        public static string _c490bd3f_3187_4b1d_a698_fcfe0e1b2ef9 {
            get {
                return ResourceManager.GetString("_c490bd3f_3187_4b1d_a698_fcfe0e1b2ef9", resourceCulture);
            }
        }

        public static string _c4c3ef06_1df9_44ad_9cdf_8589a3014365 {
            get {
                return ResourceManager.GetString("_c4c3ef06_1df9_44ad_9cdf_8589a3014365", resourceCulture);
            }
        }
        
        public static string _C4ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_C4ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _C5579D9F_04AF_4603_9DA3_81F5C0BC8F94 {
            get {
                return ResourceManager.GetString("_C5579D9F-04AF-4603-9DA3-81F5C0BC8F94", resourceCulture);
            }
        }

        public static string _c57b2042_93f6_4671_9860_248f73b65598 {
            get {
                return ResourceManager.GetString("_c57b2042_93f6_4671_9860_248f73b65598", resourceCulture);
            }
        }
        
        public static string _c57d6353_f23e_4499_98f5_8e5e0fa70fc1 {
            get {
                return ResourceManager.GetString("_c57d6353_f23e_4499_98f5_8e5e0fa70fc1", resourceCulture);
            }
        }

        public static string _c5927fc5_dda6_4f7d_ba89_b38336eff38c {
            get {
                return ResourceManager.GetString("_c5927fc5_dda6_4f7d_ba89_b38336eff38c", resourceCulture);
            }
        }
        
        public static string _c5a08310_d4bb_4c6e_afc6_8021a2335974 {
            get {
                return ResourceManager.GetString("_c5a08310_d4bb_4c6e_afc6_8021a2335974", resourceCulture);
            }
        }

        public static string _c5ab3f59_dfe3_4106_b07f_49af9d5b7897 {
            get {
                return ResourceManager.GetString("_c5ab3f59_dfe3_4106_b07f_49af9d5b7897", resourceCulture);
            }
        }
        
        public static string _c5c43c71_db77_447a_9160_9f121d3de84a {
            get {
                return ResourceManager.GetString("_c5c43c71_db77_447a_9160_9f121d3de84a", resourceCulture);
            }
        }

        public static string _c5c8a4cd_6a10_4c7a_bfb0_a67dd8975f30 {
            get {
                return ResourceManager.GetString("_c5c8a4cd_6a10_4c7a_bfb0_a67dd8975f30", resourceCulture);
            }
        }
        
        public static string _c6213ba2_a34c_4f58_9c3f_c43fbf40618c {
            get {
                return ResourceManager.GetString("_c6213ba2_a34c_4f58_9c3f_c43fbf40618c", resourceCulture);
            }
        }

        public static string _c63be06e_ac33_4a2d_aaa6_cc72b8bcdd34 {
            get {
                return ResourceManager.GetString("_c63be06e_ac33_4a2d_aaa6_cc72b8bcdd34", resourceCulture);
            }
        }
        
        public static string _c65b62ba_4148_46d1_a959_6e62540cc89f {
            get {
                return ResourceManager.GetString("_c65b62ba_4148_46d1_a959_6e62540cc89f", resourceCulture);
            }
        }

        public static string _c660ae47_b5db_4342_9e5d_89adadba7485 {
            get {
                return ResourceManager.GetString("_c660ae47_b5db_4342_9e5d_89adadba7485", resourceCulture);
            }
        }
        
        public static string _C68933D3_787C_42EE_BABD_53E596BCFAB3 {
            get {
                return ResourceManager.GetString("_C68933D3-787C-42EE-BABD-53E596BCFAB3", resourceCulture);
            }
        }

        public static string _c6a46845_cac1_44b2_a469_5b2f6feaa424 {
            get {
                return ResourceManager.GetString("_c6a46845_cac1_44b2_a469_5b2f6feaa424", resourceCulture);
            }
        }
        
        public static string _c71b2d14_e9a8_4769_a9fc_59bf0c4630b4 {
            get {
                return ResourceManager.GetString("_c71b2d14_e9a8_4769_a9fc_59bf0c4630b4", resourceCulture);
            }
        }

        public static string _c720b5c6_6525_4da4_a2bc_dee9cd58fff3 {
            get {
                return ResourceManager.GetString("_c720b5c6_6525_4da4_a2bc_dee9cd58fff3", resourceCulture);
            }
        }
        
        public static string _c743938e_8257_41f4_b4e8_c9db5828d6c5 {
            get {
                return ResourceManager.GetString("_c743938e_8257_41f4_b4e8_c9db5828d6c5", resourceCulture);
            }
        }

        public static string _c74b402f_9a6e_4933_8145_3ddd8682383d {
            get {
                return ResourceManager.GetString("_c74b402f_9a6e_4933_8145_3ddd8682383d", resourceCulture);
            }
        }
        
        public static string _c76143b0_c5ce_48d8_bed7_cb76503d684e {
            get {
                return ResourceManager.GetString("_c76143b0_c5ce_48d8_bed7_cb76503d684e", resourceCulture);
            }
        }

        public static string _c77a123e_8043_481b_b99a_fb14a33914cd {
            get {
                return ResourceManager.GetString("_c77a123e_8043_481b_b99a_fb14a33914cd", resourceCulture);
            }
        }
        
        public static string _c781e009_5004_449b_a2da_b7e67d575519 {
            get {
                return ResourceManager.GetString("_c781e009_5004_449b_a2da_b7e67d575519", resourceCulture);
            }
        }

        public static string _c788946d_5c11_4ade_8e22_c15d6fa58556 {
            get {
                return ResourceManager.GetString("_c788946d_5c11_4ade_8e22_c15d6fa58556", resourceCulture);
            }
        }
        
        public static string _c7a9cda7_f4b8_4214_9185_ea7b8cad0090 {
            get {
                return ResourceManager.GetString("_c7a9cda7_f4b8_4214_9185_ea7b8cad0090", resourceCulture);
            }
        }

        public static string _c7bb78d9_4509_4c9b_b8de_f1c5e6ad04f4 {
            get {
                return ResourceManager.GetString("_c7bb78d9_4509_4c9b_b8de_f1c5e6ad04f4", resourceCulture);
            }
        }
        
        public static string _c7bd79f7_9d4d_421f_bce8_2e87d9443a3a {
            get {
                return ResourceManager.GetString("_c7bd79f7_9d4d_421f_bce8_2e87d9443a3a", resourceCulture);
            }
        }

        public static string _c7cb8bd1_3569_4b35_9374_3bc698ad592b {
            get {
                return ResourceManager.GetString("_c7cb8bd1_3569_4b35_9374_3bc698ad592b", resourceCulture);
            }
        }
        
        public static string _c7e33ca5_afee_4e1d_ada6_9a49a8b1979d {
            get {
                return ResourceManager.GetString("_c7e33ca5_afee_4e1d_ada6_9a49a8b1979d", resourceCulture);
            }
        }

        public static string _c8006c7e_6527_46c2_bea8_6f78e7603633 {
            get {
                return ResourceManager.GetString("_c8006c7e_6527_46c2_bea8_6f78e7603633", resourceCulture);
            }
        }
        
        public static string _c8307476_f065_419c_a593_ab4d4d5aaeb6 {
            get {
                return ResourceManager.GetString("_c8307476_f065_419c_a593_ab4d4d5aaeb6", resourceCulture);
            }
        }

        public static string _c83c8be1_3a9f_4464_aaac_98ac47adf209 {
            get {
                return ResourceManager.GetString("_c83c8be1_3a9f_4464_aaac_98ac47adf209", resourceCulture);
            }
        }
        
        public static string _c84b8cf1_7beb_41f8_881b_3ae62e567eb1 {
            get {
                return ResourceManager.GetString("_c84b8cf1_7beb_41f8_881b_3ae62e567eb1", resourceCulture);
            }
        }

        public static string _c88d6fa3_17b7_4612_a33e_45900fc5877a {
            get {
                return ResourceManager.GetString("_c88d6fa3_17b7_4612_a33e_45900fc5877a", resourceCulture);
            }
        }
        
        public static string _c91446a2_d12b_4973_ad60_90d002a33237 {
            get {
                return ResourceManager.GetString("_c91446a2_d12b_4973_ad60_90d002a33237", resourceCulture);
            }
        }
        
        public static string _c93a3b4e_aabf_47bb_9e51_760d3b1f838d {
            get {
                return ResourceManager.GetString("_c93a3b4e_aabf_47bb_9e51_760d3b1f838d", resourceCulture);
            }
        }
        
        public static string _c940fcd7_09e1_429d_99e2_9b2fdd7c1c21 {
            get {
                return ResourceManager.GetString("_c940fcd7_09e1_429d_99e2_9b2fdd7c1c21", resourceCulture);
            }
        }

        public static string _c9701e85_91e3_4671_a11c_cb141d76ccb4 {
            get {
                return ResourceManager.GetString("_c9701e85_91e3_4671_a11c_cb141d76ccb4", resourceCulture);
            }
        }
        
        public static string _c9b01d80_fc7e_48ff_9097_78b34e6af3d2 {
            get {
                return ResourceManager.GetString("_c9b01d80_fc7e_48ff_9097_78b34e6af3d2", resourceCulture);
            }
        }

        public static string _c9bad1fa_22d6_4f3a_88e3_50f44233011c {
            get {
                return ResourceManager.GetString("_c9bad1fa_22d6_4f3a_88e3_50f44233011c", resourceCulture);
            }
        }
        
        public static string _c9bd21de_d125_45e9_84d7_d58b01fffac5 {
            get {
                return ResourceManager.GetString("_c9bd21de_d125_45e9_84d7_d58b01fffac5", resourceCulture);
            }
        }

        public static string _c9eb7997_29e8_4822_95ad_3c2b1a81eac9 {
            get {
                return ResourceManager.GetString("_c9eb7997_29e8_4822_95ad_3c2b1a81eac9", resourceCulture);
            }
        }
        
        public static string _c9f98dfd_b381_41cf_ae48_8e62cf646569 {
            get {
                return ResourceManager.GetString("_c9f98dfd_b381_41cf_ae48_8e62cf646569", resourceCulture);
            }
        }

        public static string _ca0b8636_1fe7_4edf_b668_eae4eccf77fd {
            get {
                return ResourceManager.GetString("_ca0b8636_1fe7_4edf_b668_eae4eccf77fd", resourceCulture);
            }
        }
        
        public static string _ca13ea24_aa43_440e_ac0e_aacf1e306b0b {
            get {
                return ResourceManager.GetString("_ca13ea24_aa43_440e_ac0e_aacf1e306b0b", resourceCulture);
            }
        }

        public static string _ca395794_10b8_4524_955a_38f21ba5968b {
            get {
                return ResourceManager.GetString("_ca395794_10b8_4524_955a_38f21ba5968b", resourceCulture);
            }
        }
        
        public static string _ca3b3b59_2ba4_4005_a509_5ac1787ddaea {
            get {
                return ResourceManager.GetString("_ca3b3b59_2ba4_4005_a509_5ac1787ddaea", resourceCulture);
            }
        }

        public static string _ca55ff87_943d_4fac_81d7_2c4161d61ccf {
            get {
                return ResourceManager.GetString("_ca55ff87_943d_4fac_81d7_2c4161d61ccf", resourceCulture);
            }
        }
        
        public static string _ca7898ae_3c87_4137_86b3_a1bf47a24293 {
            get {
                return ResourceManager.GetString("_ca7898ae_3c87_4137_86b3_a1bf47a24293", resourceCulture);
            }
        }
        
        public static string _caaf5380_54e8_4e7a_b645_a60e2a829c58 {
            get {
                return ResourceManager.GetString("_caaf5380_54e8_4e7a_b645_a60e2a829c58", resourceCulture);
            }
        }
        
        public static string _caf567c6_3450_4da0_86a1_dc7b937a673e {
            get {
                return ResourceManager.GetString("_caf567c6_3450_4da0_86a1_dc7b937a673e", resourceCulture);
            }
        }

        public static string _cafe4f2a_9d16_4a78_8a9b_834a95a0f89d {
            get {
                return ResourceManager.GetString("_cafe4f2a_9d16_4a78_8a9b_834a95a0f89d", resourceCulture);
            }
        }
        
        public static string _cb619a41_fec5_4314_a1e8_570697cfee26 {
            get {
                return ResourceManager.GetString("_cb619a41_fec5_4314_a1e8_570697cfee26", resourceCulture);
            }
        }

        public static string _cb853338_17bc_4eca_93ac_319314f97d58 {
            get {
                return ResourceManager.GetString("_cb853338_17bc_4eca_93ac_319314f97d58", resourceCulture);
            }
        }
        
        public static string _cbbf9896_1eeb_4d0a_88c0_60b35e85fa5a {
            get {
                return ResourceManager.GetString("_cbbf9896_1eeb_4d0a_88c0_60b35e85fa5a", resourceCulture);
            }
        }

        public static string _cbe0d1a8_1850_4802_8e1c_1007289996d2 {
            get {
                return ResourceManager.GetString("_cbe0d1a8_1850_4802_8e1c_1007289996d2", resourceCulture);
            }
        }
        
        public static string _cc207cda_834a_497c_b895_f9b4434d0a34 {
            get {
                return ResourceManager.GetString("_cc207cda_834a_497c_b895_f9b4434d0a34", resourceCulture);
            }
        }
        
        public static string _cc5866e3_2daa_427d_8dcc_175325810f04 {
            get {
                return ResourceManager.GetString("_cc5866e3_2daa_427d_8dcc_175325810f04", resourceCulture);
            }
        }
        
        public static string _cc81910c_9e29_4dc9_89b0_b3d9a118989d {
            get {
                return ResourceManager.GetString("_cc81910c_9e29_4dc9_89b0_b3d9a118989d", resourceCulture);
            }
        }
        
        public static string _cc8bac6e_7bb6_4378_a03c_dcec2b122bc7 {
            get {
                return ResourceManager.GetString("_cc8bac6e_7bb6_4378_a03c_dcec2b122bc7", resourceCulture);
            }
        }
        
        public static string _ccb070cb_a983_4115_872b_0308f1303d94 {
            get {
                return ResourceManager.GetString("_ccb070cb_a983_4115_872b_0308f1303d94", resourceCulture);
            }
        }

        public static string _ccb0cb03_2222_4b37_9439_123287b1ce7f {
            get {
                return ResourceManager.GetString("_ccb0cb03_2222_4b37_9439_123287b1ce7f", resourceCulture);
            }
        }
        
        public static string _ccdae1da_260e_417b_b0be_4abb15023a58 {
            get {
                return ResourceManager.GetString("_ccdae1da_260e_417b_b0be_4abb15023a58", resourceCulture);
            }
        }

        public static string _ccee33a5_24ba_4bd0_9a3a_35f38f3c9e70 {
            get {
                return ResourceManager.GetString("_ccee33a5_24ba_4bd0_9a3a_35f38f3c9e70", resourceCulture);
            }
        }
        
        public static string _cd0ae829_5584_406c_a230_0a7a3524eca4 {
            get {
                return ResourceManager.GetString("_cd0ae829_5584_406c_a230_0a7a3524eca4", resourceCulture);
            }
        }
        
        public static string _cd1c410b_70fb_43b9_a31d_f52621521267 {
            get {
                return ResourceManager.GetString("_cd1c410b_70fb_43b9_a31d_f52621521267", resourceCulture);
            }
        }
    }
}
