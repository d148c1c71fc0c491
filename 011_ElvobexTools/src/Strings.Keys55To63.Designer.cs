namespace Elvobex.Tools {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder-Klasse
    // über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Strings {

        public static string _55FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_55FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _560ca970_f4af_4c56_a305_c5371c75da8e {
            get {
                return ResourceManager.GetString("_560ca970_f4af_4c56_a305_c5371c75da8e", resourceCulture);
            }
        }

        public static string _560f95bf_4964_45da_968f_000e18906b0a {
            get {
                return ResourceManager.GetString("_560f95bf_4964_45da_968f_000e18906b0a", resourceCulture);
            }
        }

        public static string _561b37ba_d76c_417e_ac3a_33450de4729f {
            get {
                return ResourceManager.GetString("_561b37ba_d76c_417e_ac3a_33450de4729f", resourceCulture);
            }
        }

        public static string _5627bac8_5160_46cc_a5d0_b59974b9200f {
            get {
                return ResourceManager.GetString("_5627bac8_5160_46cc_a5d0_b59974b9200f", resourceCulture);
            }
        }

        public static string _5630c10e_fb4d_497d_9f9f_5c8b17cf8763 {
            get {
                return ResourceManager.GetString("_5630c10e_fb4d_497d_9f9f_5c8b17cf8763", resourceCulture);
            }
        }

        public static string _564e368e_d55c_4b3d_8738_f5ecb0bde09f {
            get {
                return ResourceManager.GetString("_564e368e_d55c_4b3d_8738_f5ecb0bde09f", resourceCulture);
            }
        }

        public static string _56568eea_13a3_4e13_8129_df56adbebc0f {
            get {
                return ResourceManager.GetString("_56568eea_13a3_4e13_8129_df56adbebc0f", resourceCulture);
            }
        }

        public static string _566358a0_6fe3_4ec8_805d_61c1ba85c137 {
            get {
                return ResourceManager.GetString("_566358a0_6fe3_4ec8_805d_61c1ba85c137", resourceCulture);
            }
        }

        public static string _56640a60_a931_4966_8712_54b2b0793e51 {
            get {
                return ResourceManager.GetString("_56640a60_a931_4966_8712_54b2b0793e51", resourceCulture);
            }
        }

        public static string _566A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_566A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }

        public static string _56783bac_719f_4bc2_8e86_fe019b086abc {
            get {
                return ResourceManager.GetString("_56783bac_719f_4bc2_8e86_fe019b086abc", resourceCulture);
            }
        }

        public static string _568d70e4_0b14_49d8_8f25_1a1fdea6644a {
            get {
                return ResourceManager.GetString("_568d70e4_0b14_49d8_8f25_1a1fdea6644a", resourceCulture);
            }
        }

        public static string _56b5e559_f8d9_42e7_b920_09b9b6ef5f40 {
            get {
                return ResourceManager.GetString("_56b5e559_f8d9_42e7_b920_09b9b6ef5f40", resourceCulture);
            }
        }

        public static string _56c8fbb9_3f11_40c0_a079_3423190f8570 {
            get {
                return ResourceManager.GetString("_56c8fbb9_3f11_40c0_a079_3423190f8570", resourceCulture);
            }
        }

        public static string _56cfb88d_3599_4017_abce_d982a016696c {
            get {
                return ResourceManager.GetString("_56cfb88d_3599_4017_abce_d982a016696c", resourceCulture);
            }
        }

        public static string _56eebd9a_e8ba_42d3_bf59_b312c0f30582 {
            get {
                return ResourceManager.GetString("_56eebd9a_e8ba_42d3_bf59_b312c0f30582", resourceCulture);
            }
        }

        public static string _56FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA {
            get {
                return ResourceManager.GetString("_56FF8B8E-0ABF-4ECA-B4D6-CC70CFF8AFBA", resourceCulture);
            }
        }

        public static string _572b762f_b612_4d4e_8248_56b11c6cd571 {
            get {
                return ResourceManager.GetString("_572b762f_b612_4d4e_8248_56b11c6cd571", resourceCulture);
            }
        }

        public static string _576A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_576A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }

        public static string _577d0ddc_a643_4f91_bce8_df6d529caa6b {
            get {
                return ResourceManager.GetString("_577d0ddc_a643_4f91_bce8_df6d529caa6b", resourceCulture);
            }
        }

        public static string _5795c3f0_0cab_4e2a_befe_fd9fb7819485 {
            get {
                return ResourceManager.GetString("_5795c3f0_0cab_4e2a_befe_fd9fb7819485", resourceCulture);
            }
        }

        public static string _5795cb73_ac1c_4046_a3b6_fd418ef2515a {
            get {
                return ResourceManager.GetString("_5795cb73_ac1c_4046_a3b6_fd418ef2515a", resourceCulture);
            }
        }

        public static string _579c22b5_a720_4a2c_bd1e_49cc5040ee92 {
            get {
                return ResourceManager.GetString("_579c22b5_a720_4a2c_bd1e_49cc5040ee92", resourceCulture);
            }
        }

        public static string _57a150d4_574f_4efe_9893_5c2ad019e699 {
            get {
                return ResourceManager.GetString("_57a150d4_574f_4efe_9893_5c2ad019e699", resourceCulture);
            }
        }

        public static string _57cc608e_46cf_47a3_906c_d0e56f770a1f {
            get {
                return ResourceManager.GetString("_57cc608e_46cf_47a3_906c_d0e56f770a1f", resourceCulture);
            }
        }

        public static string _57db1504_61e7_47ee_b9fe_65effaf567be {
            get {
                return ResourceManager.GetString("_57db1504_61e7_47ee_b9fe_65effaf567be", resourceCulture);
            }
        }

        public static string _57df25ce_6fef_4d30_815d_64eaf237fccf {
            get {
                return ResourceManager.GetString("_57df25ce_6fef_4d30_815d_64eaf237fccf", resourceCulture);
            }
        }

        public static string _57faf933_128d_4440_80ba_d98d5c02bbb1 {
            get {
                return ResourceManager.GetString("_57faf933_128d_4440_80ba_d98d5c02bbb1", resourceCulture);
            }
        }

        public static string _57ff83e3_f6e8_4a7f_8c8c_3a0840194da3 {
            get {
                return ResourceManager.GetString("_57ff83e3_f6e8_4a7f_8c8c_3a0840194da3", resourceCulture);
            }
        }

        public static string _581b1057_bf05_4a84_a3a2_fee6e7bc221f {
            get {
                return ResourceManager.GetString("_581b1057_bf05_4a84_a3a2_fee6e7bc221f", resourceCulture);
            }
        }

        public static string _586552f9_876d_4a36_ab23_58b7af425db0 {
            get {
                return ResourceManager.GetString("_586552f9_876d_4a36_ab23_58b7af425db0", resourceCulture);
            }
        }

        public static string _586A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_586A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }

        public static string _5893cc5a_21fe_4d23_9072_4c22728b2690 {
            get {
                return ResourceManager.GetString("_5893cc5a_21fe_4d23_9072_4c22728b2690", resourceCulture);
            }
        }

        public static string _58b77718_3b18_4324_b62c_21c792de052a {
            get {
                return ResourceManager.GetString("_58b77718_3b18_4324_b62c_21c792de052a", resourceCulture);
            }
        }

        public static string _58bf4389_5c1a_424e_adb0_f7ba457082ce {
            get {
                return ResourceManager.GetString("_58bf4389_5c1a_424e_adb0_f7ba457082ce", resourceCulture);
            }
        }

        public static string _58c630f6_38bc_46c5_8965_eb538bb89727 {
            get {
                return ResourceManager.GetString("_58c630f6_38bc_46c5_8965_eb538bb89727", resourceCulture);
            }
        }

        public static string _58cbf6a7_f54d_49ba_9bac_00873e136878 {
            get {
                return ResourceManager.GetString("_58cbf6a7_f54d_49ba_9bac_00873e136878", resourceCulture);
            }
        }

        public static string _58d9bb03_ec51_42e5_9df9_ad6a2e3ef562 {
            get {
                return ResourceManager.GetString("_58d9bb03_ec51_42e5_9df9_ad6a2e3ef562", resourceCulture);
            }
        }

        public static string _590074AC_3486_4A18_B1AB_F225367EE6F8 {
            get {
                return ResourceManager.GetString("_590074AC-3486-4A18-B1AB-F225367EE6F8", resourceCulture);
            }
        }

        public static string _590f6fe8_c92b_47c1_b7a1_1f39fcf05b6c {
            get {
                return ResourceManager.GetString("_590f6fe8_c92b_47c1_b7a1_1f39fcf05b6c", resourceCulture);
            }
        }

        public static string _5937a1bc_2915_4fc6_a552_830da806e8bb {
            get {
                return ResourceManager.GetString("_5937a1bc_2915_4fc6_a552_830da806e8bb", resourceCulture);
            }
        }

        public static string _5945fff0_f191_42c7_a99b_95630bc5f41e {
            get {
                return ResourceManager.GetString("_5945fff0_f191_42c7_a99b_95630bc5f41e", resourceCulture);
            }
        }

        public static string _5967fd10_8b98_406b_8688_70e77ab88b57 {
            get {
                return ResourceManager.GetString("_5967fd10_8b98_406b_8688_70e77ab88b57", resourceCulture);
            }
        }

        public static string _596A04EE_BC7D_410B_BEE8_75014532FF3B {
            get {
                return ResourceManager.GetString("_596A04EE-BC7D-410B-BEE8-75014532FF3B", resourceCulture);
            }
        }

        public static string _5988c67d_80ee_4bc3_98ed_e84cbc0a9dd1 {
            get {
                return ResourceManager.GetString("_5988c67d_80ee_4bc3_98ed_e84cbc0a9dd1", resourceCulture);
            }
        }

        public static string _599c5ea3_2ed4_4b82_b7cb_bb91c7c07a35 {
            get {
                return ResourceManager.GetString("_599c5ea3_2ed4_4b82_b7cb_bb91c7c07a35", resourceCulture);
            }
        }

        public static string _599f463d_1b58_4b1b_8226_9a45bc4e79a7 {
            get {
                return ResourceManager.GetString("_599f463d_1b58_4b1b_8226_9a45bc4e79a7", resourceCulture);
            }
        }

        public static string _59b92f1e_b7c5_4fea_aaad_86afe6814191 {
            get {
                return ResourceManager.GetString("_59b92f1e_b7c5_4fea_aaad_86afe6814191", resourceCulture);
            }
        }

        public static string _59bfe84b_1a0b_4fd6_aa6b_57875d50ebd1 {
            get {
                return ResourceManager.GetString("_59bfe84b_1a0b_4fd6_aa6b_57875d50ebd1", resourceCulture);
            }
        }

        public static string _59ef7449_97bf_4533_81f9_b42ab91eed3c {
            get {
                return ResourceManager.GetString("_59ef7449_97bf_4533_81f9_b42ab91eed3c", resourceCulture);
            }
        }

        public static string _5a24e69c_2d0c_4ae4_ad38_f7f7b785d034 {
            get {
                return ResourceManager.GetString("_5a24e69c_2d0c_4ae4_ad38_f7f7b785d034", resourceCulture);
            }
        }

        public static string _5a3bec49_aadb_47e5_9781_85eacc4e7f98 {
            get {
                return ResourceManager.GetString("_5a3bec49_aadb_47e5_9781_85eacc4e7f98", resourceCulture);
            }
        }

        public static string _5a47fbf5_6979_46e9_863a_6c04624fd8b9 {
            get {
                return ResourceManager.GetString("_5a47fbf5_6979_46e9_863a_6c04624fd8b9", resourceCulture);
            }
        }

        public static string _5a498fbb_61aa_4003_8fdb_0fd1266d048c {
            get {
                return ResourceManager.GetString("_5a498fbb_61aa_4003_8fdb_0fd1266d048c", resourceCulture);
            }
        }

        public static string _5a49ce7e_60c4_4bf2_b19a_b448a16b3a08 {
            get {
                return ResourceManager.GetString("_5a49ce7e_60c4_4bf2_b19a_b448a16b3a08", resourceCulture);
            }
        }

        public static string _5a871c7a_0132_4b8d_80a0_5b39ef3f9516 {
            get {
                return ResourceManager.GetString("_5a871c7a_0132_4b8d_80a0_5b39ef3f9516", resourceCulture);
            }
        }

        public static string _5ac0ba6f_e6f6_4f90_8d31_e51958797d5e {
            get {
                return ResourceManager.GetString("_5ac0ba6f_e6f6_4f90_8d31_e51958797d5e", resourceCulture);
            }
        }

        public static string _5acd09e4_b2be_4a63_9404_c2ac7b944606 {
            get {
                return ResourceManager.GetString("_5acd09e4_b2be_4a63_9404_c2ac7b944606", resourceCulture);
            }
        }

        public static string _5b092331_1d89_43e9_b080_bf01394f409f {
            get {
                return ResourceManager.GetString("_5b092331_1d89_43e9_b080_bf01394f409f", resourceCulture);
            }
        }

        public static string _5b2d289c_0b9a_4e3e_b333_af633b200942 {
            get {
                return ResourceManager.GetString("_5b2d289c_0b9a_4e3e_b333_af633b200942", resourceCulture);
            }
        }

        public static string _5b5876b6_fede_41a6_91a2_c752ce938c12 {
            get {
                return ResourceManager.GetString("_5b5876b6_fede_41a6_91a2_c752ce938c12", resourceCulture);
            }
        }

        public static string _5b5c3c62_96f9_47b2_accd_cde12fb4bf61 {
            get {
                return ResourceManager.GetString("_5b5c3c62_96f9_47b2_accd_cde12fb4bf61", resourceCulture);
            }
        }

        public static string _5b623958_30eb_45ff_8f5d_cce826e95387 {
            get {
                return ResourceManager.GetString("_5b623958_30eb_45ff_8f5d_cce826e95387", resourceCulture);
            }
        }

        public static string _5b702634_f922_4829_98f8_3f661f22c2c1 {
            get {
                return ResourceManager.GetString("_5b702634_f922_4829_98f8_3f661f22c2c1", resourceCulture);
            }
        }

        public static string _5b884c68_dc68_4939_a811_622659636a08 {
            get {
                return ResourceManager.GetString("_5b884c68_dc68_4939_a811_622659636a08", resourceCulture);
            }
        }

        public static string _5B9DA7FA_D169_46C1_8441_0A5C89661BCF {
            get {
                return ResourceManager.GetString("_5B9DA7FA-D169-46C1-8441-0A5C89661BCF", resourceCulture);
            }
        }

        public static string _5ba45c59_983a_40ea_8bbf_e12f8d31bdf8 {
            get {
                return ResourceManager.GetString("_5ba45c59_983a_40ea_8bbf_e12f8d31bdf8", resourceCulture);
            }
        }

        public static string _5bcf4cca_003d_4f46_b1ea_ace96fd9745d {
            get {
                return ResourceManager.GetString("_5bcf4cca_003d_4f46_b1ea_ace96fd9745d", resourceCulture);
            }
        }

        public static string _5c01faf6_c60f_479e_8d56_487f2f636da5 {
            get {
                return ResourceManager.GetString("_5c01faf6_c60f_479e_8d56_487f2f636da5", resourceCulture);
            }
        }

        public static string _5c4bdb44_f770_4519_8f84_62b6059df000 {
            get {
                return ResourceManager.GetString("_5c4bdb44_f770_4519_8f84_62b6059df000", resourceCulture);
            }
        }

        public static string _5c4cca5a_6215_4219_b90c_818650cfadda {
            get {
                return ResourceManager.GetString("_5c4cca5a_6215_4219_b90c_818650cfadda", resourceCulture);
            }
        }

        public static string _5c554a34_fb5f_4d9d_9dbf_06efa2046ba9 {
            get {
                return ResourceManager.GetString("_5c554a34_fb5f_4d9d_9dbf_06efa2046ba9", resourceCulture);
            }
        }

        public static string _5c5ea56b_c8d5_4866_922d_92e74014f242 {
            get {
                return ResourceManager.GetString("_5c5ea56b_c8d5_4866_922d_92e74014f242", resourceCulture);
            }
        }

        public static string _5c83a603_34f7_478d_9bf1_6e9f8f1d6294 {
            get {
                return ResourceManager.GetString("_5c83a603_34f7_478d_9bf1_6e9f8f1d6294", resourceCulture);
            }
        }

        public static string _5ca3b643_3c12_41be_af04_4af2056609f2 {
            get {
                return ResourceManager.GetString("_5ca3b643_3c12_41be_af04_4af2056609f2", resourceCulture);
            }
        }

        public static string _5cb71043_f708_4856_ac03_5e62621c1257 {
            get {
                return ResourceManager.GetString("_5cb71043_f708_4856_ac03_5e62621c1257", resourceCulture);
            }
        }

        public static string _5cbf5dae_e8fd_4ccd_a85e_23021606d2d3 {
            get {
                return ResourceManager.GetString("_5cbf5dae_e8fd_4ccd_a85e_23021606d2d3", resourceCulture);
            }
        }

        public static string _5cc1a996_8750_4428_bc68_c558d7e79bd0 {
            get {
                return ResourceManager.GetString("_5cc1a996_8750_4428_bc68_c558d7e79bd0", resourceCulture);
            }
        }

        public static string _5cdf73b0_e77a_4a69_815d_32c39d492f2b {
            get {
                return ResourceManager.GetString("_5cdf73b0_e77a_4a69_815d_32c39d492f2b", resourceCulture);
            }
        }

        public static string _5d16cec9_3e16_468b_9740_2041295d0e7b {
            get {
                return ResourceManager.GetString("_5d16cec9_3e16_468b_9740_2041295d0e7b", resourceCulture);
            }
        }

        public static string _5d89f807_f1d9_4806_9d6e_aeb15d57caa9 {
            get {
                return ResourceManager.GetString("_5d89f807_f1d9_4806_9d6e_aeb15d57caa9", resourceCulture);
            }
        }

        public static string _5d91677e_9560_4eb5_ba41_2cb1c698136a {
            get {
                return ResourceManager.GetString("_5d91677e_9560_4eb5_ba41_2cb1c698136a", resourceCulture);
            }
        }

        public static string _5d9ed9e1_b374_4cf2_926e_57e8ec60809b {
            get {
                return ResourceManager.GetString("_5d9ed9e1_b374_4cf2_926e_57e8ec60809b", resourceCulture);
            }
        }

        public static string _5dc8427f_39b4_4052_baa0_8bcd573a0f1d {
            get {
                return ResourceManager.GetString("_5dc8427f_39b4_4052_baa0_8bcd573a0f1d", resourceCulture);
            }
        }

        public static string _5de6172e_f7cc_4f19_9650_202db1c90a3c {
            get {
                return ResourceManager.GetString("_5de6172e_f7cc_4f19_9650_202db1c90a3c", resourceCulture);
            }
        }

        public static string _5DEBE4AC_C924_4028_B696_B6B55A80B1C0 {
            get {
                return ResourceManager.GetString("_5DEBE4AC-C924-4028-B696-B6B55A80B1C0", resourceCulture);
            }
        }

        public static string _5e59715f_9d37_469b_84d6_16b689981980 {
            get {
                return ResourceManager.GetString("_5e59715f_9d37_469b_84d6_16b689981980", resourceCulture);
            }
        }

        public static string _5e6d7a64_1b0f_472d_ac9d_14ae935f10a0 {
            get {
                return ResourceManager.GetString("_5e6d7a64_1b0f_472d_ac9d_14ae935f10a0", resourceCulture);
            }
        }

        public static string _5e821600_c213_4358_aa56_906f4be25a9b {
            get {
                return ResourceManager.GetString("_5e821600_c213_4358_aa56_906f4be25a9b", resourceCulture);
            }
        }

        public static string _5e9da5e5_3625_463d_8dff_242130b6d97b {
            get {
                return ResourceManager.GetString("_5e9da5e5_3625_463d_8dff_242130b6d97b", resourceCulture);
            }
        }

        public static string _5ea0e670_73f8_4524_ade3_373e5f3faab7 {
            get {
                return ResourceManager.GetString("_5ea0e670_73f8_4524_ade3_373e5f3faab7", resourceCulture);
            }
        }

        public static string _5ebfcc63_3f7b_4dc3_ba61_92b4dc36b329 {
            get {
                return ResourceManager.GetString("_5ebfcc63_3f7b_4dc3_ba61_92b4dc36b329", resourceCulture);
            }
        }

        public static string _5eeb39a6_a215_4e57_a392_ca5836a67cea {
            get {
                return ResourceManager.GetString("_5eeb39a6_a215_4e57_a392_ca5836a67cea", resourceCulture);
            }
        }

        public static string _5f35e879_c653_4995_bb7a_0ae0da4cfa3c {
            get {
                return ResourceManager.GetString("_5f35e879_c653_4995_bb7a_0ae0da4cfa3c", resourceCulture);
            }
        }

        public static string _5f3e6030_1cc9_4537_adfe_5b0dcbeaf3bf {
            get {
                return ResourceManager.GetString("_5f3e6030_1cc9_4537_adfe_5b0dcbeaf3bf", resourceCulture);
            }
        }

        public static string _5f57f6c3_15a9_4311_aa79_996dd657bd12 {
            get {
                return ResourceManager.GetString("_5f57f6c3_15a9_4311_aa79_996dd657bd12", resourceCulture);
            }
        }

        public static string _5F77CE9D_0A29_4B58_8EC8_04D3FA407FE4 {
            get {
                return ResourceManager.GetString("_5F77CE9D-0A29-4B58-8EC8-04D3FA407FE4", resourceCulture);
            }
        }

        public static string _5f800708_7587_4319_8017_a01045aa98c6 {
            get {
                return ResourceManager.GetString("_5f800708_7587_4319_8017_a01045aa98c6", resourceCulture);
            }
        }

        public static string _5fa37fe7_cbbb_457d_8e31_b85f38d286e3 {
            get {
                return ResourceManager.GetString("_5fa37fe7_cbbb_457d_8e31_b85f38d286e3", resourceCulture);
            }
        }

        public static string _5fbdb8cc_1f1d_4366_bfea_41df0b8aecc6 {
            get {
                return ResourceManager.GetString("_5fbdb8cc_1f1d_4366_bfea_41df0b8aecc6", resourceCulture);
            }
        }

        public static string _5fc07d74_1484_40c2_ad32_9140e7e783d5 {
            get {
                return ResourceManager.GetString("_5fc07d74_1484_40c2_ad32_9140e7e783d5", resourceCulture);
            }
        }

        public static string _5fcb811b_85a7_4a72_9bc5_41acda401b74 {
            get {
                return ResourceManager.GetString("_5fcb811b_85a7_4a72_9bc5_41acda401b74", resourceCulture);
            }
        }

        public static string _5fda8674_4e84_4e5d_b7ab_94e8249387ba {
            get {
                return ResourceManager.GetString("_5fda8674_4e84_4e5d_b7ab_94e8249387ba", resourceCulture);
            }
        }

        public static string _5ffd0489_f2f5_4102_922f_d6cdd1367ce1 {
            get {
                return ResourceManager.GetString("_5ffd0489_f2f5_4102_922f_d6cdd1367ce1", resourceCulture);
            }
        }

        public static string _6021bc2b_71d7_4031_8164_fce630c1e854 {
            get {
                return ResourceManager.GetString("_6021bc2b_71d7_4031_8164_fce630c1e854", resourceCulture);
            }
        }

        public static string _604cc88c_62e0_43e6_bdde_4c0280de35a5 {
            get {
                return ResourceManager.GetString("_604cc88c_62e0_43e6_bdde_4c0280de35a5", resourceCulture);
            }
        }

        public static string _6055F7F2_806F_4B71_90B0_0A041B9B80A9 {
            get {
                return ResourceManager.GetString("_6055F7F2-806F-4B71-90B0-0A041B9B80A9", resourceCulture);
            }
        }

        public static string _6057deee_6181_425b_bad7_60e27c80e680 {
            get {
                return ResourceManager.GetString("_6057deee_6181_425b_bad7_60e27c80e680", resourceCulture);
            }
        }

        public static string _6082e62a_53db_41fa_85e6_a8175ed430f0 {
            get {
                return ResourceManager.GetString("_6082e62a_53db_41fa_85e6_a8175ed430f0", resourceCulture);
            }
        }

        public static string _60a397ec_b574_4233_9cc7_d3d68b325f1f {
            get {
                return ResourceManager.GetString("_60a397ec_b574_4233_9cc7_d3d68b325f1f", resourceCulture);
            }
        }

        public static string _60d00a45_2720_47a6_aba9_8cc8ed418cb2 {
            get {
                return ResourceManager.GetString("_60d00a45_2720_47a6_aba9_8cc8ed418cb2", resourceCulture);
            }
        }

        public static string _60f2b56a_3889_41c1_b404_f6bd765af269 {
            get {
                return ResourceManager.GetString("_60f2b56a_3889_41c1_b404_f6bd765af269", resourceCulture);
            }
        }

        public static string _6111e0db_ff8a_445d_a29d_9967dc2330bc {
            get {
                return ResourceManager.GetString("_6111e0db_ff8a_445d_a29d_9967dc2330bc", resourceCulture);
            }
        }

        public static string _611f9ffa_e57b_4be7_9d04_ab553d3d4324 {
            get {
                return ResourceManager.GetString("_611f9ffa_e57b_4be7_9d04_ab553d3d4324", resourceCulture);
            }
        }

        public static string _614743f9_d829_46e8_a272_a45c0c0da8cc {
            get {
                return ResourceManager.GetString("_614743f9_d829_46e8_a272_a45c0c0da8cc", resourceCulture);
            }
        }

        public static string _614b7e69_46d8_4942_bbcf_57fa23fa0817 {
            get {
                return ResourceManager.GetString("_614b7e69_46d8_4942_bbcf_57fa23fa0817", resourceCulture);
            }
        }

        public static string _61962359_bd00_4e93_9536_d6acc50e7510 {
            get {
                return ResourceManager.GetString("_61962359_bd00_4e93_9536_d6acc50e7510", resourceCulture);
            }
        }

        public static string _61a0424a_0b4c_4f16_9984_f66d57359d57 {
            get {
                return ResourceManager.GetString("_61a0424a_0b4c_4f16_9984_f66d57359d57", resourceCulture);
            }
        }

        public static string _61f5f81f_8f6c_4219_9271_9537c78c3a35 {
            get {
                return ResourceManager.GetString("_61f5f81f_8f6c_4219_9271_9537c78c3a35", resourceCulture);
            }
        }

        public static string _62080177_4371_493d_82d9_bc74e843ef6b {
            get {
                return ResourceManager.GetString("_62080177_4371_493d_82d9_bc74e843ef6b", resourceCulture);
            }
        }

        public static string _623382ba_76e4_48eb_970d_8b2684a3127a {
            get {
                return ResourceManager.GetString("_623382ba_76e4_48eb_970d_8b2684a3127a", resourceCulture);
            }
        }

        public static string _626e0cc0_27cc_48fe_9f75_544ea2560bb6 {
            get {
                return ResourceManager.GetString("_626e0cc0_27cc_48fe_9f75_544ea2560bb6", resourceCulture);
            }
        }

        public static string _6292133d_743c_4114_9093_352bac36395b {
            get {
                return ResourceManager.GetString("_6292133d_743c_4114_9093_352bac36395b", resourceCulture);
            }
        }

        public static string _6292F1C8_4C42_4DF4_8BDC_A3F41AEE93BF {
            get {
                return ResourceManager.GetString("_6292F1C8-4C42-4DF4-8BDC-A3F41AEE93BF", resourceCulture);
            }
        }

        public static string _62abb6d3_f43e_4c72_8c17_d2e96218faa0 {
            get {
                return ResourceManager.GetString("_62abb6d3_f43e_4c72_8c17_d2e96218faa0", resourceCulture);
            }
        }

        public static string _62b5b40e_e2cb_46e5_a87b_6b1081ce0638 {
            get {
                return ResourceManager.GetString("_62b5b40e_e2cb_46e5_a87b_6b1081ce0638", resourceCulture);
            }
        }

        public static string _62eee72b_077c_48b4_8a69_42cb47978590 {
            get {
                return ResourceManager.GetString("_62eee72b_077c_48b4_8a69_42cb47978590", resourceCulture);
            }
        }

        public static string _63007204_fa18_476f_ac56_119251e400a5 {
            get {
                return ResourceManager.GetString("_63007204_fa18_476f_ac56_119251e400a5", resourceCulture);
            }
        }

        public static string _632e5d23_c67a_4dd5_9ea7_fc7b16814c12 {
            get {
                return ResourceManager.GetString("_632e5d23_c67a_4dd5_9ea7_fc7b16814c12", resourceCulture);
            }
        }

        public static string _633c3d87_0c8a_45ce_a3ea_aac7c8b0adec {
            get {
                return ResourceManager.GetString("_633c3d87_0c8a_45ce_a3ea_aac7c8b0adec", resourceCulture);
            }
        }

        public static string _634ddb8e_0147_40a9_a401_540fcad57e0f {
            get {
                return ResourceManager.GetString("_634ddb8e_0147_40a9_a401_540fcad57e0f", resourceCulture);
            }
        }

        public static string _63587e69_db14_4175_89be_4e624ffb5dc6 {
            get {
                return ResourceManager.GetString("_63587e69_db14_4175_89be_4e624ffb5dc6", resourceCulture);
            }
        }

        public static string _6381ceb1_4eb1_44e3_9fd6_8e5afdbec49e {
            get {
                return ResourceManager.GetString("_6381ceb1_4eb1_44e3_9fd6_8e5afdbec49e", resourceCulture);
            }
        }

        public static string _638590a3_b958_4667_8bdc_605b943f8fd5 {
            get {
                return ResourceManager.GetString("_638590a3_b958_4667_8bdc_605b943f8fd5", resourceCulture);
            }
        }

        public static string _63a0dba9_13ce_42ed_b598_52d86d322e83 {
            get {
                return ResourceManager.GetString("_63a0dba9_13ce_42ed_b598_52d86d322e83", resourceCulture);
            }
        }

        public static string _63a9ed46_f002_4aee_85ef_2f0d183ad2f0 {
            get {
                return ResourceManager.GetString("_63a9ed46_f002_4aee_85ef_2f0d183ad2f0", resourceCulture);
            }
        }

        public static string _63ae7da9_95cb_4990_9f09_11c97d8ae551 {
            get {
                return ResourceManager.GetString("_63ae7da9_95cb_4990_9f09_11c97d8ae551", resourceCulture);
            }
        }

        public static string _63c582fc_853a_48e0_8b24_959d6852fbd0 {
            get {
                return ResourceManager.GetString("_63c582fc_853a_48e0_8b24_959d6852fbd0", resourceCulture);
            }
        }

        public static string _63d022a0_02f3_4c4c_a054_9744e3f8017a {
            get {
                return ResourceManager.GetString("_63d022a0_02f3_4c4c_a054_9744e3f8017a", resourceCulture);
            }
        }

        public static string _63d30259_5864_45fb_ba39_ef71d5843231 {
            get {
                return ResourceManager.GetString("_63d30259_5864_45fb_ba39_ef71d5843231", resourceCulture);
            }
        }
    }
}
