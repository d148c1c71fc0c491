namespace Elvobex.Tools {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elvobex.Tools.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string __04431da0_07a1_49c2_adfb_7b9fd8a3db3c {
            get {
                return ResourceManager.GetString("__04431da0_07a1_49c2_adfb_7b9fd8a3db3c", resourceCulture);
            }
        }
        
        public static string __04453565_c2c5_4096_9044_36013e4618fd {
            get {
                return ResourceManager.GetString("__04453565_c2c5_4096_9044_36013e4618fd", resourceCulture);
            }
        }
        
        public static string __0b27f2ed_022c_45c0_b87a_c69815eefbda {
            get {
                return ResourceManager.GetString("__0b27f2ed_022c_45c0_b87a_c69815eefbda", resourceCulture);
            }
        }
        
        public static string __1166d7fd_4303_46ec_9325_05b966f34fd5 {
            get {
                return ResourceManager.GetString("__1166d7fd_4303_46ec_9325_05b966f34fd5", resourceCulture);
            }
        }
        
        public static string __139b7eda_9b67_4ff1_a6ea_bd2371b27cbd {
            get {
                return ResourceManager.GetString("__139b7eda_9b67_4ff1_a6ea_bd2371b27cbd", resourceCulture);
            }
        }
        
        public static string __1712646c_53c5_4df6_b864_e098e2f1476a {
            get {
                return ResourceManager.GetString("__1712646c_53c5_4df6_b864_e098e2f1476a", resourceCulture);
            }
        }
        
        public static string __1bed43e6_a1be_45de_aed6_ee21585c7491 {
            get {
                return ResourceManager.GetString("__1bed43e6_a1be_45de_aed6_ee21585c7491", resourceCulture);
            }
        }
        
        public static string __29e29b63_adfb_4045_898e_abf3646bf522 {
            get {
                return ResourceManager.GetString("__29e29b63_adfb_4045_898e_abf3646bf522", resourceCulture);
            }
        }
        
        public static string __2a23ba52_2cc4_466e_99af_46e1969111a8 {
            get {
                return ResourceManager.GetString("__2a23ba52_2cc4_466e_99af_46e1969111a8", resourceCulture);
            }
        }
        
        public static string __2dea0b26_9cb8_4b7f_80b7_473c5285690b {
            get {
                return ResourceManager.GetString("__2dea0b26_9cb8_4b7f_80b7_473c5285690b", resourceCulture);
            }
        }
        
        public static string __2f358d03_c08a_4b8c_b354_43bd266d47f6 {
            get {
                return ResourceManager.GetString("__2f358d03_c08a_4b8c_b354_43bd266d47f6", resourceCulture);
            }
        }
        
        public static string __34635dee_bdef_45ef_a196_4c5466a14b06 {
            get {
                return ResourceManager.GetString("__34635dee_bdef_45ef_a196_4c5466a14b06", resourceCulture);
            }
        }
        
        public static string __367af4b8_ece2_4fdf_bbb7_f718b9b0aa9c {
            get {
                return ResourceManager.GetString("__367af4b8_ece2_4fdf_bbb7_f718b9b0aa9c", resourceCulture);
            }
        }
        
        public static string __3d5535e2_6fd1_45d8_a9f1_5a9410888c2e {
            get {
                return ResourceManager.GetString("__3d5535e2_6fd1_45d8_a9f1_5a9410888c2e", resourceCulture);
            }
        }
        
        public static string __3daf5c8e_9b1a_4089_874a_f6bad8ec563a {
            get {
                return ResourceManager.GetString("__3daf5c8e_9b1a_4089_874a_f6bad8ec563a", resourceCulture);
            }
        }
        
        public static string __3fedb419_22d0_44e7_9b5a_8044723ed5b3 {
            get {
                return ResourceManager.GetString("__3fedb419_22d0_44e7_9b5a_8044723ed5b3", resourceCulture);
            }
        }
        
        public static string __43b2bb84_725e_42bb_8c49_265e9874c79d {
            get {
                return ResourceManager.GetString("__43b2bb84_725e_42bb_8c49_265e9874c79d", resourceCulture);
            }
        }
        
        public static string __497f578e_fc90_4657_81ac_7096ae1f2d87 {
            get {
                return ResourceManager.GetString("__497f578e_fc90_4657_81ac_7096ae1f2d87", resourceCulture);
            }
        }
        
        public static string __4ca7c37d_d74f_4441_bb27_28d097751051 {
            get {
                return ResourceManager.GetString("__4ca7c37d_d74f_4441_bb27_28d097751051", resourceCulture);
            }
        }
        
        public static string __4f559695_5c0a_4f9a_b277_9126fabee609 {
            get {
                return ResourceManager.GetString("__4f559695_5c0a_4f9a_b277_9126fabee609", resourceCulture);
            }
        }
        
        public static string __55c1fe40_1bf2_4844_aab3_11da9cc85064 {
            get {
                return ResourceManager.GetString("__55c1fe40_1bf2_4844_aab3_11da9cc85064", resourceCulture);
            }
        }
        
        public static string __5a7daa5a_6307_4f0c_b33e_47a088dabd42 {
            get {
                return ResourceManager.GetString("__5a7daa5a_6307_4f0c_b33e_47a088dabd42", resourceCulture);
            }
        }
        
        public static string __5c453948_819c_4bce_ae97_849fb25b9efe {
            get {
                return ResourceManager.GetString("__5c453948_819c_4bce_ae97_849fb25b9efe", resourceCulture);
            }
        }
        
        public static string __5eaa46fb_f619_44a1_a4be_0f42dff01f65 {
            get {
                return ResourceManager.GetString("__5eaa46fb_f619_44a1_a4be_0f42dff01f65", resourceCulture);
            }
        }
        
        public static string __627f2383_e605_4ad4_89bb_f89385ca11a7 {
            get {
                return ResourceManager.GetString("__627f2383_e605_4ad4_89bb_f89385ca11a7", resourceCulture);
            }
        }
        
        public static string __64f897ec_0aaa_4797_a2df_6023126b8659 {
            get {
                return ResourceManager.GetString("__64f897ec_0aaa_4797_a2df_6023126b8659", resourceCulture);
            }
        }
        
        public static string __67e3fe27_4a38_4082_9639_2a35c9d1de9f {
            get {
                return ResourceManager.GetString("__67e3fe27_4a38_4082_9639_2a35c9d1de9f", resourceCulture);
            }
        }
        
        public static string __6aef4148_1071_44b9_8007_794fcc5959df {
            get {
                return ResourceManager.GetString("__6aef4148_1071_44b9_8007_794fcc5959df", resourceCulture);
            }
        }
        
        public static string __6d195323_5446_436b_9975_249a083d9c60 {
            get {
                return ResourceManager.GetString("__6d195323_5446_436b_9975_249a083d9c60", resourceCulture);
            }
        }
        
        public static string __7022699a_088e_4ad9_8bef_b25246dbc4d9 {
            get {
                return ResourceManager.GetString("__7022699a_088e_4ad9_8bef_b25246dbc4d9", resourceCulture);
            }
        }
        
        public static string __70eea042_7d10_465c_b4d7_b31f18509ecb {
            get {
                return ResourceManager.GetString("__70eea042_7d10_465c_b4d7_b31f18509ecb", resourceCulture);
            }
        }
        
        public static string __771b2277_ff70_4924_bb43_a44d0d48a91e {
            get {
                return ResourceManager.GetString("__771b2277_ff70_4924_bb43_a44d0d48a91e", resourceCulture);
            }
        }
        
        public static string __7daa01e5_b893_4043_b9b2_65b077112895 {
            get {
                return ResourceManager.GetString("__7daa01e5_b893_4043_b9b2_65b077112895", resourceCulture);
            }
        }
        
        public static string __7df70db3_0300_4f24_a196_8439a095aab4 {
            get {
                return ResourceManager.GetString("__7df70db3_0300_4f24_a196_8439a095aab4", resourceCulture);
            }
        }
        
        public static string __84d8d3dc_fd84_4cea_b70f_8e8f1ee152d1 {
            get {
                return ResourceManager.GetString("__84d8d3dc_fd84_4cea_b70f_8e8f1ee152d1", resourceCulture);
            }
        }
        
        public static string __8c74ff88_9274_468a_8096_9284466fa6e4 {
            get {
                return ResourceManager.GetString("__8c74ff88_9274_468a_8096_9284466fa6e4", resourceCulture);
            }
        }
        
        public static string __96d06110_c195_43ba_823b_1df033a04b8a {
            get {
                return ResourceManager.GetString("__96d06110_c195_43ba_823b_1df033a04b8a", resourceCulture);
            }
        }
        
        public static string __9c34281d_8566_4ba6_9ab4_89087d8121b6 {
            get {
                return ResourceManager.GetString("__9c34281d_8566_4ba6_9ab4_89087d8121b6", resourceCulture);
            }
        }
        
        public static string __9ce6ca15_3e04_4035_98c8_436e55609fb0 {
            get {
                return ResourceManager.GetString("__9ce6ca15_3e04_4035_98c8_436e55609fb0", resourceCulture);
            }
        }
        
        public static string __a413eb94_46ee_4eac_8498_d9539e9b0cd6 {
            get {
                return ResourceManager.GetString("__a413eb94_46ee_4eac_8498_d9539e9b0cd6", resourceCulture);
            }
        }
        
        public static string __a53d8d8a_a50a_43d9_afdf_8029b9421a29 {
            get {
                return ResourceManager.GetString("__a53d8d8a_a50a_43d9_afdf_8029b9421a29", resourceCulture);
            }
        }
        
        public static string __a6ae6ac8_384c_43b0_a32c_66424e7b89e3 {
            get {
                return ResourceManager.GetString("__a6ae6ac8_384c_43b0_a32c_66424e7b89e3", resourceCulture);
            }
        }
        
        public static string __af71022e_bee8_43b7_8811_54555a69e5f1 {
            get {
                return ResourceManager.GetString("__af71022e_bee8_43b7_8811_54555a69e5f1", resourceCulture);
            }
        }
        
        public static string __b3abb8e2_572c_4217_9ad2_86b5f792e524 {
            get {
                return ResourceManager.GetString("__b3abb8e2_572c_4217_9ad2_86b5f792e524", resourceCulture);
            }
        }
        
        public static string __b923de6f_2ba3_4cd8_baf3_75704b362c8c {
            get {
                return ResourceManager.GetString("__b923de6f_2ba3_4cd8_baf3_75704b362c8c", resourceCulture);
            }
        }
        
        public static string __bcef94ab_cc85_4f16_aad9_a544ea5ff858 {
            get {
                return ResourceManager.GetString("__bcef94ab_cc85_4f16_aad9_a544ea5ff858", resourceCulture);
            }
        }
        
        public static string __bd5e216e_4468_490e_8801_29a585d0b0ff {
            get {
                return ResourceManager.GetString("__bd5e216e_4468_490e_8801_29a585d0b0ff", resourceCulture);
            }
        }
        
        public static string __c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8 {
            get {
                return ResourceManager.GetString("__c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8", resourceCulture);
            }
        }
        
        public static string __c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8_1 {
            get {
                return ResourceManager.GetString("__c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8_1", resourceCulture);
            }
        }
        
        public static string __c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8_2 {
            get {
                return ResourceManager.GetString("__c0c691ed_c7e7_47aa_9b3b_e0e6c85174f8_2", resourceCulture);
            }
        }
        
        public static string __cb797e17_e0dd_46a2_9203_c8c2d390b00d {
            get {
                return ResourceManager.GetString("__cb797e17_e0dd_46a2_9203_c8c2d390b00d", resourceCulture);
            }
        }
        
        public static string __ce46f4a1_821f_4129_8c61_df08b3f3419d {
            get {
                return ResourceManager.GetString("__ce46f4a1_821f_4129_8c61_df08b3f3419d", resourceCulture);
            }
        }
        
        public static string __cfcf7f4f_995b_4f9f_9428_c54a35fe64a4 {
            get {
                return ResourceManager.GetString("__cfcf7f4f_995b_4f9f_9428_c54a35fe64a4", resourceCulture);
            }
        }
        
        public static string __e1676ebf_d292_49cb_8d54_cd557688f257 {
            get {
                return ResourceManager.GetString("__e1676ebf_d292_49cb_8d54_cd557688f257", resourceCulture);
            }
        }
        
        public static string __e18b0563_2e7e_4a25_96df_6da162fdfda8 {
            get {
                return ResourceManager.GetString("__e18b0563_2e7e_4a25_96df_6da162fdfda8", resourceCulture);
            }
        }
        
        public static string __f309daeb_160c_40ea_9854_9cc24e75fac8 {
            get {
                return ResourceManager.GetString("__f309daeb_160c_40ea_9854_9cc24e75fac8", resourceCulture);
            }
        }
        
        public static string __f31bab54_af88_44cd_af25_43ffd2eeaba6 {
            get {
                return ResourceManager.GetString("__f31bab54_af88_44cd_af25_43ffd2eeaba6", resourceCulture);
            }
        }
        
        public static string __fc99cde3_71de_427e_ab0e_7f6cc71e1acc {
            get {
                return ResourceManager.GetString("__fc99cde3_71de_427e_ab0e_7f6cc71e1acc", resourceCulture);
            }
        }
        
        public static string __g31bab54_af88_44cd_af25_43ffd2eeaba6 {
            get {
                return ResourceManager.GetString("__g31bab54_af88_44cd_af25_43ffd2eeaba6", resourceCulture);
            }
        }
        
        public static string _00182b1f_02c3_4369_8621_d4722b651cd2 {
            get {
                return ResourceManager.GetString("_00182b1f_02c3_4369_8621_d4722b651cd2", resourceCulture);
            }
        }
        
        public static string _0055331d_4eeb_4447_ad9c_c64c0506c1b3 {
            get {
                return ResourceManager.GetString("_0055331d_4eeb_4447_ad9c_c64c0506c1b3", resourceCulture);
            }
        }
        
        public static string _005be390_6306_416c_859b_0b726aabe17e {
            get {
                return ResourceManager.GetString("_005be390_6306_416c_859b_0b726aabe17e", resourceCulture);
            }
        }
        
        public static string _009ac461_9a0e_4aef_b3f3_6c2465e7a35e {
            get {
                return ResourceManager.GetString("_009ac461_9a0e_4aef_b3f3_6c2465e7a35e", resourceCulture);
            }
        }
        
        public static string _00a6ec1f_2a42_48ee_b562_6908b9318985 {
            get {
                return ResourceManager.GetString("_00a6ec1f_2a42_48ee_b562_6908b9318985", resourceCulture);
            }
        }
        
        public static string _00a74d9e_1c01_4c61_a83e_135f9572e7e5 {
            get {
                return ResourceManager.GetString("_00a74d9e_1c01_4c61_a83e_135f9572e7e5", resourceCulture);
            }
        }
        
        public static string _00ac0055_a7ed_4a80_8216_20728b1cca74 {
            get {
                return ResourceManager.GetString("_00ac0055_a7ed_4a80_8216_20728b1cca74", resourceCulture);
            }
        }
        
        public static string _01408832_4045_489e_bd96_030335f5856d {
            get {
                return ResourceManager.GetString("_01408832_4045_489e_bd96_030335f5856d", resourceCulture);
            }
        }
        
        public static string _016ea30c_2e17_46a1_8e08_f1480ce9fe92 {
            get {
                return ResourceManager.GetString("_016ea30c_2e17_46a1_8e08_f1480ce9fe92", resourceCulture);
            }
        }
        
        public static string _016f566b_9cf3_4c48_9c0e_b9310e404176 {
            get {
                return ResourceManager.GetString("_016f566b_9cf3_4c48_9c0e_b9310e404176", resourceCulture);
            }
        }
        
        public static string _01823e9e_5a19_4025_b877_8f2c40b13db1 {
            get {
                return ResourceManager.GetString("_01823e9e_5a19_4025_b877_8f2c40b13db1", resourceCulture);
            }
        }
        
        public static string _018920d3_54b5_4dd1_9dac_45968e0ee6d8 {
            get {
                return ResourceManager.GetString("_018920d3_54b5_4dd1_9dac_45968e0ee6d8", resourceCulture);
            }
        }
        
        public static string _0190b832_d431_42f8_bf9a_74d542d5e62d {
            get {
                return ResourceManager.GetString("_0190b832_d431_42f8_bf9a_74d542d5e62d", resourceCulture);
            }
        }
        
        public static string _02131f1f_7070_44e6_820b_0a07ca7aba70 {
            get {
                return ResourceManager.GetString("_02131f1f_7070_44e6_820b_0a07ca7aba70", resourceCulture);
            }
        }
        
        public static string _023468e2_b69a_4888_964f_4d38350b0e9c {
            get {
                return ResourceManager.GetString("_023468e2_b69a_4888_964f_4d38350b0e9c", resourceCulture);
            }
        }
        
        public static string _0267f021_b07c_4737_9cef_1b74fe3bc259 {
            get {
                return ResourceManager.GetString("_0267f021_b07c_4737_9cef_1b74fe3bc259", resourceCulture);
            }
        }
        
        public static string _0273574d_1777_4db2_a6ac_cfc1777f07ce {
            get {
                return ResourceManager.GetString("_0273574d_1777_4db2_a6ac_cfc1777f07ce", resourceCulture);
            }
        }
        
        public static string _027f0478_d96a_4d76_b5ad_13a64304a7d3 {
            get {
                return ResourceManager.GetString("_027f0478_d96a_4d76_b5ad_13a64304a7d3", resourceCulture);
            }
        }
        
        public static string _02b19b7d_aa09_43bf_89dc_7edeab517a1c {
            get {
                return ResourceManager.GetString("_02b19b7d_aa09_43bf_89dc_7edeab517a1c", resourceCulture);
            }
        }
        
        public static string _02b4ed05_3512_444a_9f13_0252d90f2575 {
            get {
                return ResourceManager.GetString("_02b4ed05_3512_444a_9f13_0252d90f2575", resourceCulture);
            }
        }
        
        public static string _02f5b49b_af6d_4316_a869_6fa33badf74f {
            get {
                return ResourceManager.GetString("_02f5b49b_af6d_4316_a869_6fa33badf74f", resourceCulture);
            }
        }
        
        public static string _02f6173d_55a2_4b07_9f28_aeefa2eb3995 {
            get {
                return ResourceManager.GetString("_02f6173d_55a2_4b07_9f28_aeefa2eb3995", resourceCulture);
            }
        }
        
        public static string _02f9ff0d_a25e_413e_9fe1_5955a340a028 {
            get {
                return ResourceManager.GetString("_02f9ff0d_a25e_413e_9fe1_5955a340a028", resourceCulture);
            }
        }
        
        public static string _0304b7e7_a0b7_4ab0_a288_fe62cb24391a {
            get {
                return ResourceManager.GetString("_0304b7e7_a0b7_4ab0_a288_fe62cb24391a", resourceCulture);
            }
        }
        
        public static string _0327c1db_f49a_4d95_940a_dcd3985d2364 {
            get {
                return ResourceManager.GetString("_0327c1db_f49a_4d95_940a_dcd3985d2364", resourceCulture);
            }
        }
        
        public static string _03491512_487d_4229_9bd4_04d941a9d867 {
            get {
                return ResourceManager.GetString("_03491512_487d_4229_9bd4_04d941a9d867", resourceCulture);
            }
        }
        
        public static string _0350dad5_cc70_44d9_b35a_0f7e5f12de2b {
            get {
                return ResourceManager.GetString("_0350dad5_cc70_44d9_b35a_0f7e5f12de2b", resourceCulture);
            }
        }
        
        public static string _035ce5a0_58b6_49d5_a529_d2195e5db339 {
            get {
                return ResourceManager.GetString("_035ce5a0_58b6_49d5_a529_d2195e5db339", resourceCulture);
            }
        }
        
        public static string _035d2e54_6e48_4405_a2e3_07a8921fa886 {
            get {
                return ResourceManager.GetString("_035d2e54_6e48_4405_a2e3_07a8921fa886", resourceCulture);
            }
        }
        
        public static string _03b7830d_909c_4127_b81d_069123480381 {
            get {
                return ResourceManager.GetString("_03b7830d_909c_4127_b81d_069123480381", resourceCulture);
            }
        }
        
        public static string _0404527d_b717_4d24_b6a2_220f8c543c16 {
            get {
                return ResourceManager.GetString("_0404527d_b717_4d24_b6a2_220f8c543c16", resourceCulture);
            }
        }
        
        public static string _0410ca80_b62b_4bb9_bca6_03278f332e49 {
            get {
                return ResourceManager.GetString("_0410ca80_b62b_4bb9_bca6_03278f332e49", resourceCulture);
            }
        }
        
        public static string _04776d45_ba8e_4e57_bed1_88ff3734dca5 {
            get {
                return ResourceManager.GetString("_04776d45_ba8e_4e57_bed1_88ff3734dca5", resourceCulture);
            }
        }
        
        public static string _04d728b3_27bf_4735_a9cb_08d6cafb61ea {
            get {
                return ResourceManager.GetString("_04d728b3_27bf_4735_a9cb_08d6cafb61ea", resourceCulture);
            }
        }
        
        public static string _04e5c129_9a9a_433a_9c72_6f38cab8ffc0 {
            get {
                return ResourceManager.GetString("_04e5c129_9a9a_433a_9c72_6f38cab8ffc0", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4C5 {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4C5", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4C7 {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4C7", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4C8 {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4C8", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4C9 {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4C9", resourceCulture);
            }
        }
        
        public static string _04ECA569_23B1_4F1D_9AE8_FD93A322E4CA {
            get {
                return ResourceManager.GetString("_04ECA569-23B1-4F1D-9AE8-FD93A322E4CA", resourceCulture);
            }
        }
        
        public static string _0532c116_a52e_4c79_b1cb_576e275a0305 {
            get {
                return ResourceManager.GetString("_0532c116_a52e_4c79_b1cb_576e275a0305", resourceCulture);
            }
        }
        
        public static string _054cd1af_3eef_4df5_ab0d_f64a917eea51 {
            get {
                return ResourceManager.GetString("_054cd1af_3eef_4df5_ab0d_f64a917eea51", resourceCulture);
            }
        }
        
        public static string _055e4677_3e03_40ee_a0c1_0bfa95c555ae {
            get {
                return ResourceManager.GetString("_055e4677_3e03_40ee_a0c1_0bfa95c555ae", resourceCulture);
            }
        }
        
        public static string _057523ca_52c5_4982_8b0a_037bf99352d7 {
            get {
                return ResourceManager.GetString("_057523ca_52c5_4982_8b0a_037bf99352d7", resourceCulture);
            }
        }
        
        public static string _05ce130d_1ec4_4473_ad83_003d88dc79c7 {
            get {
                return ResourceManager.GetString("_05ce130d_1ec4_4473_ad83_003d88dc79c7", resourceCulture);
            }
        }
        
        public static string _05d5db7c_fe8d_4043_925c_c5ee33318057 {
            get {
                return ResourceManager.GetString("_05d5db7c_fe8d_4043_925c_c5ee33318057", resourceCulture);
            }
        }
        
        public static string _05ECA569_23B1_4F1D_9AE8_FD93A322E4CA {
            get {
                return ResourceManager.GetString("_05ECA569-23B1-4F1D-9AE8-FD93A322E4CA", resourceCulture);
            }
        }
        
        public static string _06146230_edfe_41f7_94ed_4c1e7a7798af {
            get {
                return ResourceManager.GetString("_06146230_edfe_41f7_94ed_4c1e7a7798af", resourceCulture);
            }
        }
        
        public static string _065d77c7_f47e_4b6a_8852_7615f255fb16 {
            get {
                return ResourceManager.GetString("_065d77c7_f47e_4b6a_8852_7615f255fb16", resourceCulture);
            }
        }
        
        public static string _069de9ad_176a_4107_b18b_43234a82a2ea {
            get {
                return ResourceManager.GetString("_069de9ad_176a_4107_b18b_43234a82a2ea", resourceCulture);
            }
        }
        
        public static string _06bb5610_07ce_4baf_bd76_ee75c43dfe17 {
            get {
                return ResourceManager.GetString("_06bb5610_07ce_4baf_bd76_ee75c43dfe17", resourceCulture);
            }
        }
        
        public static string _06ECA569_23B1_4F1D_9AE8_FD93A322E4CA {
            get {
                return ResourceManager.GetString("_06ECA569-23B1-4F1D-9AE8-FD93A322E4CA", resourceCulture);
            }
        }
        
        public static string _06f0a7d6_3004_4c87_a16a_bebd272fe917 {
            get {
                return ResourceManager.GetString("_06f0a7d6_3004_4c87_a16a_bebd272fe917", resourceCulture);
            }
        }
        
        public static string _070b596f_f522_4c1f_8c09_9b28f975da59 {
            get {
                return ResourceManager.GetString("_070b596f_f522_4c1f_8c09_9b28f975da59", resourceCulture);
            }
        }
        
        public static string _0721459a_6c95_4312_ba26_13860fcb62eb {
            get {
                return ResourceManager.GetString("_0721459a_6c95_4312_ba26_13860fcb62eb", resourceCulture);
            }
        }
        
        public static string _0735b2dd_f303_4726_bf59_f4d9e6108afb {
            get {
                return ResourceManager.GetString("_0735b2dd_f303_4726_bf59_f4d9e6108afb", resourceCulture);
            }
        }
        
        public static string _07369623_2d3a_4ffe_a28c_ce0cf0211d62 {
            get {
                return ResourceManager.GetString("_07369623_2d3a_4ffe_a28c_ce0cf0211d62", resourceCulture);
            }
        }
        
        public static string _0745721f_1d19_4670_b6b3_6a9b3440af3b {
            get {
                return ResourceManager.GetString("_0745721f_1d19_4670_b6b3_6a9b3440af3b", resourceCulture);
            }
        }
        
        public static string _0745721f_1d19_4670_b6b3_6a9b3440af3b_2 {
            get {
                return ResourceManager.GetString("_0745721f_1d19_4670_b6b3_6a9b3440af3b_2", resourceCulture);
            }
        }
        
        public static string _074a1cb3_f277_4b99_bb5f_51f60cbd7fe9 {
            get {
                return ResourceManager.GetString("_074a1cb3_f277_4b99_bb5f_51f60cbd7fe9", resourceCulture);
            }
        }
        
        public static string _075126c7_7929_44ee_84f3_830f8a119c79 {
            get {
                return ResourceManager.GetString("_075126c7_7929_44ee_84f3_830f8a119c79", resourceCulture);
            }
        }
        
        public static string _079cdac6_4227_41eb_a585_6291c9d8e38d {
            get {
                return ResourceManager.GetString("_079cdac6_4227_41eb_a585_6291c9d8e38d", resourceCulture);
            }
        }
        
        public static string _07a22fd7_03c3_4dd1_9a2f_a8152cc0754b {
            get {
                return ResourceManager.GetString("_07a22fd7_03c3_4dd1_9a2f_a8152cc0754b", resourceCulture);
            }
        }
        
        public static string _07b69b50_b047_4eeb_8c47_624cd3ef10fe {
            get {
                return ResourceManager.GetString("_07b69b50_b047_4eeb_8c47_624cd3ef10fe", resourceCulture);
            }
        }
        
        public static string _07ceb697_51be_4820_ae12_d7fed920aaae {
            get {
                return ResourceManager.GetString("_07ceb697_51be_4820_ae12_d7fed920aaae", resourceCulture);
            }
        }
        
        public static string _0813a4de_1d53_49b0_93c2_19b217525bc6 {
            get {
                return ResourceManager.GetString("_0813a4de_1d53_49b0_93c2_19b217525bc6", resourceCulture);
            }
        }
        
        public static string _08415ac4_c828_48c3_ad71_8cdefc3e69a5 {
            get {
                return ResourceManager.GetString("_08415ac4_c828_48c3_ad71_8cdefc3e69a5", resourceCulture);
            }
        }
        
        public static string _089e3620_49ac_4b3a_a550_fd973df735ae {
            get {
                return ResourceManager.GetString("_089e3620_49ac_4b3a_a550_fd973df735ae", resourceCulture);
            }
        }
        
        public static string _08c11611_65af_4cd4_abc3_19e2cf0c1439 {
            get {
                return ResourceManager.GetString("_08c11611_65af_4cd4_abc3_19e2cf0c1439", resourceCulture);
            }
        }
        
        public static string _08ef3d21_224e_4f27_a1a2_37e56c507ced {
            get {
                return ResourceManager.GetString("_08ef3d21_224e_4f27_a1a2_37e56c507ced", resourceCulture);
            }
        }
        
        public static string _08f23891_f91b_41cb_a7a2_ad3192414ec8 {
            get {
                return ResourceManager.GetString("_08f23891_f91b_41cb_a7a2_ad3192414ec8", resourceCulture);
            }
        }
        
        public static string _0901752a_493b_4e45_ae67_70ac463b782c {
            get {
                return ResourceManager.GetString("_0901752a_493b_4e45_ae67_70ac463b782c", resourceCulture);
            }
        }
        
        public static string _0912d266_db42_41b1_b5e2_d3dfa5b3e1b1 {
            get {
                return ResourceManager.GetString("_0912d266_db42_41b1_b5e2_d3dfa5b3e1b1", resourceCulture);
            }
        }
        
        public static string _092b822d_cc89_48c9_8793_4542735bf9b7 {
            get {
                return ResourceManager.GetString("_092b822d_cc89_48c9_8793_4542735bf9b7", resourceCulture);
            }
        }
        
        public static string _0939785d_cef8_449e_9216_a4c535d903d0 {
            get {
                return ResourceManager.GetString("_0939785d_cef8_449e_9216_a4c535d903d0", resourceCulture);
            }
        }
        
        public static string _094db81d_536e_48b7_8f37_eca9b435fb18 {
            get {
                return ResourceManager.GetString("_094db81d_536e_48b7_8f37_eca9b435fb18", resourceCulture);
            }
        }
        
        public static string _0987accf_48b8_4191_88e2_7b44b0c03091 {
            get {
                return ResourceManager.GetString("_0987accf_48b8_4191_88e2_7b44b0c03091", resourceCulture);
            }
        }
        
        public static string _09a93938_82e7_4b48_a689_3fa400d2f78b {
            get {
                return ResourceManager.GetString("_09a93938_82e7_4b48_a689_3fa400d2f78b", resourceCulture);
            }
        }
        
        public static string _09be7fcb_bb08_474b_b668_38649c00ed12 {
            get {
                return ResourceManager.GetString("_09be7fcb_bb08_474b_b668_38649c00ed12", resourceCulture);
            }
        }
    }
}
