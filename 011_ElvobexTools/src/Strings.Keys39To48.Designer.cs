namespace Elvobex.Tools {
    public partial class Strings {
        
        public static string _39a2308c_d9c0_46bc_9649_00eaf03d68e1 {
            get {
                return ResourceManager.GetString("_39a2308c_d9c0_46bc_9649_00eaf03d68e1", resourceCulture);
            }
        }
        
        public static string _39a96768_0baa_4336_b44e_ded22b728c8a {
            get {
                return ResourceManager.GetString("_39a96768_0baa_4336_b44e_ded22b728c8a", resourceCulture);
            }
        }
        
        public static string _39afaa8c_fc16_401e_880d_718c73d41f2d {
            get {
                return ResourceManager.GetString("_39afaa8c_fc16_401e_880d_718c73d41f2d", resourceCulture);
            }
        }
        
        public static string _3a052fe5_d889_4fae_be20_a5db6827d3a4 {
            get {
                return ResourceManager.GetString("_3a052fe5_d889_4fae_be20_a5db6827d3a4", resourceCulture);
            }
        }
        
        public static string _3a2784f6_b9ec_41de_a264_7b018824453c {
            get {
                return ResourceManager.GetString("_3a2784f6_b9ec_41de_a264_7b018824453c", resourceCulture);
            }
        }
        
        public static string _3A48F868_B484_4B9E_B3B8_94117F59AA44 {
            get {
                return ResourceManager.GetString("_3A48F868-B484-4B9E-B3B8-94117F59AA44", resourceCulture);
            }
        }
        
        public static string _3b272857_223b_4078_bc06_1b2217958f5b {
            get {
                return ResourceManager.GetString("_3b272857_223b_4078_bc06_1b2217958f5b", resourceCulture);
            }
        }
        
        public static string _3b44f47c_5915_4aa1_afe8_211317fd359a {
            get {
                return ResourceManager.GetString("_3b44f47c_5915_4aa1_afe8_211317fd359a", resourceCulture);
            }
        }
        
        public static string _3b4ba064_145f_40d7_8a27_95a8eb40c658 {
            get {
                return ResourceManager.GetString("_3b4ba064_145f_40d7_8a27_95a8eb40c658", resourceCulture);
            }
        }
        
        public static string _3b58e534_0b37_47cf_a70f_acda68904314 {
            get {
                return ResourceManager.GetString("_3b58e534_0b37_47cf_a70f_acda68904314", resourceCulture);
            }
        }
        
        public static string _3b5e861c_8cc5_41da_b8d7_599eb7cd6b0a {
            get {
                return ResourceManager.GetString("_3b5e861c_8cc5_41da_b8d7_599eb7cd6b0a", resourceCulture);
            }
        }
        
        public static string _3b92620c_5bd9_4dd6_b76f_5bcd3f511c93 {
            get {
                return ResourceManager.GetString("_3b92620c_5bd9_4dd6_b76f_5bcd3f511c93", resourceCulture);
            }
        }
        
        public static string _3ba5d19b_6658_4b81_a019_950a4b76c46f {
            get {
                return ResourceManager.GetString("_3ba5d19b_6658_4b81_a019_950a4b76c46f", resourceCulture);
            }
        }
        
        public static string _3bacfe56_9e6b_4cb2_b0a0_a7b14977726b {
            get {
                return ResourceManager.GetString("_3bacfe56_9e6b_4cb2_b0a0_a7b14977726b", resourceCulture);
            }
        }
        
        public static string _3bacfe56_9e6b_4cb2_b0a0_a7b14977726c {
            get {
                return ResourceManager.GetString("_3bacfe56_9e6b_4cb2_b0a0_a7b14977726c", resourceCulture);
            }
        }
        
        public static string _3bbcfc88_19a8_4b05_8927_9f36f9ab1b9c {
            get {
                return ResourceManager.GetString("_3bbcfc88_19a8_4b05_8927_9f36f9ab1b9c", resourceCulture);
            }
        }
        
        public static string _3bca4e52_eafb_4053_997c_758d49477f7a {
            get {
                return ResourceManager.GetString("_3bca4e52_eafb_4053_997c_758d49477f7a", resourceCulture);
            }
        }
        
        public static string _3bcec5f3_48e2_41bc_b8d5_a17c20bf6fd8 {
            get {
                return ResourceManager.GetString("_3bcec5f3_48e2_41bc_b8d5_a17c20bf6fd8", resourceCulture);
            }
        }
        
        public static string _3bd69d67_c559_4b37_991c_bd141cd987f6 {
            get {
                return ResourceManager.GetString("_3bd69d67_c559_4b37_991c_bd141cd987f6", resourceCulture);
            }
        }
        
        public static string _3c2a989f_2b78_45e0_a4ae_e6d9bc0dafc7 {
            get {
                return ResourceManager.GetString("_3c2a989f_2b78_45e0_a4ae_e6d9bc0dafc7", resourceCulture);
            }
        }
        
        public static string _3c447980_7fe8_4d79_80d9_d9e88e3210fe {
            get {
                return ResourceManager.GetString("_3c447980_7fe8_4d79_80d9_d9e88e3210fe", resourceCulture);
            }
        }
        
        public static string _3c558fe4_cacd_425d_9648_4c388f6d01fc {
            get {
                return ResourceManager.GetString("_3c558fe4_cacd_425d_9648_4c388f6d01fc", resourceCulture);
            }
        }
        
        public static string _3ca9ecf8_defe_41cd_ba38_7ab3b8999dc9 {
            get {
                return ResourceManager.GetString("_3ca9ecf8_defe_41cd_ba38_7ab3b8999dc9", resourceCulture);
            }
        }
        
        public static string _3cb5aec4_5ce9_4148_8431_aca0cd2ce670 {
            get {
                return ResourceManager.GetString("_3cb5aec4_5ce9_4148_8431_aca0cd2ce670", resourceCulture);
            }
        }
        
        public static string _3cb5aec4_5ce9_4148_8431_aca0cd2ce670_1 {
            get {
                return ResourceManager.GetString("_3cb5aec4_5ce9_4148_8431_aca0cd2ce670_1", resourceCulture);
            }
        }
        
        public static string _3cb5aec4_5ce9_4148_8431_aca0cd2ce670_2 {
            get {
                return ResourceManager.GetString("_3cb5aec4_5ce9_4148_8431_aca0cd2ce670_2", resourceCulture);
            }
        }
        
        public static string _3cbbe412_7988_4798_9ab5_3454c1b684e4 {
            get {
                return ResourceManager.GetString("_3cbbe412_7988_4798_9ab5_3454c1b684e4", resourceCulture);
            }
        }
        
        public static string _3ce316b9_b388_4ddb_a220_280a1a1709a1 {
            get {
                return ResourceManager.GetString("_3ce316b9_b388_4ddb_a220_280a1a1709a1", resourceCulture);
            }
        }
        
        public static string _3cf0f028_381d_4582_b6b7_6da1943882df {
            get {
                return ResourceManager.GetString("_3cf0f028_381d_4582_b6b7_6da1943882df", resourceCulture);
            }
        }
        
        public static string _3cfdd4b6_8f37_4e99_9c23_9c029dcbb60d {
            get {
                return ResourceManager.GetString("_3cfdd4b6_8f37_4e99_9c23_9c029dcbb60d", resourceCulture);
            }
        }
        
        public static string _3d0519da_3631_4585_854d_240a11109a41 {
            get {
                return ResourceManager.GetString("_3d0519da_3631_4585_854d_240a11109a41", resourceCulture);
            }
        }
        
        public static string _3d0ce613_a00e_4b0b_89ab_2e5f3f5d4266 {
            get {
                return ResourceManager.GetString("_3d0ce613_a00e_4b0b_89ab_2e5f3f5d4266", resourceCulture);
            }
        }
        
        public static string _3d2b7860_5480_44b3_9bde_5aed8304f9da {
            get {
                return ResourceManager.GetString("_3d2b7860_5480_44b3_9bde_5aed8304f9da", resourceCulture);
            }
        }
        
        public static string _3D834B45_0D87_4991_8719_616B4C905754 {
            get {
                return ResourceManager.GetString("_3D834B45-0D87-4991-8719-616B4C905754", resourceCulture);
            }
        }
        
        public static string _3d92894d_536f_40ca_b52b_5c0bf2c44f73 {
            get {
                return ResourceManager.GetString("_3d92894d_536f_40ca_b52b_5c0bf2c44f73", resourceCulture);
            }
        }
        
        public static string _3daccd63_2f4c_4209_a1dd_fd28655cd3e9 {
            get {
                return ResourceManager.GetString("_3daccd63_2f4c_4209_a1dd_fd28655cd3e9", resourceCulture);
            }
        }
        
        public static string _3db1ba12_b5dd_4606_9f10_6dd3db3d4a2a {
            get {
                return ResourceManager.GetString("_3db1ba12_b5dd_4606_9f10_6dd3db3d4a2a", resourceCulture);
            }
        }
        
        public static string _3db1ba12_b5dd_4606_9f10_6dd3db3d4a2b {
            get {
                return ResourceManager.GetString("_3db1ba12_b5dd_4606_9f10_6dd3db3d4a2b", resourceCulture);
            }
        }
        
        public static string _3db42dad_c4f4_4e69_a597_b8dd3e1df46b {
            get {
                return ResourceManager.GetString("_3db42dad_c4f4_4e69_a597_b8dd3e1df46b", resourceCulture);
            }
        }
        
        public static string _3dcab261_beef_4f11_a494_d8ecdc617dc8 {
            get {
                return ResourceManager.GetString("_3dcab261_beef_4f11_a494_d8ecdc617dc8", resourceCulture);
            }
        }
        
        public static string _3de6f5a5_cd05_40d4_bfb2_161619da08a9 {
            get {
                return ResourceManager.GetString("_3de6f5a5_cd05_40d4_bfb2_161619da08a9", resourceCulture);
            }
        }
        
        public static string _3e06cf76_7f32_487b_aebc_9d43bd60d633 {
            get {
                return ResourceManager.GetString("_3e06cf76_7f32_487b_aebc_9d43bd60d633", resourceCulture);
            }
        }
        
        public static string _3E0C64D0_63FA_4070_95CC_1ED2ADCF14BC {
            get {
                return ResourceManager.GetString("_3E0C64D0-63FA-4070-95CC-1ED2ADCF14BC", resourceCulture);
            }
        }
        
        public static string _3e41582d_8d57_4833_8b9b_faa0351e53cb {
            get {
                return ResourceManager.GetString("_3e41582d_8d57_4833_8b9b_faa0351e53cb", resourceCulture);
            }
        }
        
        public static string _3e6012d0_89d9_475c_9579_0bebcf661662 {
            get {
                return ResourceManager.GetString("_3e6012d0_89d9_475c_9579_0bebcf661662", resourceCulture);
            }
        }
        
        public static string _3e6a8f4b_5934_481c_9cb9_727ff7989815 {
            get {
                return ResourceManager.GetString("_3e6a8f4b_5934_481c_9cb9_727ff7989815", resourceCulture);
            }
        }
        
        public static string _3e6db374_b687_414b_8fb1_bea18cccaf32 {
            get {
                return ResourceManager.GetString("_3e6db374_b687_414b_8fb1_bea18cccaf32", resourceCulture);
            }
        }
        
        public static string _3e725efe_b6ff_40ea_9f5e_4f8844116e08 {
            get {
                return ResourceManager.GetString("_3e725efe_b6ff_40ea_9f5e_4f8844116e08", resourceCulture);
            }
        }
        
        public static string _3e79c3d1_9b74_4105_ae78_f022476e96c5 {
            get {
                return ResourceManager.GetString("_3e79c3d1_9b74_4105_ae78_f022476e96c5", resourceCulture);
            }
        }
        
        public static string _3e7e9215_71a2_407f_87c3_be1f592f323d {
            get {
                return ResourceManager.GetString("_3e7e9215_71a2_407f_87c3_be1f592f323d", resourceCulture);
            }
        }
        
        public static string _3eabcef3_fe98_4f21_8018_3573b4dec48d {
            get {
                return ResourceManager.GetString("_3eabcef3_fe98_4f21_8018_3573b4dec48d", resourceCulture);
            }
        }
        
        public static string _3eb3054c_5c92_4a3e_b660_e159b5fae278 {
            get {
                return ResourceManager.GetString("_3eb3054c_5c92_4a3e_b660_e159b5fae278", resourceCulture);
            }
        }
        
        public static string _3eb3fad7_7113_42ca_a520_69b6071b5a23 {
            get {
                return ResourceManager.GetString("_3eb3fad7_7113_42ca_a520_69b6071b5a23", resourceCulture);
            }
        }
        
        public static string _3eba982c_4d3c_41a4_ad2c_10743fb2d65e {
            get {
                return ResourceManager.GetString("_3eba982c_4d3c_41a4_ad2c_10743fb2d65e", resourceCulture);
            }
        }
        
        public static string _3ecd731f_cb46_4446_9fa3_29518b7138bd {
            get {
                return ResourceManager.GetString("_3ecd731f_cb46_4446_9fa3_29518b7138bd", resourceCulture);
            }
        }
        
        public static string _3f02e9dd_6157_4d6f_a8cd_c51eda412895 {
            get {
                return ResourceManager.GetString("_3f02e9dd_6157_4d6f_a8cd_c51eda412895", resourceCulture);
            }
        }
        
        public static string _3f57b2a3_af48_4a04_ae3a_660655cc99e3 {
            get {
                return ResourceManager.GetString("_3f57b2a3_af48_4a04_ae3a_660655cc99e3", resourceCulture);
            }
        }
        
        public static string _3fa4f619_83f6_42dd_b1c9_0ba5463df438 {
            get {
                return ResourceManager.GetString("_3fa4f619_83f6_42dd_b1c9_0ba5463df438", resourceCulture);
            }
        }
        
        public static string _3fbfcf64_8525_4bd2_953b_5d4bb16dee99 {
            get {
                return ResourceManager.GetString("_3fbfcf64_8525_4bd2_953b_5d4bb16dee99", resourceCulture);
            }
        }
        
        public static string _3ff3531f_31c2_4c24_9e9f_13cba80e3fa5 {
            get {
                return ResourceManager.GetString("_3ff3531f_31c2_4c24_9e9f_13cba80e3fa5", resourceCulture);
            }
        }
        
        public static string _40055b58_239a_4a4c_85fc_73b90c1bd0de {
            get {
                return ResourceManager.GetString("_40055b58_239a_4a4c_85fc_73b90c1bd0de", resourceCulture);
            }
        }
        
        public static string _40229fce_c9db_4e3e_b8b2_089302c2eff1 {
            get {
                return ResourceManager.GetString("_40229fce_c9db_4e3e_b8b2_089302c2eff1", resourceCulture);
            }
        }
        
        public static string _4035e332_c25e_4513_a5d1_02d45fae6e83 {
            get {
                return ResourceManager.GetString("_4035e332_c25e_4513_a5d1_02d45fae6e83", resourceCulture);
            }
        }
        
        public static string _40bb02f1_4c37_432e_8c2d_7e8ce512b54c {
            get {
                return ResourceManager.GetString("_40bb02f1_4c37_432e_8c2d_7e8ce512b54c", resourceCulture);
            }
        }
        
        public static string _40c0485a_47a1_4323_a603_5baa570802f4 {
            get {
                return ResourceManager.GetString("_40c0485a_47a1_4323_a603_5baa570802f4", resourceCulture);
            }
        }
        
        public static string _40ccba94_ff48_47cb_846a_fc90244ccbd0 {
            get {
                return ResourceManager.GetString("_40ccba94_ff48_47cb_846a_fc90244ccbd0", resourceCulture);
            }
        }
        
        public static string _40dd616c_e9c4_4281_80ad_8befac741627 {
            get {
                return ResourceManager.GetString("_40dd616c_e9c4_4281_80ad_8befac741627", resourceCulture);
            }
        }
        
        public static string _40e700bc_174f_41ff_8ede_a3212ebce1f4 {
            get {
                return ResourceManager.GetString("_40e700bc_174f_41ff_8ede_a3212ebce1f4", resourceCulture);
            }
        }
        
        public static string _40e77802_1896_4185_a3a6_408905515b18 {
            get {
                return ResourceManager.GetString("_40e77802_1896_4185_a3a6_408905515b18", resourceCulture);
            }
        }
        
        public static string _40ec7875_d5c4_44fc_ab9c_4bf0b0c0c4ec {
            get {
                return ResourceManager.GetString("_40ec7875_d5c4_44fc_ab9c_4bf0b0c0c4ec", resourceCulture);
            }
        }
        
        public static string _410c1846_3b99_412b_aef3_561ce59a1680 {
            get {
                return ResourceManager.GetString("_410c1846_3b99_412b_aef3_561ce59a1680", resourceCulture);
            }
        }
        
        public static string _41260989_fec7_4886_93a6_f180d8ca32b9 {
            get {
                return ResourceManager.GetString("_41260989_fec7_4886_93a6_f180d8ca32b9", resourceCulture);
            }
        }
        
        public static string _4182f07e_609f_4561_804e_ca94dfa99a38 {
            get {
                return ResourceManager.GetString("_4182f07e_609f_4561_804e_ca94dfa99a38", resourceCulture);
            }
        }
        
        public static string _418f845e_8962_44ee_82f7_58fd417ace04 {
            get {
                return ResourceManager.GetString("_418f845e_8962_44ee_82f7_58fd417ace04", resourceCulture);
            }
        }
        
        public static string _419e72d7_1328_438c_8dae_498b10ab34b2 {
            get {
                return ResourceManager.GetString("_419e72d7_1328_438c_8dae_498b10ab34b2", resourceCulture);
            }
        }
        
        public static string _41ce6b55_5e40_46bd_a945_aef8a8ad9965 {
            get {
                return ResourceManager.GetString("_41ce6b55_5e40_46bd_a945_aef8a8ad9965", resourceCulture);
            }
        }
        
        public static string _41f1ae5b_b476_4e4f_9993_4eb2a452512a {
            get {
                return ResourceManager.GetString("_41f1ae5b_b476_4e4f_9993_4eb2a452512a", resourceCulture);
            }
        }
        
        public static string _41fa4a77_f514_4d45_a451_cce81865059e {
            get {
                return ResourceManager.GetString("_41fa4a77_f514_4d45_a451_cce81865059e", resourceCulture);
            }
        }
        
        public static string _4224f06d_4e2b_4910_9096_971e6c4b0484 {
            get {
                return ResourceManager.GetString("_4224f06d_4e2b_4910_9096_971e6c4b0484", resourceCulture);
            }
        }
        
        public static string _423878ea_abfb_4b59_9d41_3982681ce83b {
            get {
                return ResourceManager.GetString("_423878ea_abfb_4b59_9d41_3982681ce83b", resourceCulture);
            }
        }
        
        public static string _42497e63_16e4_4e50_85f9_979358a42f4e {
            get {
                return ResourceManager.GetString("_42497e63_16e4_4e50_85f9_979358a42f4e", resourceCulture);
            }
        }
        
        public static string _424f6121_f8ad_4cb7_a010_97165e620d7d {
            get {
                return ResourceManager.GetString("_424f6121_f8ad_4cb7_a010_97165e620d7d", resourceCulture);
            }
        }
        
        public static string _425e3a5f_2039_477e_a6bc_dc68cf646b77 {
            get {
                return ResourceManager.GetString("_425e3a5f_2039_477e_a6bc_dc68cf646b77", resourceCulture);
            }
        }
        
        public static string _4297d989_ab06_45ae_a9e6_6f417bcb9131 {
            get {
                return ResourceManager.GetString("_4297d989_ab06_45ae_a9e6_6f417bcb9131", resourceCulture);
            }
        }
        
        public static string _42a1f155_6031_4449_8351_64daa09681b1 {
            get {
                return ResourceManager.GetString("_42a1f155_6031_4449_8351_64daa09681b1", resourceCulture);
            }
        }
        
        public static string _42a23288_3921_4e6e_a40f_36f1969a453f {
            get {
                return ResourceManager.GetString("_42a23288_3921_4e6e_a40f_36f1969a453f", resourceCulture);
            }
        }
        
        public static string _42bd62ee_003a_4c77_a94b_bf3946a09f1a {
            get {
                return ResourceManager.GetString("_42bd62ee_003a_4c77_a94b_bf3946a09f1a", resourceCulture);
            }
        }
        
        public static string _42c12359_b945_4524_adf3_b39f042f4369 {
            get {
                return ResourceManager.GetString("_42c12359_b945_4524_adf3_b39f042f4369", resourceCulture);
            }
        }
        
        public static string _42ce3fe8_a5c5_4a6b_8e0a_761d74696d95 {
            get {
                return ResourceManager.GetString("_42ce3fe8_a5c5_4a6b_8e0a_761d74696d95", resourceCulture);
            }
        }
        
        public static string _42e2b62b_c601_4f75_8e3b_2a3b5e944d16 {
            get {
                return ResourceManager.GetString("_42e2b62b_c601_4f75_8e3b_2a3b5e944d16", resourceCulture);
            }
        }
        
        public static string _42e8eba5_3987_49ab_bf31_24c47f54eb2d {
            get {
                return ResourceManager.GetString("_42e8eba5_3987_49ab_bf31_24c47f54eb2d", resourceCulture);
            }
        }
        
        public static string _431767f4_da57_41b4_8dde_cf0daeaf99e7 {
            get {
                return ResourceManager.GetString("_431767f4_da57_41b4_8dde_cf0daeaf99e7", resourceCulture);
            }
        }
        
        public static string _434f37d2_e2d2_409c_9c81_87458cbf02e3 {
            get {
                return ResourceManager.GetString("_434f37d2_e2d2_409c_9c81_87458cbf02e3", resourceCulture);
            }
        }
        
        public static string _43510609_fc9d_41fa_8e23_3addc0726b40 {
            get {
                return ResourceManager.GetString("_43510609_fc9d_41fa_8e23_3addc0726b40", resourceCulture);
            }
        }
        
        public static string _4388a50f_dc27_442e_a8b4_e03d0ae1471b {
            get {
                return ResourceManager.GetString("_4388a50f_dc27_442e_a8b4_e03d0ae1471b", resourceCulture);
            }
        }
        
        public static string _439a0305_5b8e_4a71_be6d_e2ae4b2fce34 {
            get {
                return ResourceManager.GetString("_439a0305_5b8e_4a71_be6d_e2ae4b2fce34", resourceCulture);
            }
        }
        
        public static string _43a99007_4a3f_4d71_9d87_e32d62b3f745 {
            get {
                return ResourceManager.GetString("_43a99007_4a3f_4d71_9d87_e32d62b3f745", resourceCulture);
            }
        }
        
        public static string _43e4054c_ab13_44b2_8add_a5b0d244989c {
            get {
                return ResourceManager.GetString("_43e4054c_ab13_44b2_8add_a5b0d244989c", resourceCulture);
            }
        }
        
        public static string _43f636ad_5588_45c0_aa0b_e5de428b27ce {
            get {
                return ResourceManager.GetString("_43f636ad_5588_45c0_aa0b_e5de428b27ce", resourceCulture);
            }
        }
        
        public static string _445c722f_8f55_40a2_8c30_9abaa96b7192 {
            get {
                return ResourceManager.GetString("_445c722f_8f55_40a2_8c30_9abaa96b7192", resourceCulture);
            }
        }
        
        public static string _4483E2BE_41D2_42E8_8516_3BB105576E24 {
            get {
                return ResourceManager.GetString("_4483E2BE-41D2-42E8-8516-3BB105576E24", resourceCulture);
            }
        }
        
        public static string _44aa5d17_a4da_4cd0_b982_c909cdfdf2b0 {
            get {
                return ResourceManager.GetString("_44aa5d17_a4da_4cd0_b982_c909cdfdf2b0", resourceCulture);
            }
        }
        
        public static string _44bbb5c0_6d33_4843_9a64_9fac4ad6f1ed {
            get {
                return ResourceManager.GetString("_44bbb5c0_6d33_4843_9a64_9fac4ad6f1ed", resourceCulture);
            }
        }
        
        public static string _44d43665_73d9_4197_b8d8_eed1d888bc67 {
            get {
                return ResourceManager.GetString("_44d43665_73d9_4197_b8d8_eed1d888bc67", resourceCulture);
            }
        }
        
        public static string _44e42242_0049_4d9b_866f_c6dbe0879351 {
            get {
                return ResourceManager.GetString("_44e42242_0049_4d9b_866f_c6dbe0879351", resourceCulture);
            }
        }
        
        public static string _44ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_44ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _450199fb_5cec_41ce_a96b_c0fadb6a8baf {
            get {
                return ResourceManager.GetString("_450199fb_5cec_41ce_a96b_c0fadb6a8baf", resourceCulture);
            }
        }
        
        public static string _4517ed34_ea14_439f_9f58_a5f9e9f8726b {
            get {
                return ResourceManager.GetString("_4517ed34_ea14_439f_9f58_a5f9e9f8726b", resourceCulture);
            }
        }
        
        public static string _453cc0dd_63b9_42e8_9326_5208af33448d {
            get {
                return ResourceManager.GetString("_453cc0dd_63b9_42e8_9326_5208af33448d", resourceCulture);
            }
        }
        
        public static string _4569a6f2_9b67_4614_bfbe_bf8b5e532057 {
            get {
                return ResourceManager.GetString("_4569a6f2_9b67_4614_bfbe_bf8b5e532057", resourceCulture);
            }
        }
        
        public static string _456d0ee6_122e_46f8_9dcc_c20a80af64e8 {
            get {
                return ResourceManager.GetString("_456d0ee6_122e_46f8_9dcc_c20a80af64e8", resourceCulture);
            }
        }
        
        public static string _457161F4_297F_4809_809B_8D72AAFEE93B {
            get {
                return ResourceManager.GetString("_457161F4-297F-4809-809B-8D72AAFEE93B", resourceCulture);
            }
        }
        
        public static string _457d13ab_b778_4bf2_8943_fea26a5f6e75 {
            get {
                return ResourceManager.GetString("_457d13ab_b778_4bf2_8943_fea26a5f6e75", resourceCulture);
            }
        }
        
        public static string _4585e6bd_c436_4483_afa2_d7be2ef71ef0 {
            get {
                return ResourceManager.GetString("_4585e6bd_c436_4483_afa2_d7be2ef71ef0", resourceCulture);
            }
        }
        
        public static string _4588bba9_9d19_4b06_ba40_dc2e008cac29 {
            get {
                return ResourceManager.GetString("_4588bba9_9d19_4b06_ba40_dc2e008cac29", resourceCulture);
            }
        }
        
        public static string _45944f9a_eaf4_4b58_aa10_5414bf2274d5 {
            get {
                return ResourceManager.GetString("_45944f9a_eaf4_4b58_aa10_5414bf2274d5", resourceCulture);
            }
        }
        
        public static string _4604120b_6646_46e4_a985_061ba7a06fc8 {
            get {
                return ResourceManager.GetString("_4604120b_6646_46e4_a985_061ba7a06fc8", resourceCulture);
            }
        }
        
        public static string _461632e6_bde9_41a8_a26e_8d58dd385e48 {
            get {
                return ResourceManager.GetString("_461632e6_bde9_41a8_a26e_8d58dd385e48", resourceCulture);
            }
        }
        
        public static string _46472c32_ba03_4d3d_8656_3f0ac9037ab8 {
            get {
                return ResourceManager.GetString("_46472c32_ba03_4d3d_8656_3f0ac9037ab8", resourceCulture);
            }
        }
        
        public static string _46608829_cef9_4f2b_b39e_9338f524fd6f {
            get {
                return ResourceManager.GetString("_46608829_cef9_4f2b_b39e_9338f524fd6f", resourceCulture);
            }
        }
        
        public static string _46810fcc_b9a6_484b_ae35_03246cbeb9a2 {
            get {
                return ResourceManager.GetString("_46810fcc_b9a6_484b_ae35_03246cbeb9a2", resourceCulture);
            }
        }
        
        public static string _46908d3e_38b6_4cce_b2bb_3909281013ba {
            get {
                return ResourceManager.GetString("_46908d3e_38b6_4cce_b2bb_3909281013ba", resourceCulture);
            }
        }
        
        public static string _4692889a_a2d8_4096_b230_a59a4ee9421e {
            get {
                return ResourceManager.GetString("_4692889a_a2d8_4096_b230_a59a4ee9421e", resourceCulture);
            }
        }
        
        public static string _46d5ec30_0dcc_4e35_821d_3f4eb7d07fcd {
            get {
                return ResourceManager.GetString("_46d5ec30_0dcc_4e35_821d_3f4eb7d07fcd", resourceCulture);
            }
        }
        
        public static string _46db81f1_09fb_434a_ac0e_c376f46cf714 {
            get {
                return ResourceManager.GetString("_46db81f1_09fb_434a_ac0e_c376f46cf714", resourceCulture);
            }
        }
        
        public static string _46eeea0a_0533_494b_b6dd_caed63a0856a {
            get {
                return ResourceManager.GetString("_46eeea0a_0533_494b_b6dd_caed63a0856a", resourceCulture);
            }
        }
        
        public static string _47076d3b_25aa_4069_9ebd_e38abcba9f30 {
            get {
                return ResourceManager.GetString("_47076d3b_25aa_4069_9ebd_e38abcba9f30", resourceCulture);
            }
        }
        
        public static string _470bee1e_375d_443a_9ce1_f6f6e6297f04 {
            get {
                return ResourceManager.GetString("_470bee1e_375d_443a_9ce1_f6f6e6297f04", resourceCulture);
            }
        }
        
        public static string _474692fd_e390_4112_9a87_9856f5e90015 {
            get {
                return ResourceManager.GetString("_474692fd_e390_4112_9a87_9856f5e90015", resourceCulture);
            }
        }
        
        public static string _4747aa15_695c_4680_a600_1be0ff06bd34 {
            get {
                return ResourceManager.GetString("_4747aa15_695c_4680_a600_1be0ff06bd34", resourceCulture);
            }
        }
        
        public static string _47565e64_6d97_46bd_b624_47c1a033fc2c {
            get {
                return ResourceManager.GetString("_47565e64_6d97_46bd_b624_47c1a033fc2c", resourceCulture);
            }
        }
        
        public static string _475F9072_382C_42BC_87CD_F9BCB9891721 {
            get {
                return ResourceManager.GetString("_475F9072-382C-42BC-87CD-F9BCB9891721", resourceCulture);
            }
        }
        
        public static string _477a33cd_f41a_441c_be58_246169323ee9 {
            get {
                return ResourceManager.GetString("_477a33cd_f41a_441c_be58_246169323ee9", resourceCulture);
            }
        }
        
        public static string _47a150b0_2028_4e16_b43c_a85c4477cf01 {
            get {
                return ResourceManager.GetString("_47a150b0_2028_4e16_b43c_a85c4477cf01", resourceCulture);
            }
        }
        
        public static string _47b1709e_8ebf_4535_bd0b_50c5d613a801 {
            get {
                return ResourceManager.GetString("_47b1709e_8ebf_4535_bd0b_50c5d613a801", resourceCulture);
            }
        }
        
        public static string _47bfd32e_3fd4_424c_ba67_aa4e996dabab {
            get {
                return ResourceManager.GetString("_47bfd32e_3fd4_424c_ba67_aa4e996dabab", resourceCulture);
            }
        }
        
        public static string _48003ed6_5c2e_4e01_a32f_b41256556528 {
            get {
                return ResourceManager.GetString("_48003ed6_5c2e_4e01_a32f_b41256556528", resourceCulture);
            }
        }
        
        public static string _481887bf_0bf3_4ced_8b34_8519f9636398 {
            get {
                return ResourceManager.GetString("_481887bf_0bf3_4ced_8b34_8519f9636398", resourceCulture);
            }
        }
        
        public static string _484dfa81_d095_482b_b890_0b478135c88d {
            get {
                return ResourceManager.GetString("_484dfa81_d095_482b_b890_0b478135c88d", resourceCulture);
            }
        }
        
        public static string _485a9979_2bd2_49ec_8602_040b3f53e46c {
            get {
                return ResourceManager.GetString("_485a9979_2bd2_49ec_8602_040b3f53e46c", resourceCulture);
            }
        }
        
        public static string _48624f47_dfa2_4b00_ab63_17457fc4aaed {
            get {
                return ResourceManager.GetString("_48624f47_dfa2_4b00_ab63_17457fc4aaed", resourceCulture);
            }
        }
        
        public static string _486c8d7c_059f_464a_a3c6_7546504daf6d {
            get {
                return ResourceManager.GetString("_486c8d7c_059f_464a_a3c6_7546504daf6d", resourceCulture);
            }
        }
    }
}
