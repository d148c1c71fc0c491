namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The choices of the exception dialog, which it leaves in its DataContext for the caller.
    /// </summary>
    public static class ControlHelpers
    {
        public enum ModalityResult
        {
            NoExit,
            Continue,
            Break,
            MailInfo
        }
    }
}
