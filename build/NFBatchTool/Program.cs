using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.ExportImport;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Tools;
using MELTETIX.Common.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.BatchTool
{
    /// <summary>
    /// The batch tool of the repository's "export all projects" and "import all projects" (047):
    /// /batchexportnfx &lt;repository id&gt; "&lt;folder&gt;" writes each project of the repository into the folder as one
    /// .nfx archive, /batchimportnfx &lt;repository id&gt; "&lt;folder&gt;" filestore_elvobex|filestore_filesystem imports
    /// each .nfx archive of the folder into the repository as a new project, its files in the store named. It reaches
    /// the local Engine as the Manager does (postfix $Localhost), through the client services (032) and 005's export
    /// and import managers, composed by MEF as the Manager composes them, without a window.
    /// </summary>
    public static class Program
    {
        private const string EnginePostfix = "$Localhost";

        public static int Main(string[] Args)
        {
            try
            {
                string Option = Args.Length > 0 ? Args[0].TrimStart('/', '-').ToLowerInvariant() : "";
                bool Export = Option == CommandLineArgument.BatchExportNfx && Args.Length == 3;
                if (!Export && !(Option == CommandLineArgument.BatchImportNfx && Args.Length == 4 && (Args[3] == "filestore_elvobex" || Args[3] == "filestore_filesystem")))
                    return Fail("NFBatchTool /batchexportnfx <repository id> \"<folder>\" | /batchimportnfx <repository id> \"<folder>\" filestore_elvobex|filestore_filesystem");
                if (!Directory.Exists(Args[2]))
                    return Fail("Folder not found: " + Args[2]);

                CompositionContainer Container = Compose();
                Guid RepositoryGuid;
                NFRepository Repository = Guid.TryParse(Args[1], out RepositoryGuid) ? Container.GetExportedValue<INFSystemClientService>().GetRepository(EnginePostfix, RepositoryGuid) : null;
                if (Repository == null)
                    return Fail("Repository not found: " + Args[1]);
                Repository.EnginePostfix = EnginePostfix;

                int Failed = 0;
                if (Export)
                {
                    var Manager = Container.GetExportedValue<INFExportManager>();
                    var Written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (NFProject Project in Container.GetExportedValue<INFRepositoryClientService>().GetProjects(EnginePostfix, Repository.Id))
                    {
                        // As the export wizard's finish hands an .nfx export of a project to the manager, its file named after
                        // the title ("Title", then "Title_1", ... where projects share a title).
                        string Name = NFSystemTools.MakeStringFileSystemCompatible(Project.Title, false, 0), Target = Path.Combine(Args[2], Name + ".nfx");
                        for (int i = 1; !Written.Add(Target); i++)
                            Target = Path.Combine(Args[2], Name + "_" + i + ".nfx");
                        var Definition = new NFExportDefinition
                        {
                            EnginePostfix = EnginePostfix, RepositoryGuid = Repository.Id, ProjectGuid = Project.Id, ExportTarget = NFExportTarget.Nfx,
                            SourceRootType = NFDomainObjectType.Project, SourceRootGuidList = { Project.Id }, SourceRootTitle = Project.Title, TargetUri = Target,
                        };
                        Manager.Initialize(Repository, Definition, null);
                        NFExportResult Result = Manager.Export(Definition);
                        Failed += Report(Target, Result.ResultCode == NFExportResultCode.Ok, Result.ErrorMessage);
                    }
                }
                else
                {
                    var Manager = Container.GetExportedValue<INFImportManager>();
                    foreach (string File in Directory.GetFiles(Args[2], "*.nfx"))
                    {
                        // A new project of each archive, keeping its ids; where the repository holds a project of the same id, the
                        // archive is imported beside it as a copy with new ids.
                        bool ElvobexStore = Args[3] == "filestore_elvobex";
                        var Definition = new NFImportDefinition
                        {
                            EnginePostfix = EnginePostfix, RepositoryGuid = Repository.Id, ImportSource = NFImportSource.Nfx, SourceUri = File, CreateNewProject = true,
                            FileStoreElvobex = ElvobexStore, FileStoreFilesystem = !ElvobexStore,
                            FilesBasePath = ElvobexStore ? "" : Path.Combine(Repository.ProjectFilesBasePath, Path.GetFileNameWithoutExtension(File)),
                        };
                        Manager.Initialize(Repository, null);
                        NFImportResult Result = Manager.Import(Definition);
                        Failed += Report(File, Result.ResultCode == NFImportResultCode.Ok, Result.ErrorMessage);
                    }
                }
                return Failed == 0 ? 0 : 1;
            }
            catch (Exception ex)
            {
                Exception Rethrow;
                EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>().HandleException(ex, NFExceptionHandlingPolicy.ShieldingBatchTool, out Rethrow);
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// The client services and 005's managers with what they import, as the Manager's container holds them; the
        /// infrastructure client service belongs to the Manager's window, which the tool has none of.
        /// </summary>
        private static CompositionContainer Compose()
        {
            var Container = new CompositionContainer(new TypeCatalog(typeof(NFSystemClientService), typeof(NFRepositoryClientService), typeof(NFDocumentClientService),
                typeof(NFProjectClientService), typeof(NFFulltextSearchClientService), typeof(NFCommonInfrastructureService), typeof(NFRichTextManager),
                typeof(ZendeRelStringLocalizer), typeof(NFExportManager), typeof(NFImportManager)), true);
            Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
            Container.ComposeExportedValue<INFInfrastructureClientService>(null);
            // The object graph parser (Telerik's persistence) and the viewer serve the text document and PDF exports.
            Container.ComposeExportedValue<INFClientObjectGraphParser>(null);
            Container.ComposeExportedValue<INFViewerController>(null);
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<TraceManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<LogWriter>());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(Container));
            return Container;
        }

        private static int Report(string File, bool Ok, string ErrorMessage)
        {
            Console.WriteLine(File + (Ok ? "" : ": " + ErrorMessage));
            return Ok ? 0 : 1;
        }

        private static int Fail(string Message)
        {
            Console.WriteLine(Message);
            return 1;
        }
    }
}
