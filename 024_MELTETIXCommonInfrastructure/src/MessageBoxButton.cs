/*
 * Button sets with the same numbers as WPF's System.Windows.MessageBoxButton; no member has the
 * value 2.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum MessageBoxButton
    {
        Ok = 0,
        OkCancel = 0 + 1,
        YesNoCancel = 0 + 3,
        YesNo = 0 + 4
    }
}
