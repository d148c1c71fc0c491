using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// How much a function trace tells: only the function, or the function and its data.
    /// </summary>
    public enum NFTraceLevelSwitch
    {
        TL_Function,
        TL_FunctionAndData
    }

    /// <summary>
    /// Traces the entry into a function when it is created and the exit when it is disposed, so a using block
    /// marks the function's span in the trace.
    /// </summary>
    public sealed class NFFunctionTrace : IDisposable
    {
        private readonly string _Name;

        public NFFunctionTrace(string Name)
        {
            _Name = Name;
            Trace.WriteLine("> " + _Name);
        }

        public NFFunctionTrace(NFTraceLevelSwitch Level, [CallerMemberName] string Name = "")
            : this(Name + " (" + Level + ")")
        {
        }

        public void Dispose()
        {
            Trace.WriteLine("< " + _Name);
        }
    }

    /// <summary>
    /// Debug output of the shell, seen in a debugger or a trace listener.
    /// </summary>
    public static class NFDebug
    {
        public static void Print(string Message)
        {
            Debug.WriteLine(Message);
        }
    }
}
