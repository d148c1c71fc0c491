using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Elvobex.Engine
{
    /// <summary>
    /// Makes the side-by-side assemblies described by the manifests in the "SxS" directory beside
    /// the executable available to the process, by activating a Windows activation context for each.
    /// Elsewhere, and without such a directory, there is nothing to activate.
    /// </summary>
    public static class NFActivationContext
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ACTCTX
        {
            public int cbSize;
            public uint dwFlags;
            public string lpSource;
            public ushort wProcessorArchitecture;
            public ushort wLangId;
            public string lpAssemblyDirectory;
            public string lpResourceName;
            public string lpApplicationName;
            public IntPtr hModule;
        }

        private const uint ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateActCtx(ref ACTCTX actctx);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

        public static void CreateActivationContext()
        {
            string SxsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SxS");

            if (Environment.OSVersion.Platform != PlatformID.Win32NT || !Directory.Exists(SxsDir))
                return;

            foreach (string Manifest in Directory.GetFiles(SxsDir, "*.manifest"))
            {
                var Context = new ACTCTX { cbSize = Marshal.SizeOf(typeof(ACTCTX)), dwFlags = ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID, lpSource = Manifest, lpAssemblyDirectory = SxsDir };
                IntPtr Handle = CreateActCtx(ref Context);
                IntPtr Cookie;

                if (Handle == new IntPtr(-1) || !ActivateActCtx(Handle, out Cookie))
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
