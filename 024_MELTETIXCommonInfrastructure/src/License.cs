/*
 * License values are distinct powers of two (1, 2, 4, then 32 to 256), but the enum has no Flags
 * attribute.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum License
    {
        ManagerBasic = 1,
        ManagerProfessional = 2,
        ManagerEnterprise = 4,
        EFileLight = 32,
        EFileFull = 64,
        Viewer = 128,
        Manager6 = 256
    }
}
