/*
 * Plugins numbered 1–4, starting with Acrobat; 0 has no member.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum Plugin
    {
        Acrobat = 1,
        MsOffice,
        Ie,
        Shell
    }
}
