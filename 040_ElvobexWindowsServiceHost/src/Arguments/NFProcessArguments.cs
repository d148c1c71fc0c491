/*
 * Turns the process's command-line arguments into events that the rest of the program subscribes
 * to. In_Process raises Out_RunAsService when there are no arguments. Otherwise it raises one
 * event for each recognised switch, in the order given.
 */
using System;
using Elvobex.WindowsServiceHost.Interfaces.Arguments;

namespace Elvobex.WindowsServiceHost.Arguments
{
    public class NFProcessArguments : INFProcessArguments
    {
        /// <summary>
        /// Matching ignores case, and unknown arguments are skipped. Repeated switches fire
        /// repeatedly, so "/install /start" installs and then starts.
        /// </summary>
        public void In_Process(params string[] Args)
        {
            if (Args.Length == 0) Out_RunAsService();

            foreach (var Arg in Args)
            {
                switch (Arg.ToLower())
                {
                    case "/install":
                        Out_Install();
                        break;
                    case "/uninstall":
                        Out_Uninstall();
                        break;
                    case "/start":
                        Out_Start();
                        break;
                    case "/stop":
                        Out_Stop();
                        break;
                    case "/run":
                        Out_Run();
                        break;
                }
            }
        }

        public event Action Out_RunAsService;
        /// <summary>
        /// The empty default handlers mean raising these events does nothing when no one has
        /// subscribed.
        /// </summary>
        public event Action Out_Install = () => {};
        public event Action Out_Uninstall = () => { };
        public event Action Out_Run = () => { };
        public event Action Out_Start = () => { };
        public event Action Out_Stop = () => { };
    }
}
