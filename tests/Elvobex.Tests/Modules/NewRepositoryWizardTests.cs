/*
 * Checks that the wizard's first page is invalid while the wizard's Name is only spaces and
 * becomes valid once Name holds text.
 */
using Elvobex.Presentation.WPF.Module.Services;
using Xunit;

namespace Elvobex.Tests.Modules
{
    public class NewRepositoryWizardTests
    {
        [Fact]
        public void FirstPageRejectsAnEmptyName()
        {
            var Services = new ModuleServices();
            var Wizard = new NFNewRepositoryWizardViewModel();
            var FirstPage = (NFNewRepositoryFirstPageViewModel)Wizard.Pages[0];

            // Name is set on the wizard, not on the page, and the page's IsValid reflects it
            // straight away.
            Wizard.Name = "   ";
            Assert.False(FirstPage.IsValid());

            Wizard.Name = "Akten";
            Assert.True(FirstPage.IsValid());
        }
    }
}
