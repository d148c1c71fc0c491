/*
 * Hosts a program as a Windows service and can install, uninstall, start, stop or console-run it,
 * depending on the command-line arguments. Run builds the installer, argument parser, controller
 * and service proxy, wires the parser's events to them, and only then processes the arguments. The
 * caller's OnStart and OnStop reach the proxy's events, so they run whether the service control
 * manager or the console drives the process.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;
using Elvobex.WindowsServiceHost.Arguments;
using Elvobex.WindowsServiceHost.Interfaces.Service;
using Elvobex.WindowsServiceHost.Interfaces.DataContracts;

namespace Elvobex.WindowsServiceHost.Service
{
    public static class NFWindowsService
    {
        public static void Run(string[] Args, string Name, string DisplayName, string Description, Action OnStart, Action OnStop)
        {
            var ServiceInstallation = new NFServiceInstallation();
            var ProcessArguments = new NFProcessArguments();
            var ServiceStarter = new NFServiceStarter();
            var ServiceProxy = new NFServiceProxy();

            var ServiceDescription = new NFWindowsServiceDescription
            {
                Name = Name,
                DisplayName = DisplayName,
                Description = Description,
            };

            ////
            // Combine
            ////

            // Service
            ServiceProxy.Out_Start += OnStart;
            // Every subscription must be in place before In_Process, because the events are raised
            // synchronously inside that call.
            ServiceProxy.Out_Stop += OnStop;
            
            // Arguments
            ProcessArguments.Out_Install += () => ServiceInstallation.In_Install(ServiceDescription);
            ProcessArguments.Out_Uninstall += () => ServiceInstallation.In_Uninstall(ServiceDescription);
            ProcessArguments.Out_Start += () => ServiceStarter.In_Start(ServiceDescription);
            ProcessArguments.Out_Stop += () => ServiceStarter.In_Stop(ServiceDescription);
            // ServiceBase.Run blocks while the service control manager drives the proxy, so this
            // branch only works when the process was launched as a service.
            ProcessArguments.Out_RunAsService += () => System.ServiceProcess.ServiceBase.Run(ServiceProxy);
            ProcessArguments.Out_Run += () => RunServiceOnConsole(ServiceProxy);
            

            ////
            // Execute
            ////            
            ProcessArguments.In_Process(Args);
        }

        /// <summary>
        /// Uses the proxy's start/stop path without the service control manager, keeping the
        /// service running until Enter is pressed.
        /// </summary>
        private static void RunServiceOnConsole(INFExecuteService Service)
        {
            System.Console.WriteLine("Press [Enter] to stop...");
            Service.In_Start();
            System.Console.ReadLine();
            Service.In_Stop();
        }
    }



    public class NFServiceInstallation : INFInstallService, INFUninstallService
    {
        /// <summary>
        /// The empty Hashtable is the saved state that TransactedInstaller fills during Install. A
        /// failure inside the transaction rolls the installation back.
        /// </summary>
        public void In_Install(NFWindowsServiceDescription Description)
        {
            ////
            // Perform windows-service installation
            ////
            CreateTransactedInstaller(Description, "Install.log").Install(new Hashtable());
        }
        public void In_Uninstall(NFWindowsServiceDescription Description)
        {
            ////
            // Perform windows-service uninstall
            ////
            CreateTransactedInstaller(Description, "UnInstall.log").Uninstall(null);
        }



        /// <summary>
        /// Builds the installer chain: the process runs under LocalSystem, and the service gets its
        /// name, display name and description. "/assemblypath" registers the entry assembly as the
        /// service executable. When the service starts, that executable runs with no arguments,
        /// which In_Process routes to ServiceBase.Run.
        /// </summary>
        private static TransactedInstaller CreateTransactedInstaller(NFWindowsServiceDescription Description, string LogFilePath)
        {
            // Service-installer configuration
            var ServiceProcessInstaller = new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem };
            var TransactedInstaller = new TransactedInstaller();
            TransactedInstaller.Installers.Add(ServiceProcessInstaller);
            var InstallContextArg = string.Format("/assemblypath={0}", Assembly.GetEntryAssembly().Location);
            var InstallContext = new System.Configuration.Install.InstallContext(LogFilePath, new[] { InstallContextArg });
            TransactedInstaller.Context = InstallContext;
            var InstallService = new ServiceInstaller
            {
                ServiceName = Description.Name,
                DisplayName = Description.DisplayName,
                Description = Description.Description,
            };
            TransactedInstaller.Installers.Add(InstallService);

            return TransactedInstaller;
        }
    }



    /// <summary>
    /// Adapts both the service control manager's callbacks and direct console calls onto the same
    /// two events.
    /// </summary>
    public class NFServiceProxy : ServiceBase, INFExecuteService
    {
        // Externa aktiviteter

        public event Action Out_Start = () => { };
        public event Action Out_Stop = () => { };


        
        // Constructor

        public NFServiceProxy()
            : base()
        {

        }



        // INFExecuteService

        public void In_Start()
        {
           Out_Start();
        }
        public void In_Stop()
        {
           Out_Stop();
        }



        // ServiceBase

        protected override void OnStart(string[] args)
        {
            // Asks the service control manager for 120000 ms of extra time so a slow Out_Start
            // handler is not treated as a failed start.
            RequestAdditionalTime(2*60*1000); // 1000*msek; 1000*sek; 60*min = 120sek
            Out_Start();
        }
        protected override void OnStop()
        {
            RequestAdditionalTime(2 * 60 * 1000); // 1000*msek; 1000*sek; 60*min = 120sek
            Out_Stop();
        }
    }



    public class NFServiceStarter
    {
        /// <summary>
        /// ServiceController looks up the installed service by name. Start and Stop send the
        /// request and return without waiting for the service to reach Running or Stopped.
        /// </summary>
        public void In_Start(NFWindowsServiceDescription WindowsServiceDescription)
        {
            var ServiceController = new ServiceController(WindowsServiceDescription.Name);
            ServiceController.Start();
        }
        public void In_Stop(NFWindowsServiceDescription WindowsServiceDescription)
        {
            var ServiceController = new ServiceController(WindowsServiceDescription.Name);
            ServiceController.Stop();
        }
    }
}
