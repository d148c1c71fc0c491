using System;

namespace MELTETIX.Common.Tools
{
    /// <summary>
    /// Class <c>ExceptionHelper</c>  for dealing with exceptions.
    /// </summary>
    public class ExceptionHelper
    {
        /// <summary>
        /// public static string with all exception alerts
        /// </summary>
        /// <param name="ex"></param> The Exception being referenced
        /// <param name="source"></param> Provides capability to expose exception source
        /// <param name="targetSite"></param> Provides capability to target site
        /// <param name="stackTrace"></param> Provides capability to apply a stacktrace
        /// <param name="levels"></param> Allows the function to cascade up the list of exceptions if there are nested exceptions
        /// <returns></returns> returns string of all exception alerts
        /// 
        public static string GetExceptionMessage(Exception ex, bool source = false, bool targetSite = false, bool stackTrace = false, int levels = 1)
        {
            // The timestamp uses local time and the current culture's date format, so the report
            // text differs between machines.
            string retString = DateTime.Now.ToString() + "  " + DateTime.Now.ToString();
            retString += Environment.NewLine;
            retString += Environment.NewLine;
            retString += "EXCEPTION:";
            retString += Environment.NewLine;
            // ex must not be null; a null exception throws here, before any inner exceptions are
            // read.
            retString += ex.Message;
            retString += Environment.NewLine;
            if (source)
            {
                retString += ex.Source;
                retString += Environment.NewLine;
            }
            if (targetSite)
            {
                retString += ex.TargetSite;
                retString += Environment.NewLine;
            }
            if (stackTrace)
            {
                retString += ex.StackTrace;
                retString += Environment.NewLine;
            }

            // levels counts the outer exception as level 1. For example, levels = 3 prints the
            // outer exception and then inner levels 1 and 2; levels = -1 prints the whole chain; 0
            // or any other negative prints only the outer one.
            int currLevel = 1;

            ex = ex.InnerException;
            // The loop also stops early when the chain ends, so a large levels value is never an
            // error.
            while (ex != null && (currLevel < levels || levels == -1))
            {
                retString += Environment.NewLine + "*** INNER EXCEPTION LEVEL: " + currLevel + " ***";
                retString += Environment.NewLine;
                retString += Environment.NewLine;
                retString += "EXCEPTION:";
                retString += Environment.NewLine;
                retString += ex.Message;
                retString += Environment.NewLine;
                if (source)
                {
                    retString += ex.Source;
                    retString += Environment.NewLine;
                }
                if (targetSite)
                {
                    retString += ex.TargetSite;
                    retString += Environment.NewLine;
                }
                if (stackTrace)
                {
                    retString += ex.StackTrace;
                    retString += Environment.NewLine;
                }
                ex = ex.InnerException;
                currLevel++;
            }

            return retString;
        }
    }
}
