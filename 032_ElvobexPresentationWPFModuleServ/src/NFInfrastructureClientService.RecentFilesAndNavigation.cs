/*
 * Builds a recent-files list from the shortcuts in the current user's Recent folder, opens a
 * project and selects a node in the project tree, and passes DDE commands to an external PDF
 * process. The recent-files scan resolves each shortcut to its target and keeps only targets that
 * still exist on a ready drive or a reachable network host, capped at 50 entries. Node navigation
 * first resolves a structure item view model, either one already open or one built per accessible
 * engine. It then asks the project controller to open that project and, in a callback, publishes
 * unselect and expand-and-select events through the event aggregator.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using NDde.Client;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// This class raises notification events and is exported as
    /// a singleton for others to subscribe to the event via Event Aggregation.
    /// </summary>
    [Export(typeof(INFInfrastructureClientService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Returns the resolved targets as NFFileInfo entries with their file type icons, in
        /// reversed comparer order; the result is empty if the Recent folder is missing or none of
        /// its shortcuts qualify.
        /// </summary>
        public IList<NFFileInfo> GetRecentFileData()
        {
            // Resolved target paths are matched by prefix against these drives to decide whether a
            // local target can be checked.
            var AllReadyDrives = NFSystemTools.GetAllReadyDrives();
            // Despite its name, ShellLinks caches hosts that failed the reachability check, so
            // later shortcuts to them are skipped without another probe; Hosts caches hosts that
            // passed it.
            var ShellLinks = new List<string>();
            var Hosts = new List<string>();
            var Files = new List<NFFileInfo>();

            if (!String.IsNullOrWhiteSpace(Environment.GetFolderPath(Environment.SpecialFolder.Recent)) &&
                ZlpIOHelper.DirectoryExists(Environment.GetFolderPath(Environment.SpecialFolder.Recent)))
            {
                var DirectoryInfo = new ZlpDirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Recent));
                // A SortedSet keeps only one of any files that the comparer rates equal, so such
                // files are collapsed before the scan.
                var SortedFileInfos = new SortedSet<ZlpFileInfo>(DirectoryInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly), new NFFileInfoLastAccessTimeComparer());
                // Reversing the ascending set makes the loop see the files that sort highest
                // first, which matters because the scan stops at the cap.
                var ReverseSortedFileInfos = SortedFileInfos.Reverse().ToList();

                foreach (var FileInfo in ReverseSortedFileInfos)
                {
                    if (FileInfo.Extension.ToLower() == ".lnk")
                    {
                        // Any exception raised while reading a shortcut, resolving its target or
                        // parsing a host name only skips that shortcut.
                        try
                        {
                            var ShellShortcut = new NFShellShortcut(FileInfo.FullName);

                            // Shortcuts without a file system target path are ignored.
                            if (string.IsNullOrEmpty(ShellShortcut.Path))
                                continue;

                            var FileInfoRealFile = new ZlpFileInfo(ShellShortcut.Path);
                            FileInfoRealFile.Refresh();

                            // The extension includes its dot, so it must be 2 to 7 characters:
                            // ".pdf" (4) passes, while "." alone or a missing extension fails.
                            if (!String.IsNullOrWhiteSpace(FileInfoRealFile.Extension) && FileInfoRealFile.Extension.Length > 1 && FileInfoRealFile.Extension.Length <= 7)
                            {
                                //Prüfen ob es sich um einen ReadyDrive handelt
                                bool ExistsFile = AllReadyDrives.Any(Drive => FileInfoRealFile.FullName.ToLower().StartsWith(Drive.ToLower()));

                                // UNC paths on no ready drive are checked per host instead.
                                if (!ExistsFile && FileInfoRealFile.FullName.ToLower().StartsWith("\\\\"))
                                {
                                    // The host lies between the leading "\\" and the next
                                    // backslash: for "\\srv\share\a.doc" the backslash is found at
                                    // index 5, so Substring(2, 3) yields "srv". A path with no
                                    // second backslash makes the length negative, which throws and
                                    // is swallowed by the catch.
                                    string Host = FileInfoRealFile.FullName.Trim().Substring(2, FileInfoRealFile.FullName.Trim().IndexOf("\\", 2, StringComparison.InvariantCultureIgnoreCase) - 2);

                                    if (ShellLinks.Contains(Host.ToLower()))
                                        continue;

                                    // A host already known to be reachable is trusted without
                                    // probing again.
                                    if (Hosts.Contains(Host.ToLower()))
                                        ExistsFile = true;
                                    else if (NFSystemTools.IsHostReady(Host, 5))
                                    {
                                        Hosts.Add(Host.ToLower());
                                        ExistsFile = true;
                                    }
                                    else
                                    {
                                        // The failed host is remembered so that later shortcuts to
                                        // it are skipped.
                                        ShellLinks.Add(Host.ToLower());
                                        continue;
                                    }
                                }

                                // The target file must still exist as well, on either a ready
                                // drive or a reachable host.
                                if (ExistsFile && ZlpIOHelper.FileExists(FileInfoRealFile.FullName))
                                {
                                    if (Files.Count < 50)
                                    {
                                        Files.Add(new NFFileInfo { FileInfo = FileInfoRealFile, IconImage = GetFileTypeIconImage(FileInfoRealFile.Extension, true) });
                                    }
                                    else
                                    {
                                        // Reaching 50 entries ends the whole scan, not just this
                                        // shortcut.
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            return Files;
        }

        #endregion

        #region helpers


        /// <summary>
        /// Locates the project that owns Node, opens it through the project controller and selects
        /// the node in the tree; OpenAttachment is passed on through OpenAttachmentAtSelection.
        /// </summary>
        public void FindAndSelectNode(NFNode Node, bool OpenAttachment = false)
        {
            // The wait cursor is set here and set again in each open callback; only the failure
            // path below clears it.
            Mouse.OverrideCursor = Cursors.Wait;

            // A node without a repository id is assumed to belong to the repository of the active
            // open structure item.
            if (Node.MyRepositoryId == Guid.Empty && ActiveOpenStructureItemViewModel != null)
                Node.MyRepositoryId = ActiveOpenStructureItemViewModel.Repository.Id;

            var ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            var NFObjectService = ServiceLocator.Current.GetInstance<INFSystemClientService>();
            var RepositoryService = ServiceLocator.Current.GetInstance<INFRepositoryClientService>();

            // A structure item that is already open for the node's project is reused, and no
            // engine lookup is needed.
            NFStructureItemViewModel UseStructureItemViewModel =  OpenStructureItems.FirstOrDefault(n => n.Project.Id == Node.MyProjectId);


            if (UseStructureItemViewModel == null)
            {
                // Builds a candidate view model per engine and stops at the first one where both
                // the repository and the project resolve; with no accessible engines the variable
                // stays null.
                foreach (var Engine in AccessibleEngines)
                {
                    ProjectManager ProjectManager = _ProjectTreeManager.GetProject(Node.MyProjectId,Node.MyRepositoryId,Engine.EndpointNamePostfix,default(LoadConfiguration),CancellationToken.None);
                    NFRepository Repository = NFObjectService.GetRepository(Engine.EndpointNamePostfix, Node.MyRepositoryId);
                    if (Repository !=null)
                        Repository.EnginePostfix = Engine.EndpointNamePostfix;
                    UseStructureItemViewModel = new NFStructureItemViewModel()
                    {
                        Engine = Engine,
                        Repository = Repository,
                        ProjectManager = ProjectManager,
                        IsOpen = false,
                        IsVisible = true,
                        Category = NFObjectService.GetCategory(ProjectManager.ProjectModel)
                    };

                    if (UseStructureItemViewModel.Repository != null && UseStructureItemViewModel.Project != null)
                        break;
                }

                // Covers both an empty engine list and the case where the last engine tried still
                // lacks a repository or a project.
                if (UseStructureItemViewModel == null || UseStructureItemViewModel.Repository == null || UseStructureItemViewModel.Project == null)
                {
                    Mouse.OverrideCursor = null;

                    ShowMessageBox(Strings.NFInfrastructureClientService_FindAndSelectNode_Das_Projekt_bzw__der_Projektspeicher__mit_dem_das_Objekt_verknüpft_ist__existiert_nicht_bzw__kann_nicht_erreicht_werden_, Strings.NFInfrastructureClientService_FindAndSelectNode_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);

                    return;
                }
            }


            // Domain object types other than these three cases take no action.
            switch ((NFDomainObjectType)Node.DomainObjectType)
            {
                case NFDomainObjectType.Project:

                    ProjectController.OpenAndSelectProject(UseStructureItemViewModel, () =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(Node.MyProjectId);
                        // The selection path is just the project id followed by the node id.
                        EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new[] { Node.MyProjectId, Node.Id });
                    });

                    break;

                case NFDomainObjectType.StructureNode:

                    ProjectController.OpenAndSelectProject(UseStructureItemViewModel, () =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        // Prefers the node as already loaded in the tree, whose ancestor chain
                        // gives the path locally.
                        var StructureNode = ProjectController.FindNode(Node.Id, true);

                        if (StructureNode != null)
                        {
                            var PathTopDown = ((NFStructureNode)StructureNode).GetMyPathTopDown();
                            // The project id is put before the structure node ids so the expand
                            // handler starts at the project root.
                            var GuidPathTopDown = new List<Guid> { Node.MyProjectId };

                            GuidPathTopDown.AddRange(PathTopDown.Select(StructureNode2 => StructureNode2.Id));

                            EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(StructureNode.MyProjectId);

                            // Set before publishing so the flag is in place for handlers that run
                            // on publish.
                            OpenAttachmentAtSelection = OpenAttachment;
                            EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Publish(GuidPathTopDown);
                        }
                        else
                        {
                            // When the node is not loaded, the repository supplies its path
                            // bottom-up, which is reversed to top-down and published as is; a path
                            // of one element or none publishes nothing.
                            var PathTopDown = RepositoryService.GetPathBottomUp(UseStructureItemViewModel.Engine.EndpointNamePostfix, Node.MyRepositoryId, Node.Id).Reverse().ToList();
                            if (PathTopDown.Count > 1)
                            {
                                EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(Node.MyProjectId);

                                OpenAttachmentAtSelection = OpenAttachment;
                                EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Publish(PathTopDown);
                            }

                        }

                    });
                    break;

                case NFDomainObjectType.ListItem:

                    ProjectController.OpenAndSelectProject(UseStructureItemViewModel, () =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        // A list item is reached by expanding to its parent structure node and
                        // then naming the item through SelectListItemGuid.
                        var StructureNode = ((NFListItem)Node).GetParentStructureNode();
                        if (StructureNode != null && ProjectController.FindNode(StructureNode.Id, true) != null)
                        {
                            var PathTopDown = StructureNode.GetMyPathTopDown();
                            var GuidPathTopDown = new List<Guid> { Node.MyProjectId };

                            GuidPathTopDown.AddRange(PathTopDown.Select(StructureNode2 => StructureNode2.Id));

                            EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(StructureNode.MyProjectId);

                            SelectListItemGuid = Node.Id;
                            OpenAttachmentAtSelection = OpenAttachment;
                            EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Publish(GuidPathTopDown);
                        }
                        else
                        {
                            // Guid.Empty means the repository knows no parent structure node, and
                            // the navigation is dropped.
                            Guid ParentStructureNodeId = RepositoryService.GetParentStructureNodeId(UseStructureItemViewModel.Engine.EndpointNamePostfix, Node.MyRepositoryId, Node.Id);
                            if (ParentStructureNodeId != Guid.Empty)
                            {
                                var PathTopDown = RepositoryService.GetPathBottomUp(UseStructureItemViewModel.Engine.EndpointNamePostfix, Node.MyRepositoryId, ParentStructureNodeId).Reverse().ToList();
                                if (PathTopDown.Count > 1)
                                {
                                    EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Publish(Node.MyProjectId);

                                    SelectListItemGuid = Node.Id;
                                    OpenAttachmentAtSelection = OpenAttachment;
                                    EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Publish(PathTopDown);
                                }
                            }
                        }
                    });
                    break;
            }
        }



        #endregion

        #region PDF Editor Integration

        /// <summary>
        /// Returns true once a DDE conversation was connected, even if Execute then failed, and
        /// returns false if the required process is not running or no connection is made within
        /// Timeout milliseconds.
        /// </summary>
        public bool SendToPdfEditor(string Topic, string Command = "", bool ProcessMustRun = false, int Timeout = 10000)
        {
            if (ProcessMustRun)
            {
                // Only checked when ProcessMustRun is set; otherwise connecting is attempted
                // regardless.
                if (!NFSystemTools.IsProcessOpen("NFPDFEditor"))
                    return false;
            }

            // The command text is encoded with Encoding.Default, the system's default code page.
            var DdeClient = new DdeClient("NFPDFViewer7", Topic) { Context = { Encoding = Encoding.Default } };

            var Connected = false;
            var Time = 0;
            // Retries every 250 ms: with the default Timeout of 10000 the loop makes up to 40
            // attempts, and with Timeout 0 the do-while still tries once.
            do
            {
                try
                {
                    DdeClient.Connect();
                    Connected = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(250);
                    Time = Time + 250;
                }
            }
            while (!(Time >= Timeout || Connected));

            if (!Connected)
                return false;

            try
            {
                // The same Timeout bounds the command execution; its errors are ignored.
                DdeClient.Execute(Command, Timeout);
            }
            catch
            {
                //Einfach nichts machen
            }
            finally
            {
                // Disconnects in every case after a successful connect.
                DdeClient.Disconnect();
            }
            return true;
        }

        #endregion
    }
}
