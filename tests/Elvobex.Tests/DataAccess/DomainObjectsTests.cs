/*
 * Checks the repository data service's members for any kind of domain object against both database
 * kinds. Each test runs once for each InlineData type string and gets its service from Created.
 * SavedItem and SavedDocument build the shared fixtures: a saved project whose structure node
 * holds one list item, and a saved document whose single file gets text content uploaded through a
 * document data service bound to the same repository. Every save passes the bag field by
 * reference, so all saves within one test go through one NFConcurrencyItemBag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The repository data service's members over any kind of domain object on MariaDB and SQLite: found
    /// by id and type, saved and deleted by type, a whole project written anew, failed saves reported,
    /// and own copies of the documents that a node copied from another project has attached.
    /// </summary>
    public class DomainObjectsTests : RepositoryStore
    {
        /// <summary>
        /// Shared by every save in a test. xUnit creates a new class instance for each test, so no
        /// bag carries over from one test to the next.
        /// </summary>
        private NFConcurrencyItemBag bag = new NFConcurrencyItemBag();

        /// <summary>
        /// A project with a structure node whose relation column holds one list item.
        /// </summary>
        private NFListItem SavedItem(INFRepositoryDataService service)
        {
            // The project is created first because the node and the item take its Id as their
            // project id. Only the project is saved, so the node, its relation column and the item
            // must be written with it; the tests later read them back by id.
            NFProject project = NFProject.GetInstance();
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            project.AddRootNode(node);
            NFListItem item = NFListItem.GetInstance(project.Id);
            item.Title = "Brief";
            node.AddListItem(item);
            // The fixture's save is asserted here, so a store that cannot hold it fails the test
            // at once rather than in a later lookup.
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));
            return item;
        }

        /// <summary>
        /// The document entry with its one file is saved first, and only then is the text uploaded
        /// as UTF-8 bytes for that file. Later downloads compare against this text.
        /// </summary>
        private NFDocument SavedDocument(INFRepositoryDataService service, Guid projectGuid, string text)
        {
            NFDocument document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            document.MyProjectId = projectGuid;
            NFFile file = NFFile.GetInstance();
            file.Name = "vertrag";
            file.Extension = "txt";
            document.AddFile(file);
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(document, ref bag));
            // The repository data service stores only the document and file entries. The file's
            // content goes through a separate document data service initialized on the same
            // repository.
            var files = new NFSqlCeDocumentDataService();
            files.Initialize(repository);
            files.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, File = file, FileByteStream = new MemoryStream(Encoding.UTF8.GetBytes(text)) });
            return document;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void EachKindOfObjectIsFoundByItsIdAndTypeAndNoOtherIs(string type)
        {
            // One list item carries an annotation, a tag and an attachment to a saved document.
            // Then one object of every kind is looked up by its id and its type.
            INFRepositoryDataService service = Created(type);
            NFListItem item = SavedItem(service);
            NFDocument document = SavedDocument(service, item.MyProjectId, "Text");
            NFAnnotation note = NFAnnotation.GetInstance(item.MyProjectId);
            item.AddAnnotation(note);
            NFTag tag = NFTag.GetInstance(item.MyProjectId);
            item.AddTag(tag);
            NFAttachment attachment = NFAttachment.GetInstance(item.MyProjectId, document.Id);
            item.AddAttachment(attachment);
            // The item is saved again after the annotation, tag and attachment are added, so all
            // three are stored before the lookups.
            Assert.Equal(NFSaveResult.Ok, service.SaveListItem(item, ref bag));

            // The project is read back from the store and the structure node comes from GetParent.
            // The file entry is document.Files[0], so every object here has a stored counterpart.
            var objects = new NFDomainObject[] { service.GetProject(item.MyProjectId), item.GetParent(), item, note, tag, attachment, document, document.Files[0] };
            foreach (NFDomainObject domainObject in objects)
            {
                // The stored kind, cast to the enum, picks the lookup. A fresh random Guid of the
                // same kind must be neither reported as existing nor returned; the answer is null,
                // not an exception.
                var domainObjectType = (NFDomainObjectType)domainObject.DomainObjectType;
                Assert.True(service.DomainObjectExists(domainObject.Id, domainObjectType), domainObjectType.ToString());
                NFDomainObject read = service.GetDomainObject(domainObject.Id, domainObjectType);
                Assert.Equal(domainObject.Id, read.Id);
                Assert.Equal(domainObject.DomainObjectType, read.DomainObjectType);
                Assert.False(service.DomainObjectExists(Guid.NewGuid(), domainObjectType));
                Assert.Null(service.GetDomainObject(Guid.NewGuid(), domainObjectType));
            }
            // The column comes with its items, so that an item added to it is appended.
            Assert.Single(((NFRelationColumn)service.GetDomainObject(item.RelationColumnId.Value, NFDomainObjectType.RelationColumn)).ListItems);
            Assert.True(service.DomainObjectExists(item.GetParentStructureNode().Id, NFDomainObjectType.StructureNode));
            // An existing id asked for under the wrong type gives false and null. Lookups are
            // therefore keyed by both id and type, not by id alone.
            Assert.False(service.DomainObjectExists(item.Id, NFDomainObjectType.Query));
            Assert.Null(service.GetDomainObject(item.Id, NFDomainObjectType.Query));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnObjectIsSavedAndDeletedByItsTypeAndAFailedSaveIsReported(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFListItem item = SavedItem(service);
            // The new item hangs under the saved item as its child rather than directly in a
            // relation column.
            NFListItem added = NFListItem.GetInstance(item.MyProjectId);
            added.Title = "Anlage";
            item.AddChild(added);
            // SaveDomainObject picks the store's insert path for the object's own kind. The first
            // save writes the fresh item, and the read-back proves its title arrived.
            Assert.Equal(NFSaveResult.Ok, service.SaveDomainObject(added));
            Assert.Equal("Anlage", service.GetListItem(added.Id).Title);
            added.Title = "Anlage 2";
            // Marking the item Modified makes the second save update the stored row instead of
            // inserting it again.
            added.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveDomainObject(added));
            Assert.Equal("Anlage 2", service.GetListItem(added.Id).Title);

            // The same new item once more takes a stored key: the save fails and names it.
            added.State = NFEntityState.Added;
            // The failing save returns OtherException and leaves exactly one entry for
            // GetFailedUpdateNodeInfos to report, carrying the item's id and the ListItem node
            // type.
            Assert.Equal(NFSaveResult.OtherException, service.SaveDomainObject(added));
            NFNodeInfo failed = Assert.Single(service.GetFailedUpdateNodeInfos());
            Assert.Equal(added.Id, failed.Id);
            Assert.Equal(NFDomainObjectType.ListItem, failed.NodeType);

            // Deleting reports true once. After that the item is gone under its type, and a second
            // delete of the same object reports false.
            Assert.True(service.DeleteDomainObject(added));
            Assert.False(service.DomainObjectExists(added.Id, NFDomainObjectType.ListItem));
            Assert.False(service.DeleteDomainObject(added));
            // An NFAuthorizationContext handed to SaveDomainObject gives NoChangesToSave rather
            // than an error.
            Assert.Equal(NFSaveResult.NoChangesToSave, service.SaveDomainObject(new NFAuthorizationContext()));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ACompleteProjectSaveReplacesTheStoredProject(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFListItem item = SavedItem(service);
            // The three true flags are Recursive, WithRelationColumns and WithItems, as the other
            // tests name them. The read project therefore holds its node, the node's column and
            // that column's items.
            NFProject project = service.GetProject(item.MyProjectId, true, true, true);
            NFRelationColumn column = project.RootNodes[0].RelationColumns[0];
            NFListItem readItem = column.ListItems[0];
            // The annotation is stored under the old item before the item is removed. The last
            // assertion then shows that the complete save takes the annotation away with the item.
            readItem.AddAnnotation(NFAnnotation.GetInstance(project.Id));
            Assert.Equal(NFSaveResult.Ok, service.SaveListItem(readItem, ref bag));
            project.Title = "Neue Akte";
            // These changes are made in memory only. The title change, the removal and the new
            // item all reach the store through the single SaveCompleteProject call.
            column.RemoveListItem(readItem);
            NFListItem other = NFListItem.GetInstance(project.Id);
            other.Title = "Vertrag";
            column.AddListItem(other);

            Assert.Equal(NFSaveResult.Ok, service.SaveCompleteProject(project));
            NFProject stored = service.GetProject(project.Id, true, true, true);
            Assert.Equal("Neue Akte", stored.Title);
            Assert.Equal("Vertrag", Assert.Single(stored.RootNodes[0].RelationColumns[0].ListItems).Title);
            // The stored project now matches the in-memory graph. The removed item cannot be
            // found, and none of its annotations are left.
            Assert.Null(service.GetListItem(item.Id));
            Assert.Empty(service.GetAnnotations(item.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void TheRepositoryServiceCopiesAnItemUnderAnItemOfAnotherProjectWithItsOwnDocument(string type)
        {
            // NFENGINE_BASEPATH is pointed at the test folder before the Engine host is built. The
            // finally block clears it again so that no other test sees it.
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", folder);
            try
            {
                INFRepositoryDataService service = Created(type);
                NFListItem source = SavedItem(service);
                NFDocument document = SavedDocument(service, source.MyProjectId, "Der Kaufpreis");
                source.AddAttachment(NFAttachment.GetInstance(source.MyProjectId, document.Id));
                Assert.Equal(NFSaveResult.Ok, service.SaveListItem(source, ref bag));
                // A second call to SavedItem makes a second project, so source and target are list
                // items of different projects in the same repository.
                NFListItem target = SavedItem(service);
                // The Engine's container as NFEngineHost composes it, its services not started.
                using (var host = new Elvobex.Engine.NFEngineHost(new string[0]))
                {
                    var system = host.MefContainer.GetExportedValue<INFSystemDataService>();
                    // The test repository is added to the system's list of repositories, so the
                    // repository service taken from the host can resolve repository.Id.
                    system.SaveRepositories(system.GetRepositories().Concat(new[] { repository }));
                    var repositoryService = host.EngineServer.RepositoryService.Value;

                    // Copies the source item under the target item within the same repository and
                    // into the target's project, asking for own document copies. The returned Guid
                    // is the new item's id.
                    Guid copyGuid = repositoryService.CopyListItem(repository.Id, source.Id, repository.Id, target.MyProjectId, target.Id, NFDomainObjectType.ListItem, false, ref bag, CreateOwnDocumentCopy: true);
                    NFListItem copy = service.GetListItem(copyGuid, WithAttachments: true);
                    Assert.Equal(target.Id, copy.ListItemParentId);
                    Assert.Equal("Brief", copy.Title);
                    // The copy's single attachment points to a document other than the original,
                    // and that document belongs to the target project.
                    NFDocument own = service.GetDocument(copy.Attachments.Single().DocumentId);
                    Assert.NotEqual(document.Id, own.Id);
                    Assert.Equal(target.MyProjectId, own.MyProjectId);
                    // With a parent id that is not stored, CopyListItem returns Guid.Empty instead
                    // of throwing.
                    Assert.Equal(Guid.Empty, repositoryService.CopyListItem(repository.Id, source.Id, repository.Id, target.MyProjectId, Guid.NewGuid(), NFDomainObjectType.ListItem, false, ref bag));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", null);
            }
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnItemCopiedFromAnotherProjectGetsItsOwnDocumentCopies(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFListItem source = SavedItem(service);
            NFDocument document = SavedDocument(service, source.MyProjectId, "Der Kaufpreis");
            NFListItem target = SavedItem(service);
            // A copied subtree is built by hand under the target: the copy and its child both
            // attach the source project's document without being saved.
            NFListItem copy = NFListItem.GetInstance(target.MyProjectId);
            target.AddChild(copy);
            NFListItem child = NFListItem.GetInstance(target.MyProjectId);
            copy.AddChild(child);
            foreach (NFListItem node in new[] { copy, child })
                node.AddAttachment(NFAttachment.GetInstance(target.MyProjectId, document.Id));

            // Gets the source documents through the given service and rewrites the attachments in
            // place. The copy and the child end up pointing at the same new document, so each
            // source document is copied once per subtree. The result is true when every attached
            // document was copied.
            Assert.True(service.CreateOwnDocumentCopiesForListItem(copy, source.MyProjectId, service));
            Guid copyGuid = copy.Attachments[0].DocumentId;
            Assert.NotEqual(document.Id, copyGuid);
            Assert.Equal(copyGuid, child.Attachments[0].DocumentId);
            // The subtree is saved only after the rewrite, so the stored attachments already point
            // at the copy.
            Assert.Equal(NFSaveResult.Ok, service.SaveListItem(copy, ref bag));

            // The target project now holds exactly one document, the copy, and the copy keeps the
            // original's title.
            NFDocument own = Assert.Single(service.GetDocumentsForProject(target.MyProjectId));
            Assert.Equal(copyGuid, own.Id);
            Assert.Equal("Vertrag", own.Title);
            Assert.Equal(copyGuid, service.GetAttachments(child.Id).Single().DocumentId);
            var files = new NFSqlCeDocumentDataService();
            files.Initialize(repository);
            // The copied file is downloaded through the document data service. Its text equals the
            // uploaded text, so the file content was copied as well as the entries.
            NFRemoteFileInfo answer = files.DownloadFile(new NFDownloadRequest { RepositoryGuid = repository.Id, File = own.Files[0] });
            Assert.Equal("Der Kaufpreis", new StreamReader(answer.FileByteStream).ReadToEnd());
            // The original document stays in place after being copied.
            Assert.NotNull(service.GetDocument(document.Id));

            // A document the source no longer holds is not copied, and the answer says so.
            NFListItem orphan = NFListItem.GetInstance(target.MyProjectId);
            orphan.AddAttachment(NFAttachment.GetInstance(target.MyProjectId, Guid.NewGuid()));
            Assert.False(service.CreateOwnDocumentCopiesForListItem(orphan, source.MyProjectId, service));
        }
    }
}
