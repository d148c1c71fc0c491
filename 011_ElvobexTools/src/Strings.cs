/*
 * Exposes localized text as static read-only string properties, one per resource entry. Each
 * getter passes a fixed key literal together with the shared resourceCulture value to
 * ResourceManager.GetString and returns the result directly, with no caching, fallback or null
 * check in between. The only state the getters touch is that ResourceManager and resourceCulture;
 * none of them writes either, so reads never affect one another and no call order is required.
 * Property names mirror their keys, but the literal inside each getter, not the name, decides
 * which entry is read.
 */
namespace Elvobex.Tools {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        /// No setter exists, so the returned text can only change through the resource data or
        /// through resourceCulture, never by assignment. Each read runs a new lookup and stores
        /// nothing in a field, so two reads can return different strings if resourceCulture changes
        /// between them. Whatever GetString produces is handed to the caller unchanged, including a
        /// null result.
        /// </summary>
        public static string _830eb521_2526_4aaf_8dfd_5d9765555ff5 {
            get {
                // Here the key literal matches the property name character for character,
                // underscores included, and that pairing is what an edit must keep. Renaming only
                // the property leaves the lookup untouched. Editing only the literal makes the
                // property read a different entry than its name suggests. The value
                // resourceCulture holds at the moment of the read is the one passed on, so every
                // accessor in the class follows the same culture setting.
                return ResourceManager.GetString("_830eb521_2526_4aaf_8dfd_5d9765555ff5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Accessors are sorted by name with case ignored, which is why a lower-case name can sit
        /// between upper-case ones further down. The order has no effect at run time: each getter
        /// is independent and none calls another, so a new accessor can go anywhere, though keeping
        /// the sort makes a key easy to find.
        /// </summary>
        public static string _83119f9c_09cc_412a_8104_6c3de8733dde {
            get {
                return ResourceManager.GetString("_83119f9c_09cc_412a_8104_6c3de8733dde", resourceCulture);
            }
        }
        
        public static string _831953e5_9ecd_4682_983d_b36f28d3621f {
            get {
                return ResourceManager.GetString("_831953e5_9ecd_4682_983d_b36f28d3621f", resourceCulture);
            }
        }
        
        /// <summary>
        /// Being static, these properties need no instance of the class. A caller writes
        /// Strings._83232cf0_95ca_4233_b605_975bd4ccb593 and receives the text for the current
        /// resourceCulture. No argument can influence which entry is chosen.
        /// </summary>
        public static string _83232cf0_95ca_4233_b605_975bd4ccb593 {
            get {
                return ResourceManager.GetString("_83232cf0_95ca_4233_b605_975bd4ccb593", resourceCulture);
            }
        }
        
        public static string _83436aa2_2343_4cb7_9efc_10633b658ea3 {
            get {
                return ResourceManager.GetString("_83436aa2_2343_4cb7_9efc_10633b658ea3", resourceCulture);
            }
        }
        
        public static string _8353f950_40d1_4a56_a6cb_7b74001e6991 {
            get {
                return ResourceManager.GetString("_8353f950_40d1_4a56_a6cb_7b74001e6991", resourceCulture);
            }
        }
        
        public static string _837dc6f4_708f_4fcd_9cbd_7329ef396268 {
            get {
                return ResourceManager.GetString("_837dc6f4_708f_4fcd_9cbd_7329ef396268", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key begins a family of near-identical names that differ only in the first group:
        /// _83d033e1 here, then _84d033e1, _85d033e1, _88d033e1 and _89d033e1 further down. Each
        /// literal is a separate complete key, and a lookup uses the whole string, so a shared tail
        /// gives these entries no shared value. Changing one entry's text leaves the others as they
        /// are.
        /// </summary>
        public static string _83d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_83d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _83d52ade_1573_48a3_b62a_46803c801f8b {
            get {
                return ResourceManager.GetString("_83d52ade_1573_48a3_b62a_46803c801f8b", resourceCulture);
            }
        }
        
        public static string _83d903b5_537a_4391_8ab5_dadb5fb3cd8e {
            get {
                return ResourceManager.GetString("_83d903b5_537a_4391_8ab5_dadb5fb3cd8e", resourceCulture);
            }
        }
        
        /// <summary>
        /// A C# identifier cannot contain a hyphen, so this name swaps each hyphen for an
        /// underscore while the key keeps them. Traced: the property
        /// _83E25056_4597_47A8_968C_FA7E87544E84 reads the entry
        /// "_83E25056-4597-47A8-968C-FA7E87544E84". In this class each upper-case name is paired
        /// with a hyphenated key, and each lower-case name with an underscored key.
        /// </summary>
        public static string _83E25056_4597_47A8_968C_FA7E87544E84 {
            get {
                // When an entry like this is copied or renamed, the hyphens in the literal must
                // stay. Turning them into underscores to match the property name would make the
                // getter look up a different key.
                return ResourceManager.GetString("_83E25056-4597-47A8-968C-FA7E87544E84", resourceCulture);
            }
        }
        
        public static string _83f38f39_8599_48f9_9eb5_8d1e62ebf37b {
            get {
                return ResourceManager.GetString("_83f38f39_8599_48f9_9eb5_8d1e62ebf37b", resourceCulture);
            }
        }
        
        public static string _83fb4a0d_5a28_407a_af73_fb4f5f3a3711 {
            get {
                return ResourceManager.GetString("_83fb4a0d_5a28_407a_af73_fb4f5f3a3711", resourceCulture);
            }
        }
        
        /// <summary>
        /// This accessor and the one for _841CA569 below differ only in the third character of the
        /// first group, 0 against 1. They are two separate keys, each with its own entry. When an
        /// accessor is copied to make a new one, the name and the literal have to be edited
        /// together, or both properties end up reading the same text.
        /// </summary>
        public static string _840CA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_840CA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sorting ignores case, so _841b83ff sits between _840CA569 and _841CA569: the first four
        /// characters 841b come before 841C because b precedes c. This placement only aids reading
        /// and has no effect on the lookup.
        /// </summary>
        public static string _841b83ff_0426_4b4d_b14a_1d7edd1d638d {
            get {
                return ResourceManager.GetString("_841b83ff_0426_4b4d_b14a_1d7edd1d638d", resourceCulture);
            }
        }
        
        public static string _841CA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_841CA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _8432a454_e52f_4807_9828_89131292d5b9 {
            get {
                return ResourceManager.GetString("_8432a454_e52f_4807_9828_89131292d5b9", resourceCulture);
            }
        }
        
        public static string _84495880_4c92_4d00_8faa_8acf829207cb {
            get {
                return ResourceManager.GetString("_84495880_4c92_4d00_8faa_8acf829207cb", resourceCulture);
            }
        }
        
        public static string _84569300_c322_4ea8_b329_814b29e76ec6 {
            get {
                return ResourceManager.GetString("_84569300_c322_4ea8_b329_814b29e76ec6", resourceCulture);
            }
        }
        
        public static string _84814c50_8a29_4f08_a0c3_5d220630d984 {
            get {
                return ResourceManager.GetString("_84814c50_8a29_4f08_a0c3_5d220630d984", resourceCulture);
            }
        }
        
        public static string _84849bbd_1aca_4ac3_a502_06caef03e6b8 {
            get {
                return ResourceManager.GetString("_84849bbd_1aca_4ac3_a502_06caef03e6b8", resourceCulture);
            }
        }
        
        public static string _84a1f812_ed5d_4f9f_bd07_e99f0571a4d0 {
            get {
                return ResourceManager.GetString("_84a1f812_ed5d_4f9f_bd07_e99f0571a4d0", resourceCulture);
            }
        }
        
        public static string _84b3ed9b_bd7a_4272_83e4_fd8283283e33 {
            get {
                return ResourceManager.GetString("_84b3ed9b_bd7a_4272_83e4_fd8283283e33", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the second member of the d033e1 family. Its literal differs from the one at the
        /// _83d033e1 accessor only in the second character, 4 against 3, and that single character
        /// is enough to make it a different resource entry.
        /// </summary>
        public static string _84d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_84d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _84d20bf7_7d56_4545_bb0f_12c0770df8eb {
            get {
                return ResourceManager.GetString("_84d20bf7_7d56_4545_bb0f_12c0770df8eb", resourceCulture);
            }
        }
        
        public static string _84d975f2_5076_4cb1_86db_6df5f8336878 {
            get {
                return ResourceManager.GetString("_84d975f2_5076_4cb1_86db_6df5f8336878", resourceCulture);
            }
        }
        
        public static string _84da64eb_81d2_494b_a0d0_f8f3b9ece43a {
            get {
                return ResourceManager.GetString("_84da64eb_81d2_494b_a0d0_f8f3b9ece43a", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three neighbouring accessors here read _84ECA569, _84FCA569 and _84FDB569. Each differs
        /// from the next by one or two characters in the first group, and each keeps hyphens in its
        /// key. They share no value, and each must be kept in step with its own resource entry.
        /// </summary>
        public static string _84ECA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_84ECA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _84FCA569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_84FCA569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _84FDB569_23B1_4F1D_9AE8_FD93A322E4C6 {
            get {
                return ResourceManager.GetString("_84FDB569-23B1-4F1D-9AE8-FD93A322E4C6", resourceCulture);
            }
        }
        
        public static string _85140d4f_4c2c_4112_bb46_121a69daec74 {
            get {
                return ResourceManager.GetString("_85140d4f_4c2c_4112_bb46_121a69daec74", resourceCulture);
            }
        }
        
        public static string _8552cc37_da56_4714_b030_5450d953e168 {
            get {
                return ResourceManager.GetString("_8552cc37_da56_4714_b030_5450d953e168", resourceCulture);
            }
        }
        
        public static string _856b7b6c_df1c_47b5_811d_002e9fbc72a6 {
            get {
                return ResourceManager.GetString("_856b7b6c_df1c_47b5_811d_002e9fbc72a6", resourceCulture);
            }
        }
        
        public static string _8576c598_3451_4a81_9849_0a585ae8684d {
            get {
                return ResourceManager.GetString("_8576c598_3451_4a81_9849_0a585ae8684d", resourceCulture);
            }
        }
        
        public static string _858a99a7_db61_4fef_add4_ab1075d7afcc {
            get {
                return ResourceManager.GetString("_858a99a7_db61_4fef_add4_ab1075d7afcc", resourceCulture);
            }
        }
        
        public static string _85d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_85d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _85d2a38e_1a72_40a2_926b_4b371d97b6cc {
            get {
                return ResourceManager.GetString("_85d2a38e_1a72_40a2_926b_4b371d97b6cc", resourceCulture);
            }
        }
        
        public static string _86209f01_584b_4758_9ece_c1a67db4d867 {
            get {
                return ResourceManager.GetString("_86209f01_584b_4758_9ece_c1a67db4d867", resourceCulture);
            }
        }
        
        public static string _86534c46_d560_42e7_a67c_924b90dce6f7 {
            get {
                return ResourceManager.GetString("_86534c46_d560_42e7_a67c_924b90dce6f7", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is another upper-case name with a hyphenated key. The property
        /// _865E9858_E89B_4DF9_A922_7EC6284BFE04 reads "_865E9858-E89B-4DF9-A922-7EC6284BFE04". It
        /// sorts after _86534c46 because, ignoring case, 3 precedes e in the fourth character.
        /// </summary>
        public static string _865E9858_E89B_4DF9_A922_7EC6284BFE04 {
            get {
                return ResourceManager.GetString("_865E9858-E89B-4DF9-A922-7EC6284BFE04", resourceCulture);
            }
        }
        
        public static string _867eaf8d_c191_426e_8dd0_04efc78ade9c {
            get {
                return ResourceManager.GetString("_867eaf8d_c191_426e_8dd0_04efc78ade9c", resourceCulture);
            }
        }
        
        public static string _86a7316c_3cbd_407d_b5f9_ab89bb110fa1 {
            get {
                return ResourceManager.GetString("_86a7316c_3cbd_407d_b5f9_ab89bb110fa1", resourceCulture);
            }
        }
        
        public static string _86bcad59_7b82_4efc_8ef1_93be7d2463b5 {
            get {
                return ResourceManager.GetString("_86bcad59_7b82_4efc_8ef1_93be7d2463b5", resourceCulture);
            }
        }
        
        public static string _86d42875_0e3d_4f51_b8f3_1f38f0505f25 {
            get {
                return ResourceManager.GetString("_86d42875_0e3d_4f51_b8f3_1f38f0505f25", resourceCulture);
            }
        }
        
        public static string _86d5400b_ae53_4f6e_8f49_28352681bb53 {
            get {
                return ResourceManager.GetString("_86d5400b_ae53_4f6e_8f49_28352681bb53", resourceCulture);
            }
        }
        
        public static string _86f0dabe_a677_4b1e_9c30_c387e9e4a790 {
            get {
                return ResourceManager.GetString("_86f0dabe_a677_4b1e_9c30_c387e9e4a790", resourceCulture);
            }
        }
        
        public static string _87345dfd_25b2_4eee_b911_1f9ce4be4dc7 {
            get {
                return ResourceManager.GetString("_87345dfd_25b2_4eee_b911_1f9ce4be4dc7", resourceCulture);
            }
        }
        
        public static string _87379727_b503_4c7a_a5e6_6a9d1505c8f7 {
            get {
                return ResourceManager.GetString("_87379727_b503_4c7a_a5e6_6a9d1505c8f7", resourceCulture);
            }
        }
        
        public static string _87556b66_2e5d_4cff_a80e_6411032436ee {
            get {
                return ResourceManager.GetString("_87556b66_2e5d_4cff_a80e_6411032436ee", resourceCulture);
            }
        }
        
        public static string _8778d989_c4ab_4018_bf4b_554e0d7790dc {
            get {
                return ResourceManager.GetString("_8778d989_c4ab_4018_bf4b_554e0d7790dc", resourceCulture);
            }
        }
        
        public static string _878dc766_b8ea_4a24_98d4_42dc9a801861 {
            get {
                return ResourceManager.GetString("_878dc766_b8ea_4a24_98d4_42dc9a801861", resourceCulture);
            }
        }
        
        public static string _87915479_d831_46bf_9cab_a5c9acaaf8ae {
            get {
                return ResourceManager.GetString("_87915479_d831_46bf_9cab_a5c9acaaf8ae", resourceCulture);
            }
        }
        
        public static string _879b8039_2655_4bfa_9624_7051f0efa1fa {
            get {
                return ResourceManager.GetString("_879b8039_2655_4bfa_9624_7051f0efa1fa", resourceCulture);
            }
        }
        
        public static string _87a5ba9d_0503_46af_adfa_4a51864cdc0d {
            get {
                return ResourceManager.GetString("_87a5ba9d_0503_46af_adfa_4a51864cdc0d", resourceCulture);
            }
        }
        
        public static string _87c67ba7_e152_4fc4_93cd_9f18d9f87182 {
            get {
                return ResourceManager.GetString("_87c67ba7_e152_4fc4_93cd_9f18d9f87182", resourceCulture);
            }
        }
        
        public static string _87d1e517_9798_4f75_88e7_c3822b068cf3 {
            get {
                return ResourceManager.GetString("_87d1e517_9798_4f75_88e7_c3822b068cf3", resourceCulture);
            }
        }
        
        public static string _88047df5_4dcf_4474_b54a_3b734fc15656 {
            get {
                return ResourceManager.GetString("_88047df5_4dcf_4474_b54a_3b734fc15656", resourceCulture);
            }
        }
        
        public static string _8840b429_6407_4018_b434_f0f8d4773b3f {
            get {
                return ResourceManager.GetString("_8840b429_6407_4018_b434_f0f8d4773b3f", resourceCulture);
            }
        }
        
        public static string _885f16de_4c7e_4200_9734_6008de89c077 {
            get {
                return ResourceManager.GetString("_885f16de_4c7e_4200_9734_6008de89c077", resourceCulture);
            }
        }
        
        public static string _887d8551_0934_43a2_a976_35ce534c3c70 {
            get {
                return ResourceManager.GetString("_887d8551_0934_43a2_a976_35ce534c3c70", resourceCulture);
            }
        }
        
        public static string _888bb9cf_1b21_4d79_808a_1906a7f5ed15 {
            get {
                return ResourceManager.GetString("_888bb9cf_1b21_4d79_808a_1906a7f5ed15", resourceCulture);
            }
        }
        
        /// <summary>
        /// This hyphenated entry sorts between _888bb9cf and _88bee5c9. Ignoring case, 888b comes
        /// before 888d, and 888d comes before 88be because the digit 8 precedes the letter b.
        /// </summary>
        public static string _888D3B69_0A29_4FBC_9C7C_A562A5CD3C37 {
            get {
                return ResourceManager.GetString("_888D3B69-0A29-4FBC-9C7C-A562A5CD3C37", resourceCulture);
            }
        }
        
        public static string _88bee5c9_c848_400f_9398_b845ae5f6c7e {
            get {
                return ResourceManager.GetString("_88bee5c9_c848_400f_9398_b845ae5f6c7e", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the _88bee5c9 key above share their first six characters after the
        /// underscore and diverge at the seventh. The lookup compares the full literal, so the
        /// common prefix carries no meaning for which entry is returned.
        /// </summary>
        public static string _88beeb62_f341_46f2_bedd_3913813f8783 {
            get {
                return ResourceManager.GetString("_88beeb62_f341_46f2_bedd_3913813f8783", resourceCulture);
            }
        }
        
        public static string _88d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_88d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _88e55972_3911_427d_9b8e_a258f09534f8 {
            get {
                return ResourceManager.GetString("_88e55972_3911_427d_9b8e_a258f09534f8", resourceCulture);
            }
        }
        
        public static string _88f050cd_be1f_4435_a45d_73d052d7e5b5 {
            get {
                return ResourceManager.GetString("_88f050cd_be1f_4435_a45d_73d052d7e5b5", resourceCulture);
            }
        }
        
        public static string _89171c25_3051_490c_804d_8067827d9f38 {
            get {
                return ResourceManager.GetString("_89171c25_3051_490c_804d_8067827d9f38", resourceCulture);
            }
        }
        
        public static string _8938cd93_a307_4178_9c88_a79a1868ea7e {
            get {
                return ResourceManager.GetString("_8938cd93_a307_4178_9c88_a79a1868ea7e", resourceCulture);
            }
        }
        
        public static string _894720ea_145d_4d8a_81ec_a8ae1d08b2c3 {
            get {
                return ResourceManager.GetString("_894720ea_145d_4d8a_81ec_a8ae1d08b2c3", resourceCulture);
            }
        }
        
        public static string _897ab1df_4731_46fb_a591_53e814874b41 {
            get {
                return ResourceManager.GetString("_897ab1df_4731_46fb_a591_53e814874b41", resourceCulture);
            }
        }
        
        public static string _8983fa8c_30ca_4a7e_bb34_bee1cafee547 {
            get {
                return ResourceManager.GetString("_8983fa8c_30ca_4a7e_bb34_bee1cafee547", resourceCulture);
            }
        }
        
        public static string _8992570d_c2ce_46bd_9ac7_5b5bc4abeb16 {
            get {
                return ResourceManager.GetString("_8992570d_c2ce_46bd_9ac7_5b5bc4abeb16", resourceCulture);
            }
        }
        
        /// <summary>
        /// This starts a series in which only the second group changes: 2716, 2726 and onward
        /// through 27f6. Each step is its own accessor with its own key. Removing one entry from
        /// the resource data affects only the matching property.
        /// </summary>
        public static string _89d033e1_2716_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2716_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2726_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2726_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2736_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2736_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2746_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2746_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2756_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2756_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2766_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2766_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2776_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2776_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2786_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2786_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_2796_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_2796_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27a6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27a6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27b6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27b6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27c6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27c6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27d6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27d6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27e6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27e6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27f6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27f6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is passed to GetString as an opaque string, and nothing in this class parses or
        /// validates its shape. Letters such as g, h and i in the second group work here as they do
        /// in any other character, both in the identifier and in the literal.
        /// </summary>
        public static string _89d033e1_27g6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27g6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27h6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27h6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        /// <summary>
        /// These three keys share the 27h6 group with the _27h6 accessor above and differ only in
        /// the last group, d63 against d73, d83 and d93. Four separate entries therefore exist
        /// under nearly identical names, and each property reads only its own.
        /// </summary>
        public static string _89d033e1_27h6_483f_bb64_d73db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27h6_483f_bb64_d73db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27h6_483f_bb64_d83db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27h6_483f_bb64_d83db0535d8b", resourceCulture);
            }
        }
        
        public static string _89d033e1_27h6_483f_bb64_d93db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27h6_483f_bb64_d93db0535d8b", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 27i6 accessor follows all the 27h6 variants, whatever their last group, because
        /// sorting meets the second group before the last one and i comes after h.
        /// </summary>
        public static string _89d033e1_27i6_483f_bb64_d63db0535d8b {
            get {
                return ResourceManager.GetString("_89d033e1_27i6_483f_bb64_d63db0535d8b", resourceCulture);
            }
        }
        
        /// <summary>
        /// The series ends here, and the names return to unrelated patterns. This property has the
        /// same shape as every accessor above: a single GetString call with its own literal and the
        /// shared culture.
        /// </summary>
        public static string _89d79e44_1574_4437_8aaa_b4ee1fce9565 {
            get {
                return ResourceManager.GetString("_89d79e44_1574_4437_8aaa_b4ee1fce9565", resourceCulture);
            }
        }
        
        public static string _89df37e7_6951_4f6a_bdf2_661e6706653b {
            get {
                return ResourceManager.GetString("_89df37e7_6951_4f6a_bdf2_661e6706653b", resourceCulture);
            }
        }
        
        public static string _8a0d9e8d_3ed0_4383_ab9d_091030a6838c {
            get {
                return ResourceManager.GetString("_8a0d9e8d_3ed0_4383_ab9d_091030a6838c", resourceCulture);
            }
        }
        
        public static string _8a199754_7e3c_40ec_b9ce_40b790ec2bd4 {
            get {
                return ResourceManager.GetString("_8a199754_7e3c_40ec_b9ce_40b790ec2bd4", resourceCulture);
            }
        }
        
        public static string _8a1cb537_2d53_42e8_8ccb_5506a828ea0b {
            get {
                return ResourceManager.GetString("_8a1cb537_2d53_42e8_8ccb_5506a828ea0b", resourceCulture);
            }
        }
        
        public static string _8a5e4985_ffc8_4b7a_b2e6_1a6405e974e1 {
            get {
                return ResourceManager.GetString("_8a5e4985_ffc8_4b7a_b2e6_1a6405e974e1", resourceCulture);
            }
        }
        
        public static string _8a8973df_5855_4075_a94e_0961871abcaf {
            get {
                return ResourceManager.GetString("_8a8973df_5855_4075_a94e_0961871abcaf", resourceCulture);
            }
        }
        
        public static string _8ae2f075_2922_47ae_a822_d8ca2dfd69b1 {
            get {
                return ResourceManager.GetString("_8ae2f075_2922_47ae_a822_d8ca2dfd69b1", resourceCulture);
            }
        }
        
        /// <summary>
        /// A literal with no matching resource entry still compiles, because the key string is only
        /// looked at when the getter runs. A typo in a literal therefore shows up at run time as
        /// whatever GetString returns for an unknown name. Comparing each literal with the resource
        /// data is the only check.
        /// </summary>
        public static string _8b1d356b_422f_4609_a58c_4f0211a6ad15 {
            get {
                return ResourceManager.GetString("_8b1d356b_422f_4609_a58c_4f0211a6ad15", resourceCulture);
            }
        }
        
        public static string _8b1e8ea1_f05d_4783_8958_21d3bbd667fe {
            get {
                return ResourceManager.GetString("_8b1e8ea1_f05d_4783_8958_21d3bbd667fe", resourceCulture);
            }
        }
        
        public static string _8b31ef60_1b4c_4116_95d9_49fb8f34c11d {
            get {
                return ResourceManager.GetString("_8b31ef60_1b4c_4116_95d9_49fb8f34c11d", resourceCulture);
            }
        }
        
        public static string _8b45cade_92f6_4e05_836d_e03c379c2243 {
            get {
                return ResourceManager.GetString("_8b45cade_92f6_4e05_836d_e03c379c2243", resourceCulture);
            }
        }
        
        public static string _8b876f31_689b_485d_a538_269dbbce900c {
            get {
                return ResourceManager.GetString("_8b876f31_689b_485d_a538_269dbbce900c", resourceCulture);
            }
        }
        
        public static string _8b8f5d2e_c60d_4298_8985_51de126256b8 {
            get {
                return ResourceManager.GetString("_8b8f5d2e_c60d_4298_8985_51de126256b8", resourceCulture);
            }
        }
        
        public static string _8b9141fb_c7aa_4fd1_b04e_dddfe6dd34eb {
            get {
                return ResourceManager.GetString("_8b9141fb_c7aa_4fd1_b04e_dddfe6dd34eb", resourceCulture);
            }
        }
        
        public static string _8bd7857d_478f_4f5a_ad3c_4d5d3b51cbce {
            get {
                return ResourceManager.GetString("_8bd7857d_478f_4f5a_ad3c_4d5d3b51cbce", resourceCulture);
            }
        }
        
        public static string _8be2dc79_6cf8_4be4_9d91_01d7b6716d64 {
            get {
                return ResourceManager.GetString("_8be2dc79_6cf8_4be4_9d91_01d7b6716d64", resourceCulture);
            }
        }
        
        public static string _8becace8_ef3c_42f6_baa3_533b86e6cd72 {
            get {
                return ResourceManager.GetString("_8becace8_ef3c_42f6_baa3_533b86e6cd72", resourceCulture);
            }
        }
        
        public static string _8bf43848_2146_4b27_90bc_14aa6c6e8d83 {
            get {
                return ResourceManager.GetString("_8bf43848_2146_4b27_90bc_14aa6c6e8d83", resourceCulture);
            }
        }
        
        public static string _8c45d393_c952_482e_834d_793f02c47e3d {
            get {
                return ResourceManager.GetString("_8c45d393_c952_482e_834d_793f02c47e3d", resourceCulture);
            }
        }
        
        public static string _8c55c73f_121a_4a26_b551_e6534f6314ec {
            get {
                return ResourceManager.GetString("_8c55c73f_121a_4a26_b551_e6534f6314ec", resourceCulture);
            }
        }
        
        public static string _8c618688_5ef2_4c64_9faf_7c84b5d0cbf8 {
            get {
                // To add an entry, create the resource with the exact key text and add an accessor
                // of this same shape. The property name should be the key with any hyphens
                // replaced by underscores, placed in the case-insensitive sort.
                return ResourceManager.GetString("_8c618688_5ef2_4c64_9faf_7c84b5d0cbf8", resourceCulture);
            }
        }
        
        public static string _8c7fb0cc_822e_4bc5_aeab_cd96306a4f6d {
            get {
                return ResourceManager.GetString("_8c7fb0cc_822e_4bc5_aeab_cd96306a4f6d", resourceCulture);
            }
        }
        
        public static string _8c9ede90_ece9_42d0_810f_701d624559b7 {
            get {
                return ResourceManager.GetString("_8c9ede90_ece9_42d0_810f_701d624559b7", resourceCulture);
            }
        }
        
        public static string _8cb65b80_b27f_4faf_a84d_9dca70603314 {
            get {
                return ResourceManager.GetString("_8cb65b80_b27f_4faf_a84d_9dca70603314", resourceCulture);
            }
        }
        
        public static string _8cc211c9_30e5_454a_bf91_e6112d024a76 {
            get {
                return ResourceManager.GetString("_8cc211c9_30e5_454a_bf91_e6112d024a76", resourceCulture);
            }
        }
        
        public static string _8d00fc72_add0_4acd_90e7_1b84272e742b {
            get {
                return ResourceManager.GetString("_8d00fc72_add0_4acd_90e7_1b84272e742b", resourceCulture);
            }
        }
        
        public static string _8d08c9b8_5d43_4470_ab43_03975fa9e273 {
            get {
                return ResourceManager.GetString("_8d08c9b8_5d43_4470_ab43_03975fa9e273", resourceCulture);
            }
        }
        
        public static string _8d560a8e_952b_4771_9c1a_9239c924628e {
            get {
                return ResourceManager.GetString("_8d560a8e_952b_4771_9c1a_9239c924628e", resourceCulture);
            }
        }
        
        public static string _8d64634a_740c_437b_984e_011b3d6467d4 {
            get {
                return ResourceManager.GetString("_8d64634a_740c_437b_984e_011b3d6467d4", resourceCulture);
            }
        }
        
        public static string _8d8ad2f0_da39_4a68_93e3_dd5093a5673d {
            get {
                return ResourceManager.GetString("_8d8ad2f0_da39_4a68_93e3_dd5093a5673d", resourceCulture);
            }
        }
        
        public static string _8d9757b5_509b_439e_8351_0d961add2d4a {
            get {
                return ResourceManager.GetString("_8d9757b5_509b_439e_8351_0d961add2d4a", resourceCulture);
            }
        }
        
        public static string _8d9e5e10_55c6_48f4_8f6c_51fcde105424 {
            get {
                return ResourceManager.GetString("_8d9e5e10_55c6_48f4_8f6c_51fcde105424", resourceCulture);
            }
        }
        
        public static string _8dc6a439_3903_46ac_afa6_8ad1d4dfede0 {
            get {
                return ResourceManager.GetString("_8dc6a439_3903_46ac_afa6_8ad1d4dfede0", resourceCulture);
            }
        }
        
        /// <summary>
        /// Callers that keep the returned string hold a snapshot. A later change to resourceCulture
        /// is seen only on the next read of the property, not in strings already stored elsewhere.
        /// </summary>
        public static string _8e228b1c_1101_4fb9_aea5_305d966269b2 {
            get {
                return ResourceManager.GetString("_8e228b1c_1101_4fb9_aea5_305d966269b2", resourceCulture);
            }
        }
        
        public static string _8e3269c3_238a_47e4_8e84_054013d54e98 {
            get {
                return ResourceManager.GetString("_8e3269c3_238a_47e4_8e84_054013d54e98", resourceCulture);
            }
        }
        
        public static string _8e3836d6_1190_459c_98f9_cd3734337f02 {
            get {
                return ResourceManager.GetString("_8e3836d6_1190_459c_98f9_cd3734337f02", resourceCulture);
            }
        }
        
        public static string _8e4227e6_ebe3_43da_a1f2_14da98dac0b8 {
            get {
                return ResourceManager.GetString("_8e4227e6_ebe3_43da_a1f2_14da98dac0b8", resourceCulture);
            }
        }
        
        public static string _8e61c11c_18e7_4b96_9b2a_bc219e451150 {
            get {
                return ResourceManager.GetString("_8e61c11c_18e7_4b96_9b2a_bc219e451150", resourceCulture);
            }
        }
        
        public static string _8e8453a0_9fba_4e36_9207_7a72cb1048de {
            get {
                return ResourceManager.GetString("_8e8453a0_9fba_4e36_9207_7a72cb1048de", resourceCulture);
            }
        }
        
        public static string _8ea47a90_9112_4148_a6eb_f92c6c80b320 {
            get {
                return ResourceManager.GetString("_8ea47a90_9112_4148_a6eb_f92c6c80b320", resourceCulture);
            }
        }
        
        public static string _8eaa5de3_c818_4640_a956_c0f9c5962309 {
            get {
                return ResourceManager.GetString("_8eaa5de3_c818_4640_a956_c0f9c5962309", resourceCulture);
            }
        }
        
        public static string _8ed4ae63_fe47_4d23_b2c0_b4b3f8d583cb {
            get {
                return ResourceManager.GetString("_8ed4ae63_fe47_4d23_b2c0_b4b3f8d583cb", resourceCulture);
            }
        }
        
        public static string _8f155484_6f1d_4070_a8e5_999003baa114 {
            get {
                return ResourceManager.GetString("_8f155484_6f1d_4070_a8e5_999003baa114", resourceCulture);
            }
        }
        
        public static string _8f4cb4cb_7a3f_4018_a682_ba74dd3e7941 {
            get {
                return ResourceManager.GetString("_8f4cb4cb_7a3f_4018_a682_ba74dd3e7941", resourceCulture);
            }
        }
        
        public static string _8f5e0d44_8506_4e90_acc5_8014baddee7f {
            get {
                return ResourceManager.GetString("_8f5e0d44_8506_4e90_acc5_8014baddee7f", resourceCulture);
            }
        }
        
        public static string _8f65b7e9_e88c_4a84_9a7d_9edf83f2f3df {
            get {
                return ResourceManager.GetString("_8f65b7e9_e88c_4a84_9a7d_9edf83f2f3df", resourceCulture);
            }
        }
        
        public static string _8fb74620_ed2e_438c_8164_bddac2d0ffc0 {
            get {
                return ResourceManager.GetString("_8fb74620_ed2e_438c_8164_bddac2d0ffc0", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last accessor. Like the others it reads resourceCulture without assigning
        /// it, so the language of every property here is set wholly by whatever gives that field
        /// its value.
        /// </summary>
        public static string _8fc6bfd5_e050_402d_b715_0bb62b5c44e1 {
            get {
                return ResourceManager.GetString("_8fc6bfd5_e050_402d_b715_0bb62b5c44e1", resourceCulture);
            }
        }
    }
}
