namespace Elvobex.Tests.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Elvobex.Common;
    using Elvobex.DataAccessLayer;
    using Elvobex.Presentation.ApplicationServices;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Newtonsoft.Json;
    using Xunit;

    /// <summary>What the Manager's panes store through the Engine, in a wizard repository, reads back as they stored it.</summary>
    public partial class EngineClient
    {
        /// <summary>
        /// A file added as the document pane (016) adds it: its document saved, its content uploaded; then the file as
        /// the stored document hands it back downloaded, asked for and deleted: the bytes and the two answers.
        /// </summary>
        public string[] StoredFileJobs(string type)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            string path = Path.Combine(folder, "vertrag_" + repository.Id.ToString("N") + ".pdf");
            File.WriteAllBytes(path, new byte[] { 37, 80, 68, 70, 0, 255, 10 });
            NFDocument document = NFDocument.GetInstance();
            document.AddFile(NFFile.GetInstance(new ZetaLongPaths.ZlpFileInfo(path)));
            using (var proxy = new NFRepositoryServiceProxy())
            using (var files = new NFDocumentServiceProxy())
            using (var content = new MemoryStream())
            {
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveDocument(repository.Id, document, ref bag));
                using (Stream stream = File.OpenRead(path))
                    files.DocumentService.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, File = document.Files[0], FileByteStream = stream });
                var request = new NFDownloadRequest { RepositoryGuid = repository.Id, File = proxy.RepositoryService.GetDocument(repository.Id, document.Id).Files.Single() };
                // Without its file store the Engine answers null, which under Mono never reaches the client.
                Assert.Equal("Elvobex", request.File.SourceType);
                files.DocumentService.DownloadFile(request).FileByteStream.CopyTo(content);
                return new[] { BitConverter.ToString(content.ToArray()), files.DocumentService.FileExists(request).ErrorCode.ToString(), files.DocumentService.DeleteFile(request).ErrorCode.ToString() };
            }
        }

        /// <summary>The titles of each level of a project of three levels, as its export's download (038) holds it.</summary>
        public string ExportedLevels(string type)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte Müller";
            project.AddRootNode(NFStructureNode.GetInstance(project.Id));
            project.RootNodes[0].Title = "Rechtslage";
            project.RootNodes[0].AddChild(NFStructureNode.GetInstance(project.Id));
            project.RootNodes[0].Children[0].Title = "Gewährleistung";
            project.RootNodes[0].Children[0].AddChild(NFStructureNode.GetInstance(project.Id));
            project.RootNodes[0].Children[0].Children[0].Title = "Mängel";
            using (var proxy = new NFRepositoryServiceProxy())
            using (var files = new NFDocumentServiceProxy())
            using (var zip = new MemoryStream())
            {
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveCompleteProject(repository.Id, project));
                files.DocumentService.GetAllProjectDataByDownloadFile(new NFDownloadRequest { RepositoryGuid = repository.Id, ProjectGuid = project.Id, File = NFFile.GetInstance(true, false) }).FileByteStream.CopyTo(zip);
                zip.Position = 0;
                using (var archive = Ionic.Zip.ZipFile.Read(zip))
                using (var reader = new JsonTextReader(new StreamReader(archive["projectdata.json"].OpenReader())))
                {
                    var levels = new List<string>();
                    for (IEnumerable<NFStructureNode> level = new JsonSerializer().Deserialize<NFProject>(reader).RootNodes; level.Any(); level = level.SelectMany(n => n.Children))
                        levels.Add(string.Join(",", level.Select(n => n.Title)));
                    return string.Join("|", levels);
                }
            }
        }

        /// <summary>
        /// An item's first tag and its attachment's target (page 3) set as the properties pane (006) sets them, the item
        /// saved without DeepSave: its tags and its attachment's target as read back.
        /// </summary>
        public string[] ShallowSavedItem(string type)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            NFProject project = NFProject.GetInstance();
            project.AddRootNode(NFStructureNode.GetInstance(project.Id));
            NFListItem item = NFListItem.GetInstance(project.Id);
            project.RootNodes[0].AddListItem(item);
            item.AddAttachment(NFAttachment.GetInstance(project.Id, Guid.NewGuid()));
            using (var proxy = new NFRepositoryServiceProxy())
            {
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveCompleteProject(repository.Id, project));
                item = proxy.RepositoryService.GetListItem(repository.Id, item.Id, false, false, false, false, true, true);
                NFTag tag = NFTag.GetInstance(project.Id);
                tag.Name = "$NF_Property1";
                tag.ValueString = "Mangel";
                item.AddTag(tag);
                item.Attachments[0].TargetType = (int)NFAttachmentTargetType.Page;
                item.Attachments[0].TargetValue1 = "3";
                item.Attachments[0].Modified();
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveListItem(repository.Id, item, ref bag, false));
                item = proxy.RepositoryService.GetListItem(repository.Id, item.Id, false, false, false, false, true, true);
                return new[] { string.Join("|", item.Tags.Select(t => t.Name + "=" + t.ValueString)), (NFAttachmentTargetType)item.Attachments[0].TargetType + "/" + item.Attachments[0].TargetValue1 };
            }
        }

        /// <summary>
        /// What the properties pane (006) and the relation table (009) edit, reopened: the project's out-of-band mode, its
        /// node's date, the node's two relation row titles with their rows, and whether its relation column shows.
        /// </summary>
        public string[] EditedFieldsReopened(string type)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            NFProject project = NFProject.GetInstance();
            project.OutOfBandMode = true;
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.ReferencedOn = new DateTime(2021, 3, 5, 14, 30, 0);
            project.AddRootNode(node);
            node.EnsureDefaultRelationColumn();
            node.RelationColumns[0].IsVisible = false;
            foreach (int row in new[] { 1, 0 })
            {
                NFTag tag = NFTag.GetInstance(project.Id);
                tag.Name = "$NF_RelationRowTitle";
                tag.SortIndex = row;
                tag.ValueString = "Zeile " + (row + 1);
                node.AddTag(tag);
            }
            using (var proxy = new NFRepositoryServiceProxy())
            {
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repository.Id, project, ref bag));
                project = proxy.RepositoryService.GetProject(repository.Id, project.Id, true, true, false, false, false, false, true);
                node = project.RootNodes.Single();
                return new[] { project.OutOfBandMode.ToString(), node.ReferencedOn?.ToString("s"), string.Join("|", node.Tags.OrderBy(t => t.ValueString).Select(t => t.SortIndex + "=" + t.ValueString)), node.RelationColumns.Single().IsVisible.ToString() };
            }
        }

        /// <summary>A repository as the new-repository wizard makes it, for the Manager's side.</summary>
        public Guid WizardRepository(string type)
        {
            string answer;
            return Wizard(type, out answer).Id;
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public partial class StoreClientSide : MarshalByRefObject
    {
        /// <summary>The repository client service (032) as the Manager's module creates it.</summary>
        private static Elvobex.Presentation.WPF.Module.Services.NFRepositoryClientService ClientService()
        {
            var services = new Elvobex.Tests.Modules.ModuleServices();
            services.Register<INFCommonInfrastructureService>(new NFCommonInfrastructureService());
            return new Elvobex.Presentation.WPF.Module.Services.NFRepositoryClientService(null, EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(),
                services.Stand<Elvobex.Presentation.WPF.Infrastructure.INFSystemClientService>(), null, null, EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>(), new NFCommonInfrastructureService());
        }

        /// <summary>
        /// Saved through the repository client service (032) and read back: a project made for an external context, its
        /// out-of-band mode off as the new-project dialog (047) sets it, a chapter's creation date (006's properties), a
        /// note that the text editor (046) set "as document" with its date and culture, and a file as the document pane
        /// (016) adds it to the project, which keeps its files in the file system (its page count counted, its date
        /// edited): page count, dates, and whether it keeps its source file and its project.
        /// </summary>
        public string[] SavedDetailsReopened(Guid repositoryGuid, string folder)
        {
            var service = ClientService();
            NFProject project = NFProject.GetInstance();
            project.FilesInFilesystem = true;
            project.FileWorkspacePath = folder;
            project.ExternalId1 = "AZ 12/21";
            project.OutOfBandModeControl = true;
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.CreatedOn = new DateTime(2021, 3, 4, 9, 30, 0);
            project.AddRootNode(node);
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(null, repositoryGuid, project, true, true, false));
            NFAnnotation note = NFAnnotation.GetInstance(project.Id);
            note.LogicalType = 1;
            note.UpdatedOn = new DateTime(2021, 3, 5, 14, 30, 0);
            note.Culture = "en-US";
            node.AddAnnotation(note);
            Assert.Equal(NFSaveResult.Ok, service.SaveAnnotation(null, repositoryGuid, note, true, false));
            string path = Path.Combine(folder, "gutachten_" + project.Id.ToString("N") + ".pdf");
            File.WriteAllText(path, "%PDF");
            File.SetLastWriteTime(path, new DateTime(2020, 1, 2, 3, 4, 5));
            NFFile file = NFFile.GetInstance(new ZetaLongPaths.ZlpFileInfo(path), true, true, folder);
            file.MyProjectId = project.Id;
            file.PageCount = 7;
            file.ReferencedOn = new DateTime(2021, 3, 6, 8, 0, 0);
            NFDocument document = NFDocument.GetInstance();
            document.MyProjectId = project.Id;
            document.AddFile(file);
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(null, repositoryGuid, document, true, false));
            file = service.GetDocument(null, repositoryGuid, document.Id).Files.Single();
            note = service.GetAnnotations(null, repositoryGuid, node.Id).Single();
            project = service.GetProjects(null, repositoryGuid).Single(p => p.Id == project.Id);
            return new[] { project.ExternalId1 + " " + project.OutOfBandMode + "/" + project.OutOfBandModeControl, service.GetStructureNode(null, repositoryGuid, node.Id).CreatedOn?.ToString("s"), note.LogicalType + " " + note.UpdatedOn?.ToString("s") + " " + note.Culture,
                file.PageCount + " " + file.FileLastWriteOn?.ToString("s") + " " + file.ReferencedOn?.ToString("s"), (file.FilenameSource == path) + "/" + (file.MyProjectId == project.Id) };
        }

        /// <summary>A new project saved through the repository client service (032) as the new-project dialog (047) saves it, and once more: both answers.</summary>
        public NFSaveResult[] NewProjectSavedTwice(Guid repositoryGuid)
        {
            var service = ClientService();
            NFProject project = NFProject.GetInstance();
            project.Title = "Neue Akte";
            project.AddTag(NFTag.GetInstance(project.Id));
            project.AddRelationColumn(NFRelationColumn.GetInstance(project.Id, NFRelationColumnType.Standard));
            return new[] { service.SaveProject(null, repositoryGuid, project, false, true, true), service.SaveProject(null, repositoryGuid, project, false, true, true) };
        }

        /// <summary>
        /// A repository read through the system client service (032) as the navigation (047) reads it, renamed in the
        /// properties pane (006) with the grid's listener on PropertyChanged, saved as the pane's Clear saves a modified
        /// one: the name read back.
        /// </summary>
        public string RenamedRepository(Guid repositoryGuid)
        {
            new Elvobex.Tests.Modules.ModuleServices();
            var service = new Elvobex.Presentation.WPF.Module.Services.NFSystemClientService(new Microsoft.Practices.Prism.Events.EventAggregator(),
                EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>());
            NFRepository repository = service.GetRepositories("$Localhost").Single(r => r.Id == repositoryGuid);
            repository.EnginePostfix = "$Localhost";
            repository.PropertyChanged += (sender, e) => { };
            repository.Name = "Akten 2021";
            if (repository.State == NFEntityState.Modified)
            {
                var repositories = service.GetRepositories(repository.EnginePostfix).ToList();
                repositories.Single(r => r.Id == repository.Id).CopyAllFrom(repository);
                service.SaveRepositories(repository.EnginePostfix, repositories);
            }
            return service.GetRepositories("$Localhost").Single(r => r.Id == repositoryGuid).Name;
        }
    }

    [Collection("Engine")]
    public class StoreRoundTripTests : IClassFixture<Elvobex.Tests.Shell.ManagerDomain<StoreClientSide>>
    {
        private readonly EngineClient engine;
        private readonly StoreClientSide manager;
        private readonly string folder;

        public StoreRoundTripTests(EngineFixture fixture, Elvobex.Tests.Shell.ManagerDomain<StoreClientSide> domain)
        {
            engine = fixture.Engine;
            manager = domain.Manager;
            folder = fixture.Folder;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_file_stored_as_the_document_pane_stores_it_downloads_byte_for_byte_exists_and_deletes(string type)
        {
            Assert.Equal(new[] { "25-50-44-46-00-FF-0A", "OK", "OK" }, engine.StoredFileJobs(type));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_projects_export_download_holds_its_third_level(string type)
        {
            Assert.Equal("Rechtslage|Gewährleistung|Mängel", engine.ExportedLevels(type));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_shallow_save_of_an_item_keeps_its_tag_and_its_attachments_target(string type)
        {
            Assert.Equal(new[] { "$NF_Property1=Mangel", "Page/3" }, engine.ShallowSavedItem(type));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_nodes_date_a_projects_out_of_band_mode_relation_rows_and_a_hidden_column_survive_a_reopen(string type)
        {
            Assert.Equal(new[] { "True", "2021-03-05T14:30:00", "0=Zeile 1|1=Zeile 2", "False" }, engine.EditedFieldsReopened(type));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_new_project_saved_twice_through_the_client_service_answers_Ok_both_times(string type)
        {
            Assert.Equal(new[] { NFSaveResult.Ok, NFSaveResult.Ok }, manager.NewProjectSavedTwice(engine.WizardRepository(type)));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_projects_context_and_out_of_band_control_a_nodes_creation_date_a_notes_type_date_and_culture_and_a_files_page_count_dates_source_and_project_read_back_as_saved(string type)
        {
            Assert.Equal(new[] { "AZ 12/21 False/True", "2021-03-04T09:30:00", "1 2021-03-05T14:30:00 en-US", "7 2020-01-02T03:04:05 2021-03-06T08:00:00", "True/True" }, manager.SavedDetailsReopened(engine.WizardRepository(type), folder));
        }

        [Fact]
        public void A_repositorys_name_edited_in_the_properties_pane_reads_back_from_the_Engine()
        {
            Assert.Equal("Akten 2021", manager.RenamedRepository(engine.WizardRepository("SqLite")));
        }
    }
}
