using System;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Raised where the shell's document handling meets a state it cannot go on from, such as a document pane
    /// without its view.
    /// </summary>
    public class NFDocumentDebugException : Exception
    {
        public NFDocumentDebugException(string Message)
            : base(Message)
        {
        }

        public static void AssertNotNull(object Value, string Message)
        {
            if (Value == null)
                throw new NFDocumentDebugException(Message);
        }
    }

    /// <summary>
    /// The shell's messages for its exceptions.
    /// </summary>
    public static class NFMessages
    {
        public const string DocumentViewModelNotFoundError = "The document pane to remove holds no document view.";
    }
}
