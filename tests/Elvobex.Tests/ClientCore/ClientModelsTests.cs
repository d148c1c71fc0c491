/*
 * Checks in-memory behaviour of the client models without any service. It covers four things:
 * CreateClone gives attachments, annotations, table cells and relation columns their own mutable
 * data or lists; a list item added at index -1 without renumbering keeps its sort index and goes
 * last; CreateNewIds relinks list items and project tags; and a CategoryModel with null fields
 * still yields a default image and a hash. Each fact builds its own objects from fresh Guids, so
 * the facts share no state and can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Client.Core.Models;
using Xunit;

namespace Elvobex.Tests.ClientCore
{
    public class ClientModelsTests
    {
        [Fact]
        public void A_shallow_clone_of_an_attachment_gets_its_own_data_with_the_document_link()
        {
            var documentId = Guid.NewGuid();
            var source = AttachmentModel.CreateInstance(Guid.NewGuid(), documentId);
            // The source page is 3 and the clone's page is then set to 5. If the clone shared the
            // Data object, the source would read 5 and the first assertion would fail.
            source.Data.Page = 3;

            var clone = source.CreateClone();
            clone.Data.Page = 5;

            Assert.Equal(3, source.Data.Page);
            // The clone's data must point back to the clone, not the source, while keeping the
            // document id given to CreateInstance.
            Assert.Same(clone, clone.Data.DomainObjectModel);
            Assert.Equal(documentId, clone.Data.DocumentId);
        }

        [Fact]
        public void A_shallow_clone_of_an_annotation_gets_its_own_data()
        {
            var source = AnnotationModel.CreateInstance(Guid.NewGuid());
            source.Data.ContentText = "Note";

            var clone = source.CreateClone();
            clone.Data.ContentText = "Edited";

            Assert.Equal("Note", source.Data.ContentText);
        }

        [Fact]
        public void A_shallow_clone_of_a_table_cell_gets_its_own_attachment_list()
        {
            var projectId = Guid.NewGuid();
            var source = TableCellModel.CreateInstance(projectId, TableCellType.Text);
            source.Attachments.Add(AttachmentModel.CreateInstance(projectId));

            var clone = (TableCellModel)source.CreateClone();
            // The source keeps one attachment and the clone holds two, so the list is copied
            // rather than shared.
            clone.Attachments.Add(AttachmentModel.CreateInstance(projectId));

            Assert.Single(source.Attachments);
            Assert.Equal(2, clone.Attachments.Count);
        }

        [Fact]
        public void A_shallow_clone_of_a_relation_column_gets_its_own_attachments()
        {
            var projectId = Guid.NewGuid();
            var source = RelationColumnModel.CreateInstance(projectId, MELTETIX.Common.Infrastructure.RelationColumnType.Standard);
            source.Attachments.Add(AttachmentModel.CreateInstance(projectId));

            var clone = source.CreateClone();
            // Clearing the clone's list must leave the source's single attachment in place.
            clone.Attachments.Clear();

            Assert.Single(source.Attachments);
        }

        [Fact]
        public void A_list_item_added_without_index_or_renumbering_keeps_its_sort_index_and_place()
        {
            var projectId = Guid.NewGuid();
            // Runs the same check against any owner whose AddListItem takes an item, an index and
            // a renumber flag. It is used for both a structure node and a relation column.
            void Check(Func<ListItemModel, int, bool, int> add, IList<ListItemModel> items)
            {
                // The two items appended at -1 with renumbering end up with sort indexes 1 and 2.
                add(ListItemModel.CreateInstance(projectId), -1, true);
                add(ListItemModel.CreateInstance(projectId), -1, true);
                var item = ListItemModel.CreateInstance(projectId);
                item.SortIndex = 3;

                // The third item is preset to 3 and added without renumbering. The expected
                // sequence 1, 2, 3 and its place at position 2 show that it was appended and kept
                // its index.
                add(item, -1, false);

                Assert.Equal(new[] { 1, 2, 3 }, items.Select(i => i.SortIndex));
                Assert.Same(item, items[2]);
            }
            var node = StructureNodeModel.CreateInstance(projectId);
            Check(node.AddListItem, node.ListItems);
            var column = RelationColumnModel.CreateInstance(projectId, MELTETIX.Common.Infrastructure.RelationColumnType.Standard);
            Check(column.AddListItem, column.ListItems);
        }

        [Fact]
        public void New_ids_of_a_relation_column_link_its_list_items_to_the_column_under_the_new_id_and_keep_its_tags_in_the_project()
        {
            var projectId = Guid.NewGuid();
            var column = RelationColumnModel.CreateInstance(projectId, MELTETIX.Common.Infrastructure.RelationColumnType.Standard);
            var item = ListItemModel.CreateInstance(projectId);
            column.AddListItem(item);
            var tag = TagModel.CreateInstance(projectId);
            column.Tags.Add(tag);

            column.CreateNewIds(projectId, new Dictionary<Guid, Guid>());

            // The list item must follow the column's Id as it stands after CreateNewIds and carry
            // no structure node id.
            Assert.Equal(column.Id, item.RelationColumnId);
            Assert.Null(item.StructureNodeId);
            Assert.Equal(projectId, tag.MyProjectId);
        }

        [Fact]
        public void A_category_without_images_or_name_shows_the_placeholder_and_hashes()
        {
            var category = new CategoryModel { CategoryName = null, ImageSmall = null };

            // A null ImageSmall still reads back the same default image as a new CategoryModel.
            Assert.Equal(new CategoryModel().ImageSmall, category.ImageSmall);
            // A null name hashes to 0 and equals another category whose name is null.
            Assert.Equal(0, category.GetHashCode());
            Assert.True(category.Equals(new CategoryModel { CategoryName = null }));
        }
    }
}
