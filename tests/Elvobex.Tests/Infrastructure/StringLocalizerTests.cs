using System.Collections.Generic;
using System.Linq;
using Elvobex.Presentation.WPF.Infrastructure;
using Xunit;

namespace Elvobex.Tests.Infrastructure
{
    public class StringLocalizerTests
    {
        /// <summary>
        /// Each key that the modules ask the string localizer (043) for, read in German from the module's file that the
        /// Manager ships beside the library (Resources\NFLocalization.Module.xml): none answers a missing resource or an
        /// exception.
        /// </summary>
        [Fact]
        public void Every_key_the_code_asks_for_stands_in_its_modules_shipped_file()
        {
            var keys = new Dictionary<string, string[]>
            {
                { "Common", new[] { "WizardPrevious", "WizardNext", "Cancel" } },
                { "Category", new[] { "StructureNode_Standard", "ListItem_Standard", "RelationColumn_Standard" } },
                { "Manager.Module.Attachment", new[] { "Anlageverzeichnis Ansicht" } },
                { "Manager.Module.Document", new[] { "ConfirmDeleteTitle" } },
                { "Manager.Module.ExportImport", new[] { "ExportWizardFinish", "ImportWizardFinish" } },
                { "Manager.Module.Navigation", new[] { "NewProjectTitle" } },
                { "Manager.Module.Project", new[] { "ConfirmDeleteSingleStructureNodeLink", "ConfirmDeleteSingleStructureNode", "ConfirmDeleteStructureNodes", "ConfirmDeleteTitle" } },
                { "Manager.Module.Search", new[] { "SearchResultPlaceTitle", "SearchResultPlaceAnnotation", "SearchResultPlaceFile" } },
            };
            var localizer = new ZendeRelStringLocalizer();
            Assert.DoesNotContain(keys.SelectMany(m => m.Value.Select(k => localizer.GetString(m.Key, k, "", "de-DE"))), text => text.StartsWith("["));
            Assert.Equal("Anmerkung", localizer.GetString("Manager.Module.Search", "SearchResultPlaceAnnotation", "", "de-DE"));
        }
    }
}
