/*
 * Runs each repository data service scenario twice, once per storage type, on the service that
 * Created gives for that type. Each test saves a project, then documents, attachments, tags and
 * annotations against it, reads them back through the service's queries and deletes them. Every
 * save goes through the one concurrency bag passed by reference. Each object is added to its owner
 * in memory before it is saved. Reads come from the store rather than from the objects in memory,
 * so a passing assert shows what was persisted.
 */
using System;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Xunit;
using ZetaLongPaths;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The repository data service's documents, attachments, tags and annotations on MariaDB and SQLite:
    /// a document with its file attached to a structure node, found again by file name and content,
    /// and removed with the document; tags and annotations on their nodes.
    /// </summary>
    public class AttachmentsTests : RepositoryStore
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test starts with a fresh bag
        /// that all of its saves share.
        /// </summary>
        private NFConcurrencyItemBag bag = new NFConcurrencyItemBag();

        /// <summary>
        /// A project with a chapter and a section below it; the section holds the attachments.
        /// </summary>
        private NFProject SavedProject(INFRepositoryDataService service)
        {
            NFProject project = NFProject.GetInstance();
            NFStructureNode root = NFStructureNode.GetInstance(project.Id);
            // The chapter is saved together with its one child section through the single
            // SaveProject call.
            root.AddChild(NFStructureNode.GetInstance(project.Id));
            project.AddRootNode(root);
            // Asserting Ok here stops a test early if the project could not be stored, before the
            // test's own steps run.
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));
            return project;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ADocumentWithItsFileIsAttachedToAStructureNodeAndGoesWithTheDocument(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            NFStructureNode root = project.RootNodes.Single(), section = root.Children.Single();

            // The file is written into the inherited folder so the service compares a real file on
            // disk.
            string path = Path.Combine(folder, "Vertrag.pdf");
            File.WriteAllText(path, "erste Fassung");
            var fileInfo = new ZlpFileInfo(path);
            NFDocument found = null;
            // Nothing is stored yet, so an upload is needed and found stays null.
            Assert.True(service.FileUploadNeccessary(fileInfo, project.Id, "", ref found));
            Assert.Null(found);

            NFDocument document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            document.MyProjectId = project.Id;
            document.AddFile(NFFile.GetInstance(fileInfo, true, false, ""));
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(document, ref bag));
            // The attachment links the project and the saved document. Page 3 is read back below
            // to show that extra fields persist.
            NFAttachment attachment = NFAttachment.GetInstance(project.Id, document.Id);
            attachment.Page = 3;
            section.AddAttachment(attachment);
            Assert.Equal(NFSaveResult.Ok, service.SaveAttachment(attachment, ref bag));

            // The attachment comes back with its document loaded, hence the title check.
            NFAttachment read = Assert.Single(service.GetAttachmentsForStructureNode(section.Id));
            Assert.Equal(3, read.Page);
            Assert.Equal("Vertrag", read.Document.Title);
            // The root holds no attachment of its own; only the recursive query reaches the
            // section's attachment.
            Assert.Empty(service.GetAttachmentsForStructureNode(root.Id));
            Assert.Equal(attachment.Id, Assert.Single(service.GetAttachmentsForStructureNodeRecursive(root.Id)).Id);
            Guid fileId = document.Files.Single().Id;
            // GetLinkedNodeGuids maps the id of each node that uses the file to that node's type,
            // within the given project. Another project id yields an empty map.
            Assert.Equal(NFDomainObjectType.StructureNode, service.GetLinkedNodeGuids(project.Id, fileId)[section.Id]);
            Assert.Empty(service.GetLinkedNodeGuids(Guid.NewGuid(), fileId));

            // The same file is known by name and content; changed content needs an upload again.
            Assert.True(service.FileExists("vertrag", ".PDF"));
            // The name match ignores case and takes the extension with its dot. With unchanged
            // content the service reports that no upload is needed and returns the owning document
            // in found.
            Assert.False(service.FileUploadNeccessary(fileInfo, project.Id, "", ref found));
            Assert.Equal(document.Id, found.Id);
            File.WriteAllText(path, "zweite Fassung");
            // A fresh ZlpFileInfo reads the rewritten file: same name, new content.
            Assert.True(service.FileUploadNeccessary(new ZlpFileInfo(path), project.Id, "", ref found));

            // Deleting the document also removes its attachment and file. A second delete finds
            // nothing and returns false.
            Assert.True(service.DeleteDocument(document.Id));
            Assert.Empty(service.GetAttachmentsForStructureNode(section.Id));
            Assert.False(service.FileExists("Vertrag", ".pdf"));
            Assert.False(service.DeleteDocument(document.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnItemsAttachmentComesWithTheOpenedProjectAndItsDocumentIsListedByTheProjectsAttachments(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            // As the attachment controller stores a file of a repository's project: the document keeps no project id.
            NFDocument document = NFDocument.GetInstance();
            document.Title = "Brief";
            // Saved without MyProjectId, the document is reachable from the project only through
            // the attachment.
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(document, ref bag));
            NFListItem item = NFListItem.GetInstance(project.Id);
            item.AddAttachment(NFAttachment.GetInstance(project.Id, document.Id));
            NFStructureNode section = project.RootNodes.Single().Children.Single();
            section.AddListItem(item);
            // Saving the section also stores the new list item and the item's attachment.
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNode(section, ref bag));

            // As the Engine hands a project to the Manager's open.
            NFListItem read = service.GetProject(project.Id, true, true, true, true, true, true, true).RootNodes.Single().Children.Single().RelationColumns.Single().ListItems.Single();
            // In the loaded project, the list item sits under the section's single relation column
            // and carries the attachment.
            Assert.True(read.HasAttachments);
            Assert.Equal(document.Id, read.Attachments.Single().DocumentId);
            // ByAttachments finds the document through the project's attachments. The plain query
            // finds none, because the document has no project id.
            Assert.Equal("Brief", Assert.Single(service.GetDocumentsForProject(project.Id, ByAttachments: true)).Title);
            Assert.Empty(service.GetDocumentsForProject(project.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnAttachmentToADocumentNotInTheRepositoryIsRefused(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            // The document id is new, so no stored document matches it.
            NFAttachment attachment = NFAttachment.GetInstance(project.Id, Guid.NewGuid());
            project.RootNodes.Single().AddAttachment(attachment);

            // The save is refused with ParentMissing, and the very attachment object is listed as
            // the failed update. Nothing reaches the store.
            Assert.Equal(NFSaveResult.ParentMissing, service.SaveAttachment(attachment, ref bag));
            Assert.Same(attachment, Assert.Single(service.LastFailedUpdateDomainObjects));
            Assert.Empty(service.GetAttachmentsForProject(project.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ATagIsSavedOnItsNodeReadBackByTypeAndDeleted(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            NFStructureNode root = project.RootNodes.Single();
            NFTag tag = NFTag.GetInstance(project.Id);
            tag.Name = "Frist";
            tag.ValueDateTime = new DateTime(2026, 12, 31, 12, 0, 0);
            tag.ValueLong = 7;
            // Tags are read back by owner type and owner id, so the tag is added to the root
            // before it is saved.
            root.AddTag(tag);
            Assert.Equal(NFSaveResult.Ok, service.SaveTag(tag, ref bag));

            NFTag read = Assert.Single(service.GetTags(NFDomainObjectType.StructureNode, root.Id));
            Assert.Equal("Frist", read.Name);
            Assert.Equal(new DateTime(2026, 12, 31, 12, 0, 0), read.ValueDateTime);
            Assert.Equal(7, read.ValueLong);
            // The same id under the list item type matches nothing.
            Assert.Empty(service.GetTags(NFDomainObjectType.ListItem, root.Id));

            read.Name = "Termin";
            // The state is set to Modified so that saving the read tag stores the renamed value.
            read.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveTag(read, ref bag));
            Assert.Equal("Termin", service.GetTag(tag.Id).Name);
            // DeleteTags takes a set of ids. After it runs, the tag is gone, and deleting it
            // singly reports false.
            Assert.True(service.DeleteTags(new[] { tag.Id }));
            Assert.Null(service.GetTag(tag.Id));
            Assert.False(service.DeleteTag(tag.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnAnnotationOfADocumentComesWithItAndIsFoundForTheIndexUpdate(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            NFDocument document = NFDocument.GetInstance();
            document.MyProjectId = project.Id;
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(document, ref bag));
            NFAnnotation annotation = NFAnnotation.GetInstance(project.Id);
            annotation.Name = "Notiz";
            annotation.ContentText = "Frist beachten";
            // The annotation joins the document in memory before its own save.
            document.AddAnnotation(annotation);
            Assert.Equal(NFSaveResult.Ok, service.SaveAnnotation(annotation, ref bag));

            Assert.Equal("Frist beachten", Assert.Single(service.GetDocument(document.Id).Annotations).ContentText);
            // GetDocument loads annotations unless WithAnnotations is false.
            Assert.Empty(service.GetDocument(document.Id, WithAnnotations: false).Annotations);
            Assert.Equal("Notiz", Assert.Single(service.GetAnnotations(document.Id)).Name);
            // A newly saved annotation is flagged for a full-text index update, so the project's
            // filtered list holds it.
            Assert.Single(service.GetAllAnnotationsForProject(project.Id, FilterByNeedsFulltextIndexUpdate: true));
            Assert.Empty(service.GetAllAnnotationsForProject(Guid.NewGuid()));

            // Clearing the flag and saving as Modified takes the annotation out of the filtered
            // list across all projects.
            annotation.NeedsFulltextIndexUpdate = false;
            annotation.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveAnnotation(annotation, ref bag));
            Assert.Empty(service.GetAllAnnotations(FilterByNeedsFulltextIndexUpdate: true));
            Assert.True(service.DeleteAnnotation(annotation.Id));
            Assert.Null(service.GetAnnotation(annotation.Id));
        }
    }
}
