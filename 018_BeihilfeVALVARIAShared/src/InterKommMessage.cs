using System;
using System.Diagnostics;
using System.Text;

namespace Beihilfe.VALVARIAShared
{
    /// <summary>
    /// Stellt eine InterProzessKommunikationsnachricht dar.
    /// </summary>
    public sealed class InterKommMessage
    {
        #region Konstanten
        /// <summary>
        /// The trace level is looked up in the application configuration under this name, and this
        /// one switch gates every trace line in the class.
        /// </summary>
        private const string TraceSwitchDisplayName = "TraceLevelSwitchIC_MS";

        /// <summary>
        /// Die Zeichenfolge, die die Funktion des Schalters beschreibt.
        /// </summary>
        private const string TraceSwitchDescription = "InterKommMessage Klasse";

        /// <summary>
        /// Das Trennzeichen. Hier ist das Zeichen \u007F.
        /// </summary>
        public const char ConstTrennzeichen = '\u007F';
        #endregion

        #region Membervariablen (private)
        /// <summary>
        /// In the parsing constructor this is the input exactly as passed; in the building
        /// constructor it is made from the four parts.
        /// </summary>
        private readonly string vollNachricht;
        private readonly string typeNachricht;
        private readonly InterKomm.AFAMcmd cmdNachricht;
        private readonly int versionNachricht;
        private readonly string nachrichtNetto;
        /// <summary>
        /// An empty payload gives one empty element, and a payload without the separator gives one
        /// element holding the whole payload.
        /// </summary>
        private readonly string[] nachrichtNettoArray;

        /// <summary>
        /// Hinweis: Geschaltete Ablaufverfolgung wird mit der /d:TRACE-Kompilierung ausgeführt.
        /// </summary>
        private readonly TraceSwitch generalSwitch;
        #endregion

        /// <summary>
        /// Initialisiert eine neue Instanz der InterKommMessage-Klasse.
        /// </summary>
        /// <param name="vollNachricht">Dieses ist die Nachricht, sie ist aufgeteilt in vier Elemente:
        /// Type, Cmd, Version, Nachricht.</param>
        public InterKommMessage(string vollNachricht)
        {
            try
            {
                // The switch is created first because the catch block also reads it.
                this.generalSwitch = new TraceSwitch(TraceSwitchDisplayName, TraceSwitchDescription);

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage(VollNachricht) RELEASE: " +
                                                                     this.GetType().Assembly.GetName().Version, "VERBOSE");

                this.vollNachricht = vollNachricht;
                
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage(" + this.vollNachricht + ")",
                                                                     "VERBOSE");

                // The layout is fixed: position 0 is the type, 2 to 4 the command, 6 to 9 the
                // version and 11 onward the payload, while positions 1, 5 and 10 are skipped
                // unchecked. For example, "A 012 0001 x", then the separator, then "y" gives type
                // "A", command 12, version 1 and the array {"x","y"}.
                this.typeNachricht = this.vollNachricht.Substring(0, 1);
                // The cast does not check the number against the enum's named members, so any
                // number in those three characters is accepted; a non-numeric field throws
                // FormatException.
                this.cmdNachricht = (InterKomm.AFAMcmd) Convert.ToInt32(this.vollNachricht.Substring(2, 3));
                this.versionNachricht = Convert.ToInt32(this.vollNachricht.Substring(6, 4));
                // Input shorter than 11 characters throws ArgumentOutOfRangeException in one of
                // these Substring calls, and exactly 11 characters gives an empty payload.
                this.nachrichtNetto = this.vollNachricht.Substring(11);
                // The split uses the same character as ConstTrennzeichen.
                this.nachrichtNettoArray = this.nachrichtNetto.Split(new[] { '\u007F' });

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage(vollNachricht) ... beendet",
                                                                     "VERBOSE");
            }
            catch (Exception e)
            {
                if (this.generalSwitch.TraceError) Trace.WriteLine("InterKommMessage(vollNachricht) Exception e " +
                                                                   e.Message, "ERROR");
                // The bare throw rethrows the original exception with its stack trace after
                // logging it.
                throw;
            }
        } // InterKommMessage


        /// <summary>
        /// Initialisiert eine neue Instanz der InterKommMessage-Klasse.
        /// </summary>
        /// <param name="type">Dieses ist der Type der Nachricht.</param>
        /// <param name="cmd">Dieses ist das Kommando der Nachricht.</param>
        /// <param name="version">Dieses ist das Protokollversion.</param>
        /// <param name="nachricht">Dieses ist die Nachricht selbst mit Trennzeichen.</param>
        public InterKommMessage(string type,
                                InterKomm.AFAMcmd cmd,
                                int version,
                                string nachricht)
        {
            try
            {
                this.generalSwitch = new TraceSwitch(TraceSwitchDisplayName, TraceSwitchDescription);

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage(Type, Cmd, Version," +
                                                                     " Nachricht) RELEASE: " +
                                                                     this.GetType().Assembly.GetName().Version, "VERBOSE");

                // An empty payload is rejected as well as null, both with ArgumentNullException,
                // so this constructor never builds an empty payload, unlike the parsing one.
                if (string.IsNullOrEmpty(nachricht)) throw new ArgumentNullException("nachricht");
                var sb = new StringBuilder();
                this.typeNachricht = type;
                this.cmdNachricht = cmd;
                this.versionNachricht = version;
                this.nachrichtNetto = nachricht;
                this.nachrichtNettoArray = this.nachrichtNetto.Split(new[] { '\u007F' });

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage() Type=" + this.typeNachricht + "",
                                                                     "VERBOSE");
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage() Cmd=" + this.cmdNachricht + "",
                                                                     "VERBOSE");
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage() Version=" +
                                                                     this.versionNachricht + "", "VERBOSE");
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage() Nachricht=" +
                                                                     this.nachrichtNetto + "", "VERBOSE");

                // The command is passed as its integer value, so the format receives a number
                // rather than the enum name; the layout of the result depends wholly on
                // InterKomm.PipeMessageFormat.
                sb.AppendFormat(InterKomm.PipeMessageFormat, this.typeNachricht, (int)this.cmdNachricht, this.versionNachricht,
                                this.nachrichtNetto);
                // This is assigned last, so if formatting throws, the exception leaves through the
                // catch block and no instance is produced.
                this.vollNachricht = sb.ToString();

                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage(Type, Cmd, Version, Nachricht) ... beendet",
                                                                     "VERBOSE");
            }
            catch (Exception e)
            {
                if (this.generalSwitch.TraceError) Trace.WriteLine("InterKommMessage(Type, Cmd, Version, Nachricht) Exception e " +
                                                                   e.Message, "ERROR");
                throw;
            }
        } // InterKommMessage(Type, Cmd, Version, Nachricht)

        #region Public Eigenschaften

        /// <summary>
        /// Holt den Nachrichtentyp.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert TypeNachricht.</value>
        public string TypeNachricht
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.TypeNachricht=" +
                                                                     this.typeNachricht, "VERBOSE");
                // A parsed message always has a one-character type here, while the building
                // constructor stores whatever string it was given without a check.
                return this.typeNachricht;
            }
        }

        /// <summary>
        /// Holt das Nachrichtenkommando.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert Cmd.</value>
        public InterKomm.AFAMcmd Cmd
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.Cmd=" + this.cmdNachricht, "VERBOSE");
                // A value parsed from a string may have no named enum member.
                return this.cmdNachricht;
            }
        }

        /// <summary>
        /// Holt die Nachrichtenversion.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert Version.</value>
        public int Version
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.Version=" + this.versionNachricht,
                                                                     "VERBOSE");
                // A parsed message takes this from four characters, while the building constructor
                // stores any int without a check.
                return this.versionNachricht;
            }
        }

        /// <summary>
        /// Holt die Nachricht.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert Nachricht.</value>
        public string Nachricht
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.Nachricht=" + this.nachrichtNetto,
                                                                     "VERBOSE");
                return this.nachrichtNetto;
            }
        }

        /// <summary>
        /// Holt den Nachrichten-Array aus einer gesplitteten Nachricht.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert NachrichtArray.</value>
        public string[] NachrichtArray
        {
            get
            {
                // GetLength(0) equals the element count because the array is one-dimensional.
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.NachrichtArray hat " +
                                                                     this.nachrichtNettoArray.GetLength(0) + " Elemente", "VERBOSE");
                // The stored array itself is returned, not a copy, so element changes a caller
                // makes show up in later reads of this property.
                return this.nachrichtNettoArray;
            }
        }

        /// <summary>
        /// Holt die Vollnachricht.
        /// </summary>
        /// <value>Dieses ist der Umschaltwert VollNachricht.</value>
        public string VollNachricht
        {
            get
            {
                if (this.generalSwitch.TraceVerbose) Trace.WriteLine("InterKommMessage.vollNachricht=" +
                                                                     this.vollNachricht, "VERBOSE");
                // For a parsed message this includes the skipped positions unchanged, so it
                // round-trips the input exactly.
                return this.vollNachricht;
            }
        }
        #endregion
    }  // Class
}  // Namespace
