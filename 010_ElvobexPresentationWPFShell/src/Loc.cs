namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The texts NFApplication's error handling shows: the program's name and the error captions.
    /// </summary>
    public static class Loc
    {
        public const string NormManager = "Normmanager";

        public const string Error = " - Fehler";

        public const string ShellError = "Im Normmanager ist ein Fehler aufgetreten.";
    }
}
