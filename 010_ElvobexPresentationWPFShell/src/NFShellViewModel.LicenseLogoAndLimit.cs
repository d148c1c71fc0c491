/*
 * Extends the shell view model's nested license details with a Base64 logo image and a
 * version-limit flag.
 */
using System;
using System.ComponentModel.Composition;

using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    public sealed partial class NFShellViewModel : NFViewModel, IDisposable
    {
        internal partial class LicenseDetails
        {
            /// <summary>
            /// Stays null until a caller assigns it.
            /// </summary>
            public String LogoImageBase64 { get; set; }

            public Boolean LicenseVersionLimitExists { get; set; }
        }
    }
}
