using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using SimpleInjector;
using SimpleInjector.Diagnostics;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Policy;
using System.ServiceModel;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using StartupEventArgs = System.Windows.StartupEventArgs;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using Elvobex.Client.Core.DataServices;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [LicenseProvider(typeof(NFLicenseProvider))]
    public partial class NFApplication : Application, IDisposable
    {
        private static readonly Guid AppGuid = new Guid("15F18C8C-9210-45ad-90B8-2AD259456DD6");
        public static IntPtr MainWindowHandle;
        public static INFSplashScreen SplashScreen;
        private static NFApplication _ManagerApp;
        public static bool ManagerReady = false;
        public static int GuiThreadId = -1;
        public static bool ExceptionHandlingEnabled = true;
        public static object ExceptionHandlingLockObject = new object();
        public static int ExceptionHandlingNestingLevel;
        public static String ExceptionDetailText = "";
        public static String TraceCategory = "Manager-Log";
        public static string CultureString = "";
        public static string CultureStringGui = "";

        private readonly string[] _CmdLineArguments;
        private AggregateCatalog _AggCatalog;
        private NFBootstrapper _Bootstrapper;
        private CompositionContainer _Container;
        private bool _Disposed;


        [STAThread]
        public static void Main(string[] Args)
        {
            LicenseManager.Validate(typeof(NFApplication));

            try
            {
                ProcessCommandLineParameters(Args);

                SplashScreen = null;

                var mgr = new NFSingleInstance(AppGuid);

                mgr.ArgsRecieved +=
                    SingleInstanceArgsReceived;

                mgr.Run(() => new NFApplication(Args), Args);
            }
            catch (Exception ex)
            {
                HandleException(ex, false);
            }

        }

        public NFApplication(string[] CmdLineArguments)
        {
            _CmdLineArguments = CmdLineArguments;
        }

        private static void SingleInstanceArgsReceived(Guid AppGuid, string[] Args)
        {
            //Hier die Commando-Zeilen-Parameter übergeben
            ProcessCommandLineParameters(Args);
            _ManagerApp?.ExecuteCmdLineArguments(Args);
        }

        /// <summary>
        /// With the shell's start complete (the modules loaded, the Engine's categories read, the Manager ready), the
        /// infrastructure client service reads the arguments and opens what they name (a project file, a link, an import).
        /// </summary>
        private void ExecuteCmdLineArguments(string[] Args)
        {
            InfrastructureClientService.ParseCmdLineParameters(Args);
            InfrastructureClientService.ExecuteCmdLineParameters();
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if(ManagerUtil.IsCLRException(e.Exception))
            {
                string userData;

                if(e.Exception.ReportUserData(out userData))
                {
                    string customExceptionMessage = e.Exception.BuildCustomExceptionMessage(NFSystemTools.GetOsVersion(), Loc.NormManager, userData);
                    string tracedExceptionMessage = e.Exception.BuildCustomExceptionMessage(NFSystemTools.GetOsVersion(), CultureStringGui, userData);

                    NFTrace.addTrace("Error: " + tracedExceptionMessage, TraceCategory);

                    CopyTextToClipboardThread.ClipBoardText = customExceptionMessage;
                }

            }

            HandleException(e.Exception);

            e.Handled = true;
        }

        [HandleProcessCorruptedStateExceptions]
        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;

            if(ex != null)
            {
                string userData;

                if(ex.ReportUserData(out userData))
                {
                    string customExceptionMessage = ex.BuildCustomExceptionMessage(NFSystemTools.GetOsVersion(), Loc.NormManager, userData);
                    string tracedExceptionMessage = ex.BuildCustomExceptionMessage(NFSystemTools.GetOsVersion(), CultureStringGui, userData);

                    NFTrace.addTrace("Error: " + tracedExceptionMessage, TraceCategory);

                    CopyTextToClipboardThread.ClipBoardText = customExceptionMessage;
                }
            }

            HandleException(e.ExceptionObject);

            Trace.WriteLine("Manager-Unhandled-Exception: " + ex);
        }

        private static void HandleException(object ex, bool ContinuePossible = true)
        {
            if(ExceptionHandlingEnabled)
            {


                    ExceptionHandlingEnabled = false;
                    ExceptionHandlingNestingLevel++;
              

                try
                {
                    string errorMessage = Loc.ShellError;
                    Exception realEx = null;

                    if(ex is Exception)
                    {
                        realEx = (Exception)ex;

                        errorMessage = String.Format(@"{0}

===============================================

{1}

--------------------------------------------------

", Loc.NormManager, realEx);
                    }

                    if(NFApplication._ManagerApp != null)
                    {
                        NFApplication._ManagerApp.LogWriter.Write(errorMessage);
                    }

                    string exceptionDetailsZipFilename = "ExceptionDetails.zip";

                    try
                    {
                        var exceptionDetailsZip = "";

                        if(ManagerResource.ManagerResource.CompactFrameWorkBitNumber == 64)
                        {
                            exceptionDetailsZip = NFPathUtility.AppCutPath() + @"\Publish\ExceptionDetails64.zip";
                        }
                        else
                        {
                            exceptionDetailsZip = NFPathUtility.AppCutPath() + @"\Publish\ExceptionDetails.zip";
                        }


                        if(NFApplication.ExceptionDetailText != "")
                        {
                            if(File.Exists(exceptionDetailsZip))
                            {
                                File.Copy(exceptionDetailsZip, NFPathUtility.TempPath + @"\" + exceptionDetailsZipFilename, true);
                                File.SetAttributes(NFPathUtility.TempPath + @"\" + exceptionDetailsZipFilename, FileAttributes.ReadOnly);
                            }

                            realEx.AttachExceptionDetails(System.Security.Principal.WindowsIdentity.GetCurrent().Name, NFApplication.ExceptionDetailText);

                        }

                        CopyTextToClipboardThread.ClipBoardText = errorMessage;

                    }
                    catch(Exception)
                    {


                    }

                    var dlg = new NFErrorDialog
                    {
                        FileNameToZip = exceptionDetailsZipFilename
                        ,
                        Header = "Normmanager"
                        ,
                        ErrorText = errorMessage
                        ,
                        Owner = Application.Current.MainWindow
                    };

                    if(dlg != null && Application.Current != null)
                    {
                        if(Application.Current.Dispatcher != null)
                        {
                            if(Application.Current.MainWindow != null)
                            {
                                if(ContinuePossible == true)
                                {
                                    dlg.CanContinue = true;
                                    dlg.ShowDialog();
                                }
                                else
                                {
                                    dlg.Buttons = NFErrorDialogButtons.Close;
                                    dlg.CanContinue = false;
                                    dlg.ShowDialog();
                                }
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    try
                    {
                        Trace.WriteLine("Manager-Exception-Durch-Exception: " + e);

                        MessageBox.Show("Manager-Exception: " + ex + " Fehler: " + e, Loc.NormManager + Loc.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    catch(Exception)
                    {
                    }
                    finally
                    { 
                        Current.Shutdown();
                    }
                }

                ExceptionHandlingNestingLevel = ExceptionHandlingNestingLevel != 0 ? ExceptionHandlingNestingLevel - 1 : 0;

                if(ExceptionHandlingNestingLevel == 0)
                {
                    ExceptionHandlingEnabled = true;
                }

            }
        }

        private static void ProcessCommandLineParameters(string[] Args)
        {
            var parser = new SimpleCommandLineParser();

            parser.AddParser(@"/Norm(initialisieren)=\S+");
            parser.AddParser(@"/Norm(aktualisieren)=\S+");
            parser.AddParser(@"/Norm(infraStructure)=\S+");
            parser.AddParser(@"/Norm(makeNfmFile)=\S+");
            parser.AddParser(@"/Norm(initialisieren)");
            parser.AddParser(@"/Norm(aktualisieren)");
            parser.AddParser(@"/Norm(NF6_Test)");
            parser.AddParser(@"/Norm(InstallerStart)");

            parser.ParseCommandLine(Args);
        }


        [Export]
        public CompositionContainer MefContainer
        {
            get
            {
                return _Container;
            }
        }

        [Export]
        public ExceptionManager ExceptionManager
        {
            get
            {
                return EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>();
            }
        }

        [Export]
        public LogWriter LogWriter
        {
            get
            {
                return EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
            }
        }

        [Export]
        public TraceManager TraceManager
        {
            get
            {
                return EnterpriseLibraryContainer.Current.GetInstance<TraceManager>();
            }
        }

        public IEventAggregator EventAggregator
        {
            get
            {
                return _Bootstrapper?.Container?.GetExportedValue<IEventAggregator>();
            }
        }

        public IRegionManager RegionManager
        {
            get
            {
                return _Bootstrapper.Container.GetExportedValue<IRegionManager>();
            }
        }

        public INFCommonInfrastructureService CommonInfrastructureService
        {
            get
            {
                return (INFCommonInfrastructureService)_Container.GetExportedValue<INFCommonInfrastructureService>();
            }
        }

        public INFInfrastructureClientService InfrastructureClientService
        {
            get
            {
                return (INFInfrastructureClientService)_Bootstrapper.Container.GetExportedValue<INFInfrastructureClientService>();
            }
        }

        public INFComApplication ComApplication
        {
            get;
            set;
        }
    
        public bool ShowSplash
        {
            get;
            set;
        } = true;

        public bool NF6
        {
            get;
            set;
        } = true;


        private void ComposeGlobalMefContainer()
        {
            _Container = new CompositionContainer(_AggCatalog, true);
            var batch = new CompositionBatch();
            batch.AddPart(this);

            _Container.Compose(batch);
        }

        private void StartHub()
        {
            if(NFHub.Instance.StartHub() == false)
            {
                Trace.WriteLine("Manager-Error: Fehler beim Registrieren des RechtsKlickMenuBuilder");
            }
        }

        private void ActivatePlugins(bool Activate)
        {
            ActivateAdobePlugin(Activate);
        }

        private void ActivateAdobePlugin(bool Activate)
        {
            var currentDirectory = new DirectoryInfo(Environment.CurrentDirectory);

            var adobeDir = currentDirectory.Parent.CreateSubdirectory("Adobe Plugin");

            var activationFiles = adobeDir.GetFiles("Elvobex_WebSelect_Deactivate.aip");

            if(activationFiles.Count() > 0)
            {
                activationFiles.First().MoveTo(Path.Combine(adobeDir.FullName, "Elvobex_WebSelect_" + (Activate ? "" : "De") + "activate.aip"));
            }
        }

        private void ProcessCommandLineParametersSecondTime(String[] Args)
        {
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            var parser = new SimpleCommandLineParser();

            parser.AddParser(@"/Norm(setupLevel)=(Online|LowMedium)");
            parser.AddParser(@"/Norm(aktualisieren)=\S+");
            parser.AddParser(@"/Norm(setupAdmin)=\S+");
            parser.AddParser(@"/Norm(setupAdminExisting)=\S+");
            parser.AddParser(@"/Norm(normInitParser)= ");
            parser.AddParser(@"/Norm(addList)= ");
            parser.AddParser(@"/Norm(startupFiles)=\S+");
            parser.AddParser(@"/Norm(initialisieren)=\S+");           
            parser.AddParser(@"/Norm(infraStructure)=\S+");
            parser.AddParser(@"/Norm(addNorm)=\S+");
            parser.AddParser(@"/Norm(makeNfmFile)=\S+");
            parser.AddParser(@"/Norm(OpenNFMFile)=\S+");
            parser.AddParser(@"/Norm(intelliSign=(True|False))");
            parser.AddParser(@"/Norm(normInitParser)");     
            parser.AddParser(@"/Norm(initialisieren)");
            parser.AddParser(@"/Norm(aktualisieren)");
            parser.AddParser(@"/Norm(addWorkspace)");
            parser.AddParser(@"/Norm(NF6_Test)");
            parser.AddParser(@"/Norm(ManagerGUI)");

            foreach (var pt in parser.ParseCommandLine(Args))
            {
                switch(pt.Item1)
                {
                    case "normInitParser":
                        break;
                    case "NF6_Test":

                        NF6 = true;

                        var noshowsplash = _ManagerApp != null;

                        ShowSplash = noshowsplash;

                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate ()
                        {
                            var fenster = Application.Current.Windows.OfType<Window>().FirstOrDefault();
                        }));


                        break;

                    case "ManagerGUI":

                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate ()
                        {
                            var fenster = Application.Current.Windows.OfType<Window>().FirstOrDefault();

                            if (fenster != null)
                            {
                                fenster.Dispatcher.Invoke(() => DispatcherHelper.DoEvents());
                            }
                        }));
                        break;
                }
            }
        }

        private void ProcessCommandLineParametersThirdTime(String[] Args)
        {
        }

  
        private void WriteProtocolEntry(string entryItem)
        {

        }

        private void ProcessReLaunchParameters(string[] Args)
        {
            var parser = new SimpleCommandLineParser();


            parser.AddParser(@"/Norm(relaunch)=(VirtualUserAccessProfil)");

            foreach (var pt in parser.ParseCommandLine(Args))
            {
                switch(pt.Item1)
                {


                    case "relaunch":
                        Current.Shutdown();
                        break;
                }
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            EtwLogging.WriteProcessStartEvent("ManagerStart", null, null, 148);

            new SplashMessage(EventAggregator).Publish("ManagerStart");

            Dispatcher.UnhandledException += OnDispatcherUnhandledException;

            DataStoreServiceBase.HandleDataStoreServiceCallException += NFProjectDataStoreServiceOnHandleDataStoreServiceCallException;

            DataStoreServiceBase.HandleDataStoreMiscException += NFProjectDataStoreServiceOnHandleDataStoreMiscException;

            _ManagerApp = this;

            GuiThreadId = Environment.CurrentManagedThreadId;

            _AggCatalog = new AggregateCatalog();
            _AggCatalog.Catalogs.Add(new DirectoryCatalog("Modules"));
            _AggCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
            _AggCatalog.Catalogs.Add(new MefHostedAssemblyCatalog(new[]
#if DEMO
            {typeof(NFBootstrapper).Assembly, typeof(Accounting.NFProjectDataAccounting).Assembly, typeof(Elvobex.DataStore.Demo.NFContextFactory).Assembly}));
#else
            { typeof(NFBootstrapper).Assembly }));
#endif

            ComposeGlobalMefContainer();

            _Bootstrapper = new NFBootstrapper(_AggCatalog, _Container, TraceCategory);
 
            _Bootstrapper.PrepareRegionSegments();

            try
            {
                StartHub();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Manager-Exception-beim-StartHub: " + ex);
                return;
            }

            base.OnStartup(e);

            _Bootstrapper.Run();

            ExecuteCmdLineArguments(_CmdLineArguments);

            NFTrace.addTrace("Application:OnStartup", TraceCategory);
        }

        protected override void OnLoadCompleted(NavigationEventArgs e)
        {
            
        }

        protected override void OnExit(ExitEventArgs e)
        {
            NFHub.Instance.ShutdownHub();

            LogWriter.Write("Hub Stop");

            LogWriter.Write("Application-Closing");

            if (ShowSplash == true)
            {
                new SplashMessage(EventAggregator).Publish("ManagerClosing");
            }

            if (Dispatcher != null)
            {
                Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            }

            Dispose();

            base.OnExit(e);
        }

        public override string ToString()
        {
            return "Elvobex.Manager.NFApplication";
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    var logWriter = LogWriter;

                    if (logWriter != null)
                        logWriter.Write("Disposing Application-Object");

                    if (MefContainer != null)
                        MefContainer.Dispose();

                    _Bootstrapper.Dispose();
                    _Bootstrapper = null;

                    if (logWriter != null)
                        logWriter.Dispose();
                }
            }
            _Disposed = true;
        }

        private void NFProjectDataStoreServiceOnHandleDataStoreServiceCallException(object sender, DataStoreExceptionHandlerArgs args)
        {
            Trace.WriteLine("Manager-Exception-NFProjectDataStoreServiceOnHandleDataStoreServiceCallException: " + args.Exception);
            if (args.Exception != null)
            {
                throw args.Exception;
            }
        }

        private void NFProjectDataStoreServiceOnHandleDataStoreMiscException(object sender, DataStoreExceptionHandlerArgs args)
        {
            Trace.WriteLine("Manager-Exception-NFProjectDataStoreServiceOnHandleDataStoreMiscException: " + args.Exception);
            if (args.Exception != null)
            {
                throw args.Exception;
            }
        }
    }
}
