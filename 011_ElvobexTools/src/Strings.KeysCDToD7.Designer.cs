namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _cd26f2da_d9f1_43b8_bf8b_d7804b12ef7d {
            get {
                return ResourceManager.GetString("_cd26f2da_d9f1_43b8_bf8b_d7804b12ef7d", resourceCulture);
            }
        }
        
        public static string _cd493515_2e0c_4604_bc8d_440c84c04a28 {
            get {
                return ResourceManager.GetString("_cd493515_2e0c_4604_bc8d_440c84c04a28", resourceCulture);
            }
        }
        
        public static string _cd4cb7f9_e2b5_4600_a099_9dafdcfec083 {
            get {
                return ResourceManager.GetString("_cd4cb7f9_e2b5_4600_a099_9dafdcfec083", resourceCulture);
            }
        }
        
        public static string _cd752c5c_dd1a_426e_9755_ddaf32294a1b {
            get {
                return ResourceManager.GetString("_cd752c5c_dd1a_426e_9755_ddaf32294a1b", resourceCulture);
            }
        }
        
        public static string _cd995a99_3716_4b76_beba_577d60f4e968 {
            get {
                return ResourceManager.GetString("_cd995a99_3716_4b76_beba_577d60f4e968", resourceCulture);
            }
        }
        
        public static string _cdd6ba33_8f58_45a6_9960_4748c6a2b27c {
            get {
                return ResourceManager.GetString("_cdd6ba33_8f58_45a6_9960_4748c6a2b27c", resourceCulture);
            }
        }
        
        public static string _cdf655f6_2ae0_43e0_bbb6_92d21fcfe65b {
            get {
                return ResourceManager.GetString("_cdf655f6_2ae0_43e0_bbb6_92d21fcfe65b", resourceCulture);
            }
        }
        
        public static string _ce09b546_0413_4e5a_9948_bed3f0f709d7 {
            get {
                return ResourceManager.GetString("_ce09b546_0413_4e5a_9948_bed3f0f709d7", resourceCulture);
            }
        }
        
        public static string _ce1103fc_db23_48b4_96d3_3f55e4eaf67e {
            get {
                return ResourceManager.GetString("_ce1103fc_db23_48b4_96d3_3f55e4eaf67e", resourceCulture);
            }
        }
        
        public static string _ce23d802_bbf9_4c08_83b8_c9e4421d37d9 {
            get {
                return ResourceManager.GetString("_ce23d802_bbf9_4c08_83b8_c9e4421d37d9", resourceCulture);
            }
        }
        
        public static string _ce281573_86f2_4057_973a_24c5d387f49f {
            get {
                return ResourceManager.GetString("_ce281573_86f2_4057_973a_24c5d387f49f", resourceCulture);
            }
        }
        
        public static string _ce3130a1_cc15_44e6_b519_59f5e271fcb2 {
            get {
                return ResourceManager.GetString("_ce3130a1_cc15_44e6_b519_59f5e271fcb2", resourceCulture);
            }
        }
        
        public static string _ce54e251_6435_4a25_815a_f4cea7ef7f03 {
            get {
                return ResourceManager.GetString("_ce54e251_6435_4a25_815a_f4cea7ef7f03", resourceCulture);
            }
        }
        
        public static string _CE56614A_8652_4766_B961_B14E379AB548 {
            get {
                return ResourceManager.GetString("_CE56614A-8652-4766-B961-B14E379AB548", resourceCulture);
            }
        }
        
        public static string _ce6642db_05ff_4ee2_a529_d1e39b4c9f0a {
            get {
                return ResourceManager.GetString("_ce6642db_05ff_4ee2_a529_d1e39b4c9f0a", resourceCulture);
            }
        }
        
        public static string _ceb94fe1_d0a4_4800_9324_f9b331e6504c {
            get {
                return ResourceManager.GetString("_ceb94fe1_d0a4_4800_9324_f9b331e6504c", resourceCulture);
            }
        }
        
        public static string _cef93122_aa34_4717_bc33_1a5784a7daca {
            get {
                return ResourceManager.GetString("_cef93122_aa34_4717_bc33_1a5784a7daca", resourceCulture);
            }
        }
        
        public static string _cf0c9fb0_fb28_46d9_b731_da904a73c43b {
            get {
                return ResourceManager.GetString("_cf0c9fb0_fb28_46d9_b731_da904a73c43b", resourceCulture);
            }
        }
        
        public static string _cf3a733f_8adc_4c24_bcd1_4d9f04095cf8 {
            get {
                return ResourceManager.GetString("_cf3a733f_8adc_4c24_bcd1_4d9f04095cf8", resourceCulture);
            }
        }
        
        public static string _cf4edf17_c003_4c85_ad36_89b20660a247 {
            get {
                return ResourceManager.GetString("_cf4edf17_c003_4c85_ad36_89b20660a247", resourceCulture);
            }
        }
        
        public static string _cf685954_70c7_47b8_aa38_9d54e317b666 {
            get {
                return ResourceManager.GetString("_cf685954_70c7_47b8_aa38_9d54e317b666", resourceCulture);
            }
        }
        
        public static string _cf71654f_0e1c_4774_a38f_e3d7148a7992 {
            get {
                return ResourceManager.GetString("_cf71654f_0e1c_4774_a38f_e3d7148a7992", resourceCulture);
            }
        }
        
        public static string _cf7387ca_4a1c_410c_87be_25645e9a92e0 {
            get {
                return ResourceManager.GetString("_cf7387ca_4a1c_410c_87be_25645e9a92e0", resourceCulture);
            }
        }
        
        public static string _cf7458c4_7757_41c3_bf70_68b490ff599f {
            get {
                return ResourceManager.GetString("_cf7458c4_7757_41c3_bf70_68b490ff599f", resourceCulture);
            }
        }
        
        public static string _cf821619_176d_4e0c_92f5_6638df5e4a9f {
            get {
                return ResourceManager.GetString("_cf821619_176d_4e0c_92f5_6638df5e4a9f", resourceCulture);
            }
        }
        
        public static string _cfd67edf_c605_4e6b_96d1_f65896f94087 {
            get {
                return ResourceManager.GetString("_cfd67edf_c605_4e6b_96d1_f65896f94087", resourceCulture);
            }
        }
        
        public static string _cff054db_9623_4167_a791_c5ab269ef831 {
            get {
                return ResourceManager.GetString("_cff054db_9623_4167_a791_c5ab269ef831", resourceCulture);
            }
        }
        
        public static string _d03697e1_0404_4df5_9d2f_0de0a0c7c972 {
            get {
                return ResourceManager.GetString("_d03697e1_0404_4df5_9d2f_0de0a0c7c972", resourceCulture);
            }
        }
        
        public static string _d042312d_b584_44e2_8358_0851efe9db77 {
            get {
                return ResourceManager.GetString("_d042312d_b584_44e2_8358_0851efe9db77", resourceCulture);
            }
        }
        
        public static string _d0446f30_714c_48db_b08b_604e01778f79 {
            get {
                return ResourceManager.GetString("_d0446f30_714c_48db_b08b_604e01778f79", resourceCulture);
            }
        }
        
        public static string _d047a977_85aa_4fed_b08d_eeaa7388df15 {
            get {
                return ResourceManager.GetString("_d047a977_85aa_4fed_b08d_eeaa7388df15", resourceCulture);
            }
        }
        
        public static string _d0493193_4d2d_4274_b4ab_9bd25b6a4c90 {
            get {
                return ResourceManager.GetString("_d0493193_4d2d_4274_b4ab_9bd25b6a4c90", resourceCulture);
            }
        }
        
        public static string _d0513ac6_578a_4563_bc6d_e5c12c28caaf {
            get {
                return ResourceManager.GetString("_d0513ac6_578a_4563_bc6d_e5c12c28caaf", resourceCulture);
            }
        }
        
        public static string _d057c555_1480_40f9_9824_e7a715a57b1b {
            get {
                return ResourceManager.GetString("_d057c555_1480_40f9_9824_e7a715a57b1b", resourceCulture);
            }
        }
        
        public static string _d0791a10_9840_4194_b39f_85793163b204 {
            get {
                return ResourceManager.GetString("_d0791a10_9840_4194_b39f_85793163b204", resourceCulture);
            }
        }
        
        public static string _d084743c_0328_43d7_9ca0_ff8d26a6ac64 {
            get {
                return ResourceManager.GetString("_d084743c_0328_43d7_9ca0_ff8d26a6ac64", resourceCulture);
            }
        }
        
        public static string _d08611f8_7ea7_4961_a432_7a5c92f9eaf3 {
            get {
                return ResourceManager.GetString("_d08611f8_7ea7_4961_a432_7a5c92f9eaf3", resourceCulture);
            }
        }
        
        public static string _d0a01ce2_ade8_469a_9d70_c31948469081 {
            get {
                return ResourceManager.GetString("_d0a01ce2_ade8_469a_9d70_c31948469081", resourceCulture);
            }
        }
        
        public static string _d0bd64f3_7e92_4685_88bd_9ce65c0c5ad6 {
            get {
                return ResourceManager.GetString("_d0bd64f3_7e92_4685_88bd_9ce65c0c5ad6", resourceCulture);
            }
        }
        
        public static string _d0c8dc1d_1e09_4022_9b9f_5c05da9dfec4 {
            get {
                return ResourceManager.GetString("_d0c8dc1d_1e09_4022_9b9f_5c05da9dfec4", resourceCulture);
            }
        }
        
        public static string _d0fc97e8_7864_469b_a140_74297660f92e {
            get {
                return ResourceManager.GetString("_d0fc97e8_7864_469b_a140_74297660f92e", resourceCulture);
            }
        }
        
        public static string _d10a47c7_79d9_4c71_8a66_ba29328092e5 {
            get {
                return ResourceManager.GetString("_d10a47c7_79d9_4c71_8a66_ba29328092e5", resourceCulture);
            }
        }
        
        public static string _d10ca2c6_9738_4012_98b4_cb7bca59227f {
            get {
                return ResourceManager.GetString("_d10ca2c6_9738_4012_98b4_cb7bca59227f", resourceCulture);
            }
        }
        
        public static string _d11808b6_e2da_42da_b77e_462d0131ee60 {
            get {
                return ResourceManager.GetString("_d11808b6_e2da_42da_b77e_462d0131ee60", resourceCulture);
            }
        }
        
        public static string _D12B66BE_6F3C_42F9_8FB3_599369B0F28C {
            get {
                return ResourceManager.GetString("_D12B66BE-6F3C-42F9-8FB3-599369B0F28C", resourceCulture);
            }
        }
        
        public static string _D12B66BE_6F3C_42F9_8FB3_599369B0F28D {
            get {
                return ResourceManager.GetString("_D12B66BE-6F3C-42F9-8FB3-599369B0F28D", resourceCulture);
            }
        }
        
        public static string _D12B66BE_6F3C_42F9_8FB3_599369B0F28E {
            get {
                return ResourceManager.GetString("_D12B66BE-6F3C-42F9-8FB3-599369B0F28E", resourceCulture);
            }
        }
        
        public static string _D12B66BE_6F3C_42F9_8FB3_599369B0F28F {
            get {
                return ResourceManager.GetString("_D12B66BE-6F3C-42F9-8FB3-599369B0F28F", resourceCulture);
            }
        }
        
        public static string _d12d4628_6e24_4bf9_adce_641d43e152c4 {
            get {
                return ResourceManager.GetString("_d12d4628_6e24_4bf9_adce_641d43e152c4", resourceCulture);
            }
        }
        
        public static string _d131498d_6c26_47b7_8d47_2d4cbdd1abf3 {
            get {
                return ResourceManager.GetString("_d131498d_6c26_47b7_8d47_2d4cbdd1abf3", resourceCulture);
            }
        }
        
        public static string _d1445ccf_8947_4678_8967_ec2e4099704c {
            get {
                return ResourceManager.GetString("_d1445ccf_8947_4678_8967_ec2e4099704c", resourceCulture);
            }
        }
        
        public static string _d1507388_93d5_4136_9e56_10b81a33f9e1 {
            get {
                return ResourceManager.GetString("_d1507388_93d5_4136_9e56_10b81a33f9e1", resourceCulture);
            }
        }
        
        public static string _d15e7f49_5f64_4723_8a6e_bd23fd858118 {
            get {
                return ResourceManager.GetString("_d15e7f49_5f64_4723_8a6e_bd23fd858118", resourceCulture);
            }
        }
        
        public static string _d170eabc_0a63_4047_9d23_bae98e05c010 {
            get {
                return ResourceManager.GetString("_d170eabc_0a63_4047_9d23_bae98e05c010", resourceCulture);
            }
        }
        
        public static string _d1c9ade1_6591_48dc_87a7_15e44eae4111 {
            get {
                return ResourceManager.GetString("_d1c9ade1_6591_48dc_87a7_15e44eae4111", resourceCulture);
            }
        }
        
        public static string _d1e61621_df8a_4d0a_9c45_d1b09ee6732f {
            get {
                return ResourceManager.GetString("_d1e61621_df8a_4d0a_9c45_d1b09ee6732f", resourceCulture);
            }
        }
        
        public static string _d1ed2f0a_bcc2_4a20_bbf4_100229a75582 {
            get {
                return ResourceManager.GetString("_d1ed2f0a_bcc2_4a20_bbf4_100229a75582", resourceCulture);
            }
        }
        
        public static string _d2256c8b_0143_4f48_a2ca_6defa567f750 {
            get {
                return ResourceManager.GetString("_d2256c8b_0143_4f48_a2ca_6defa567f750", resourceCulture);
            }
        }
        
        public static string _d239bddf_cc4d_4c1b_a3e9_16e2f7aa5328 {
            get {
                return ResourceManager.GetString("_d239bddf_cc4d_4c1b_a3e9_16e2f7aa5328", resourceCulture);
            }
        }
        
        public static string _d23b7948_b74a_45cc_a630_1aa966a03119 {
            get {
                return ResourceManager.GetString("_d23b7948_b74a_45cc_a630_1aa966a03119", resourceCulture);
            }
        }
        
        public static string _d25f3af5_178a_40bc_8dae_31f08627cf26 {
            get {
                return ResourceManager.GetString("_d25f3af5_178a_40bc_8dae_31f08627cf26", resourceCulture);
            }
        }
        
        public static string _d279ba11_6b3f_445f_a10c_19bdb232c760 {
            get {
                return ResourceManager.GetString("_d279ba11_6b3f_445f_a10c_19bdb232c760", resourceCulture);
            }
        }
        
        public static string _d28a2af8_db0b_463f_ad26_1b117fd4c314 {
            get {
                return ResourceManager.GetString("_d28a2af8_db0b_463f_ad26_1b117fd4c314", resourceCulture);
            }
        }
        
        public static string _d2a6030e_af61_4e06_93fa_039fc86eaccd {
            get {
                return ResourceManager.GetString("_d2a6030e_af61_4e06_93fa_039fc86eaccd", resourceCulture);
            }
        }
        
        public static string _d2a6b61b_08d0_4b36_a647_ae361bf0f20f {
            get {
                return ResourceManager.GetString("_d2a6b61b_08d0_4b36_a647_ae361bf0f20f", resourceCulture);
            }
        }
        
        public static string _d2b47a77_b3a7_4e26_b20d_fdbe890c9ef9 {
            get {
                return ResourceManager.GetString("_d2b47a77_b3a7_4e26_b20d_fdbe890c9ef9", resourceCulture);
            }
        }
        
        public static string _d2ca1748_6480_4d31_a961_752ef5cc9892 {
            get {
                return ResourceManager.GetString("_d2ca1748_6480_4d31_a961_752ef5cc9892", resourceCulture);
            }
        }
        
        public static string _d2caf7e4_48cc_40b0_8cf8_aa08529af152 {
            get {
                return ResourceManager.GetString("_d2caf7e4_48cc_40b0_8cf8_aa08529af152", resourceCulture);
            }
        }
        
        public static string _d2ed5493_2ea4_40d7_9498_eaa79a18caf6 {
            get {
                return ResourceManager.GetString("_d2ed5493_2ea4_40d7_9498_eaa79a18caf6", resourceCulture);
            }
        }
        
        public static string _D315A3CD_A421_48EB_841C_E3393AC18B65 {
            get {
                return ResourceManager.GetString("_D315A3CD-A421-48EB-841C-E3393AC18B65", resourceCulture);
            }
        }
        
        public static string _d31b41f8_a7e1_49f7_9b26_e1c89ee78db3 {
            get {
                return ResourceManager.GetString("_d31b41f8_a7e1_49f7_9b26_e1c89ee78db3", resourceCulture);
            }
        }
        
        public static string _d3be8f1c_25be_4b7a_807d_1cbfb5bf3344 {
            get {
                return ResourceManager.GetString("_d3be8f1c_25be_4b7a_807d_1cbfb5bf3344", resourceCulture);
            }
        }
        
        public static string _d3cb55fa_60d1_4762_a2be_ac11ad5d92d1 {
            get {
                return ResourceManager.GetString("_d3cb55fa_60d1_4762_a2be_ac11ad5d92d1", resourceCulture);
            }
        }
        
        public static string _d3d8eb2e_5d85_4da6_b2b5_2a05d72c911c {
            get {
                return ResourceManager.GetString("_d3d8eb2e_5d85_4da6_b2b5_2a05d72c911c", resourceCulture);
            }
        }
        
        public static string _d439ff77_4c10_480e_877c_b88e05a13a0b {
            get {
                return ResourceManager.GetString("_d439ff77_4c10_480e_877c_b88e05a13a0b", resourceCulture);
            }
        }
        
        public static string _d4711f11_f549_4d12_ba76_5271924292f2 {
            get {
                return ResourceManager.GetString("_d4711f11_f549_4d12_ba76_5271924292f2", resourceCulture);
            }
        }
        
        public static string _d4875919_8810_462d_8973_3bc65fb25aa4 {
            get {
                return ResourceManager.GetString("_d4875919_8810_462d_8973_3bc65fb25aa4", resourceCulture);
            }
        }
        
        public static string _d49f571b_1983_4bf1_931b_44a4240bec5c {
            get {
                return ResourceManager.GetString("_d49f571b_1983_4bf1_931b_44a4240bec5c", resourceCulture);
            }
        }
        
        public static string _d4ad149f_3a4b_42f8_90b5_903e39dda0ae {
            get {
                return ResourceManager.GetString("_d4ad149f_3a4b_42f8_90b5_903e39dda0ae", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F2D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F2D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F3D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F3D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F4D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F4D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F5D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F5D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F6D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F6D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F7D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F7D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E5C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E5C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E6C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E6C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E7C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E7C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E8C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E8C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322E9C6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322E9C6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B1_4F8D_9AE8_FD93A322EAC6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B1-4F8D-9AE8-FD93A322EAC6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B2_4F8D_9AE8_FD93A322EAC6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B2-4F8D-9AE8-FD93A322EAC6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B3_4F8D_9AE8_FD93A322EAC6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B3-4F8D-9AE8-FD93A322EAC6", resourceCulture);
            }
        }
        
        public static string _D4ECA569_23B4_4F8D_9AE8_FD93A322EAC6 {
            get {
                return ResourceManager.GetString("_D4ECA569-23B4-4F8D-9AE8-FD93A322EAC6", resourceCulture);
            }
        }
        
        public static string _d4fab0d0_4785_4486_9495_de08d0a1903c {
            get {
                return ResourceManager.GetString("_d4fab0d0_4785_4486_9495_de08d0a1903c", resourceCulture);
            }
        }
        
        public static string _d534eab8_6e00_4761_8e7d_467eba509371 {
            get {
                return ResourceManager.GetString("_d534eab8_6e00_4761_8e7d_467eba509371", resourceCulture);
            }
        }
        
        public static string _d5ab205f_e253_45ac_8e82_6687d8c9448f {
            get {
                return ResourceManager.GetString("_d5ab205f_e253_45ac_8e82_6687d8c9448f", resourceCulture);
            }
        }
        
        public static string _d5d9e945_529c_4539_b166_e4bb358d9220 {
            get {
                return ResourceManager.GetString("_d5d9e945_529c_4539_b166_e4bb358d9220", resourceCulture);
            }
        }
        
        public static string _D5ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D5ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _D5ECA569_23B1_4F8D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_D5ECA569-23B1-4F8D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _d5f3710e_9126_4403_9f9a_a376d3e75408 {
            get {
                return ResourceManager.GetString("_d5f3710e_9126_4403_9f9a_a376d3e75408", resourceCulture);
            }
        }
        
        public static string _d5f9543d_191b_4aa3_8b84_aa6ae2f3dcfb {
            get {
                return ResourceManager.GetString("_d5f9543d_191b_4aa3_8b84_aa6ae2f3dcfb", resourceCulture);
            }
        }
        
        public static string _d60e3278_a092_40a0_ab41_fdac95a9f876 {
            get {
                return ResourceManager.GetString("_d60e3278_a092_40a0_ab41_fdac95a9f876", resourceCulture);
            }
        }
        
        public static string _d6154971_783a_4c28_8a6f_3f8561d21ab2 {
            get {
                return ResourceManager.GetString("_d6154971_783a_4c28_8a6f_3f8561d21ab2", resourceCulture);
            }
        }
        
        public static string _D687F889_8731_4A00_B243_70A4119A6A00 {
            get {
                return ResourceManager.GetString("_D687F889-8731-4A00-B243-70A4119A6A00", resourceCulture);
            }
        }
        
        public static string _d693294e_3648_4133_bea3_c749c38200e8 {
            get {
                return ResourceManager.GetString("_d693294e_3648_4133_bea3_c749c38200e8", resourceCulture);
            }
        }
        
        public static string _d693fe98_b6ca_4b02_818f_19489aa066b4 {
            get {
                return ResourceManager.GetString("_d693fe98_b6ca_4b02_818f_19489aa066b4", resourceCulture);
            }
        }
        
        public static string _d697b2db_0508_4e67_8753_0f07b21048b2 {
            get {
                return ResourceManager.GetString("_d697b2db_0508_4e67_8753_0f07b21048b2", resourceCulture);
            }
        }
        
        public static string _d69b5703_d1f2_4395_9a7a_1b5ec8566e47 {
            get {
                return ResourceManager.GetString("_d69b5703_d1f2_4395_9a7a_1b5ec8566e47", resourceCulture);
            }
        }
        
        public static string _d6a2821a_6738_4dd3_b17a_9ee7c85863f5 {
            get {
                return ResourceManager.GetString("_d6a2821a_6738_4dd3_b17a_9ee7c85863f5", resourceCulture);
            }
        }
        
        public static string _d6a2f875_e441_4b70_a775_6817d1cebcc9 {
            get {
                return ResourceManager.GetString("_d6a2f875_e441_4b70_a775_6817d1cebcc9", resourceCulture);
            }
        }
        
        public static string _d6aa535d_bc9c_4f76_a4dd_9d2dcea95994 {
            get {
                return ResourceManager.GetString("_d6aa535d_bc9c_4f76_a4dd_9d2dcea95994", resourceCulture);
            }
        }
        
        public static string _d6b06b75_adc6_41d7_8dcb_cfb707fa8b97 {
            get {
                return ResourceManager.GetString("_d6b06b75_adc6_41d7_8dcb_cfb707fa8b97", resourceCulture);
            }
        }
        
        public static string _d6b3a3b5_dba0_426b_b9e1_5ef4cf7ed9a1 {
            get {
                return ResourceManager.GetString("_d6b3a3b5_dba0_426b_b9e1_5ef4cf7ed9a1", resourceCulture);
            }
        }
        
        public static string _d6c1253d_3be5_48f2_baf7_844da7c217a7 {
            get {
                return ResourceManager.GetString("_d6c1253d_3be5_48f2_baf7_844da7c217a7", resourceCulture);
            }
        }
        
        public static string _d6d5afe6_16c7_4abb_91af_e50124e08837 {
            get {
                return ResourceManager.GetString("_d6d5afe6_16c7_4abb_91af_e50124e08837", resourceCulture);
            }
        }
        
        public static string _d72cede5_9380_4677_824a_5a689dc59366 {
            get {
                return ResourceManager.GetString("_d72cede5_9380_4677_824a_5a689dc59366", resourceCulture);
            }
        }
        
        public static string _d74dddd8_5ab0_4021_8dcb_8ec6e9a0fa16 {
            get {
                return ResourceManager.GetString("_d74dddd8_5ab0_4021_8dcb_8ec6e9a0fa16", resourceCulture);
            }
        }
        
        public static string _d7512504_0048_466d_ae59_266aae314b4f {
            get {
                return ResourceManager.GetString("_d7512504_0048_466d_ae59_266aae314b4f", resourceCulture);
            }
        }
        
        public static string _d782802d_db81_4d77_a0e1_76b23825029a {
            get {
                return ResourceManager.GetString("_d782802d_db81_4d77_a0e1_76b23825029a", resourceCulture);
            }
        }
        
        public static string _d7cb08cd_dff9_449e_9791_6f006a8bbdbd {
            get {
                return ResourceManager.GetString("_d7cb08cd_dff9_449e_9791_6f006a8bbdbd", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4461_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4461-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4462_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4462-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4463_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4463-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4464_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4464-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4465_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4465-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4466_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4466-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4467_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4467-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4468_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4468-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_4469_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-4469-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5318_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5318-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5328_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5328-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5338_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5338-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5348_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5348-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5358_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5358-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5368_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5368-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
        
        public static string _D7CB18F4_5378_446A_8DEE_B12386F3EE39 {
            get {
                return ResourceManager.GetString("_D7CB18F4-5378-446A-8DEE-B12386F3EE39", resourceCulture);
            }
        }
    }
}
