/*
 * Contract that accepts string arguments and exposes six parameterless events for install,
 * uninstall, run-as-service, run, start and stop.
 */
using System;

namespace Elvobex.WindowsServiceHost.Interfaces.Arguments
{
    public interface INFProcessArguments
    {
        void In_Process(params string[] Args);

        event Action Out_Install;
        event Action Out_Uninstall;
        event Action Out_RunAsService;
        event Action Out_Run;
        event Action Out_Start;
        event Action Out_Stop;
    }
}
