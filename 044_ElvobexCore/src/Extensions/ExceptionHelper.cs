/*
 * Formats an exception and, as far as asked, its chain of inner exceptions into one text block.
 */
using System;

namespace Elvobex.Core.Extensions
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// levels counts the outer exception: 1 prints only it, 3 adds inner levels 1 and 2, and -1
        /// follows the whole InnerException chain. Each level gets its message and, when requested,
        /// Source and StackTrace; the text begins with the local time written twice.
        /// </summary>
        public static string GetExceptionMessage(this Exception ex,
            bool source = false,
            bool targetSite = false,
            bool stackTrace = false,
            int levels = 1)
        {
            var exceptionMessage = DateTime.Now + "  " + DateTime.Now;
            exceptionMessage += Environment.NewLine;
            exceptionMessage += Environment.NewLine;

            exceptionMessage += "EXCEPTION:";
            exceptionMessage += Environment.NewLine;
            exceptionMessage += ex.Message;
            exceptionMessage += Environment.NewLine;

            if (source)
            {
                exceptionMessage += ex.Source;
                exceptionMessage += Environment.NewLine;
            }

            if (stackTrace)
            {
                exceptionMessage += ex.StackTrace;
                exceptionMessage += Environment.NewLine;
            }

            // i numbers the inner levels from 1 and caps the loop against levels; ex now points at
            // the first inner exception.
            var i = 1;
            ex = ex.InnerException;
            while (ex != null && (i < levels || levels == -1))
            {
                exceptionMessage += Environment.NewLine + "*** INNER EXCEPTION LEVEL: " + i + " ***";
                exceptionMessage += Environment.NewLine;
                exceptionMessage += Environment.NewLine;

                exceptionMessage += "EXCEPTION:";
                exceptionMessage += Environment.NewLine;
                exceptionMessage += ex.Message;
                exceptionMessage += Environment.NewLine;

                if (source)
                {
                    exceptionMessage += ex.Source;
                    exceptionMessage += Environment.NewLine;
                }

                if (stackTrace)
                {
                    exceptionMessage += ex.StackTrace;
                    exceptionMessage += Environment.NewLine;
                }

                ex = ex.InnerException;
                i += 1;
            }

            return exceptionMessage;
        }
    }
}
