/*
 * Checks when the delete-repository wizard may finish: a part to delete must be chosen and the
 * repository's name retyped.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services;
using Xunit;

namespace Elvobex.Tests.Modules
{
    public class DeleteRepositoryWizardTests
    {
        [Fact]
        public void FinishNeedsAPartToDeleteAndTheRepositorysNameTypedExactly()
        {
            var Services = new ModuleServices();
            var Repository = NFRepository.GetInstance();
            Repository.Name = "Akten";
            Services.Stand<INFServiceController>().Repository = Repository;
            var Wizard = new NFDeleteRepositoryWizardViewModel();

            Wizard.Name = "Akten";
            Assert.False(Wizard.FinishCommand.CanExecute(null));

            Wizard.DeleteDatastore = true;
            // Choosing the data store also selects the entry.
            Assert.True(Wizard.DeleteEntry);
            Wizard.Name = "akten";
            Assert.False(Wizard.FinishCommand.CanExecute(null));

            // A trailing space still matches while a case difference doesn't, so trailing
            // whitespace is ignored but case is compared.
            Wizard.Name = "Akten ";
            Assert.True(Wizard.FinishCommand.CanExecute(null));
        }
    }
}
