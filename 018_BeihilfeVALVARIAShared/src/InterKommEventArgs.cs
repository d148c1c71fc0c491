using System;
using System.Diagnostics;

namespace Beihilfe.VALVARIAShared
{
    /// <summary>
    /// Event data for one notification: a status or screen change, or a received message text. All
    /// values are fixed at construction and only read afterwards.
    /// </summary>
    public sealed class InterKommEventArgs : EventArgs
    {
        /// <summary>
        /// Die Zeichenfolge, die die Ablaufverfolgungsschalter identifiziert entweder
        /// mit dem Wert 0||2||3||4 oder die Wörter  "Aus", "Verringert", "Normal", und
        /// "Ausführliche"
        /// </summary>
        #region Konstanten
        private const string TraceSwitchDisplayName = "TraceLevelSwitchIC_EA";

        /// <summary>
        /// Die Zeichenfolge, die die Funktion des Schalters beschreibt.
        /// </summary>
        private const string TraceSwitchDescription = "InterKommEventArgs Klasse";
        #endregion
        #region Membervariablen (private)
        private readonly ArgumentType receivedArgumentType;
        private readonly DateTime receivedTimestamp;
        private readonly string receivedMessage;

        /// <summary>
        /// Hinweis: Geschaltete Ablaufverfolgung wird mit der /d:TRACE-Kompilierung ausgeführt.
        /// </summary>
        private readonly TraceSwitch generalSwitch;
        #endregion
        /// <summary>
        /// Argumenttypen werden übermittelt
        /// </summary>
        public enum ArgumentType
        {
            /// <summary>Der Argumenttyp ist StatusConnected</summary>
            TypeStatusConnected,

            /// <summary>Der Argumenttyp ist StatusDisConnected</summary>
            TypeStatusDisConnected,

            /// <summary>Der Argumenttyp ist Message</summary>
            TypeMessage,

            /// <summary>Der Argumenttyp ist ScreenZOrderFront</summary>
            TypeScreenZOrderFront,

            /// <summary>Der Argumenttyp ist ScreenZOrderBack</summary>
            TypeScreenZOrderBack,

            /// <summary>Der Argumenttyp ist ScreenSichbar</summary>
            TypeScreenSichbar,

            /// <summary>Der Argumenttyp ist ScreenUnSichtbar</summary>
            TypeScreenUnsichtbar,

            /// <summary>Der Argumenttyp ist nicht belegt.</summary>
            TypeNull
        } // ArgumentType

        #region Konstruktor
        /// <summary>
        /// Initialisiert eine neue Instanz der InterKommEventArgs-Klasse.
        /// </summary>
        /// <param name="argType">Dieses ist der Parameter vom Typ ArgumentType.</param>
        public InterKommEventArgs(ArgumentType argType)
        {
            try
            {
                // Each instance creates its own switch under the same display name, so one
                // configured level controls tracing for every instance. Trace.WriteLine calls are
                // only compiled when TRACE is defined.
                this.generalSwitch = new TraceSwitch(TraceSwitchDisplayName,
                                                     TraceSwitchDescription);

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs(ArgumentType) RELEASE: " +
                                                                     this.GetType().Assembly.GetName().Version, "VERBOSE");

                // Local time taken when the event object is built, not when the underlying message
                // arrived. Handlers reading it later still see this moment.
                this.receivedTimestamp = DateTime.Now;
                // Status and screen events carry an empty string rather than null, so
                // ReceivedMessage can be concatenated or compared without a null check in this
                // case.
                this.receivedMessage = string.Empty;
                // Any ArgumentType is accepted, including TypeMessage and TypeNull, even though no
                // text is attached.
                this.receivedArgumentType = argType;

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs() Type=" +
                                                                     this.receivedArgumentType, "VERBOSE");
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs(ArgumentType) ... beendet",
                                                                     "VERBOSE");
            }
            catch (Exception e)
            {
                if (this.generalSwitch.TraceError) Trace.WriteLine("InterKommEventArgs(ArgumentType) Exception e " +
                                                                   e.Message, "ERROR");
                // Rethrown unchanged so callers get the original exception and stack. Tracing here
                // is only a side record.
                throw;
            }
        } // InterKommEventArgs


        /// <summary>
        /// Initialisiert eine neue Instanz der InterKommEventArgs-Klasse.
        /// </summary>
        /// <param name="message">Dieses ist der Parameter vom Typ string,
        /// er gibt die Nachricht zurück.</param>
        public InterKommEventArgs(string message)
        {
            try
            {
                this.generalSwitch = new TraceSwitch(TraceSwitchDisplayName,
                                                     TraceSwitchDescription);

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs(message) RELEASE: " +
                                                                     this.GetType().Assembly.GetName().Version, "VERBOSE");

                this.receivedTimestamp = DateTime.Now;
                // Stored as given, so null or empty is passed on to handlers unchanged.
                this.receivedMessage = message;
                // This constructor always yields TypeMessage, regardless of the text's content.
                this.receivedArgumentType = ArgumentType.TypeMessage;

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs(Message=[" +
                                                                     this.receivedMessage + "])", "VERBOSE");
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs(string) ... beendet",
                                                                     "VERBOSE");
            }
            catch (Exception e)
            {
                if (this.generalSwitch.TraceError) Trace.WriteLine("InterKommEventArgs(string) Exception e " +
                                                                   e.Message, "ERROR");
                throw;
            }
        } // InterKommEventArgs
        #endregion

        #region public Member

        /// <value>Dieses ist der Umschaltwert ArgumentType.</value>
        public ArgumentType ReceivedArgumentType
        {
            get
            {
                // Every read writes a trace line when verbose tracing is on. Repeated reads in
                // handlers multiply the output but do not change the value.
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs.ReceivedArgumentType=" +
                                                                     this.receivedArgumentType, "VERBOSE");
                return this.receivedArgumentType;
            }
        }

        /// <value>Dieses ist der Umschaltwert DateTime.</value>
        public DateTime ReceivedTimestamp
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs.ReceivedTimestamp=" +
                                                                     this.receivedTimestamp, "VERBOSE");
                return this.receivedTimestamp;
            }
        }

        /// <value>Dieses ist die empfangene Nachricht.</value>
        public string ReceivedMessage
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommEventArgs.ReceivedMessage=[" +
                                                                     this.receivedMessage + "]", "VERBOSE");
                return this.receivedMessage;
            }
        }

        #endregion // public Member
    } // class
} // namespace
