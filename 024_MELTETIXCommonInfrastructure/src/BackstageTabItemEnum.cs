/*
 * Backstage tabs, numbered 10 to 11 for projects and repositories and 20 to 22 for help, options
 * and licence.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum BackstageTabItemEnum
    {
        Projects = 10,
        Repositories = 11,
        HelpInfo = 20,
        Options = 21,
        UpdateLicense = 22
    }
}
