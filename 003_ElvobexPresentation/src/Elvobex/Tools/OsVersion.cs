namespace Elvobex.Tools
{
    /// <summary> A enum of all supported operating systems. </summary>
    public enum NFOsVersion
    {
        /// <summary> Unknown OS - Either it's a newer or a unsupported OS. </summary>
        Unknown = -1,

        /// <summary>
        /// Members after Unknown are numbered implicitly from 0, so inserting or reordering entries
        /// shifts every later value.
        /// </summary>
        Windows2000,

        WindowsXpX86,

        WindowsXpX64,

        WindowsServer2003X86,

        WindowsServer2003X64,

        WindowsVistaX86,

        WindowsVistaX64,

        WindowsServer2008X86,

        WindowsServer2008X64,

        Windows7X86,

        Windows7X64,

        WindowsServer2008R2,

        Windows8X86,

        Windows8X64,

        WindowsServer2012,

        /// <summary> Compared against in 004 and 043; GetOsVersion returns none of these. </summary>
        WindowsVista,

        Windows7,

        Windows8,

        Windows8_1,

        Windows10
    }
}
