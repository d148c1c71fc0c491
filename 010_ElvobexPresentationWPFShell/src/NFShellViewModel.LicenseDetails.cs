using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Elvobex.Client.Core;
using Elvobex.Common;
using Elvobex.Core;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Management;
using System.Timers;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Shared creation policy makes MEF hand every importer the same instance, so state set here is
    /// seen app-wide and Dispose affects all users. Exported for the shell window's import.
    /// </summary>
    [Export]
    public sealed partial class NFShellViewModel : NFViewModel, IDisposable
    {
        
        /// <summary>
        /// Plain bag of licence fields, all held as strings with no parsing or validation here, so
        /// callers must convert values such as the version limit or logo flag themselves.
        /// </summary>
        internal partial class LicenseDetails
        {
            /// <summary>
            /// Internal constructor keeps creation within this assembly; every property starts null
            /// until assigned.
            /// </summary>
            internal LicenseDetails()
            {
            }

            public string Mode { get; set; }
            public string Edition { get; set; }
            public string LicenseType { get; set; }
            public string LicenseId { get; set; }
            public string Title { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Company { get; set; }
            public string ClientId { get; set; }
            /// <summary>
            /// Kept as text, so an empty or non-numeric value must be handled wherever it is
            /// compared.
            /// </summary>
            public string VersionLimit { get; set; }
            /// <summary>
            /// A string rather than a bool, so any comparison depends on the exact text stored.
            /// </summary>
            public string LogoImageVisible { get; set; }
        }
    }
}
