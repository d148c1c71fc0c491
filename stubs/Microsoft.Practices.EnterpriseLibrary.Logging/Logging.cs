// Stand-in for Enterprise Library's Logging block (no registry serves Enterprise Library for this code): LogWriter writes
// each entry to System.Diagnostics trace listeners, TraceManager/Tracer write a start and an end entry around an
// operation in its category. Only the members the parts call; the default configuration is in LoggingSettings.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>One message to log, in one or more categories.</summary>
    public class LogEntry
    {
        public LogEntry()
        {
            Categories = new List<string>();
            Severity = TraceEventType.Information;
            TimeStamp = DateTime.UtcNow;
        }

        public object Message { get; set; }
        public ICollection<string> Categories { get; set; }
        public TraceEventType Severity { get; set; }
        public DateTime TimeStamp { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}",
                TimeStamp.ToLocalTime(), string.Join(", ", Categories), Severity, Message);
        }
    }

    /// <summary>
    /// Writes entries to its listeners. An entry whose categories are all silenced (no listener configured for them)
    /// is dropped, as is everything once tracing is switched off for the trace entries.
    /// </summary>
    public class LogWriter : IDisposable
    {
        public const string DefaultCategory = "General";

        private readonly object syncRoot = new object();
        private readonly List<TraceListener> listeners;
        private readonly HashSet<string> silencedCategories;
        private readonly bool tracingEnabled;

        /// <summary>The default configuration: see LoggingSettings.</summary>
        internal LogWriter()
            : this(new TraceListener[] { LoggingSettings.CreateDefaultListener() }, LoggingSettings.SilencedCategories, true)
        {
        }

        public LogWriter(IEnumerable<TraceListener> listeners, IEnumerable<string> silencedCategories, bool tracingEnabled)
        {
            this.listeners = listeners.ToList();
            this.silencedCategories = new HashSet<string>(silencedCategories, StringComparer.OrdinalIgnoreCase);
            this.tracingEnabled = tracingEnabled;
        }

        public bool IsTracingEnabled()
        {
            return tracingEnabled;
        }

        public void Write(object message)
        {
            Write(message, DefaultCategory);
        }

        public void Write(object message, string category)
        {
            var entry = new LogEntry { Message = message };
            entry.Categories.Add(string.IsNullOrEmpty(category) ? DefaultCategory : category);
            Write(entry);
        }

        public void Write(LogEntry entry)
        {
            if (entry.Categories.All(silencedCategories.Contains))
                return;

            string text = entry.ToString();
            lock (syncRoot)
            {
                foreach (var listener in listeners)
                {
                    listener.WriteLine(text);
                    listener.Flush();
                }
            }
        }

        public void Dispose()
        {
            lock (syncRoot)
            {
                foreach (var listener in listeners)
                    listener.Dispose();
                listeners.Clear();
            }
        }
    }

    /// <summary>Starts tracers on one log writer.</summary>
    public class TraceManager
    {
        private readonly LogWriter logWriter;

        /// <summary>The default configuration: traces to the container's log writer.</summary>
        internal TraceManager()
            : this(EnterpriseLibraryContainer.Current.GetInstance<LogWriter>())
        {
        }

        public TraceManager(LogWriter logWriter)
        {
            this.logWriter = logWriter;
        }

        /// <summary>Traces the operation in the category of its name until the tracer is disposed.</summary>
        public Tracer StartTrace(string operation)
        {
            return new Tracer(logWriter, operation);
        }

        public void LogDebug(string message)
        {
            LogDebug(message, LogWriter.DefaultCategory);
        }

        public void LogDebug(string message, string category)
        {
            var entry = new LogEntry { Message = message, Severity = TraceEventType.Verbose };
            entry.Categories.Add(category);
            logWriter.Write(entry);
        }
    }

    /// <summary>
    /// Writes a Start entry when created and a Stop entry with the elapsed time when disposed, both in the operation's
    /// category and naming the calling method. Writes nothing when tracing is off or the operation has no name.
    /// </summary>
    public class Tracer : IDisposable
    {
        private readonly LogWriter logWriter;
        private readonly string operation;
        private readonly string method;
        private readonly Stopwatch stopwatch;
        private bool disposed;

        internal Tracer(LogWriter logWriter, string operation)
        {
            if (string.IsNullOrEmpty(operation) || !logWriter.IsTracingEnabled())
                return;

            this.logWriter = logWriter;
            this.operation = operation;
            var caller = new StackTrace().GetFrames()
                .Select(frame => frame.GetMethod())
                .FirstOrDefault(m => m != null && m.DeclaringType != null && m.DeclaringType.Assembly != typeof(Tracer).Assembly);
            method = caller == null ? "" : caller.DeclaringType.FullName + "." + caller.Name;
            stopwatch = Stopwatch.StartNew();
            Write(TraceEventType.Start, "Start Trace: method '" + method + "'");
        }

        public void Dispose()
        {
            if (disposed || logWriter == null)
                return;
            disposed = true;
            stopwatch.Stop();
            Write(TraceEventType.Stop, string.Format(CultureInfo.InvariantCulture, "End Trace: method '{0}', elapsed {1} ms", method, stopwatch.ElapsedMilliseconds));
        }

        private void Write(TraceEventType severity, string message)
        {
            var entry = new LogEntry { Message = message, Severity = severity };
            entry.Categories.Add(operation);
            logWriter.Write(entry);
        }
    }
}
