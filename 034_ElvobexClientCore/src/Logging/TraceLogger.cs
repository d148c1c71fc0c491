/*
 * Implements ILogger by writing every entry to System.Diagnostics.Trace, with the level name as
 * the trace category. The template overloads fill each brace placeholder with the next value by
 * position, not by name. The exception overloads put the exception text on a new line after the
 * message. The only state is one static regex, so a single instance can serve any number of
 * callers.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.Logging
{
    /// <summary>
    /// The logger the client data services are given: each entry goes to System.Diagnostics.Trace
    /// with its level, the placeholders of a message template filled from the values in order.
    /// </summary>
    public class TraceLogger : ILogger
    {
        /// <summary>
        /// Matches a brace pair holding at least one character and no inner braces. "{Name}" and
        /// "{0}" match, "{}" does not, and in "{{x}}" only the inner "{x}" matches.
        /// </summary>
        private static readonly Regex _Placeholder = new Regex(@"\{[^{}]+\}");

        public void WriteInformation(string messageTemplate, params object[] propertyValues) => Write("Information", messageTemplate, propertyValues);
        public void WriteInformation(Exception exception, string message) => Write("Information", exception, message);
        public void WriteTrace(string messageTemplate, params object[] propertyValues) => Write("Trace", messageTemplate, propertyValues);
        public void WriteTrace(Exception exception, string message) => Write("Trace", exception, message);
        public void WriteDebug(string messageTemplate, params object[] propertyValues) => Write("Debug", messageTemplate, propertyValues);
        public void WriteDebug(Exception exception, string message) => Write("Debug", exception, message);
        public void WriteWarning(string messageTemplate, params object[] propertyValues) => Write("Warning", messageTemplate, propertyValues);
        public void WriteWarning(Exception exception, string message) => Write("Warning", exception, message);
        public void WriteError(string messageTemplate, params object[] propertyValues) => Write("Error", messageTemplate, propertyValues);
        public void WriteError(Exception exception, string message) => Write("Error", exception, message);
        public void WriteFatal(string messageTemplate, params object[] propertyValues) => Write("Fatal", messageTemplate, propertyValues);
        public void WriteFatal(Exception exception, string message) => Write("Fatal", exception, message);

        public static string Render(string messageTemplate, object[] propertyValues)
        {
            int index = 0;
            // The lambda captures index, which advances only when a value is used. Repeated names
            // therefore take successive values: "{X} {X}" with [1, 2] gives "1 2". Placeholders
            // beyond the values stay as written: "In {A} for {B}" with ["p"] gives "In p for {B}".
            // A null value becomes an empty string, and a null template renders as "".
            return _Placeholder.Replace(messageTemplate ?? string.Empty, m => propertyValues != null && index < propertyValues.Length ? Convert.ToString(propertyValues[index++]) : m.Value);
        }

        private static void Write(string level, string messageTemplate, object[] propertyValues)
        {
            Trace.WriteLine(Render(messageTemplate, propertyValues), level);
        }

        private static void Write(string level, Exception exception, string message)
        {
            // A null exception adds nothing after the new line, because concatenating null yields
            // an empty string.
            Trace.WriteLine(message + Environment.NewLine + exception, level);
        }
    }
}
