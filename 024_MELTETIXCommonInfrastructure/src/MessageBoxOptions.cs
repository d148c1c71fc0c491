/*
 * Option flags with the same numbers as WPF's MessageBoxOptions: None is 0 and every other member
 * is a single bit.
 */
using System;

namespace MELTETIX.Common.Infrastructure
{
    [Flags]
    public enum MessageBoxOptions
    {
        None,
        DefaultDesktopOnly = 131072,
        RightAlign = 524288,
        RtlReading = 1048576,
        ServiceNotification = 2097152
    }
}
