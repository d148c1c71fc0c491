namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _ac8fcc42_8912_489a_8c8e_3b6718eed13a {
            get {
                return ResourceManager.GetString("_ac8fcc42_8912_489a_8c8e_3b6718eed13a", resourceCulture);
            }
        }
        
        public static string _ac9417f7_977e_4d7b_8521_6e2e1f9903cf {
            get {
                return ResourceManager.GetString("_ac9417f7_977e_4d7b_8521_6e2e1f9903cf", resourceCulture);
            }
        }
        
        public static string _acd5b3a9_715c_408b_99b4_45c2cba15f1c {
            get {
                return ResourceManager.GetString("_acd5b3a9_715c_408b_99b4_45c2cba15f1c", resourceCulture);
            }
        }
        
        public static string _ACE8539A_D2B2_4685_8D96_3C8E58DE6D51 {
            get {
                return ResourceManager.GetString("_ACE8539A-D2B2-4685-8D96-3C8E58DE6D51", resourceCulture);
            }
        }
        
        public static string _ad11b05b_c023_4e71_ac0d_645e1ba41ad2 {
            get {
                return ResourceManager.GetString("_ad11b05b_c023_4e71_ac0d_645e1ba41ad2", resourceCulture);
            }
        }
        
        public static string _ad121815_8c10_4e0b_a4e5_859b9e481506 {
            get {
                return ResourceManager.GetString("_ad121815_8c10_4e0b_a4e5_859b9e481506", resourceCulture);
            }
        }
        
        public static string _ad34e081_f727_4f06_a0f7_63f4d2e055ae {
            get {
                return ResourceManager.GetString("_ad34e081_f727_4f06_a0f7_63f4d2e055ae", resourceCulture);
            }
        }
        
        public static string _ad504aa9_931e_4801_a3b0_33a2abf84899 {
            get {
                return ResourceManager.GetString("_ad504aa9_931e_4801_a3b0_33a2abf84899", resourceCulture);
            }
        }
        
        public static string _ad94ceef_ed6c_4f5f_8198_1d6f99b84f60 {
            get {
                return ResourceManager.GetString("_ad94ceef_ed6c_4f5f_8198_1d6f99b84f60", resourceCulture);
            }
        }
        
        public static string _ada0e477_2a89_486f_b3db_5814e904b069 {
            get {
                return ResourceManager.GetString("_ada0e477_2a89_486f_b3db_5814e904b069", resourceCulture);
            }
        }
        
        public static string _adaccb75_62c8_41ec_b9f5_d7d0a69a3e84 {
            get {
                return ResourceManager.GetString("_adaccb75_62c8_41ec_b9f5_d7d0a69a3e84", resourceCulture);
            }
        }
        
        public static string _addb2d5b_2c25_408f_a157_c6384ce646ae {
            get {
                return ResourceManager.GetString("_addb2d5b_2c25_408f_a157_c6384ce646ae", resourceCulture);
            }
        }
        
        public static string _ae3e54f2_d0a5_492c_8aa5_c011f0805fba {
            get {
                return ResourceManager.GetString("_ae3e54f2_d0a5_492c_8aa5_c011f0805fba", resourceCulture);
            }
        }
        
        public static string _ae40864c_73ba_4642_ac1e_33da4a9b400d {
            get {
                return ResourceManager.GetString("_ae40864c_73ba_4642_ac1e_33da4a9b400d", resourceCulture);
            }
        }
        
        public static string _ae4fec6e_dada_4688_828b_5861f9930fb6 {
            get {
                return ResourceManager.GetString("_ae4fec6e_dada_4688_828b_5861f9930fb6", resourceCulture);
            }
        }
        
        public static string _ae551a42_5445_4681_99ab_8b02d2c043cd {
            get {
                return ResourceManager.GetString("_ae551a42_5445_4681_99ab_8b02d2c043cd", resourceCulture);
            }
        }
        
        public static string _ae606374_1807_4b53_bbce_5c83c44a360b {
            get {
                return ResourceManager.GetString("_ae606374_1807_4b53_bbce_5c83c44a360b", resourceCulture);
            }
        }
        
        public static string _ae6790fc_4cf7_41dd_b1e8_18f82d1867c4 {
            get {
                return ResourceManager.GetString("_ae6790fc_4cf7_41dd_b1e8_18f82d1867c4", resourceCulture);
            }
        }
        
        public static string _ae6832a1_7333_497f_b689_7309d34ae1cb {
            get {
                return ResourceManager.GetString("_ae6832a1_7333_497f_b689_7309d34ae1cb", resourceCulture);
            }
        }
        
        public static string _ae970c43_7fc0_4856_b701_d08b767b811a {
            get {
                return ResourceManager.GetString("_ae970c43_7fc0_4856_b701_d08b767b811a", resourceCulture);
            }
        }
        
        public static string _aeb6bd0c_efb6_49ab_95f9_ecc2a238019d {
            get {
                return ResourceManager.GetString("_aeb6bd0c_efb6_49ab_95f9_ecc2a238019d", resourceCulture);
            }
        }
        
        public static string _aedda3b4_a2ef_4f2f_a3db_7b4a3efba081 {
            get {
                return ResourceManager.GetString("_aedda3b4_a2ef_4f2f_a3db_7b4a3efba081", resourceCulture);
            }
        }
        
        public static string _aef3e5c4_22fd_46dc_96f4_74184050f051 {
            get {
                return ResourceManager.GetString("_aef3e5c4_22fd_46dc_96f4_74184050f051", resourceCulture);
            }
        }
        
        public static string _af396fb2_0aaf_4c3c_a9d7_d926ba55e933 {
            get {
                return ResourceManager.GetString("_af396fb2_0aaf_4c3c_a9d7_d926ba55e933", resourceCulture);
            }
        }
        
        public static string _af55886b_702c_42c5_a9d1_05d5a5a0d323 {
            get {
                return ResourceManager.GetString("_af55886b_702c_42c5_a9d1_05d5a5a0d323", resourceCulture);
            }
        }
        
        public static string _af57589b_fe39_4aa8_8c3d_b73d39137ec2 {
            get {
                return ResourceManager.GetString("_af57589b_fe39_4aa8_8c3d_b73d39137ec2", resourceCulture);
            }
        }
        
        public static string _af770c59_840e_4eef_9c94_62271ef9d20b {
            get {
                return ResourceManager.GetString("_af770c59_840e_4eef_9c94_62271ef9d20b", resourceCulture);
            }
        }
        
        public static string _af90a452_df30_494d_b3fb_8a72faedcff3 {
            get {
                return ResourceManager.GetString("_af90a452_df30_494d_b3fb_8a72faedcff3", resourceCulture);
            }
        }
        
        public static string _afbe9d11_08f6_481d_8fa2_752cec4f00c5 {
            get {
                return ResourceManager.GetString("_afbe9d11_08f6_481d_8fa2_752cec4f00c5", resourceCulture);
            }
        }
        
        public static string _afce88ec_255d_46fd_bf91_2d06eefefd63 {
            get {
                return ResourceManager.GetString("_afce88ec_255d_46fd_bf91_2d06eefefd63", resourceCulture);
            }
        }
        
        public static string _b018b53c_28e1_43f3_b1bf_6e98958a64ba {
            get {
                return ResourceManager.GetString("_b018b53c_28e1_43f3_b1bf_6e98958a64ba", resourceCulture);
            }
        }
        
        public static string _b019758f_4111_4102_9ff9_29c3ea0a068d {
            get {
                return ResourceManager.GetString("_b019758f_4111_4102_9ff9_29c3ea0a068d", resourceCulture);
            }
        }
        
        public static string _b03f1f10_04de_4f75_aa7e_d6a0b411f3ad {
            get {
                return ResourceManager.GetString("_b03f1f10_04de_4f75_aa7e_d6a0b411f3ad", resourceCulture);
            }
        }
        
        public static string _b05c6c52_6929_4af9_9b7a_8e5f4c28ea71 {
            get {
                return ResourceManager.GetString("_b05c6c52_6929_4af9_9b7a_8e5f4c28ea71", resourceCulture);
            }
        }
        
        public static string _b0a3b766_579b_43d8_8bbf_23600aed12cb {
            get {
                return ResourceManager.GetString("_b0a3b766_579b_43d8_8bbf_23600aed12cb", resourceCulture);
            }
        }
        
        public static string _b0ba2e5f_58e3_4152_9a09_0eed31c60f18 {
            get {
                return ResourceManager.GetString("_b0ba2e5f_58e3_4152_9a09_0eed31c60f18", resourceCulture);
            }
        }
        
        public static string _b0be96a1_bb4e_4bdd_b802_62cb981c94fb {
            get {
                return ResourceManager.GetString("_b0be96a1_bb4e_4bdd_b802_62cb981c94fb", resourceCulture);
            }
        }
        
        public static string _b0c3ee57_ddec_46a6_8062_beb61bb12d8b {
            get {
                return ResourceManager.GetString("_b0c3ee57_ddec_46a6_8062_beb61bb12d8b", resourceCulture);
            }
        }
        
        public static string _b0c7d53a_1c67_41a7_ab9a_1e0b4b7e7dd9 {
            get {
                return ResourceManager.GetString("_b0c7d53a_1c67_41a7_ab9a_1e0b4b7e7dd9", resourceCulture);
            }
        }
        
        public static string _b0c8bff7_d99a_4f57_bcd9_9edc10779d7f {
            get {
                return ResourceManager.GetString("_b0c8bff7_d99a_4f57_bcd9_9edc10779d7f", resourceCulture);
            }
        }
        
        public static string _b0e9b26e_18eb_4d9e_ac8e_4e5b68d899d1 {
            get {
                return ResourceManager.GetString("_b0e9b26e_18eb_4d9e_ac8e_4e5b68d899d1", resourceCulture);
            }
        }
        
        public static string _b0fece8e_16cf_4df4_8071_018f9d918ce6 {
            get {
                return ResourceManager.GetString("_b0fece8e_16cf_4df4_8071_018f9d918ce6", resourceCulture);
            }
        }
        
        public static string _b11e0f35_22db_4777_8375_f33ca5f4117d {
            get {
                return ResourceManager.GetString("_b11e0f35_22db_4777_8375_f33ca5f4117d", resourceCulture);
            }
        }
        
        public static string _b13103e0_259b_45cb_a110_9f3daaf937ab {
            get {
                return ResourceManager.GetString("_b13103e0_259b_45cb_a110_9f3daaf937ab", resourceCulture);
            }
        }
        
        public static string _b1405125_0a96_456b_b0f5_ca8f37bf90b2 {
            get {
                return ResourceManager.GetString("_b1405125_0a96_456b_b0f5_ca8f37bf90b2", resourceCulture);
            }
        }
        
        public static string _b16faf77_a5c7_43de_9330_6bec3652a59a {
            get {
                return ResourceManager.GetString("_b16faf77_a5c7_43de_9330_6bec3652a59a", resourceCulture);
            }
        }
        
        public static string _b19621a9_e5fd_4d7d_b35c_d8ad9ada5ecc {
            get {
                return ResourceManager.GetString("_b19621a9_e5fd_4d7d_b35c_d8ad9ada5ecc", resourceCulture);
            }
        }
        
        public static string _b1bdffa1_9086_41f5_b8d9_e1657329e665 {
            get {
                return ResourceManager.GetString("_b1bdffa1_9086_41f5_b8d9_e1657329e665", resourceCulture);
            }
        }
        
        public static string _b1d9465e_4fa8_48aa_8d3d_0a5eef2bc197 {
            get {
                return ResourceManager.GetString("_b1d9465e_4fa8_48aa_8d3d_0a5eef2bc197", resourceCulture);
            }
        }
        
        public static string _b1e08d4d_cb3a_40e7_a56f_9e4b92134d38 {
            get {
                return ResourceManager.GetString("_b1e08d4d_cb3a_40e7_a56f_9e4b92134d38", resourceCulture);
            }
        }
        
        public static string _b1efc779_af02_4ca9_94b3_9fcab08e28fd {
            get {
                return ResourceManager.GetString("_b1efc779_af02_4ca9_94b3_9fcab08e28fd", resourceCulture);
            }
        }
        
        public static string _b1f7988a_5251_4e6d_a8a0_29db6807dc0e {
            get {
                return ResourceManager.GetString("_b1f7988a_5251_4e6d_a8a0_29db6807dc0e", resourceCulture);
            }
        }
        
        public static string _b2347bf3_31ec_4b96_8afc_35c5150629ca {
            get {
                return ResourceManager.GetString("_b2347bf3_31ec_4b96_8afc_35c5150629ca", resourceCulture);
            }
        }
        
        public static string _b23fe965_f393_4036_8bae_8740631f9190 {
            get {
                return ResourceManager.GetString("_b23fe965_f393_4036_8bae_8740631f9190", resourceCulture);
            }
        }
        
        public static string _b245ca9f_6148_417e_ad70_99a16011388b {
            get {
                return ResourceManager.GetString("_b245ca9f_6148_417e_ad70_99a16011388b", resourceCulture);
            }
        }
        
        public static string _b2539eb3_5b63_452a_bb55_01baabf19a56 {
            get {
                return ResourceManager.GetString("_b2539eb3_5b63_452a_bb55_01baabf19a56", resourceCulture);
            }
        }
        
        public static string _b262f154_9af7_4934_a5a7_668ce61adb5b {
            get {
                return ResourceManager.GetString("_b262f154_9af7_4934_a5a7_668ce61adb5b", resourceCulture);
            }
        }
        
        public static string _b28f3aa7_0a64_41f1_84e5_fd17beff89c0 {
            get {
                return ResourceManager.GetString("_b28f3aa7_0a64_41f1_84e5_fd17beff89c0", resourceCulture);
            }
        }
        
        public static string _b29aa9cc_5743_4e38_bd2e_5cd930b9024c {
            get {
                return ResourceManager.GetString("_b29aa9cc_5743_4e38_bd2e_5cd930b9024c", resourceCulture);
            }
        }
        
        public static string _b29aed79_a397_4725_9314_2a4c01f60d67 {
            get {
                return ResourceManager.GetString("_b29aed79_a397_4725_9314_2a4c01f60d67", resourceCulture);
            }
        }
        
        public static string _b2c7367b_6898_4387_a1d0_5d8e321cbb6a {
            get {
                return ResourceManager.GetString("_b2c7367b_6898_4387_a1d0_5d8e321cbb6a", resourceCulture);
            }
        }
        
        public static string _b2f76fa3_eb0e_47e0_a7ac_0f107b222e44 {
            get {
                return ResourceManager.GetString("_b2f76fa3_eb0e_47e0_a7ac_0f107b222e44", resourceCulture);
            }
        }
        
        public static string _b31feebe_7f68_420b_a0d5_e32fdab18b1b {
            get {
                return ResourceManager.GetString("_b31feebe_7f68_420b_a0d5_e32fdab18b1b", resourceCulture);
            }
        }
        
        public static string _b3212b6b_3561_47b6_86f3_fcb0c0441adf {
            get {
                return ResourceManager.GetString("_b3212b6b_3561_47b6_86f3_fcb0c0441adf", resourceCulture);
            }
        }
        
        public static string _b34d5b27_ac33_44d6_99d6_0b4a0823821b {
            get {
                return ResourceManager.GetString("_b34d5b27_ac33_44d6_99d6_0b4a0823821b", resourceCulture);
            }
        }
        
        public static string _b36eab5c_c714_41c6_b397_cdee9585a3ff {
            get {
                return ResourceManager.GetString("_b36eab5c_c714_41c6_b397_cdee9585a3ff", resourceCulture);
            }
        }
        
        public static string _b39a5c23_c687_48a1_ba9f_63dcd1fa2e91 {
            get {
                return ResourceManager.GetString("_b39a5c23_c687_48a1_ba9f_63dcd1fa2e91", resourceCulture);
            }
        }
        
        public static string _b3abb8e2_572c_4217_9ad2_86b5f792e524 {
            get {
                return ResourceManager.GetString("_b3abb8e2_572c_4217_9ad2_86b5f792e524", resourceCulture);
            }
        }
        
        public static string _b3ba5c66_57c9_4f77_bd62_0c75a3a67e1d {
            get {
                return ResourceManager.GetString("_b3ba5c66_57c9_4f77_bd62_0c75a3a67e1d", resourceCulture);
            }
        }
        
        public static string _b3c55f6c_a484_4270_b97e_3a59834e45e1 {
            get {
                return ResourceManager.GetString("_b3c55f6c_a484_4270_b97e_3a59834e45e1", resourceCulture);
            }
        }
        
        public static string _b3ce752b_dd24_435c_abac_7328fa40aa24 {
            get {
                return ResourceManager.GetString("_b3ce752b_dd24_435c_abac_7328fa40aa24", resourceCulture);
            }
        }
        
        public static string _b3de0e23_0beb_416f_b499_022da66dc15d {
            get {
                return ResourceManager.GetString("_b3de0e23_0beb_416f_b499_022da66dc15d", resourceCulture);
            }
        }
        
        public static string _b3ffe6a8_03e5_4137_a181_dbcefaf13450 {
            get {
                return ResourceManager.GetString("_b3ffe6a8_03e5_4137_a181_dbcefaf13450", resourceCulture);
            }
        }
        
        public static string _b417d372_ac07_49c7_9163_621e3b314e8e {
            get {
                return ResourceManager.GetString("_b417d372_ac07_49c7_9163_621e3b314e8e", resourceCulture);
            }
        }
        
        public static string _b421cced_9cc4_4cfc_b4ae_7512248b45f1 {
            get {
                return ResourceManager.GetString("_b421cced_9cc4_4cfc_b4ae_7512248b45f1", resourceCulture);
            }
        }
        
        public static string _b42df0a9_b1fd_4324_9da6_c42e2003c020 {
            get {
                return ResourceManager.GetString("_b42df0a9_b1fd_4324_9da6_c42e2003c020", resourceCulture);
            }
        }
        
        public static string _b4339054_7e58_45ab_8421_5212653a7e93 {
            get {
                return ResourceManager.GetString("_b4339054_7e58_45ab_8421_5212653a7e93", resourceCulture);
            }
        }
        
        public static string _b44ed97b_7e87_4f07_92b5_d6d4fcd48894 {
            get {
                return ResourceManager.GetString("_b44ed97b_7e87_4f07_92b5_d6d4fcd48894", resourceCulture);
            }
        }
        
        public static string _b45bed1c_768a_4f76_9783_68554d87e3f3 {
            get {
                return ResourceManager.GetString("_b45bed1c_768a_4f76_9783_68554d87e3f3", resourceCulture);
            }
        }
        
        public static string _b48824c6_8b3b_48ab_a9da_f466756e4b2a {
            get {
                return ResourceManager.GetString("_b48824c6_8b3b_48ab_a9da_f466756e4b2a", resourceCulture);
            }
        }
        
        public static string _b493af36_fe42_442e_80ae_e119c75a4151 {
            get {
                return ResourceManager.GetString("_b493af36_fe42_442e_80ae_e119c75a4151", resourceCulture);
            }
        }
        
        public static string _b4a95efa_8d70_4af8_9e3c_19e2929e30c2 {
            get {
                return ResourceManager.GetString("_b4a95efa_8d70_4af8_9e3c_19e2929e30c2", resourceCulture);
            }
        }
        
        public static string _b4b5b9c8_18f4_4ab7_80e8_cff56bd10f02 {
            get {
                return ResourceManager.GetString("_b4b5b9c8_18f4_4ab7_80e8_cff56bd10f02", resourceCulture);
            }
        }
        
        public static string _B4ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_B4ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _b4f4b41c_c227_4dd1_9137_6d7aa502e457 {
            get {
                return ResourceManager.GetString("_b4f4b41c_c227_4dd1_9137_6d7aa502e457", resourceCulture);
            }
        }
        
        public static string _b4f973f9_c4c2_4b3b_a774_1621fe67c7af {
            get {
                return ResourceManager.GetString("_b4f973f9_c4c2_4b3b_a774_1621fe67c7af", resourceCulture);
            }
        }
        
        public static string _b50c8ef8_8e30_4276_a7b0_38e4636f5197 {
            get {
                return ResourceManager.GetString("_b50c8ef8_8e30_4276_a7b0_38e4636f5197", resourceCulture);
            }
        }
        
        public static string _b51c78c1_6dc0_4d81_ba97_8897b119e1aa {
            get {
                return ResourceManager.GetString("_b51c78c1_6dc0_4d81_ba97_8897b119e1aa", resourceCulture);
            }
        }
        
        public static string _b527a02c_a571_428c_8238_1369601b3a9d {
            get {
                return ResourceManager.GetString("_b527a02c_a571_428c_8238_1369601b3a9d", resourceCulture);
            }
        }
        
        public static string _b52bee7f_e9ec_4e4f_a040_6ca1e1f09ff5 {
            get {
                return ResourceManager.GetString("_b52bee7f_e9ec_4e4f_a040_6ca1e1f09ff5", resourceCulture);
            }
        }
        
        public static string _b55f8024_83d5_4fd9_80ac_8aa9064dc377 {
            get {
                return ResourceManager.GetString("_b55f8024_83d5_4fd9_80ac_8aa9064dc377", resourceCulture);
            }
        }
        
        public static string _b56ed393_c0d7_4993_ba78_723435324f4e {
            get {
                return ResourceManager.GetString("_b56ed393_c0d7_4993_ba78_723435324f4e", resourceCulture);
            }
        }
        
        public static string _b57c602c_67e9_4988_8868_e681c5da6272 {
            get {
                return ResourceManager.GetString("_b57c602c_67e9_4988_8868_e681c5da6272", resourceCulture);
            }
        }
        
        public static string _b5832e94_1e78_4544_9bff_587d226c6b45 {
            get {
                return ResourceManager.GetString("_b5832e94_1e78_4544_9bff_587d226c6b45", resourceCulture);
            }
        }
        
        public static string _b595402e_891f_424c_a928_4c0763029a43 {
            get {
                return ResourceManager.GetString("_b595402e_891f_424c_a928_4c0763029a43", resourceCulture);
            }
        }
        
        public static string _b5b5a284_d9d7_4e56_b968_c865824e82c5 {
            get {
                return ResourceManager.GetString("_b5b5a284_d9d7_4e56_b968_c865824e82c5", resourceCulture);
            }
        }
        
        public static string _b5dd73d8_41bf_49c9_b256_9e867cbdd9b4 {
            get {
                return ResourceManager.GetString("_b5dd73d8_41bf_49c9_b256_9e867cbdd9b4", resourceCulture);
            }
        }
        
        public static string _b60b6e95_4714_45b4_9726_7dce5592230a {
            get {
                return ResourceManager.GetString("_b60b6e95_4714_45b4_9726_7dce5592230a", resourceCulture);
            }
        }
        
        public static string _b613d9b6_2845_4cd5_8e57_033cc08f894f {
            get {
                return ResourceManager.GetString("_b613d9b6_2845_4cd5_8e57_033cc08f894f", resourceCulture);
            }
        }
        
        public static string _b63bc9e5_9cb0_41d1_8586_9fb37601b0bf {
            get {
                return ResourceManager.GetString("_b63bc9e5_9cb0_41d1_8586_9fb37601b0bf", resourceCulture);
            }
        }
        
        public static string _b6b9ede9_9442_425d_bbaa_e67a76caba46 {
            get {
                return ResourceManager.GetString("_b6b9ede9_9442_425d_bbaa_e67a76caba46", resourceCulture);
            }
        }
        
        public static string _b71f6e97_4eae_4bb1_8006_5037c939053b {
            get {
                return ResourceManager.GetString("_b71f6e97_4eae_4bb1_8006_5037c939053b", resourceCulture);
            }
        }
        
        public static string _b73df8ff_83a2_434a_896b_01552f31421d {
            get {
                return ResourceManager.GetString("_b73df8ff_83a2_434a_896b_01552f31421d", resourceCulture);
            }
        }
        
        public static string _b743134c_fb28_4020_bcae_f5db224df352 {
            get {
                return ResourceManager.GetString("_b743134c_fb28_4020_bcae_f5db224df352", resourceCulture);
            }
        }
        
        public static string _b74b64d8_7773_42cd_919d_78b9aaf46a1f {
            get {
                return ResourceManager.GetString("_b74b64d8_7773_42cd_919d_78b9aaf46a1f", resourceCulture);
            }
        }
        
        public static string _b786cc34_ea27_4d80_94cb_21079fe7ce48 {
            get {
                return ResourceManager.GetString("_b786cc34_ea27_4d80_94cb_21079fe7ce48", resourceCulture);
            }
        }
        
        public static string _b79f8746_9683_4a70_ac0d_1c9161d35f21 {
            get {
                return ResourceManager.GetString("_b79f8746_9683_4a70_ac0d_1c9161d35f21", resourceCulture);
            }
        }
        
        public static string _b7a82830_91e3_4fae_8c0e_7df5f8ce3ae2 {
            get {
                return ResourceManager.GetString("_b7a82830_91e3_4fae_8c0e_7df5f8ce3ae2", resourceCulture);
            }
        }
        
        public static string _b7c2b92f_95fc_41b5_bd2b_cde285d81b46 {
            get {
                return ResourceManager.GetString("_b7c2b92f_95fc_41b5_bd2b_cde285d81b46", resourceCulture);
            }
        }
        
        public static string _b7d3b9ac_c2e8_4788_9596_1f298fc33d6b {
            get {
                return ResourceManager.GetString("_b7d3b9ac_c2e8_4788_9596_1f298fc33d6b", resourceCulture);
            }
        }
        
        public static string _b7ddb8db_c4be_4b98_a73c_a225e48f2436 {
            get {
                return ResourceManager.GetString("_b7ddb8db_c4be_4b98_a73c_a225e48f2436", resourceCulture);
            }
        }
        
        public static string _b7ea11e4_3f98_4dfa_a970_ccea563af97a {
            get {
                return ResourceManager.GetString("_b7ea11e4_3f98_4dfa_a970_ccea563af97a", resourceCulture);
            }
        }
        
        public static string _b8184a9f_b385_4198_bf43_86187a8da430 {
            get {
                return ResourceManager.GetString("_b8184a9f_b385_4198_bf43_86187a8da430", resourceCulture);
            }
        }
        
        public static string _b82dc21b_76d8_4601_884e_1e1c976bf548 {
            get {
                return ResourceManager.GetString("_b82dc21b_76d8_4601_884e_1e1c976bf548", resourceCulture);
            }
        }
        
        public static string _b846b48a_50be_4506_83ce_5d050cc8da84 {
            get {
                return ResourceManager.GetString("_b846b48a_50be_4506_83ce_5d050cc8da84", resourceCulture);
            }
        }
        
        public static string _b8985ee6_a168_4589_be04_e764da71ee4f {
            get {
                return ResourceManager.GetString("_b8985ee6_a168_4589_be04_e764da71ee4f", resourceCulture);
            }
        }
        
        public static string _b8ee6282_4d20_4afa_8048_33a4f28b1b55 {
            get {
                return ResourceManager.GetString("_b8ee6282_4d20_4afa_8048_33a4f28b1b55", resourceCulture);
            }
        }
        
        public static string _b926ca1e_f0a1_446e_8e18_ef93d6597b0d {
            get {
                return ResourceManager.GetString("_b926ca1e_f0a1_446e_8e18_ef93d6597b0d", resourceCulture);
            }
        }
        
        public static string _b938f655_8cd2_4659_9e52_926a9b4741d7 {
            get {
                return ResourceManager.GetString("_b938f655_8cd2_4659_9e52_926a9b4741d7", resourceCulture);
            }
        }
        
        public static string _b9767388_b287_4afc_ad5f_ce8939787f8a {
            get {
                return ResourceManager.GetString("_b9767388_b287_4afc_ad5f_ce8939787f8a", resourceCulture);
            }
        }
        
        public static string _b983dfac_4371_42e4_b85a_83d37798ce8f {
            get {
                return ResourceManager.GetString("_b983dfac_4371_42e4_b85a_83d37798ce8f", resourceCulture);
            }
        }
        
        public static string _b9840dbc_a8a9_495f_9d30_cda4cc035941 {
            get {
                return ResourceManager.GetString("_b9840dbc_a8a9_495f_9d30_cda4cc035941", resourceCulture);
            }
        }
        
        public static string _b9b5f9c5_41f1_46cb_8f2d_3d9afb1e24c3 {
            get {
                return ResourceManager.GetString("_b9b5f9c5_41f1_46cb_8f2d_3d9afb1e24c3", resourceCulture);
            }
        }
        
        public static string _b9f1e72c_0c06_4cb9_9e41_b94ba84f926b {
            get {
                return ResourceManager.GetString("_b9f1e72c_0c06_4cb9_9e41_b94ba84f926b", resourceCulture);
            }
        }
        
        public static string _ba511660_11c0_4262_a665_8f482b6dd9b2 {
            get {
                return ResourceManager.GetString("_ba511660_11c0_4262_a665_8f482b6dd9b2", resourceCulture);
            }
        }
        
        public static string _ba5e0b01_9760_4767_adf5_3e42e21fa78e {
            get {
                return ResourceManager.GetString("_ba5e0b01_9760_4767_adf5_3e42e21fa78e", resourceCulture);
            }
        }
        
        public static string _ba632bfa_f985_4558_921b_2b2518ea396b {
            get {
                return ResourceManager.GetString("_ba632bfa_f985_4558_921b_2b2518ea396b", resourceCulture);
            }
        }
        
        public static string _ba837726_9419_47ff_840e_d712d7e5f7bb {
            get {
                return ResourceManager.GetString("_ba837726_9419_47ff_840e_d712d7e5f7bb", resourceCulture);
            }
        }
        
        public static string _ba9dfa15_2271_41c4_800b_ff686fb87bcc {
            get {
                return ResourceManager.GetString("_ba9dfa15_2271_41c4_800b_ff686fb87bcc", resourceCulture);
            }
        }
        
        public static string _baa03164_fab1_45ef_b36f_d4ac7c67ff26 {
            get {
                return ResourceManager.GetString("_baa03164_fab1_45ef_b36f_d4ac7c67ff26", resourceCulture);
            }
        }
        
        public static string _bab10bca_198e_4750_af37_c8087515a209 {
            get {
                return ResourceManager.GetString("_bab10bca_198e_4750_af37_c8087515a209", resourceCulture);
            }
        }
        
        public static string _bac8aa93_27af_4c29_b0db_8c126d051ed2 {
            get {
                return ResourceManager.GetString("_bac8aa93_27af_4c29_b0db_8c126d051ed2", resourceCulture);
            }
        }
        
        public static string _bb3f5374_f5e8_4809_9e07_453af5f680ea {
            get {
                return ResourceManager.GetString("_bb3f5374_f5e8_4809_9e07_453af5f680ea", resourceCulture);
            }
        }
        
        public static string _bb664bce_9043_4adf_95ce_8e63aa5c9496 {
            get {
                return ResourceManager.GetString("_bb664bce_9043_4adf_95ce_8e63aa5c9496", resourceCulture);
            }
        }
        
        public static string _bb833ebe_7c8b_4424_9a7a_8be3e5d17bf7 {
            get {
                return ResourceManager.GetString("_bb833ebe_7c8b_4424_9a7a_8be3e5d17bf7", resourceCulture);
            }
        }
        
        public static string _bbe3a7d9_318c_4463_97b5_8ab2ab5076a1 {
            get {
                return ResourceManager.GetString("_bbe3a7d9_318c_4463_97b5_8ab2ab5076a1", resourceCulture);
            }
        }
        
        public static string _bc180a2f_7c2e_4169_aa96_ea251a57ccc8 {
            get {
                return ResourceManager.GetString("_bc180a2f_7c2e_4169_aa96_ea251a57ccc8", resourceCulture);
            }
        }
        
        public static string _bc23f8c2_2f7e_44ec_bfdb_882d8665dba3 {
            get {
                return ResourceManager.GetString("_bc23f8c2_2f7e_44ec_bfdb_882d8665dba3", resourceCulture);
            }
        }
        
        public static string _bc4a2fe6_fb66_43a2_8837_f11c96cec9f7 {
            get {
                return ResourceManager.GetString("_bc4a2fe6_fb66_43a2_8837_f11c96cec9f7", resourceCulture);
            }
        }
        
        public static string _bcfebdfe_862e_4aeb_86e6_03702325a3b2 {
            get {
                return ResourceManager.GetString("_bcfebdfe_862e_4aeb_86e6_03702325a3b2", resourceCulture);
            }
        }
    }
}
