/*
 * Exposes provider kinds to COM under a fixed GUID; each value is set explicitly and numbers are
 * skipped, so each name keeps its stated integer.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvobex.Presentation.Plugin.Office.Interfaces.NF8
{
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC3"), ComVisible(true)]
    public enum ProviderEnum
    {
        None = 0,
        Url = 2,
        Mapi = 3,
        Juris = 4,
        NfTrainer = 5,
        WebDav = 6,
        ZendeRel = 7,
        FileSystemAbsolute = 9,
        Cmis = 17,
        Valvaria = 18,
        LegalViewer = 19,
        /// <summary>
        /// Written in hex; equals 32.
        /// </summary>
        Unknown = 0x00000020
    }
}
