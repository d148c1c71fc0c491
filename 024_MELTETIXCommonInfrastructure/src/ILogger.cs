/*
 * Logging contract with six levels. Each level has two overloads: a message template with values,
 * or an exception with a plain message.
 */
using System;

namespace MELTETIX.Common.Infrastructure
{
    public interface ILogger
    {
        /// <summary>
        /// The params array lets callers pass any number of values after the template, including
        /// none.
        /// </summary>
        void WriteInformation(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// The exception overloads take no values, so any data a message needs must be put into the
        /// text before the call.
        /// </summary>
        void WriteInformation(Exception exception, string message);

        void WriteTrace(string messageTemplate, params object[] propertyValues);

        void WriteTrace(Exception exception, string message);

        void WriteDebug(string messageTemplate, params object[] propertyValues);

        void WriteDebug(Exception exception, string message);

        void WriteWarning(string messageTemplate, params object[] propertyValues);

        void WriteWarning(Exception exception, string message);

        void WriteError(string messageTemplate, params object[] propertyValues);

        void WriteError(Exception exception, string message);

        void WriteFatal(string messageTemplate, params object[] propertyValues);

        void WriteFatal(Exception exception, string message);
    }
}
