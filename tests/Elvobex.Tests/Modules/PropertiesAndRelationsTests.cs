using System;
using System.Linq;
using System.Runtime.Serialization;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Module.Properties;
using Elvobex.Presentation.WPF.Module.Relations;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The properties pane's editing rules and the relation table's reading of a cell's reference.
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

        private static NFRelationCellRowViewModel CellRow(NFAttachmentType? Kind)
        {
            // The cell row's table is not needed to read its node's reference.
            var Row = (NFRelationCellRowViewModel)FormatterServices.GetUninitializedObject(typeof(NFRelationCellRowViewModel));
            NFListItem Item = NFListItem.GetInstance(Guid.Empty);
            if (Kind.HasValue)
            {
                NFAttachment Attachment = NFAttachment.GetInstance(Guid.Empty);
                Attachment.AttachmentType = (int)Kind.Value;
                Item.AddAttachment(Attachment);
            }
            Row.Node = Item;
            return Row;
        }

        [Fact]
        public void A_cell_shows_an_internal_or_an_external_reference_by_its_first_attachment()
        {
            NFRelationCellRowViewModel Internal = CellRow(NFAttachmentType.Elvobex), External = CellRow(NFAttachmentType.FileSystem), Plain = CellRow(null);

            Assert.True(Internal.IsInternalReference);
            Assert.False(Internal.IsExternalReference);
            Assert.True(External.IsExternalReference);
            Assert.False(External.IsInternalReference);
            Assert.False(Plain.IsInternalReference || Plain.IsExternalReference);
        }
    }
}
