namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The Manager's hub, started with the program and shut down on exit. It registered the Explorer right-click
    /// menu builder, which no part holds: the hub keeps only its running state.
    /// </summary>
    public class NFHub
    {
        public static readonly NFHub Instance = new NFHub();

        public bool IsRunning { get; private set; }

        public bool StartHub()
        {
            IsRunning = true;
            return IsRunning;
        }

        public void ShutdownHub()
        {
            IsRunning = false;
        }
    }
}
