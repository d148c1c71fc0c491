namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _72aa67cb_cbe6_4a80_bfd2_a8ab57f5f958 {
            get {
                return ResourceManager.GetString("_72aa67cb_cbe6_4a80_bfd2_a8ab57f5f958", resourceCulture);
            }
        }
        
        public static string _72e23989_eb49_4e58_92ef_a7796bea80dc {
            get {
                return ResourceManager.GetString("_72e23989_eb49_4e58_92ef_a7796bea80dc", resourceCulture);
            }
        }
        
        public static string _72f7d905_2a4c_443f_b57f_c6d0e452e53a {
            get {
                return ResourceManager.GetString("_72f7d905_2a4c_443f_b57f_c6d0e452e53a", resourceCulture);
            }
        }
        
        public static string _73c40dca_314e_4a92_a2c0_b5cb87249fdc {
            get {
                return ResourceManager.GetString("_73c40dca_314e_4a92_a2c0_b5cb87249fdc", resourceCulture);
            }
        }
        
        public static string _73ce3aeb_c930_45cd_ac4f_fe8050dbb757 {
            get {
                return ResourceManager.GetString("_73ce3aeb_c930_45cd_ac4f_fe8050dbb757", resourceCulture);
            }
        }
        
        public static string _741ABA33_D051_47D7_827C_50EBFD8221AB {
            get {
                return ResourceManager.GetString("_741ABA33-D051-47D7-827C-50EBFD8221AB", resourceCulture);
            }
        }
        
        public static string _741ABA33_D051_47D7_827C_50EBFD8221AC {
            get {
                return ResourceManager.GetString("_741ABA33-D051-47D7-827C-50EBFD8221AC", resourceCulture);
            }
        }
        
        public static string _74246bbd_7bb4_4910_b65f_3e600ec2ed69 {
            get {
                return ResourceManager.GetString("_74246bbd_7bb4_4910_b65f_3e600ec2ed69", resourceCulture);
            }
        }
        
        public static string _74309ddf_7fa6_4138_9899_1ede1c15dd8e {
            get {
                return ResourceManager.GetString("_74309ddf_7fa6_4138_9899_1ede1c15dd8e", resourceCulture);
            }
        }
        
        public static string _743466c7_401f_4bf8_a875_b45aaff73174 {
            get {
                return ResourceManager.GetString("_743466c7_401f_4bf8_a875_b45aaff73174", resourceCulture);
            }
        }
        
        public static string _747b821e_e428_4af2_914e_d8827b184b74 {
            get {
                return ResourceManager.GetString("_747b821e_e428_4af2_914e_d8827b184b74", resourceCulture);
            }
        }
        
        public static string _748b3823_7007_4f0b_91b1_3d1a9b4a3290 {
            get {
                return ResourceManager.GetString("_748b3823_7007_4f0b_91b1_3d1a9b4a3290", resourceCulture);
            }
        }
        
        public static string _7499ead0_e342_470c_85ea_02afbb08c412 {
            get {
                return ResourceManager.GetString("_7499ead0_e342_470c_85ea_02afbb08c412", resourceCulture);
            }
        }
        
        public static string _74a23992_f38a_4f29_8dbb_b1a60eb5e787 {
            get {
                return ResourceManager.GetString("_74a23992_f38a_4f29_8dbb_b1a60eb5e787", resourceCulture);
            }
        }
        
        public static string _74c58c33_82fe_4573_b866_63234927936c {
            get {
                return ResourceManager.GetString("_74c58c33_82fe_4573_b866_63234927936c", resourceCulture);
            }
        }
        
        public static string _74d0cdae_58a4_4e5c_a434_cf0c03a559f0 {
            get {
                return ResourceManager.GetString("_74d0cdae_58a4_4e5c_a434_cf0c03a559f0", resourceCulture);
            }
        }
        
        public static string _74e092b6_8cde_4cd9_95bb_f9e2df873493 {
            get {
                return ResourceManager.GetString("_74e092b6_8cde_4cd9_95bb_f9e2df873493", resourceCulture);
            }
        }
        
        public static string _74ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_74ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _75304497_6cb3_498d_a468_e9c10d557cc7 {
            get {
                return ResourceManager.GetString("_75304497_6cb3_498d_a468_e9c10d557cc7", resourceCulture);
            }
        }
        
        public static string _75433a13_7edd_48df_b4fc_1e90e9a52856 {
            get {
                return ResourceManager.GetString("_75433a13_7edd_48df_b4fc_1e90e9a52856", resourceCulture);
            }
        }
        
        public static string _75541ef0_2a8f_4c8f_9fbb_deacd9f1b0bb {
            get {
                return ResourceManager.GetString("_75541ef0_2a8f_4c8f_9fbb_deacd9f1b0bb", resourceCulture);
            }
        }
        
        public static string _7557b344_2607_4201_a5f7_11b98c442ecf {
            get {
                return ResourceManager.GetString("_7557b344_2607_4201_a5f7_11b98c442ecf", resourceCulture);
            }
        }
        
        public static string _757042eb_8c9c_4df8_91a0_424803d02793 {
            get {
                return ResourceManager.GetString("_757042eb_8c9c_4df8_91a0_424803d02793", resourceCulture);
            }
        }
        
        public static string _7572aefc_02ec_4ec7_ae4d_c967152234f5 {
            get {
                return ResourceManager.GetString("_7572aefc_02ec_4ec7_ae4d_c967152234f5", resourceCulture);
            }
        }
        
        public static string _757ec177_3322_4583_9ca6_0e94eba38253 {
            get {
                return ResourceManager.GetString("_757ec177_3322_4583_9ca6_0e94eba38253", resourceCulture);
            }
        }
        
        public static string _75d92dc3_f20f_41d1_984c_5f50c2586217 {
            get {
                return ResourceManager.GetString("_75d92dc3_f20f_41d1_984c_5f50c2586217", resourceCulture);
            }
        }
        
        public static string _75dc17a0_c8b7_4e12_9601_c1fd2d1b0a3b {
            get {
                return ResourceManager.GetString("_75dc17a0_c8b7_4e12_9601_c1fd2d1b0a3b", resourceCulture);
            }
        }
        
        public static string _76077893_3367_48df_a6e2_483ca27a592b {
            get {
                return ResourceManager.GetString("_76077893_3367_48df_a6e2_483ca27a592b", resourceCulture);
            }
        }
        
        public static string _7637b70a_1c7e_4757_b495_b055491a6609 {
            get {
                return ResourceManager.GetString("_7637b70a_1c7e_4757_b495_b055491a6609", resourceCulture);
            }
        }
        
        public static string _764fbec5_bf3e_4901_b134_1a2efb088aa0 {
            get {
                return ResourceManager.GetString("_764fbec5_bf3e_4901_b134_1a2efb088aa0", resourceCulture);
            }
        }
        
        public static string _76b39f88_3996_480d_ba3f_255dc637a54d {
            get {
                return ResourceManager.GetString("_76b39f88_3996_480d_ba3f_255dc637a54d", resourceCulture);
            }
        }
        
        public static string _76b54f63_724a_4bc6_9218_3244b2edb6e0 {
            get {
                return ResourceManager.GetString("_76b54f63_724a_4bc6_9218_3244b2edb6e0", resourceCulture);
            }
        }
        
        public static string _76c80e8b_b917_4bad_8341_5c834720466b {
            get {
                return ResourceManager.GetString("_76c80e8b_b917_4bad_8341_5c834720466b", resourceCulture);
            }
        }
        
        public static string _76cbe850_f690_451d_bc85_f55b752fa6e1 {
            get {
                return ResourceManager.GetString("_76cbe850_f690_451d_bc85_f55b752fa6e1", resourceCulture);
            }
        }
        
        public static string _76cbeca0_ef4f_498b_abb5_2d14b7186b83 {
            get {
                return ResourceManager.GetString("_76cbeca0_ef4f_498b_abb5_2d14b7186b83", resourceCulture);
            }
        }
        
        public static string _773a31f1_f2a1_432e_a0f9_58525fbe1b40 {
            get {
                return ResourceManager.GetString("_773a31f1_f2a1_432e_a0f9_58525fbe1b40", resourceCulture);
            }
        }
        
        public static string _7758f998_f551_4647_bd79_58e131a8746b {
            get {
                return ResourceManager.GetString("_7758f998_f551_4647_bd79_58e131a8746b", resourceCulture);
            }
        }
        
        public static string _77740ef9_be5f_4ae6_9f3e_da9cb6f107e0 {
            get {
                return ResourceManager.GetString("_77740ef9_be5f_4ae6_9f3e_da9cb6f107e0", resourceCulture);
            }
        }
        
        public static string _777b334a_f067_4237_b98b_1bc788e6747d {
            get {
                return ResourceManager.GetString("_777b334a_f067_4237_b98b_1bc788e6747d", resourceCulture);
            }
        }
        
        public static string _779c8b11_fc47_4852_85c9_762bbcade3f6 {
            get {
                return ResourceManager.GetString("_779c8b11_fc47_4852_85c9_762bbcade3f6", resourceCulture);
            }
        }
        
        public static string _77afb58a_007e_4ba0_a5f5_08ad246066bc {
            get {
                return ResourceManager.GetString("_77afb58a_007e_4ba0_a5f5_08ad246066bc", resourceCulture);
            }
        }
        
        public static string _77b6fba7_9c9a_4771_af98_e42f6c266edd {
            get {
                return ResourceManager.GetString("_77b6fba7_9c9a_4771_af98_e42f6c266edd", resourceCulture);
            }
        }
        
        public static string _77fd484f_2066_4876_9acb_3764e0a3cac4 {
            get {
                return ResourceManager.GetString("_77fd484f_2066_4876_9acb_3764e0a3cac4", resourceCulture);
            }
        }
        
        public static string _780e11b0_85ed_492c_83c4_79b60caaab4a {
            get {
                return ResourceManager.GetString("_780e11b0_85ed_492c_83c4_79b60caaab4a", resourceCulture);
            }
        }
        
        public static string _781e27b2_5290_4412_a515_035943c350bd {
            get {
                return ResourceManager.GetString("_781e27b2_5290_4412_a515_035943c350bd", resourceCulture);
            }
        }
        
        public static string _7822f6e9_dacb_4006_ab03_a05c37be51ea {
            get {
                return ResourceManager.GetString("_7822f6e9_dacb_4006_ab03_a05c37be51ea", resourceCulture);
            }
        }
        
        public static string _784501fa_4589_4a77_9be7_5e9cdedd25a2 {
            get {
                return ResourceManager.GetString("_784501fa_4589_4a77_9be7_5e9cdedd25a2", resourceCulture);
            }
        }
        
        public static string _786bf1ef_3aae_4dc1_8788_e96540a1260f {
            get {
                return ResourceManager.GetString("_786bf1ef_3aae_4dc1_8788_e96540a1260f", resourceCulture);
            }
        }
        
        public static string _78840d65_08ac_4073_b2dc_6ee6b77f2dcb {
            get {
                return ResourceManager.GetString("_78840d65_08ac_4073_b2dc_6ee6b77f2dcb", resourceCulture);
            }
        }
        
        public static string _78873803_0aca_4486_9bb7_8db090b1ac20 {
            get {
                return ResourceManager.GetString("_78873803_0aca_4486_9bb7_8db090b1ac20", resourceCulture);
            }
        }
        
        public static string _78cd09c2_2454_4c37_9b39_9d82267a3b5a {
            get {
                return ResourceManager.GetString("_78cd09c2_2454_4c37_9b39_9d82267a3b5a", resourceCulture);
            }
        }
        
        public static string _78d7d30f_ad99_4295_855f_a196f757cb09 {
            get {
                return ResourceManager.GetString("_78d7d30f_ad99_4295_855f_a196f757cb09", resourceCulture);
            }
        }
        
        public static string _79131778_95c6_4ef2_b854_87843950cee0 {
            get {
                return ResourceManager.GetString("_79131778_95c6_4ef2_b854_87843950cee0", resourceCulture);
            }
        }
        
        public static string _791839e3_9b9e_425f_86eb_970f4ea55837 {
            get {
                return ResourceManager.GetString("_791839e3_9b9e_425f_86eb_970f4ea55837", resourceCulture);
            }
        }
        
        public static string _7955ca06_625a_4199_9790_a66e97c62e5e {
            get {
                return ResourceManager.GetString("_7955ca06_625a_4199_9790_a66e97c62e5e", resourceCulture);
            }
        }
        
        public static string _79728dec_9b00_47a4_bc4c_38d53b4318da {
            get {
                return ResourceManager.GetString("_79728dec_9b00_47a4_bc4c_38d53b4318da", resourceCulture);
            }
        }
        
        public static string _7986800c_d572_4c2d_8734_6098d41207a5 {
            get {
                return ResourceManager.GetString("_7986800c_d572_4c2d_8734_6098d41207a5", resourceCulture);
            }
        }
        
        public static string _7990482c_2fba_4682_8651_442750e1667c {
            get {
                return ResourceManager.GetString("_7990482c_2fba_4682_8651_442750e1667c", resourceCulture);
            }
        }
        
        public static string _79941604_d8dd_4e69_b188_ed968a67156e {
            get {
                return ResourceManager.GetString("_79941604_d8dd_4e69_b188_ed968a67156e", resourceCulture);
            }
        }
        
        public static string _79b3736f_c195_4536_9588_46226ea28771 {
            get {
                return ResourceManager.GetString("_79b3736f_c195_4536_9588_46226ea28771", resourceCulture);
            }
        }
        
        public static string _79c2ae43_ba12_4dc0_8307_b72e52dd202d {
            get {
                return ResourceManager.GetString("_79c2ae43_ba12_4dc0_8307_b72e52dd202d", resourceCulture);
            }
        }
        
        public static string _7a2134fd_e15e_4156_93ab_45be7b84e289 {
            get {
                return ResourceManager.GetString("_7a2134fd_e15e_4156_93ab_45be7b84e289", resourceCulture);
            }
        }
        
        public static string _7a469c64_2b53_4050_ab25_3ac3ec9ef2fe {
            get {
                return ResourceManager.GetString("_7a469c64_2b53_4050_ab25_3ac3ec9ef2fe", resourceCulture);
            }
        }
        
        public static string _7a6ac4cb_dfe4_4f67_9420_74d12a8d8e53 {
            get {
                return ResourceManager.GetString("_7a6ac4cb_dfe4_4f67_9420_74d12a8d8e53", resourceCulture);
            }
        }
        
        public static string _7a73972c_cde1_4a1e_8126_76fef92b2199 {
            get {
                return ResourceManager.GetString("_7a73972c_cde1_4a1e_8126_76fef92b2199", resourceCulture);
            }
        }
        
        public static string _7a9ec501_efeb_4d69_a928_04d7a4534c93 {
            get {
                return ResourceManager.GetString("_7a9ec501_efeb_4d69_a928_04d7a4534c93", resourceCulture);
            }
        }
        
        public static string _7ac71e93_7e4b_4ace_80f1_50dce0ab9a77 {
            get {
                return ResourceManager.GetString("_7ac71e93_7e4b_4ace_80f1_50dce0ab9a77", resourceCulture);
            }
        }
        
        public static string _7b03d600_ebd3_400a_9d0a_bce455d2d769 {
            get {
                return ResourceManager.GetString("_7b03d600_ebd3_400a_9d0a_bce455d2d769", resourceCulture);
            }
        }
        
        public static string _7b2c2e95_a027_4f40_bdac_cd7b89a32296 {
            get {
                return ResourceManager.GetString("_7b2c2e95_a027_4f40_bdac_cd7b89a32296", resourceCulture);
            }
        }
        
        public static string _7b427fbf_a5b6_4f93_82b1_95b3851f51ca {
            get {
                return ResourceManager.GetString("_7b427fbf_a5b6_4f93_82b1_95b3851f51ca", resourceCulture);
            }
        }
        
        public static string _7b467de6_edcc_4691_ae34_66ee247d6048 {
            get {
                return ResourceManager.GetString("_7b467de6_edcc_4691_ae34_66ee247d6048", resourceCulture);
            }
        }
        
        public static string _7b665621_7c61_4e10_b863_69959a9c0207 {
            get {
                return ResourceManager.GetString("_7b665621_7c61_4e10_b863_69959a9c0207", resourceCulture);
            }
        }
        
        public static string _7b6a760f_af6e_4ce8_ae25_2e835d3ba268 {
            get {
                return ResourceManager.GetString("_7b6a760f_af6e_4ce8_ae25_2e835d3ba268", resourceCulture);
            }
        }
        
        public static string _7b7ad941_a813_49ba_833c_1ef8c34ff050 {
            get {
                return ResourceManager.GetString("_7b7ad941_a813_49ba_833c_1ef8c34ff050", resourceCulture);
            }
        }
        
        public static string _7b83353a_2788_4b11_9968_fc644c22151a {
            get {
                return ResourceManager.GetString("_7b83353a_2788_4b11_9968_fc644c22151a", resourceCulture);
            }
        }
        
        public static string _7ba6a9dc_61db_4d6d_82ae_224f096ec16a {
            get {
                return ResourceManager.GetString("_7ba6a9dc_61db_4d6d_82ae_224f096ec16a", resourceCulture);
            }
        }
        
        public static string _7bac5c9a_90e7_42d2_966c_c3e005cbc655 {
            get {
                return ResourceManager.GetString("_7bac5c9a_90e7_42d2_966c_c3e005cbc655", resourceCulture);
            }
        }
        
        public static string _7badf750_6a0a_4e91_add4_3abb3c0d875f {
            get {
                return ResourceManager.GetString("_7badf750_6a0a_4e91_add4_3abb3c0d875f", resourceCulture);
            }
        }
        
        public static string _7bbebd9b_c279_4ced_96c4_f8c1b878377f {
            get {
                return ResourceManager.GetString("_7bbebd9b_c279_4ced_96c4_f8c1b878377f", resourceCulture);
            }
        }
        
        public static string _7be9d0cb_23fe_49f7_a9e5_8f550d0a7bef {
            get {
                return ResourceManager.GetString("_7be9d0cb_23fe_49f7_a9e5_8f550d0a7bef", resourceCulture);
            }
        }
        
        public static string _7bf7fa50_126f_4b77_b63f_b2a3105abb8e {
            get {
                return ResourceManager.GetString("_7bf7fa50_126f_4b77_b63f_b2a3105abb8e", resourceCulture);
            }
        }
        
        public static string _7c512afc_efd0_43c0_8148_5c8be6b287af {
            get {
                return ResourceManager.GetString("_7c512afc_efd0_43c0_8148_5c8be6b287af", resourceCulture);
            }
        }
        
        public static string _7c5be7cc_00e8_473f_b18f_1a7614a1e85a {
            get {
                return ResourceManager.GetString("_7c5be7cc_00e8_473f_b18f_1a7614a1e85a", resourceCulture);
            }
        }
        
        public static string _7ca3f558_e4df_48b7_ba0a_da449795d739 {
            get {
                return ResourceManager.GetString("_7ca3f558_e4df_48b7_ba0a_da449795d739", resourceCulture);
            }
        }
        
        public static string _7cac6195_4b72_4f84_bb8a_345e6178907a {
            get {
                return ResourceManager.GetString("_7cac6195_4b72_4f84_bb8a_345e6178907a", resourceCulture);
            }
        }
        
        public static string _7cc409c7_82f0_4eac_8ff8_4f40f9355766 {
            get {
                return ResourceManager.GetString("_7cc409c7_82f0_4eac_8ff8_4f40f9355766", resourceCulture);
            }
        }
        
        public static string _7cf0b8bf_98ae_4e20_9ee3_0be00d026234 {
            get {
                return ResourceManager.GetString("_7cf0b8bf_98ae_4e20_9ee3_0be00d026234", resourceCulture);
            }
        }
        
        public static string _7cf93864_b04a_462c_8cb0_b8ffad5cc8a6 {
            get {
                return ResourceManager.GetString("_7cf93864_b04a_462c_8cb0_b8ffad5cc8a6", resourceCulture);
            }
        }
        
        public static string _7d6b6c66_ce94_458d_9ab6_9a2aeecaffc0 {
            get {
                return ResourceManager.GetString("_7d6b6c66_ce94_458d_9ab6_9a2aeecaffc0", resourceCulture);
            }
        }
        
        public static string _7d974455_f2b8_445f_ad46_42f8f52d7155 {
            get {
                return ResourceManager.GetString("_7d974455_f2b8_445f_ad46_42f8f52d7155", resourceCulture);
            }
        }
        
        public static string _7da34cb0_5033_46a8_984b_63a1a531046e {
            get {
                return ResourceManager.GetString("_7da34cb0_5033_46a8_984b_63a1a531046e", resourceCulture);
            }
        }
        
        public static string _7daa01e5_b893_4043_b9b2_65b077112895 {
            get {
                return ResourceManager.GetString("_7daa01e5_b893_4043_b9b2_65b077112895", resourceCulture);
            }
        }
        
        public static string _7db750b0_834d_4fda_add4_9e2ad35990b8 {
            get {
                return ResourceManager.GetString("_7db750b0_834d_4fda_add4_9e2ad35990b8", resourceCulture);
            }
        }
        
        public static string _7dba60a2_8df5_4a96_a77d_c315324eabef {
            get {
                return ResourceManager.GetString("_7dba60a2_8df5_4a96_a77d_c315324eabef", resourceCulture);
            }
        }
        
        public static string _7de35c13_53ae_4aae_bd8c_57ba0e5bba69 {
            get {
                return ResourceManager.GetString("_7de35c13_53ae_4aae_bd8c_57ba0e5bba69", resourceCulture);
            }
        }
        
        public static string _7e25bcaf_421e_4339_aeb6_b163d2c8829f {
            get {
                return ResourceManager.GetString("_7e25bcaf_421e_4339_aeb6_b163d2c8829f", resourceCulture);
            }
        }
        
        public static string _7e2869b3_819c_4e94_93b7_b1190d06c190 {
            get {
                return ResourceManager.GetString("_7e2869b3_819c_4e94_93b7_b1190d06c190", resourceCulture);
            }
        }
        
        public static string _7e66de8a_774a_4948_bb61_325ff47e6a9a {
            get {
                return ResourceManager.GetString("_7e66de8a_774a_4948_bb61_325ff47e6a9a", resourceCulture);
            }
        }
        
        public static string _7e7c8412_8a37_4a42_9f47_99d63f3a1d1f {
            get {
                return ResourceManager.GetString("_7e7c8412_8a37_4a42_9f47_99d63f3a1d1f", resourceCulture);
            }
        }
        
        public static string _7e8aaeeb_f6c2_4e14_9691_75b9a6e89eeb {
            get {
                return ResourceManager.GetString("_7e8aaeeb_f6c2_4e14_9691_75b9a6e89eeb", resourceCulture);
            }
        }
        
        public static string _7eadd0a0_6df1_464a_b96c_d2151385fbfe {
            get {
                return ResourceManager.GetString("_7eadd0a0_6df1_464a_b96c_d2151385fbfe", resourceCulture);
            }
        }
        
        public static string _7ee57b2b_efc1_43cc_bff5_330909939200 {
            get {
                return ResourceManager.GetString("_7ee57b2b_efc1_43cc_bff5_330909939200", resourceCulture);
            }
        }
        
        public static string _7ee8c6a6_95fd_4728_841d_3e3a81d4d3c7 {
            get {
                return ResourceManager.GetString("_7ee8c6a6_95fd_4728_841d_3e3a81d4d3c7", resourceCulture);
            }
        }
        
        public static string _7eebf010_ce64_4b08_b88e_8f6bfbc864b0 {
            get {
                return ResourceManager.GetString("_7eebf010_ce64_4b08_b88e_8f6bfbc864b0", resourceCulture);
            }
        }
        
        public static string _7f016c5e_2535_4887_b74b_b26f4504a8bd {
            get {
                return ResourceManager.GetString("_7f016c5e_2535_4887_b74b_b26f4504a8bd", resourceCulture);
            }
        }
        
        public static string _7f27cba6_b1b8_4d53_bb3a_a1bcc5c6941f {
            get {
                return ResourceManager.GetString("_7f27cba6_b1b8_4d53_bb3a_a1bcc5c6941f", resourceCulture);
            }
        }
        
        public static string _7F3FBEF7_6515_4C4E_8450_14019D6BC5CE {
            get {
                return ResourceManager.GetString("_7F3FBEF7-6515-4C4E-8450-14019D6BC5CE", resourceCulture);
            }
        }
        
        public static string _7f4b150e_424a_498a_9c52_35ec1a5020e7 {
            get {
                return ResourceManager.GetString("_7f4b150e_424a_498a_9c52_35ec1a5020e7", resourceCulture);
            }
        }
        
        public static string _7f4fecf6_61fc_48f8_977d_2d2fc28ac5ec {
            get {
                return ResourceManager.GetString("_7f4fecf6_61fc_48f8_977d_2d2fc28ac5ec", resourceCulture);
            }
        }
        
        public static string _7f7880c5_400c_47b0_ad37_784c30d15db6 {
            get {
                return ResourceManager.GetString("_7f7880c5_400c_47b0_ad37_784c30d15db6", resourceCulture);
            }
        }
        
        public static string _7f91291e_a1b3_44d9_8fc2_80161c070c81 {
            get {
                return ResourceManager.GetString("_7f91291e_a1b3_44d9_8fc2_80161c070c81", resourceCulture);
            }
        }
        
        public static string _7fa180ab_e134_4275_bbca_05a9407b2fa5 {
            get {
                return ResourceManager.GetString("_7fa180ab_e134_4275_bbca_05a9407b2fa5", resourceCulture);
            }
        }
        
        public static string _7fb288bf_945f_4d7e_a407_7c9731cb44ce {
            get {
                return ResourceManager.GetString("_7fb288bf_945f_4d7e_a407_7c9731cb44ce", resourceCulture);
            }
        }
        
        public static string _7fc32451_55d0_47f0_ba03_f3cacb754554 {
            get {
                return ResourceManager.GetString("_7fc32451_55d0_47f0_ba03_f3cacb754554", resourceCulture);
            }
        }
        
        public static string _7fd7eaa4_dcbb_4cd6_a950_b2b6ec52cd06 {
            get {
                return ResourceManager.GetString("_7fd7eaa4_dcbb_4cd6_a950_b2b6ec52cd06", resourceCulture);
            }
        }
        
        public static string _800725f5_a3a5_4a09_9fff_8f279aed68c1 {
            get {
                return ResourceManager.GetString("_800725f5_a3a5_4a09_9fff_8f279aed68c1", resourceCulture);
            }
        }
        
        public static string _801b70c8_9303_4121_b7f2_2594f0be308a {
            get {
                return ResourceManager.GetString("_801b70c8_9303_4121_b7f2_2594f0be308a", resourceCulture);
            }
        }
        
        public static string _8021b7e1_7396_45f1_9e18_27f6491465a8 {
            get {
                return ResourceManager.GetString("_8021b7e1_7396_45f1_9e18_27f6491465a8", resourceCulture);
            }
        }
        
        public static string _802919e5_8c8b_42b0_9a44_928ae963b40c {
            get {
                return ResourceManager.GetString("_802919e5_8c8b_42b0_9a44_928ae963b40c", resourceCulture);
            }
        }
        
        public static string _8031807d_16be_44da_8724_3dc98514918f {
            get {
                return ResourceManager.GetString("_8031807d_16be_44da_8724_3dc98514918f", resourceCulture);
            }
        }
        
        public static string _805a0cf2_8ebf_4d2e_b19b_6f4bfa036735 {
            get {
                return ResourceManager.GetString("_805a0cf2_8ebf_4d2e_b19b_6f4bfa036735", resourceCulture);
            }
        }
        
        public static string _80a65337_84ed_4a9c_bdba_82adf6aa30d2 {
            get {
                return ResourceManager.GetString("_80a65337_84ed_4a9c_bdba_82adf6aa30d2", resourceCulture);
            }
        }
        
        public static string _80aabb93_a2e3_40fa_bd85_bf3b8485e105 {
            get {
                return ResourceManager.GetString("_80aabb93_a2e3_40fa_bd85_bf3b8485e105", resourceCulture);
            }
        }
        
        public static string _80bd2ade_552c_4fd9_b462_7f760abfecb4 {
            get {
                return ResourceManager.GetString("_80bd2ade_552c_4fd9_b462_7f760abfecb4", resourceCulture);
            }
        }
        
        public static string _80dbfb19_12de_4f41_a1e3_e9a09d94c4e3 {
            get {
                return ResourceManager.GetString("_80dbfb19_12de_4f41_a1e3_e9a09d94c4e3", resourceCulture);
            }
        }
        
        public static string _80ec2d1f_5108_4f6c_b7c7_a222c92ac9ee {
            get {
                return ResourceManager.GetString("_80ec2d1f_5108_4f6c_b7c7_a222c92ac9ee", resourceCulture);
            }
        }
        
        public static string _81051ef8_f6f3_4f51_950b_b9a020bdfaf7 {
            get {
                return ResourceManager.GetString("_81051ef8_f6f3_4f51_950b_b9a020bdfaf7", resourceCulture);
            }
        }
        
        public static string _8122525c_dbdf_4879_986a_c961c7d7bed3 {
            get {
                return ResourceManager.GetString("_8122525c_dbdf_4879_986a_c961c7d7bed3", resourceCulture);
            }
        }
        
        public static string _81343c0f_6c9a_4776_8b4f_4d912b45444a {
            get {
                return ResourceManager.GetString("_81343c0f_6c9a_4776_8b4f_4d912b45444a", resourceCulture);
            }
        }
        
        public static string _8137e5e7_df63_4846_a80e_b8a5929dbc3b {
            get {
                return ResourceManager.GetString("_8137e5e7_df63_4846_a80e_b8a5929dbc3b", resourceCulture);
            }
        }
        
        public static string _814e9512_70bc_4555_9008_9d1250e666fb {
            get {
                return ResourceManager.GetString("_814e9512_70bc_4555_9008_9d1250e666fb", resourceCulture);
            }
        }
        
        public static string _816be7d7_e188_4a09_a41a_31e7b81a1f41 {
            get {
                return ResourceManager.GetString("_816be7d7_e188_4a09_a41a_31e7b81a1f41", resourceCulture);
            }
        }
        
        public static string _81bf4b3c_d62b_4986_8558_b1f1bb2ac9cc {
            get {
                return ResourceManager.GetString("_81bf4b3c_d62b_4986_8558_b1f1bb2ac9cc", resourceCulture);
            }
        }
        
        public static string _81d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_81d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _81dae2ae_a067_4fba_83a2_dd89ec0a88e8 {
            get {
                return ResourceManager.GetString("_81dae2ae_a067_4fba_83a2_dd89ec0a88e8", resourceCulture);
            }
        }
        
        public static string _82301c5e_d905_402c_8c86_537df0f02d25 {
            get {
                return ResourceManager.GetString("_82301c5e_d905_402c_8c86_537df0f02d25", resourceCulture);
            }
        }
        
        public static string _82367118_a593_4968_8381_f759f3aacdde {
            get {
                return ResourceManager.GetString("_82367118_a593_4968_8381_f759f3aacdde", resourceCulture);
            }
        }
        
        public static string _82423468_31f3_4d8b_b097_d7fc448022f3 {
            get {
                return ResourceManager.GetString("_82423468_31f3_4d8b_b097_d7fc448022f3", resourceCulture);
            }
        }
        
        public static string _8261e10d_0fca_4dd8_882b_11e854c50a1e {
            get {
                return ResourceManager.GetString("_8261e10d_0fca_4dd8_882b_11e854c50a1e", resourceCulture);
            }
        }
        
        public static string _82d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_82d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _82e2993c_4de8_46e5_b7e1_d1153698ab4a {
            get {
                return ResourceManager.GetString("_82e2993c_4de8_46e5_b7e1_d1153698ab4a", resourceCulture);
            }
        }
        
        public static string _82e2b3a8_cca0_4fe6_8f82_0781ad5b0245 {
            get {
                return ResourceManager.GetString("_82e2b3a8_cca0_4fe6_8f82_0781ad5b0245", resourceCulture);
            }
        }
    }
}
