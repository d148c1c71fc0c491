/*
 * Dialog results with the same numbers as WPF's MessageBoxResult: 0, 1, 2, 6 and 7.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum MessageBoxResult
    {
        None = 0,
        Ok = 0 + 1,
        Cancel = 0 + 2,
        Yes = 0 + 6,
        No = 0 + 7
    }
}
