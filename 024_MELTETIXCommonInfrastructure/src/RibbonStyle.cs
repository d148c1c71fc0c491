/*
 * Ribbon styles numbered 0–2; Office2010 is the default value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum RibbonStyle
    {
        Office2010,
        OfficeSlim,
        TabletOffice
    }
}
