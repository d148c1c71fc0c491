namespace Elvobex.Tools {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse für die Suche nach lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {
        
        public static string _ed834187_7d65_4ffd_bd3c_cba2fe5cfc91 {
            get {
                return ResourceManager.GetString("_ed834187_7d65_4ffd_bd3c_cba2fe5cfc91", resourceCulture);
            }
        }
        
        public static string _ed95ad8c_6685_4fd1_aa43_8533e3902c0d {
            get {
                return ResourceManager.GetString("_ed95ad8c_6685_4fd1_aa43_8533e3902c0d", resourceCulture);
            }
        }
        
        public static string _ed9dde3d_f28d_4c49_9629_1e0f2a003e1f {
            get {
                return ResourceManager.GetString("_ed9dde3d_f28d_4c49_9629_1e0f2a003e1f", resourceCulture);
            }
        }
        
        public static string _eda1ceec_1c08_435f_b1b1_cabac026f042 {
            get {
                return ResourceManager.GetString("_eda1ceec_1c08_435f_b1b1_cabac026f042", resourceCulture);
            }
        }
        
        public static string _edb29559_53ea_4d25_ae4d_6c1c80d5a2f5 {
            get {
                return ResourceManager.GetString("_edb29559_53ea_4d25_ae4d_6c1c80d5a2f5", resourceCulture);
            }
        }
        
        public static string _edb9461d_c255_4348_812c_1862f0c49213 {
            get {
                return ResourceManager.GetString("_edb9461d_c255_4348_812c_1862f0c49213", resourceCulture);
            }
        }
        
        public static string _ede0ff21_bb2f_4d59_8117_afed2bef8355 {
            get {
                return ResourceManager.GetString("_ede0ff21_bb2f_4d59_8117_afed2bef8355", resourceCulture);
            }
        }
        
        public static string _edff4e18_ffa6_421b_9643_f6ff1fd5b982 {
            get {
                return ResourceManager.GetString("_edff4e18_ffa6_421b_9643_f6ff1fd5b982", resourceCulture);
            }
        }
        
        public static string _ee037d3a_ef59_43bd_a469_06d5a77effd2 {
            get {
                return ResourceManager.GetString("_ee037d3a_ef59_43bd_a469_06d5a77effd2", resourceCulture);
            }
        }
        
        public static string _ee09e45c_a93c_4e5c_8615_6ceedfabb288 {
            get {
                return ResourceManager.GetString("_ee09e45c_a93c_4e5c_8615_6ceedfabb288", resourceCulture);
            }
        }
        
        public static string _ee300373_d8a2_4ee5_ae36_4dff51476aac {
            get {
                return ResourceManager.GetString("_ee300373_d8a2_4ee5_ae36_4dff51476aac", resourceCulture);
            }
        }
        
        public static string _ee4f2f5f_1350_44b2_b575_ba6c5ec82b7a {
            get {
                return ResourceManager.GetString("_ee4f2f5f_1350_44b2_b575_ba6c5ec82b7a", resourceCulture);
            }
        }
        
        public static string _ee7be856_433c_45c8_a04e_30f570e94faa {
            get {
                return ResourceManager.GetString("_ee7be856_433c_45c8_a04e_30f570e94faa", resourceCulture);
            }
        }
        
        public static string _ee994bc5_8b6d_44be_9b17_59460373afab {
            get {
                return ResourceManager.GetString("_ee994bc5_8b6d_44be_9b17_59460373afab", resourceCulture);
            }
        }
        
        public static string _ee9978aa_bb61_45ee_ac84_8f583552c1b5 {
            get {
                return ResourceManager.GetString("_ee9978aa_bb61_45ee_ac84_8f583552c1b5", resourceCulture);
            }
        }
        
        public static string _ef1a60a5_1596_4654_b059_f0ad00589fdf {
            get {
                return ResourceManager.GetString("_ef1a60a5_1596_4654_b059_f0ad00589fdf", resourceCulture);
            }
        }
        
        public static string _ef22d388_ee8c_4d2b_a15d_de006b588ef7 {
            get {
                return ResourceManager.GetString("_ef22d388_ee8c_4d2b_a15d_de006b588ef7", resourceCulture);
            }
        }
        
        public static string _ef321866_451e_44ab_9e2e_698ec4c10add {
            get {
                return ResourceManager.GetString("_ef321866_451e_44ab_9e2e_698ec4c10add", resourceCulture);
            }
        }
        
        public static string _ef408ec6_13fe_4ae1_bed9_c022fbefac35 {
            get {
                return ResourceManager.GetString("_ef408ec6_13fe_4ae1_bed9_c022fbefac35", resourceCulture);
            }
        }
        
        public static string _EF4C88E7_2C3C_4C55_B271_EAD403EC839C {
            get {
                return ResourceManager.GetString("_EF4C88E7-2C3C-4C55-B271-EAD403EC839C", resourceCulture);
            }
        }
        
        public static string _ef52ecb6_a626_48c2_8469_3bda73b5b032 {
            get {
                return ResourceManager.GetString("_ef52ecb6_a626_48c2_8469_3bda73b5b032", resourceCulture);
            }
        }
        
        public static string _ef7b49aa_a4aa_495f_abfc_8eed78658319 {
            get {
                return ResourceManager.GetString("_ef7b49aa_a4aa_495f_abfc_8eed78658319", resourceCulture);
            }
        }
        
        public static string _ef9095a4_2534_4714_b58f_b7541ab13e5b {
            get {
                return ResourceManager.GetString("_ef9095a4_2534_4714_b58f_b7541ab13e5b", resourceCulture);
            }
        }
        
        public static string _efab11af_361a_4afa_b246_44ea45eca186 {
            get {
                return ResourceManager.GetString("_efab11af_361a_4afa_b246_44ea45eca186", resourceCulture);
            }
        }
        
        public static string _efad8524_7f93_485c_9e89_55f65d4553ca {
            get {
                return ResourceManager.GetString("_efad8524_7f93_485c_9e89_55f65d4553ca", resourceCulture);
            }
        }
        
        public static string _efd02e04_277b_4755_8f16_a2c324cec527 {
            get {
                return ResourceManager.GetString("_efd02e04_277b_4755_8f16_a2c324cec527", resourceCulture);
            }
        }
        
        public static string _efd0622e_7398_4704_9c12_7de223b62142 {
            get {
                return ResourceManager.GetString("_efd0622e_7398_4704_9c12_7de223b62142", resourceCulture);
            }
        }
        
        public static string _efd97353_ef76_4d49_821b_5c03e4121355 {
            get {
                return ResourceManager.GetString("_efd97353_ef76_4d49_821b_5c03e4121355", resourceCulture);
            }
        }
        
        public static string _eff2cd1e_a2f9_43cf_889a_aafaa69f38f9 {
            get {
                return ResourceManager.GetString("_eff2cd1e_a2f9_43cf_889a_aafaa69f38f9", resourceCulture);
            }
        }
        
        public static string _f03766af_29f7_49f9_abcb_e238fe80f6df {
            get {
                return ResourceManager.GetString("_f03766af_29f7_49f9_abcb_e238fe80f6df", resourceCulture);
            }
        }
        
        public static string _f03f17f8_03e0_42b5_b280_9e8b126fb117 {
            get {
                return ResourceManager.GetString("_f03f17f8_03e0_42b5_b280_9e8b126fb117", resourceCulture);
            }
        }
        
        public static string _f04fe19c_09c5_440b_9ec0_67890f709601 {
            get {
                return ResourceManager.GetString("_f04fe19c_09c5_440b_9ec0_67890f709601", resourceCulture);
            }
        }
        
        public static string _f0915087_3154_4288_a91e_1c056c112a67 {
            get {
                return ResourceManager.GetString("_f0915087_3154_4288_a91e_1c056c112a67", resourceCulture);
            }
        }
        
        public static string _f0abcd57_6c5e_49e0_baf6_2399ffe82bb4 {
            get {
                return ResourceManager.GetString("_f0abcd57_6c5e_49e0_baf6_2399ffe82bb4", resourceCulture);
            }
        }
        
        public static string _f0f9c71f_d2de_49a2_a404_ebc1852b833c {
            get {
                return ResourceManager.GetString("_f0f9c71f_d2de_49a2_a404_ebc1852b833c", resourceCulture);
            }
        }
        
        public static string _f0fc44d7_8801_4d09_b693_12def0b8ffd3 {
            get {
                return ResourceManager.GetString("_f0fc44d7_8801_4d09_b693_12def0b8ffd3", resourceCulture);
            }
        }
        
        public static string _f129f343_e28e_47cb_9772_31059af144ef {
            get {
                return ResourceManager.GetString("_f129f343_e28e_47cb_9772_31059af144ef", resourceCulture);
            }
        }
        
        public static string _f1320cf6_bf46_45e0_abd5_004c1da7ad35 {
            get {
                return ResourceManager.GetString("_f1320cf6_bf46_45e0_abd5_004c1da7ad35", resourceCulture);
            }
        }
        
        public static string _f16035c6_9d6b_4d8d_bf7e_29527b09ccf1 {
            get {
                return ResourceManager.GetString("_f16035c6_9d6b_4d8d_bf7e_29527b09ccf1", resourceCulture);
            }
        }
        
        public static string _f16b2a79_b9bf_44f7_9cfb_5a7a806c0f65 {
            get {
                return ResourceManager.GetString("_f16b2a79_b9bf_44f7_9cfb_5a7a806c0f65", resourceCulture);
            }
        }
        
        public static string _f1b36534_c9b3_4bde_80d1_9add700335f7 {
            get {
                return ResourceManager.GetString("_f1b36534_c9b3_4bde_80d1_9add700335f7", resourceCulture);
            }
        }
        
        public static string _f1bf89f3_91a9_4da3_82dc_e6952c4a4baf {
            get {
                return ResourceManager.GetString("_f1bf89f3_91a9_4da3_82dc_e6952c4a4baf", resourceCulture);
            }
        }
        
        public static string _f20c56d5_b239_4583_a616_7406a4c63790 {
            get {
                return ResourceManager.GetString("_f20c56d5_b239_4583_a616_7406a4c63790", resourceCulture);
            }
        }
        
        public static string _f217167b_4f7e_49be_9c74_f49bb0bf424d {
            get {
                return ResourceManager.GetString("_f217167b_4f7e_49be_9c74_f49bb0bf424d", resourceCulture);
            }
        }
        
        public static string _f2245706_24d6_4ae2_8f89_9a0cb2b4fa1b {
            get {
                return ResourceManager.GetString("_f2245706_24d6_4ae2_8f89_9a0cb2b4fa1b", resourceCulture);
            }
        }
        
        public static string _f2250810_bb8d_4ee4_941d_c5cf449658c7 {
            get {
                return ResourceManager.GetString("_f2250810_bb8d_4ee4_941d_c5cf449658c7", resourceCulture);
            }
        }
        
        public static string _f22f3e38_ceb5_4dd0_9eba_6f22af60bd38 {
            get {
                return ResourceManager.GetString("_f22f3e38_ceb5_4dd0_9eba_6f22af60bd38", resourceCulture);
            }
        }
        
        public static string _f23ddf5d_4f32_42eb_a4c9_daa2fc776857 {
            get {
                return ResourceManager.GetString("_f23ddf5d_4f32_42eb_a4c9_daa2fc776857", resourceCulture);
            }
        }
        
        public static string _F25970E8_0061_4A0C_B0AE_1CDAF2C9EBC8 {
            get {
                return ResourceManager.GetString("_F25970E8-0061-4A0C-B0AE-1CDAF2C9EBC8", resourceCulture);
            }
        }
        
        public static string _f25992b1_cf20_48b1_824f_51f4762191b3 {
            get {
                return ResourceManager.GetString("_f25992b1_cf20_48b1_824f_51f4762191b3", resourceCulture);
            }
        }
        
        public static string _f2755a66_67ed_4a1f_9f6f_114aaf7df2f6 {
            get {
                return ResourceManager.GetString("_f2755a66_67ed_4a1f_9f6f_114aaf7df2f6", resourceCulture);
            }
        }
        
        public static string _f2913a19_e0de_4f36_90bc_689e4c080d5c {
            get {
                return ResourceManager.GetString("_f2913a19_e0de_4f36_90bc_689e4c080d5c", resourceCulture);
            }
        }
        
        public static string _f2ac1910_a5aa_497c_be31_9dd6d2574dd4 {
            get {
                return ResourceManager.GetString("_f2ac1910_a5aa_497c_be31_9dd6d2574dd4", resourceCulture);
            }
        }
        
        public static string _f2ae6964_d1f7_48de_9c80_bab3b9cc99e1 {
            get {
                return ResourceManager.GetString("_f2ae6964_d1f7_48de_9c80_bab3b9cc99e1", resourceCulture);
            }
        }
        
        public static string _F2ECCFFB_5592_4AEC_B234_1193FBBE54E1 {
            get {
                return ResourceManager.GetString("_F2ECCFFB-5592-4AEC-B234-1193FBBE54E1", resourceCulture);
            }
        }
        
        public static string _f31bab54_af88_44cd_af25_43ffd2eeaba6 {
            get {
                return ResourceManager.GetString("_f31bab54_af88_44cd_af25_43ffd2eeaba6", resourceCulture);
            }
        }
        
        public static string _f331cba9_6bf1_46ac_b365_c1ef22fc372f {
            get {
                return ResourceManager.GetString("_f331cba9_6bf1_46ac_b365_c1ef22fc372f", resourceCulture);
            }
        }
        
        public static string _f33a7950_3b4e_4fd8_bc11_06054758ea34 {
            get {
                return ResourceManager.GetString("_f33a7950_3b4e_4fd8_bc11_06054758ea34", resourceCulture);
            }
        }
        
        public static string _f340616e_49a9_4d4b_8528_949827e4d791 {
            get {
                return ResourceManager.GetString("_f340616e_49a9_4d4b_8528_949827e4d791", resourceCulture);
            }
        }
        
        public static string _f37eaf3b_021f_41f2_901b_75a185cbc2ac {
            get {
                return ResourceManager.GetString("_f37eaf3b_021f_41f2_901b_75a185cbc2ac", resourceCulture);
            }
        }
        
        public static string _f3826ffb_7094_4150_b7f5_5f1a45ba34ed {
            get {
                return ResourceManager.GetString("_f3826ffb_7094_4150_b7f5_5f1a45ba34ed", resourceCulture);
            }
        }
        
        public static string _f384a8e6_4fe9_4e89_8be2_eb410d671996 {
            get {
                return ResourceManager.GetString("_f384a8e6_4fe9_4e89_8be2_eb410d671996", resourceCulture);
            }
        }
        
        public static string _f387b46b_c89e_4c09_b005_d54460b9ecbc {
            get {
                return ResourceManager.GetString("_f387b46b_c89e_4c09_b005_d54460b9ecbc", resourceCulture);
            }
        }
        
        public static string _f38e40d9_5fc1_42f8_9d0e_7d9798004c10 {
            get {
                return ResourceManager.GetString("_f38e40d9_5fc1_42f8_9d0e_7d9798004c10", resourceCulture);
            }
        }
        
        public static string _f3dbdb65_def2_4efa_9c07_a968c7e5a613 {
            get {
                return ResourceManager.GetString("_f3dbdb65_def2_4efa_9c07_a968c7e5a613", resourceCulture);
            }
        }
        
        public static string _f3dc6b81_7faa_49b4_8ca3_dfb2c2cbebfe {
            get {
                return ResourceManager.GetString("_f3dc6b81_7faa_49b4_8ca3_dfb2c2cbebfe", resourceCulture);
            }
        }
        
        public static string _f3ff570d_0052_4d47_93c3_fb11c8fdf2a8 {
            get {
                return ResourceManager.GetString("_f3ff570d_0052_4d47_93c3_fb11c8fdf2a8", resourceCulture);
            }
        }
        
        public static string _f418bb67_87d7_4866_8492_005094457483 {
            get {
                return ResourceManager.GetString("_f418bb67_87d7_4866_8492_005094457483", resourceCulture);
            }
        }
        
        public static string _f44f33f3_5cd0_4a85_b77e_ddfb66b54d12 {
            get {
                return ResourceManager.GetString("_f44f33f3_5cd0_4a85_b77e_ddfb66b54d12", resourceCulture);
            }
        }
        
        public static string _f466d9f1_d7e1_47b6_91a6_631177e7eac8 {
            get {
                return ResourceManager.GetString("_f466d9f1_d7e1_47b6_91a6_631177e7eac8", resourceCulture);
            }
        }
        
        public static string _f4b6c71d_d993_4fb4_8742_ed22d2f0a00f {
            get {
                return ResourceManager.GetString("_f4b6c71d_d993_4fb4_8742_ed22d2f0a00f", resourceCulture);
            }
        }
        
        public static string _f4b88111_e566_49b6_9a2b_f39b09ec1b9c {
            get {
                return ResourceManager.GetString("_f4b88111_e566_49b6_9a2b_f39b09ec1b9c", resourceCulture);
            }
        }
        
        public static string _f4deb82a_c14a_445b_aec1_92355dff6b3e {
            get {
                return ResourceManager.GetString("_f4deb82a_c14a_445b_aec1_92355dff6b3e", resourceCulture);
            }
        }
        
        public static string _f4e9434f_fdfe_4b9c_979e_777c0e5b4333 {
            get {
                return ResourceManager.GetString("_f4e9434f_fdfe_4b9c_979e_777c0e5b4333", resourceCulture);
            }
        }
        
        public static string _f4f8930c_a2ac_41a4_801f_a3df3b49010f {
            get {
                return ResourceManager.GetString("_f4f8930c_a2ac_41a4_801f_a3df3b49010f", resourceCulture);
            }
        }
        
        public static string _F4FDB569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_F4FDB569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _f539b8f2_c1be_40b6_a26b_e3f2c59c5e0c {
            get {
                return ResourceManager.GetString("_f539b8f2_c1be_40b6_a26b_e3f2c59c5e0c", resourceCulture);
            }
        }
        
        public static string _f5461347_824e_4977_8933_9520f8194007 {
            get {
                return ResourceManager.GetString("_f5461347_824e_4977_8933_9520f8194007", resourceCulture);
            }
        }
        
        public static string _f54bd9eb_5d1f_4312_a01b_e9701e61d108 {
            get {
                return ResourceManager.GetString("_f54bd9eb_5d1f_4312_a01b_e9701e61d108", resourceCulture);
            }
        }
        
        public static string _f5546e19_dae5_46a3_9841_2aa127fbfd1a {
            get {
                return ResourceManager.GetString("_f5546e19_dae5_46a3_9841_2aa127fbfd1a", resourceCulture);
            }
        }
        
        public static string _f5625e15_0f4c_4b0e_8d47_c86277508f68 {
            get {
                return ResourceManager.GetString("_f5625e15_0f4c_4b0e_8d47_c86277508f68", resourceCulture);
            }
        }
        
        public static string _f5718968_37b0_4dd0_806a_fdcc729b80a4 {
            get {
                return ResourceManager.GetString("_f5718968_37b0_4dd0_806a_fdcc729b80a4", resourceCulture);
            }
        }
        
        public static string _f589bbef_f219_4aaf_94e8_7206eb3ad4c8 {
            get {
                return ResourceManager.GetString("_f589bbef_f219_4aaf_94e8_7206eb3ad4c8", resourceCulture);
            }
        }
        
        public static string _f5d3b1ff_0333_4804_b049_a6c69ba93224 {
            get {
                return ResourceManager.GetString("_f5d3b1ff_0333_4804_b049_a6c69ba93224", resourceCulture);
            }
        }
        
        public static string _F5FDB569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_F5FDB569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _f5fdcff9_c7cf_46aa_8364_daa73e8a7a20 {
            get {
                return ResourceManager.GetString("_f5fdcff9_c7cf_46aa_8364_daa73e8a7a20", resourceCulture);
            }
        }
        
        public static string _f6319c1a_636d_4d9d_a2f3_f5cc8031ffa7 {
            get {
                return ResourceManager.GetString("_f6319c1a_636d_4d9d_a2f3_f5cc8031ffa7", resourceCulture);
            }
        }
        
        public static string _f63a8d35_061b_45a5_a0a1_786543ad1f60 {
            get {
                return ResourceManager.GetString("_f63a8d35_061b_45a5_a0a1_786543ad1f60", resourceCulture);
            }
        }
        
        public static string _f64b71ee_c414_44cb_81be_95d71c570ffe {
            get {
                return ResourceManager.GetString("_f64b71ee_c414_44cb_81be_95d71c570ffe", resourceCulture);
            }
        }
        
        public static string _f66a6e67_3780_4704_a620_0ae9b2c2dbd6 {
            get {
                return ResourceManager.GetString("_f66a6e67_3780_4704_a620_0ae9b2c2dbd6", resourceCulture);
            }
        }
        
        public static string _f66c269e_6f8a_4b10_95d1_ccb30e0c21ce {
            get {
                return ResourceManager.GetString("_f66c269e_6f8a_4b10_95d1_ccb30e0c21ce", resourceCulture);
            }
        }
        
        public static string _f6742abf_ed27_48fe_9bf9_ab00fb3738b9 {
            get {
                return ResourceManager.GetString("_f6742abf_ed27_48fe_9bf9_ab00fb3738b9", resourceCulture);
            }
        }
        
        public static string _f6993f3d_f4c3_468e_8061_3cd05faa3c7e {
            get {
                return ResourceManager.GetString("_f6993f3d_f4c3_468e_8061_3cd05faa3c7e", resourceCulture);
            }
        }
        
        public static string _f6a1edb2_f66a_4ef0_be21_7bf68522f17a {
            get {
                return ResourceManager.GetString("_f6a1edb2_f66a_4ef0_be21_7bf68522f17a", resourceCulture);
            }
        }
        
        public static string _f6a3811c_cb81_4f37_8abd_09826a83c32b {
            get {
                return ResourceManager.GetString("_f6a3811c_cb81_4f37_8abd_09826a83c32b", resourceCulture);
            }
        }
        
        public static string _f6e86987_6b06_4fa4_8089_789ed15d0b0e {
            get {
                return ResourceManager.GetString("_f6e86987_6b06_4fa4_8089_789ed15d0b0e", resourceCulture);
            }
        }
        
        public static string _F6FDB569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_F6FDB569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _f7306594_9763_4c4a_a44f_929a2d6c0fa5 {
            get {
                return ResourceManager.GetString("_f7306594_9763_4c4a_a44f_929a2d6c0fa5", resourceCulture);
            }
        }
        
        public static string _f76499ab_3dff_45ac_86bf_4170e2f6e8e0 {
            get {
                return ResourceManager.GetString("_f76499ab_3dff_45ac_86bf_4170e2f6e8e0", resourceCulture);
            }
        }
        
        public static string _f77e8460_23b7_4d13_b086_2ee4abf3e379 {
            get {
                return ResourceManager.GetString("_f77e8460_23b7_4d13_b086_2ee4abf3e379", resourceCulture);
            }
        }
        
        public static string _f7a5fd08_a20c_4ad1_a5a4_3e5baf284fbd {
            get {
                return ResourceManager.GetString("_f7a5fd08_a20c_4ad1_a5a4_3e5baf284fbd", resourceCulture);
            }
        }
        
        public static string _f7c2269d_c6e7_4657_ae4b_1f6a98775e0c {
            get {
                return ResourceManager.GetString("_f7c2269d_c6e7_4657_ae4b_1f6a98775e0c", resourceCulture);
            }
        }
        
        public static string _f7df051e_e436_46c2_928e_a93532377528 {
            get {
                return ResourceManager.GetString("_f7df051e_e436_46c2_928e_a93532377528", resourceCulture);
            }
        }
        
        public static string _F7F74348_97E7_4637_BC9E_E5FACED15381 {
            get {
                return ResourceManager.GetString("_F7F74348-97E7-4637-BC9E-E5FACED15381", resourceCulture);
            }
        }
        
        public static string _F7FDB569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_F7FDB569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _f809cadf_8a0e_423a_876d_db937c7ef732 {
            get {
                return ResourceManager.GetString("_f809cadf_8a0e_423a_876d_db937c7ef732", resourceCulture);
            }
        }
        
        public static string _f849d180_1265_42d7_8b82_29cccb889e77 {
            get {
                return ResourceManager.GetString("_f849d180_1265_42d7_8b82_29cccb889e77", resourceCulture);
            }
        }
        
        public static string _f87bebbf_a414_4b07_b34b_277392376006 {
            get {
                return ResourceManager.GetString("_f87bebbf_a414_4b07_b34b_277392376006", resourceCulture);
            }
        }
        
        public static string _f880f4e1_e281_4591_b875_eec85e2f6a9c {
            get {
                return ResourceManager.GetString("_f880f4e1_e281_4591_b875_eec85e2f6a9c", resourceCulture);
            }
        }
        
        public static string _f8833a24_b74d_44f4_83d7_53a7d215a62e {
            get {
                return ResourceManager.GetString("_f8833a24_b74d_44f4_83d7_53a7d215a62e", resourceCulture);
            }
        }
        
        public static string _f88619bc_b39c_4f7b_b5b6_c6983785e60b {
            get {
                return ResourceManager.GetString("_f88619bc_b39c_4f7b_b5b6_c6983785e60b", resourceCulture);
            }
        }
        
        public static string _f88af89d_0648_40b8_b9c8_c22ca5e41b3f {
            get {
                return ResourceManager.GetString("_f88af89d_0648_40b8_b9c8_c22ca5e41b3f", resourceCulture);
            }
        }
        
        public static string _f89a0db0_da24_4812_bd78_906696f3c76d {
            get {
                return ResourceManager.GetString("_f89a0db0_da24_4812_bd78_906696f3c76d", resourceCulture);
            }
        }
        
        public static string _f8a4affa_01aa_47db_bac2_d522639d6161 {
            get {
                return ResourceManager.GetString("_f8a4affa_01aa_47db_bac2_d522639d6161", resourceCulture);
            }
        }
        
        public static string _f8c3de0c_ded2_4384_9c0a_cae7090e1c9e {
            get {
                return ResourceManager.GetString("_f8c3de0c_ded2_4384_9c0a_cae7090e1c9e", resourceCulture);
            }
        }
        
        public static string _f91a7871_02d3_4255_af5d_2efd440a2e67 {
            get {
                return ResourceManager.GetString("_f91a7871_02d3_4255_af5d_2efd440a2e67", resourceCulture);
            }
        }
        
        public static string _f92ee17c_bcb2_4252_b5a9_0ef322189775 {
            get {
                return ResourceManager.GetString("_f92ee17c_bcb2_4252_b5a9_0ef322189775", resourceCulture);
            }
        }
        
        public static string _f93fa062_7842_492e_80b6_9f9bcc2c62f1 {
            get {
                return ResourceManager.GetString("_f93fa062_7842_492e_80b6_9f9bcc2c62f1", resourceCulture);
            }
        }
        
        public static string _f9532053_6b91_4fd5_83b8_46c2cac20f38 {
            get {
                return ResourceManager.GetString("_f9532053_6b91_4fd5_83b8_46c2cac20f38", resourceCulture);
            }
        }
        
        public static string _f97f28ac_6d77_4b02_a57a_80ffa0ff78d7 {
            get {
                return ResourceManager.GetString("_f97f28ac_6d77_4b02_a57a_80ffa0ff78d7", resourceCulture);
            }
        }
        
        public static string _f985a1aa_1e5b_45ab_acc5_18e670371139 {
            get {
                return ResourceManager.GetString("_f985a1aa_1e5b_45ab_acc5_18e670371139", resourceCulture);
            }
        }
        
        public static string _f9b5cd16_f26e_4c9e_b72e_776c14de3760 {
            get {
                return ResourceManager.GetString("_f9b5cd16_f26e_4c9e_b72e_776c14de3760", resourceCulture);
            }
        }
        
        public static string _F9C4DA69_0A74_4928_8662_69C611D73124 {
            get {
                return ResourceManager.GetString("_F9C4DA69-0A74-4928-8662-69C611D73124", resourceCulture);
            }
        }
        
        public static string _f9ec57e1_d191_464b_a127_4b97a48c6dc3 {
            get {
                return ResourceManager.GetString("_f9ec57e1_d191_464b_a127_4b97a48c6dc3", resourceCulture);
            }
        }
        
        public static string _fa4164a2_1e19_4f29_b43b_765632838016 {
            get {
                return ResourceManager.GetString("_fa4164a2_1e19_4f29_b43b_765632838016", resourceCulture);
            }
        }
        
        public static string _fa4360f5_4adc_46d1_ae95_4f238b8b957e {
            get {
                return ResourceManager.GetString("_fa4360f5_4adc_46d1_ae95_4f238b8b957e", resourceCulture);
            }
        }
        
        public static string _fa7a78f7_edc7_45d6_917b_95f475bc5e22 {
            get {
                return ResourceManager.GetString("_fa7a78f7_edc7_45d6_917b_95f475bc5e22", resourceCulture);
            }
        }
        
        public static string _fa9e2813_16ad_4f46_bae6_f06ad090cdeb {
            get {
                return ResourceManager.GetString("_fa9e2813_16ad_4f46_bae6_f06ad090cdeb", resourceCulture);
            }
        }
        
        public static string _faa292ff_67ec_4c56_9bd9_b10df18db5ec {
            get {
                return ResourceManager.GetString("_faa292ff_67ec_4c56_9bd9_b10df18db5ec", resourceCulture);
            }
        }
        
        public static string _facbe657_efaa_42c5_91ad_58e4ec11909d {
            get {
                return ResourceManager.GetString("_facbe657_efaa_42c5_91ad_58e4ec11909d", resourceCulture);
            }
        }
        
        public static string _fae1f357_4df0_4760_ba4c_313e111f3233 {
            get {
                return ResourceManager.GetString("_fae1f357_4df0_4760_ba4c_313e111f3233", resourceCulture);
            }
        }
        
        public static string _fb0d90c8_0781_4ba8_8da1_909f596c94ca {
            get {
                return ResourceManager.GetString("_fb0d90c8_0781_4ba8_8da1_909f596c94ca", resourceCulture);
            }
        }
        
        public static string _fb12b253_298c_46f4_b7b9_82c7a342de6c {
            get {
                return ResourceManager.GetString("_fb12b253_298c_46f4_b7b9_82c7a342de6c", resourceCulture);
            }
        }
        
        public static string _fb239ffa_d34c_42ac_8f37_4b421b318162 {
            get {
                return ResourceManager.GetString("_fb239ffa_d34c_42ac_8f37_4b421b318162", resourceCulture);
            }
        }
        
        public static string _fb4b820c_9485_4de2_8655_a9064427e366 {
            get {
                return ResourceManager.GetString("_fb4b820c_9485_4de2_8655_a9064427e366", resourceCulture);
            }
        }
        
        public static string _fb7d4aa8_5a2d_4f77_9e83_fe29df7be4e4 {
            get {
                return ResourceManager.GetString("_fb7d4aa8_5a2d_4f77_9e83_fe29df7be4e4", resourceCulture);
            }
        }
        
        public static string _fb96cbcb_c3ab_4856_9094_fee316a74d85 {
            get {
                return ResourceManager.GetString("_fb96cbcb_c3ab_4856_9094_fee316a74d85", resourceCulture);
            }
        }
        
        public static string _fb989e64_a7e8_4007_ac0a_656514e43fd4 {
            get {
                return ResourceManager.GetString("_fb989e64_a7e8_4007_ac0a_656514e43fd4", resourceCulture);
            }
        }
        
        public static string _fbdce86f_f9fa_4785_9bb3_ab8590cb7449 {
            get {
                return ResourceManager.GetString("_fbdce86f_f9fa_4785_9bb3_ab8590cb7449", resourceCulture);
            }
        }
        
        public static string _fbeae343_19e3_451b_b9ab_ecd81e2e429a {
            get {
                return ResourceManager.GetString("_fbeae343_19e3_451b_b9ab_ecd81e2e429a", resourceCulture);
            }
        }
    }
}
