// The older application's parts of NFComApplication, moved here unchanged but for the partial methods that take them in:
// they are written against the older application object (App.NormApplication), its hub (NFHub7), the COM class
// registration with its thread tickets, the structure lock (NFComStructure) and the migration (NFMigration), which no
// part of this version holds. Left out of the build (see the csproj).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;

namespace Elvobex.Presentation.WPF.Shell
{
    public partial class NFComApplication
    {
        [ComVisible(false)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitCom(INFComApplication ComApplication)
        {
            // The class object and the Running Object Table entry are registered only once per
            // process; later calls just resume the suspended class objects.
            if(!COMInitialized)
            {
                ThreadTicket Ticket = new InteropContextTicket();

                COM.CoRegisterClassObject(
                    SharedIds.CLSID_NFComApplication,
                    Marshal.GetComInterfaceForObject(ComApplication, typeof(INFComApplication)),
                    COM.CLSCTX_LOCAL_SERVER,
                    COM.REGCLS_MULTIPLEUSE,
                    out COMClassHandle);

                // Instance beim Running Object Table registrieren
                IBindCtx  pbind  = COM.CreateBindCtx();
                IRunningObjectTable rot;
                pbind.GetRunningObjectTable(out rot);
                IMoniker monik = COM.CreateClassMoniker(SharedIds.CLSID_NFComApplication);
                // ROTFLAGS_REGISTRATIONKEEPSALIVE makes the table hold a strong reference, so the
                // object stays alive until FinishCom revokes the cookie stored here.
                CookieRegisterActiveObject = rot.Register(COM.ROTFLAGS_REGISTRATIONKEEPSALIVE, ComApplication, monik);
                Marshal.ReleaseComObject(pbind);

                RegisterGuiThreadTicket(Ticket);

                COMInitialized = true;
            }
            else
                COM.CoResumeClassObjects();

            // The zip helper is set on every call, on the first registration as well as on each
            // resume.
            RegisterHaendlerCom.ComInterface.GetShared().NfZipInterface = new ZipCOMObject();
        }

        // ReSharper disable once InconsistentNaming
        private NFHub7.HubClass _NfHub ;

        partial void InitNfHub7()
        {
            IFHNfHubSubscriberClient = this;
            _NfHub = NFHub7.HubClass.InitHub(NFHub7.AppType.ElvobexOffice,this);
        }

        partial void DisposeNfHub7()
        {
                    _NfHub.Dispose();
        }

        partial void CloseProjectAndQuit()
        {
            // FileId above -1 means a project is open; it is closed before the application quits
            // so the quit does not run with a project still open.
            if((App.NormApplication != null) && (App.NormApplication.FileId > -1))
                App.NormApplication.CloseProject(App.NormApplication.FileId);

            if(App.NormApplication != null)
                App.NormApplication.QuitApplication(false, true, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
            if((StructureItemViewModel != null) && (StructureItemViewModel.TreeRootNodeContext.StructureDefinition != null))
                _NfHub.ChangeViewIndicies(null, StructureItemViewModel.TreeRootNodeContext.StructureDefinition.Guid, StructureItemViewModel.Guid, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AllProjectsClosed(object Obj=null)
        {
            // Unsubscribing here stops project selection events from reaching the hub once nothing
            // is open; the null indices then clear the hub's view.
            App.NormApplication.AsyncEvent_ChangeProjectSelected -= ProjectSelected;
            App.NormApplication.AllProjectsClosed -= AllProjectsClosed;
            _NfHub.ChangeViewIndicies(null, null, null, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitNfHub()
        {
            _NfHub.Connect();
        }

        /// <summary>
        /// Empfangen HubCommand Ereignis
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NfHub_CommandTriggered(int commandId)
        {
            if (App.Current != null && App.Current.Dispatcher != null)
            {
                // Hub commands may arrive on a non-UI thread, so the work is marshalled
                // synchronously onto the WPF dispatcher; with no application or dispatcher the
                // command is dropped.
                App.Current.Dispatcher.Invoke(() =>
                {
                    if (NFApp.NormApplication != null)
                    {
                        NFApp.NormApplication.PublishEvent_ExecuteNfHubCommand(commandId);
                        NFApp.NormApplication.UpdateState(EnumInfo.UpdateMode.Immediate);
                        // The state is refreshed and changes saved right after each command, so
                        // the command's effect persists without further user action.
                        NFApp.NormApplication.SaveChanges(null);
                    }
                });
            }
        }

        partial void GetLockedStructure(ref INFComStructure Result)
        {
            // Without a locked node Guid there is no current structure, and callers get null.
            if(App.NormApplication.InstanceSynchronization.Guidlock == null)
                return;

            NFComStructure  Structure = new NFComStructure(App.NormApplication, App.NormApplication.InstanceSynchronization.Guidlock, NFOptions.MimeTypeForComAttachmentStructureLock, NFObjectTextOptions.SimpleText);

            // The structure is handed out read-only, so COM clients can inspect it but not change
            // it.
            Structure.SetReadOnly(true);
            Result = Structure;
        }

        partial void ImportPackageTgv(string SourceUri, ref bool Imported)
        {
                    string TempDir = NFInstanceHelper.GetProjectTempDirectory(App.NormApplication.Authorization.CurrentAuthenticationContext.ProjectId) + "\\";

                    DirectoryInfo dirInfo = new DirectoryInfo(TempDir);
                    if (!dirInfo.Exists)
                    {
                        dirInfo.Create();
                    }

                    ZipFileHelper.ExtractPackageTGV(SourceUri, TempDir);

                    var files = Directory.EnumerateFiles(TempDir);
                    foreach (var singlefile in files)
                    {
                        NFMigration.Common.MigrationFileContainerForXml Container = new NFMigration.Common.MigrationFileContainerForXml();
                        string ImportObject = File.ReadAllText(singlefile);
                        // A file holding just an empty JSON array carries nothing to import and is
                        // skipped.
                        if (ImportObject == "[]")
                        {
                            continue;
                        }

                        Newtonsoft.Json.JsonConvert.PopulateObject(ImportObject, Container);

                        int DatabaseVersion = App.NormApplication.LocalRepository.GetDatabaseVersion();

                        MigConvertToNFProject MigHelper = new MigConvertToNFProject(Container, DatabaseVersion);
                        // dangerous first parameter: import always into the currently opened structure
                        NFMigrationMessageList resultList = MigHelper.ConvertFolder2Nf(
                            App.NormApplication,
                            App.NormApplication.GetProjectStructureDefinition().StructureId,
                            App.NormApplication.SelectedStructureItemId,
                            EnumInfo.ConvertTypes.Entry,
                            App.NormApplication.XmlMigrationLogList);
                    }
                    // The temp directory is removed recursively after the import, so later
                    // packages start from an empty directory.
                    Directory.Delete(TempDir, true);
                    Imported = true;
        }

        partial void GetRelationTableData(ref string Data)
        {
                NFStructureItemViewModel structureItemViewModel = App.NormApplication.Channel.SelectedPlatformService.ActiveStructureItemViewModelInMainWindow;
                // With no node active in the main window an empty string is returned instead of an
                // error.
                if(structureItemViewModel == null)
                {
                    return;
                }
                Data = structureItemViewModel.RelationsSelectionInStructure.SerializedStringForDlgTooltip;
        }
    }
}
