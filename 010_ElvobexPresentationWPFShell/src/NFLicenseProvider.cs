using System;
using System.ComponentModel;
using System.IO;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The licence check that NFApplication.Main makes first (LicenseManager.Validate). A licence is
    /// the file NFFilename.LicenseFilename that the infrastructure service's InstallLicenseFile puts
    /// under CommonApplicationData\Elvobex\License; which editions it grants (NFLicense) is for the
    /// licence server to say, and that server is not part of this build: an installed file is
    /// refused as well as a missing one.
    /// </summary>
    public class NFLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Where InstallLicenseFile installs the licence.
        /// </summary>
        public static string LicenseFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                    "Elvobex", "License", NFFilename.LicenseFilename);
            }
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (!allowExceptions)
                return null;

            var reason = File.Exists(LicenseFilePath)
                ? "The licence " + LicenseFilePath + " could not be validated: no licence server answered."
                : "No licence is installed (" + LicenseFilePath + ").";

            throw new LicenseException(type, instance, reason);
        }
    }
}
