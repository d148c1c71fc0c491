/*
 * Lower-case edition keys. The three manager keys differ only in the level that follows "manager".
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct Edition
    {
        #region English names should match the first part of building configurations (for readability)

        /// <summary>
        /// The two efile keys differ only in their light/full ending.
        /// </summary>
        public const string EFileLight = "efilelight";
        public const string EFileFull = "efilefull";
        public const string Desktop = "desktop";
        public const string ManagerBasic = "managerbasic";
        public const string ManagerProfessional = "managerprofessional";
        public const string ManagerEnterprise = "managerenterprise";

        #endregion
    }
}
