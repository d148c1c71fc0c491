/*
 * Checks the property tables of NFPropertiesMetaData. In the repository table every entry except
 * Name is read-only. In the project, structure node and list item tables the five stamps are
 * read-only while Title stays editable.
 */
using System;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Module.Properties;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The properties pane's editing rules. (The relation table's cell rows hold WPF images, which Mono cannot load.)
    /// </summary>
    public class PropertiesAndRelationsTests
    {
        [Fact]
        public void Only_a_repository_name_is_editable_and_the_stamps_of_projects_nodes_and_items_are_read_only()
        {
            Assert.Equal(new[] { "Name" }, NFPropertiesMetaData.RepositoryPropertiesMetaData.Where(p => !p.Value.IsReadOnly).Select(p => p.Key));
            foreach (var Properties in new[] { NFPropertiesMetaData.ProjectPropertiesMetaData, NFPropertiesMetaData.StructureNodePropertiesMetaData, NFPropertiesMetaData.ListItemPropertiesMetaData })
            {
                foreach (string Stamp in new[] { "Id", "CreatedOn", "CreatedBy", "UpdatedOn", "UpdatedBy" })
                    Assert.True(Properties[Stamp].IsReadOnly, Stamp);
                Assert.False(Properties["Title"].IsReadOnly);
            }
        }
    }
}
