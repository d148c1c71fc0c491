/*
 * Checks that NFLicenseProvider refuses a type marked with its attribute. Validate throws a
 * LicenseException that names the type and contains the license file path, while IsValid answers
 * false without throwing.
 */
using System;
using System.ComponentModel;
using Elvobex.Presentation.WPF.Shell;
using Xunit;

namespace Elvobex.Tests.Shell
{
    public class NFLicenseProviderTests
    {
        // Stands for NFApplication, which carries the same attribute and is validated first in Main.
        [LicenseProvider(typeof(NFLicenseProvider))]
        private class Licensed
        {
        }

        [Fact]
        public void Validate_refuses_the_start_and_IsValid_says_no()
        {
            var ex = Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Licensed)));
            Assert.Equal(typeof(Licensed), ex.LicensedType);
            Assert.Contains(NFLicenseProvider.LicenseFilePath, ex.Message);
            Assert.False(LicenseManager.IsValid(typeof(Licensed)));
        }
    }
}
