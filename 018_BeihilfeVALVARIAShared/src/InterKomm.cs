/*
 * Runs a line-based message link over a local named pipe between two processes: a master starts a
 * child program and owns the pipe server, and a slave runs inside that child and connects as the
 * pipe client. A third, partner mode only starts and stops a program and builds no pipe. After
 * InterKommStart connects, a background thread reads the pipe. For incoming A, S and W messages it
 * raises ReveivedMessage; for an R reply it hands the text to a waiting SendSync or SendSyncWait
 * through a ManualResetEvent and a shared reply field. StatusChanged reports connect and
 * disconnect, and the start, stop, reader-thread and child-exit paths consult pipeStatusIntern to
 * decide which of them raises a disconnect.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Security;
using System.Text;
using System.Threading;

namespace Beihilfe.VALVARIAShared
{
    /// <summary>
    /// InterKomm Class for VALVARIA
    /// </summary>
    public sealed class InterKomm : IDisposable
    {

        #region Enums etc.

        /// <summary>
        /// Type of the encoding to use for the Stream Reader and Stream Writer.
        /// (for NamedPipe Communication).
        /// </summary>
        public enum NPmode
        {
            /// <summary>
            /// ASCII Encoding.
            /// </summary>
            ASCII,

            /// <summary>
            /// UTF8 Encoding.
            /// </summary>
            UTF8,

            /// <summary>
            /// No Encoding, == ASCII.
            /// </summary>
            None
        }

        /// <summary>
        /// Running Mode for InterKomm
        /// </summary>
        public enum IKPmode
        {
            /// <summary>
            /// Start a Master process, which will start the Slave process, Master will create NamedPipeServerStream (NPSS)
            /// </summary>
            Master,

            /// <summary>
            /// This is the Slave, which run in the ChildProcess, so Start and ConnectToNamedPipeServer will be called
            /// </summary>
            Slave,

            /// <summary>
            /// This Process just start as Partner (try to use Master !!!!), no Build of NamedPipe
            /// </summary>
            Partner,

            /// <summary>
            /// False Setting !!!!!
            /// </summary>
            None // Falsche Einstellung
        }

        /// <summary>
        /// Commands fuer InterKomm.InterKomm(...)
        /// </summary>
        public enum AFAMcmd
        {
            /// <summary>
            /// step 1000s -> Schalter
            /// </summary>
            None = 0,

            /// <summary>
            /// step 1 -> Prozessstart stop
            /// </summary>
            StartProcess = 11,

            /// <summary>
            /// step 1 -> Prozessstart stop
            /// </summary>
            StopProcess = 12,

            /// <summary>
            /// step 1 -> Testen des korrekten Cleanup bei externer Anwendung.
            /// </summary>
            TestKillProcess = 13,

            /// <summary>
            /// step 1 -> Testen der korrekten SendSync bei externer Anwendung.
            /// </summary>
            TestSyncCall = 14,

            /// <summary>
            /// step 1 -> Testen des Absturzes waehrend SendSync bei externer Anwendung.
            /// </summary>
            TestCrashCall = 15,

            /// <summary>
            /// step 1 -> Setze neuen SendSync-Timeout-Wert
            /// </summary>
            SetSyncTimeOut = 21,

            /// <summary>
            /// step 100 -> verschiedene Aktionen
            /// </summary>

            /// <summary>
            /// step 1 -> verschiedene Aktionen BEGIN
            /// </summary>
            StartNachricht = 101,

            /// <summary>
            /// step 1 -> verschiedene Aktionen END
            /// </summary>
            EndeNachricht = 102,

            /// <summary>
            /// step 1 -> Setze AKTE (File-Names) in PiAI anzeigen (Oeffnen/Schliessen)
            /// </summary>
            AnzeigenAkte = 103,

            /// <summary>
            /// step 1 -> Clear AKTE in PiAI anzeigen
            /// </summary>
            AnzeigenAkteClear = 104,

            /// <summary>
            /// step 1 -> Setze VORGANG in PiAI anzeigen
            /// </summary>
            AnzeigenVorgang = 105,

            /// <summary>
            /// step 1 -> collapse in PiAI Tree den VORGANG
            /// </summary>
            KollabierenVorgang = 106,

            /// <summary>
            /// step 1 -> Setze BELEG in PiAI anzeigen (Lupe)
            /// </summary>
            AnzeigenBeleg = 107,

            /// <summary>
            /// step 1 -> Aktenteil (File-Name) umbenennen (vor Ort)
            /// </summary>
            AkteUmbenennen = 108,

            /// <summary>
            /// step 1 -> Wechsel PROMS VORGANG und Belegtyp (Ursprung \Db.WorkFlowFunction.WechselBelegTyp) Parameter (Vorgangstype:Belegtyp:Belegname)
            /// </summary>
            BelegTypeNameAendern = 109,

            /// <summary>
            /// step 1 -> Status-Update in TreeView, mit optionalem Marker Rückgabe der SeitenNr
            /// </summary>
            StatusVorgang = 110,

            /// <summary>
            /// step 10 Beihilfe -> 2. Akte in PiAI anzeigen
            /// </summary>

            /// <summary>
            /// step 1 -> Setze NEBEN AKTE (File-Names) in PiAI anzeigen (Oeffnen/Schliessen)
            /// </summary>
            AnzeigenAkteNeben = 111,

            /// <summary>
            /// step 1 -> Clear NEBEN AKTE (nicht in PiAI-Liste) in PiAI anzeigen
            /// </summary>
            AnzeigenAkteNebenClear = 112,

            /// <summary>
            /// step 10 -> erstellen/loeschen neuer Ansicht
            /// </summary>

            /// <summary>
            /// step 1 -> Neue AKTE anlegen via PROMS
            /// </summary>
            AnlegenAkte = 121,

            /// <summary>
            /// step 1 -> Neuen VORGANG in vorhandene AKTE anlegen via PROMS
            /// </summary>
            AnlegenVorgang = 122,

            /// <summary>
            /// step 1 -> Neuen BELEG nach vorhandene Vorgangsstruktur anlegen via PROMS
            /// </summary>
            AnlegenBeleg = 123,

            /// <summary>
            /// step 1 -> Loesche AKTE aus PROMS (wenn der Loeschcount = 0)
            /// </summary>
            LoescheAkte = 131,

            /// <summary>
            /// step 1 -> Loesche VORGANG aus PROMS (wenn der Loeschcount = 0)
            /// </summary>
            LoescheVorgang = 132,

            /// <summary>
            /// step 1 -> Loesche BELEG aus PROMS (wenn der Loeschcount = 0)
            /// </summary>
            LoescheBeleg = 133,

            /// <summary>
            /// step 10 -> verschiedene Beleg-Anzeige-Kommandos
            /// </summary>

            /// <summary>
            /// step 1 -> eins nach rechts
            /// </summary>
            BelegSeitePlus = 201,

            /// <summary>
            /// step 1 -> eins nach links
            /// </summary>
            BelegSeiteMinus = 202,

            /// <summary>
            /// step 1 -> auf die erste Seite
            /// </summary>
            BelegSeiteErste = 203,

            /// <summary>
            /// step 1 -> auf die letzte Seite
            /// </summary>
            BelegSeiteLetzte = 204,

            /// <summary>
            /// step 1 -> auf die angegebene Nummer
            /// </summary>
            BelegSeiteNummer = 205,

            /// <summary>
            /// step 10 -> verschiedene Beleg-Anzeige Form-Modi (glaub noch lang nicht alle rein)
            /// </summary>

            /// <summary>
            /// step 1 -> PVM_PAGE
            /// </summary>
            BelegLupeModusSeite = 211,

            /// <summary>
            /// step 1 -> PVM_BREITE
            /// </summary>
            BelegLupeModusBreite = 212,

            /// <summary>
            /// step 1 -> PVM_HOEHE
            /// </summary>
            BelegLupeModusHoehe = 213,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : 50%
            /// </summary>
            BelegLupeModusP050 = 214,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : 100%
            /// </summary>
            BelegLupeModusP100 = 215,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : 200%
            /// </summary>
            BelegLupeModusP200 = 216,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : 300%
            /// </summary>
            BelegLupeModusP300 = 217,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : 400%
            /// </summary>
            BelegLupeModusP400 = 218,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : plus 10%
            /// </summary>
            BelegLupeModusPlus10 = 219,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : minus 10%
            /// </summary>
            BelegLupeModusMinus10 = 220,

            /// <summary>
            /// step 1 -> Leinwand-Größe Parameter : Prozentwert der Leinwand-Größe
            /// </summary>
            BelegLupeModusProzent = 221,

            /// <summary>
            /// step 10  -> editieren
            /// </summary>

            /// <summary>
            /// step 1 -> Drehen des aktuellen Belegs nach rechts
            /// </summary>
            BelegDrehenRechts = 231,

            /// <summary>
            /// step 1 -> Drehen des aktuellen Belegs nach links
            /// </summary>
            BelegDrehenLinks = 232,

            /// <summary>
            /// step 1 -> kopieren des aktuellen Belegs
            /// </summary>
            KopierenBeleg = 241,

            /// <summary>
            /// step 1 -> einfuegen des aktuellen Belegs an das Ende der Akte mit Webeditor:DataNavigierBelEinf:FormData.LadenDateinameEinfuegenBeleg
            /// </summary>
            LadenEinfuegenBeleg = 242,

            /// <summary>
            /// step 10 -> erweiterte Kommandos PV-Manager
            /// </summary>

            /// <summary>
            /// step 1 -> Wechsel PROMS VORGANG
            /// </summary>
            VorgangTypeNameAendern = 251,

            /// <summary>
            /// step 1 -> Loeschfristen Wechsel
            /// </summary>
            SetzenLoeschfristen = 252,

            /// <summary>
            /// step 1 -> Laufweg Tagebuch im Diskcache speichern etc.
            /// </summary>
            EintragLaufweg = 253,

            /// <summary>
            /// step 1 -> Status-Änderung Drucken-Button
            /// </summary>
            DruckButtonStatus = 261,

            /// <summary>
            /// step 1 -> Ändern Akte (DESMandant, ...) via PROMS
            /// </summary>
            AkteAendernDESMandant = 262,

            /// <summary>
            /// step 10 -> Neustart Synchronisation
            /// </summary>

            /// <summary>
            /// step 1 -> Setze Vorgang zurück
            /// </summary>
            VorgangZuruecksetzen = 263,

            /// <summary>
            /// step 1 -> Status-Änderung Dok-Export Button (true=Allgemein,Beihilfe, false=Allgemein)
            /// </summary>
            DokExportButtonStatus = 264,

            /// <summary>
            /// step 10 -> ProMS Server befragen
            /// </summary>

            /// <summary>
            /// step 1 -> Akte exists auf ProMS Server
            /// </summary>
            PruefeExistenzAkte = 271,

            /// <summary>
            /// step 1 -> Vorgang exists auf ProMS Server
            /// </summary>
            PruefeExistenzVorgang = 272,

            /// <summary>
            /// step 1 -> Beleg exists auf ProMS Server
            /// </summary>
            PruefeExistenzBeleg = 273,

            /// <summary>
            /// step 10 Sachbearbeiter -> Nachrichten, Aktionen fuer den SB
            /// </summary>

            /// <summary>
            /// step 1 -> frage Daten zum Arbeitskorb bzw. zum Vorgang via Online-SQL ab.
            /// </summary>
            RefreshVorgang = 501,

            /// <summary>
            /// step 1 -> Nachrichtenbearbeiter fordert zum senden einer Mail auf an Person xy mit Text uvw
            /// </summary>
            FAfordertSendMail = 502,

            /// <summary>
            /// step 10 -> Rezepte im SB
            /// </summary>

            /// <summary>
            /// step 1 -> aktuelles Rezeptdokument in die Bearbeitung übernehmen, eine neue Akte holen oder einen neuen Akteiteil anlegen.
            /// </summary>
            BearbeiteRezeptStart = 511,

            /// <summary>
            /// step 1 -> aktuelles Rezeptdokument in die Anzeige übernehmen
            /// </summary>
            AnzeigeRezeptStart = 512,

            /// <summary>
            /// step 1 -> im Vorgang auf Status storniert setzen (GKVSt = S) und als Stornosendung markieren.
            /// </summary>
            BearbeiteRezeptStorno = 513,

            /// <summary>
            /// step 1 -> in der Rezeptsendung des Vorgang den GKVSt auf storniert (S) setzen.
            /// </summary>
            BearbeiteRezeptStornoRe = 514,

            /// <summary>
            /// step 10 -> Mails direkt via Übergabeordner+TFS erstellen
            /// </summary>

            /// <summary>
            /// step 1 -> 1. Version der Kommunikation (versendet die bError-Variable, ansonsten nichts)
            /// </summary>
            ErstelleAusgabeAuftrag = 521,

            /// <summary>
            /// step 1 -> 2. Version der Kommunikation für komplexe Berichte - mit verschiedensten Texten aus VALVARIA_PiSB
            /// </summary>
            ErstelleAusgabeBeleg = 522,

            /// <summary>
            /// step 1 -> 3. Version der Kommunikation für Statuswechsel - die Parameter für den Auftrag muss man vorher "einstellen"
            /// </summary>
            ErstelleAusgabeStatusWechsel = 523,

            /// <summary>
            /// step 10 Kommandos fuer Schutzliste
            /// </summary>

            /// <summary>
            /// step 1 -> aktuelle Daten / Akten eines anderen Sachbearbeiters auf Anzeige-Darstellung refreshen
            /// </summary>
            RefreshArbeitskorb = 601,

            /// <summary>
            /// step 1 -> ProMS Schutzliste überprüfen, Rückgabe über: RechtAufVorgang
            /// </summary>
            RechtAufVorgang = 602,

            /// <summary>
            /// step 1 -> SBAllgMod Anzeigeparameter, Nachrichten und Sperren in der VALVARIA-Schutzliste
            /// </summary>
            SperreArbeitskorb = 603,

            /// <summary>
            /// step 1 -> Nachrichtenfeldtext vom Sachbearbeiter ändern durch Empfang eines Kommandos auf VALVARIAAll
            /// </summary>
            KommentarfeldAendern = 604,

            /// <summary>
            ///  step 10 Kommandos für PiSB im Kommunikations-Vorgang
            /// </summary>

            /// <summary>
            ///  step 1 -> @deprecated
            /// </summary>
            DeprecatedWeiterleitung = 651,

            /// <summary>
            /// step 1 -> Weiterleitung Anfrage an MF als Annotation
            /// </summary>
            BelegZuAnnotation = 652,

            /// <summary>
            /// step 1 -> Anzeigen einer Beihilfeanfrage bzw. Nachricht an MF. Datei an XP übergeben
            /// </summary>
            DateiOeffnen = 653,

            /// <summary>
            /// step 1 -> Alle offenen MF-Fenster schließen (CAPTION=MFMessage)
            /// </summary>
            DateiSchliessen = 654,

            /// <summary>
            /// step 1 -> ??ungetestet??
            /// </summary>
            DateiBearbeiten = 655,

            /// <summary>
            /// step 1 -> Start der Kommunikation Sachbearbeiter an MF Aktion: Annotation.WorkFlowFunction.BelegZuAnnotation
            /// </summary>
            StartNachrichtE2A = 656,

            /// <summary>
            /// step 1 -> Mitteilen eines Handles (Fenster im PiAI)
            /// </summary>
            MitteilenWindowHandle = 657,

            /// <summary>
            /// step 1 -> Vorgangstyp anzeigen
            /// </summary>
            AnzeigenVorgangTyp = 658,

            /// <summary>
            /// step 1 -> Status der Akte
            /// </summary>
            StatusAkte = 659,

            /// <summary>
            /// step 1 -> @deprecated
            /// </summary>
            DeprecatedAktenbaumSperren = 661,

            /// <summary>
            /// step 1 -> Sprung zu einer Textpassage
            /// </summary>
            SprungZuTextpassage = 662,

            /// <summary>
            /// step 1 -> EGVP Eingangsnachricht bereit
            /// </summary>
            StartImportEGVP = 663,

            /// <summary>
            /// step 1 -> Schriftstück im ANA-Server einlagern
            /// </summary>
            SchriftstueckEinlagern = 665,

            /// <summary>
            /// step 1 -> Annotation MitteilenWindowHandle
            /// </summary>
            AnnotationMitteilen = 667,

            /// <summary>
            /// step 1 -> Annotation.WorkFlowFunction.AnzeigenAnnotationAbrufen
            /// </summary>
            AnnotationenAbrufen = 668,

            /// <summary>
            /// step 1 -> Annotation.WorkFlowFunction.AnzeigenAnnotationOfflineKopieAkte
            /// </summary>
            OfflineKopieAkte = 669,

            /// <summary>
            /// step 10 -> Fall im SB Aktenbaum
            /// </summary>

            /// <summary>
            /// step 1 -> VALVARIA_PiSB Status neu anfordern für Aktenbaum
            /// </summary>
            VerfahrenOeffnen = 671,

            /// <summary>
            /// step 1 -> VALVARIA
            /// </summary>
            VerfahrenSchliessen = 672,

            /// <summary>
            /// step 1 -> @depricated
            /// </summary>
            DeprecatedVerfahrenNeuAnstossen = 673,

            /// <summary>
            /// step 1 ->
            /// </summary>
            VerfahrenErstellen = 675,

            /// <summary>
            /// step1 ->
            /// </summary>
            AufgabeErstellen = 676,

            /// <summary>
            /// step 1 -> Aufgabe bearbeiten
            /// </summary>
            AufgabeBearbeiten = 677,

            /// <summary>
            /// step 1 -> Aufgabe loeschen
            /// </summary>
            AufgabeLoeschen = 678,

            /// <summary>
            /// step 1 -> Verfahren bearbeiten
            /// </summary>
            VerfahrenBearbeiten = 679,

            /// <summary>
            /// step 1 -> Feldversuch, temporaer
            /// </summary>
            FeldversuchTemp1 = 681,

            /// <summary>
            /// step 1 -> Feldversuch, temporaer
            /// </summary>
            FeldversuchTemp2 = 682,

            /// <summary>
            /// step 1 -> Feldversuch, temporaer
            /// </summary>
            FeldversuchTemp3 = 683,

            /// <summary>
            /// step 1 -> Feldversuch, temporaer
            /// </summary>
            FeldversuchTemp4 = 684,

            /// <summary>
            /// step 1 -> Feldversuch, temporaer
            /// </summary>
            FeldversuchTemp5 = 685,

            /// <summary>
            /// step 10 -> RTF Editor - immer noch FA
            /// </summary>

            /// <summary>
            /// step 1 -> RTF Editor Start
            /// </summary>
            RTFEditStart = 701,

            /// <summary>
            /// step 1 -> RTF Editor Ende
            /// </summary>
            RTFEditEnde = 702,

            /// <summary>
            /// step 10 -> Mitteilungen an PiAI wann Akse, Vorgang angezeigt wurde step 10 -> 801, 802, 803: Datum & Uhrzeit werden mitgeliefert
            /// </summary>

            /// <summary>
            /// step 1 -> Akte angezeigt in PiAI zurückliefern
            /// </summary>
            AnzeigenAkteName = 801,

            /// <summary>
            /// step 1 -> Vorgang angezeigt in PiAI zurückliefern
            /// </summary>
            AnzeigenVorgangName = 802,

            /// <summary>
            /// step 1 -> entity angezeigt in PiAI zurückliefern
            /// </summary>
            AnzeigenBelegName = 803,

            /// <summary>
            /// step 1 -> Vorgang von einer Akte in andere Akte verschieben
            /// </summary>
            VorgangVerschieben = 804,

            /// <summary>
            /// step 1 -> Refresh des aktuellen Vorgangs in der aufgerufenen Akte.
            /// </summary>
            RefreshVorgangAkteHaupt = 805,

            /// <summary>
            /// step 1 -> InterKomm ProcessEnginePiAI_Done
            /// </summary>
            LetzteNachricht = 806
        }

        #endregion

        #region Declarations

        /// <summary>
        /// The switch name is the key the TraceSwitch looks up in the application's diagnostics
        /// configuration, so the configured level for that one name turns this class's tracing on
        /// or off; the description is only shown alongside it.
        /// </summary>
        private const string TraceSwitchDisplayName = "TraceLevelSwitchIC";
        private const string TraceSwitchDescription = "InterKomm Klasse";

        /// <summary>
        /// Most Trace.WriteLine calls here are wrapped in a TraceVerbose, TraceInfo, TraceWarning
        /// or TraceError check on this switch, so with a low level the message strings are not even
        /// built.
        /// </summary>
        private readonly TraceSwitch generalSwitch = new TraceSwitch(TraceSwitchDisplayName, TraceSwitchDescription);

        /// <summary>
        /// Set by the master and partner constructors and reused by every InterKommStart, so a
        /// start after the child has exited launches the same program with the same arguments
        /// again; the slave constructor leaves it null.
        /// </summary>
        private readonly ProcessStartInfo processStartInfo;
        /// <summary>
        /// Master and slave must be built with the same prefix, because each side derives the pipe
        /// name from it; partner mode never sets it.
        /// </summary>
        private readonly string pipeNamePrefix;
        /// <summary>
        /// Child process handle in master and partner mode; null until InterKommStart launches it,
        /// and set back to null both by CleanUp and by ClientProcess_Exited, which dispose it.
        /// </summary>
        private Process clientProcess;
        /// <summary>
        /// Only one of serverNPStream and clientNPStream is in use, chosen by runIKPmode;
        /// IsConnected, the reader and writer properties and CleanUp all branch on that same mode
        /// to pick it.
        /// </summary>
        private NamedPipeServerStream serverNPStream;
        private NamedPipeClientStream clientNPStream;
        /// <summary>
        /// Built lazily over whichever pipe stream is live and then cached; CleanUp sets both back
        /// to null, so a new connection gets a fresh reader and writer.
        /// </summary>
        private StreamReader streamNPReader;
        private StreamWriter streamNPWriter;
        /// <summary>
        /// Signalled by CallBackWaitConnection when a client attaches to the master's pipe;
        /// InterKommStart waits on it, and CleanUp closes it and sets it to null.
        /// </summary>
        private ManualResetEvent serverNPconnected;
        /// <summary>
        /// Exists only while a SendSync call is waiting; its presence marks that call as
        /// outstanding, and the reader thread sets it when an R reply arrives.
        /// </summary>
        private ManualResetEvent sendSyncManualEvent;
        /// <summary>
        /// Plays the same role for SendSyncWait; while it is non-null, the reader thread delivers
        /// every R reply to SendSyncWait instead of SendSync.
        /// </summary>
        private ManualResetEvent sendSyncWaitManualEvent;
        private string pipeName;
        /// <summary>
        /// The reader loop keeps running while isInterKommRunntimeRunning is true; InterKommStop
        /// clears the flag and joins the thread, and the thread clears it itself on read errors or
        /// when it cannot read.
        /// </summary>
        private Thread interKommRuntimeThread;
        private bool isInterKommRunntimeRunning;
        /// <summary>
        /// Reply slots shared between a waiting sender and the reader thread: the sender seeds the
        /// slot with its caller's returnMessage, and the reader overwrites it with the full reply
        /// text only when that seed is not null.
        /// </summary>
        private string sendSyncReturnMessage;
        private string sendSyncWaitReturnMessage;
        private bool disposed;
        /// <summary>
        /// Decides how characters become bytes in the StreamReader and StreamWriter, so both ends
        /// of a pipe must be built with matching NPmode values to read each other's text.
        /// </summary>
        private readonly Encoding encodingNP;

        private const string ServerNPSystemName = ".";
        private const string PipeNameFormat = "{0}-{1:X8}";

        /// <summary>
        /// Default TimeOut 10000 MilliSekun
        /// </summary>
        private const int PipeConnectTimeOutDefault = 10000;

        /// <summary>
        /// Faktor 2 for Devision PipeConnectTimeOut
        /// </summary>
        private const int PipeConnectServerClientFaktor = 2;

        /// <summary>
        /// Default JoinTime 10000 MilliSekun
        /// </summary>
        private const int JoinWaitTime = 10000;

        /// <summary>
        /// Default WaitTime 30000 MilliSekun
        /// </summary>
        private const int WaitForExitTimeoutDefault = 30000;

        /// <summary>
        /// Used as the pipe's in and out buffer size, as the length of the reader thread's char
        /// buffer and as the StringBuilder's maximum capacity, so a single read yields at most this
        /// many characters.
        /// </summary>
        private const int PipeBufferMessageMaxLenght = 65436;

        /// <summary>
        /// The first character of every pipe message: S is written by SendSync, W by SendSyncWait,
        /// R by ReturnSync and A by SendAsync; the reader thread compares it after upper-casing, so
        /// lower-case letters match too.
        /// </summary>
        public const string PipeModeSync = "S";
        public const string PipeModeSyncWait = "W";
        public const string PipeModeSyncAntwort = "R";
        public const string PipeModeAsync = "A";
        public const string PipeModeInternal = "X";
        /// <summary>
        /// Fields are separated by '!': mode letter, command number padded to three digits, version
        /// padded to four, then free text. For example SendAsync(AFAMcmd.EndeNachricht, 1,
        /// "-ENDE-") writes "A!102!0001!-ENDE-". A command value of 1000 or more would print four
        /// digits and shift the later fields.
        /// </summary>
        public const string PipeMessageFormat = "{0}!{1:000}!{2:0000}!{3}";

        /// <summary>
        /// The SendSyncTimeOut setter clamps a value into the 5000 to 300000 ms range before
        /// subtracting a mode margin; the 10000 default is assigned directly by each constructor,
        /// so it is not reduced by that margin.
        /// </summary>
        public const int SendSyncTimeOutDefault = 10000;
        public const int SendSyncTimeOutMinimum = 5000;
        public const int SendSyncTimeOutMaximum = 300000;

        private int sendSyncTimeOut;
        /// <summary>
        /// Starts at TypeNull, becomes TypeStatusConnected after a successful master or slave
        /// start, and TypeStatusDisConnected on stop or when the reader thread ends;
        /// ClientProcess_Exited and the reader thread's finally block test it before raising a
        /// disconnect.
        /// </summary>
        private InterKommEventArgs.ArgumentType pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeNull;

        /// <summary>
        /// Fixed by the constructor used; the None initializer is always replaced, since each
        /// constructor assigns Master, Slave or Partner.
        /// </summary>
        private readonly IKPmode runIKPmode = IKPmode.None;
        /// <summary>
        /// pipeConnectTimeOut is both the master's wait for a client and the slave's Connect
        /// timeout; pipeServerWaitForConnect is half of it, 10000 / 2 = 5000 ms by default, and is
        /// how long the slave sleeps before connecting.
        /// </summary>
        private int pipeConnectTimeOut = PipeConnectTimeOutDefault;
        private int pipeServerWaitForConnect = PipeConnectTimeOutDefault/PipeConnectServerClientFaktor;

        /// <summary>
        /// How long InterKommStop waits for the child to exit on its own before killing it; 30000
        /// ms unless WaitForExitTimeout is set.
        /// </summary>
        private int waitForExitTimeout = WaitForExitTimeoutDefault;
        /// <summary>
        /// slaveProcessId is this process's id in slave mode and 0 otherwise; masterProcessId is
        /// this process's id in master and partner mode and 0 in slave mode, since unassigned
        /// readonly int fields stay zero.
        /// </summary>
        private readonly int slaveProcessId;
        private readonly int masterProcessId;

        #endregion

        #region InterKomm Events

        /// <summary>
        /// Raised on the reader thread for every A, S and W message with the raw text, header
        /// included; handlers run on that thread, so code that touches a UI has to marshal, and the
        /// next pipe read waits until all handlers return.
        /// </summary>
        public event ReceivedMessageEventHandler ReveivedMessage;

        /// <summary>
        /// Invoked only from the reader thread's dispatch, synchronously, so the time a handler
        /// takes delays reading of every following message, including R replies.
        /// </summary>
        private void OnReveivedMessage(InterKommEventArgs e)
        {
            if (ReveivedMessage != null) ReveivedMessage(this, e);
        }

        /// <summary>
        /// Raised with TypeStatusConnected from InterKommStart and with TypeStatusDisConnected from
        /// InterKommStop, the reader thread's finally block and ClientProcess_Exited, so handlers
        /// can run on the caller's thread, the reader thread or the thread that reports the process
        /// exit.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

        private void OnStatusChanged(InterKommEventArgs e)
        {
            if (StatusChanged != null) StatusChanged(this, e);
        }

        /// <summary>
        /// InterKomm Parent Event with sender and eventHandlerArgs.
        /// </summary>
        public event ParentProzessExitedEventHandler ParentProzessExited;

        /// <summary>
        /// Called only from ClientProcess_Exited with the child Process as sender; it therefore
        /// fires in master and partner mode, the two modes that subscribe that handler.
        /// </summary>
        private void OnParentProzessExited(object sender, EventArgs e)
        {
            if (ParentProzessExited != null) ParentProzessExited(sender, e);
        }

        #endregion

        #region Constructors

        // create IK to start the programm and prepare NamedPipeCommunication
        public InterKomm(string startStartProgrammDirektory, string startProgram, string startProgrammParameter,
                         string startPipePrefixName, NPmode encoding = NPmode.ASCII)
            : this(
                startStartProgrammDirektory, startProgram, startProgrammParameter, false, null, ProcessWindowStyle.Normal,
                startPipePrefixName, encoding)
        {
        }

        // create IK to start the programm and prepare NamedPipeCommunication
        public InterKomm(string startStartProgrammDirektory, string startProgram, string startProgrammParameter,
                         bool startShellExecute, string startVerb, ProcessWindowStyle startWindowsStyle,
                         string startPipePrefixName, NPmode encoding = NPmode.ASCII)
        {
            // Master constructor: records this process's id and prepares, but does not launch, the
            // child; Process.Start happens only in InterKommStart, so no pipe or process exists
            // until then.
            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() RELEASE: " + GetType().Assembly.GetName().Version, "VERBOSE");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() start (Master - Mode)", "VERBOSE");
            }

            // Assigned directly rather than through SendSyncTimeOut, so no mode margin is
            // subtracted: every instance starts at 10000 ms until the property is set.
            sendSyncTimeOut = SendSyncTimeOutDefault;

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm() sendSyncTimeOut=" + sendSyncTimeOut), "VERBOSE");
            }

            pipeNamePrefix = startPipePrefixName;

            runIKPmode = IKPmode.Master;

            // ASCII and None both map to Encoding.ASCII and UTF8 to Encoding.UTF8; any other
            // value, such as an out-of-range cast integer, throws before any process or pipe state
            // is prepared.
            switch (encoding)
            {
                case NPmode.ASCII:
                case NPmode.None:
                    encodingNP = Encoding.ASCII;
                    break;

                case NPmode.UTF8:
                    encodingNP = Encoding.UTF8;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(encoding));
            }

            // The master's own id; after a connect InterKommStart sends it to the child as the
            // text of the StartProcess message.
            masterProcessId = Process.GetCurrentProcess().Id;

            processStartInfo = new ProcessStartInfo {WorkingDirectory = startStartProgrammDirektory};
            // Path.Combine returns startProgram unchanged when it is an absolute path, in which
            // case the directory only sets the child's working directory.
            processStartInfo.FileName = Path.Combine(startStartProgrammDirektory, startProgram);
            processStartInfo.Arguments = startProgrammParameter;

            processStartInfo.WindowStyle = startWindowsStyle;
            processStartInfo.UseShellExecute = startShellExecute;
            // The verb is applied only with shell execute, the only case in which a
            // ProcessStartInfo verb has any effect.
            if (startShellExecute) processStartInfo.Verb = startVerb;

            if (generalSwitch.TraceInfo)
            {
                Trace.WriteLine(("    RunIKPmode:       " + runIKPmode), "INFO");
                Trace.WriteLine(("    PipePrefixName:   " + startPipePrefixName), "INFO");
                Trace.WriteLine(("    WorkingDirectory: " + processStartInfo.WorkingDirectory), "INFO");
                Trace.WriteLine(("    FileName:         " + processStartInfo.FileName), "INFO");
                Trace.WriteLine(("    Arguments:        " + processStartInfo.Arguments), "INFO");
                Trace.WriteLine(("    WindowStyle:      " + processStartInfo.WindowStyle), "INFO");
                Trace.WriteLine(("    UseShellExecute:  " + processStartInfo.UseShellExecute), "INFO");
                if (startShellExecute) Trace.WriteLine(("    Verb:             " + processStartInfo.Verb), "INFO");
                Trace.WriteLine(("    EncodingNP:       " + encodingNP), "INFO");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() ... fertig", "VERBOSE");
            }
        }

        // create IK as slave to prepare access to master NamedPipe
        public InterKomm(string startPipePrefixName, NPmode encoding = NPmode.ASCII)
        {
            // Slave constructor for the child process: it builds no process data and no pipe, and
            // keeps only the prefix, the encoding and its own process id, from which
            // InterKommStart derives the pipe name.
            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() RELEASE: " + GetType().Assembly.GetName().Version, "VERBOSE");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() start (Slave - Mode)", "VERBOSE");
            }

            sendSyncTimeOut = SendSyncTimeOutDefault;

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm() sendSyncTimeOut=" + sendSyncTimeOut), "VERBOSE");
            }

            pipeNamePrefix = startPipePrefixName;

            runIKPmode = IKPmode.Slave;

            switch (encoding)
            {
                case NPmode.ASCII:
                case NPmode.None:
                    encodingNP = Encoding.ASCII;
                    break;

                case NPmode.UTF8:
                    encodingNP = Encoding.UTF8;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(encoding));
            }

            // This id has to equal the id the master received from Process.Start; if it does not,
            // the names differ, Connect times out and InterKommStart returns false.
            slaveProcessId = Process.GetCurrentProcess().Id;

            if (generalSwitch.TraceInfo)
            {
                Trace.WriteLine(("    RunIKPmode:       " + runIKPmode), "INFO");
                Trace.WriteLine(("    PipePrefixName:   " + startPipePrefixName), "INFO");
                Trace.WriteLine(("    EncodingNP:       " + encodingNP), "INFO");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() ... fertig", "VERBOSE");
            }
        }

        // create IK as partner to start a second programm
        public InterKomm(string startStartProgrammDirektory, string startProgram, string startProgrammParameter,
                         bool startShellExecute, ProcessWindowStyle startWindowsStyle, string startVerb,
                         NPmode encoding = NPmode.ASCII)
        {
            // Partner constructor: like the master it prepares a ProcessStartInfo and stores its
            // own id as masterProcessId, but it takes no pipe prefix, so InterKommStart only
            // launches the program and IsConnected stays false. Its parameters put the window
            // style before the verb, the reverse of the master overload.
            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() RELEASE: " + GetType().Assembly.GetName().Version, "VERBOSE");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() start (Partner - Mode)", "VERBOSE");
            }

            sendSyncTimeOut = SendSyncTimeOutDefault;

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm() sendSyncTimeOut=" + sendSyncTimeOut), "VERBOSE");
            }

            runIKPmode = IKPmode.Partner;

            switch (encoding)
            {
                case NPmode.ASCII:
                case NPmode.None:
                    encodingNP = Encoding.ASCII;
                    break;

                case NPmode.UTF8:
                    encodingNP = Encoding.UTF8;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(encoding));
            }

            masterProcessId = Process.GetCurrentProcess().Id;

            processStartInfo = new ProcessStartInfo {WorkingDirectory = startStartProgrammDirektory};
            processStartInfo.FileName = Path.Combine(startStartProgrammDirektory, startProgram);
            processStartInfo.Arguments = startProgrammParameter;

            processStartInfo.WindowStyle = startWindowsStyle;
            processStartInfo.UseShellExecute = startShellExecute;
            // Unlike the master constructor, the verb is assigned even without shell execute; it
            // is traced only when shell execute is on.
            processStartInfo.Verb = startVerb;

            if (generalSwitch.TraceInfo)
            {
                Trace.WriteLine(("    RunIKPmode:       " + runIKPmode), "INFO");
                Trace.WriteLine(("    WorkingDirectory: " + processStartInfo.WorkingDirectory), "INFO");
                Trace.WriteLine(("    FileName:         " + processStartInfo.FileName), "INFO");
                Trace.WriteLine(("    Arguments:        " + processStartInfo.Arguments), "INFO");
                Trace.WriteLine(("    WindowStyle:      " + processStartInfo.WindowStyle), "INFO");
                Trace.WriteLine(("    UseShellExecute:  " + processStartInfo.UseShellExecute), "INFO");
                if (startShellExecute) Trace.WriteLine(("    Verb:             " + processStartInfo.Verb), "INFO");
                Trace.WriteLine(("    EncodingNP:       " + encodingNP), "INFO");
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm() ... fertig", "VERBOSE");
            }
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Liefert bei Ueberschreiten des Speichers die Ressourcen frei.
        /// Normalerweise erfolgt dies durch den "InterKomm.Dispose()", der aber bei Unterschreiten
        /// des Sicherheitsabstands zwischen allozierten und obligatorisch, belegtem Speicher
        /// notbruchmaessig aufgerufen werden wuerde.
        /// </summary>
        ~InterKomm()
        {
            // The finalizer runs InterKommStop and then Dispose(false), which only sets the
            // disposed flag; any pipe and process release happens in the CleanUp calls inside
            // InterKommStop. After Dispose() the finalizer does not run, because of
            // GC.SuppressFinalize.
            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("~InterKomm() start (" + runIKPmode + " - Mode)", "VERBOSE");
            }

            InterKommStop();
            Dispose(false);

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("~InterKomm() ... fertig", "VERBOSE");
            }
        }

        #endregion

        #region Implementation of IDispose

        /// <summary>
        /// Dispose() runs CleanUp but not InterKommStop: no end message is sent and the reader
        /// thread is not joined, and CleanUp kills a child that is still running; InterKommStop
        /// before Dispose gives the ordered shutdown.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            try
            {
                if ((generalSwitch != null) && generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine(("InterKomm.Dispose(" + disposing + ") aufgerufen"), "VERBOSE");
                }

                // The disposed flag makes a second Dispose do nothing beyond tracing.
                if (!disposed)
                {
                    if (disposing)
                    {
                        CleanUp();
                    }
                    disposed = true;
                }

                if ((generalSwitch != null) && generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine(("InterKomm.Dispose(" + disposing + ") beendet"), "VERBOSE");
                }
            }
            catch
                (Exception e)
            {
                if ((generalSwitch != null) && generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.Dispose(" + disposing + "): Exception=" + e), "ERROR");
                }
                // Rethrows after tracing, so an exception from CleanUp, for instance from Kill,
                // reaches the caller of Dispose(); Dispose(false) does not call CleanUp.
                throw;
            }

            if ((generalSwitch != null) && generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm.Dispose(" + disposing + ") ... fertig"), "VERBOSE");
            }
        }

        /// <summary>
        /// Masseinheit: Milliseconds
        /// </summary>
        public int SendSyncTimeOut
        {
            get
            {
                return sendSyncTimeOut;
            }
            set
            {
                // modeR is a margin subtracted after clamping: 0 for the master, 1000 ms for every
                // other mode. In slave mode 3000 becomes 5000 − 1000 = 4000, 20000 becomes 19000
                // and 400000 becomes 299000; in master mode 20000 stays 20000, so a slave stops
                // waiting 1000 ms earlier than a master given the same value.
                int modeR = 0;

                switch (RunIKPmode)
                {
                    case IKPmode.Master:
                        modeR = 0;
                        break;
                    case IKPmode.Slave:
                        modeR = 1000;
                        break;
                    case IKPmode.Partner:
                        modeR = 1000;
                        break;
                    case IKPmode.None:
                        modeR = 1000;
                        break;
                    default:
                        throw new InvalidEnumArgumentException(nameof(RunIKPmode));
                }

                if (value < SendSyncTimeOutMinimum)
                {
                    sendSyncTimeOut = SendSyncTimeOutMinimum - modeR;
                }
                else if (value <= SendSyncTimeOutMaximum)
                {
                    sendSyncTimeOut = value - modeR;
                }
                else
                {
                    sendSyncTimeOut = SendSyncTimeOutMaximum - modeR;
                }
            }
        }

        public IKPmode RunIKPmode
        {
            get
            {
                return runIKPmode;
            }
        }

        public int PipeConnectTimeOut
        {
            get
            {
                return pipeConnectTimeOut;
            }
            set
            {
                // Integer division halves the value for the slave's pre-connect sleep: 10000 gives
                // 5000, 7 gives 3. Both values are read in InterKommStart, so set this first;
                // there is no range check, and a negative value other than -1 makes WaitOne, Sleep
                // or Connect throw ArgumentOutOfRangeException, which InterKommStart turns into
                // false.
                pipeConnectTimeOut = value;
                pipeServerWaitForConnect = pipeConnectTimeOut/PipeConnectServerClientFaktor;
            }
        }

        /// <summary>
        /// Read by InterKommStop while it waits for a master's or partner's child to exit before
        /// killing it; Process.WaitForExit treats -1 as waiting without limit.
        /// </summary>
        public int WaitForExitTimeout
        {
            get
            {
                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine(("InterKomm() WaitForExitTimeout return " + waitForExitTimeout), "VERBOSE");
                }
                return waitForExitTimeout;
            }
            set
            {
                if (generalSwitch.TraceInfo)
                {
                    Trace.WriteLine(("InterKomm() WaitForExitTimeout=" + waitForExitTimeout), "INFO");
                }
                waitForExitTimeout = value;
            }
        }

        public int SlaveProcessId
        {
            get
            {
                return slaveProcessId;
            }
        }

        public int MasterProcessId
        {
            get
            {
                return masterProcessId;
            }
        }

        /// <summary>
        /// Gives 0 whenever no child is running, including slave mode and after
        /// ClientProcess_Exited has set clientProcess to null.
        /// </summary>
        public int ClientProcessId
        {
            get
            {
                return IsClientRunning ? clientProcess.Id : 0;
            }
        }

        /// <summary>
        /// True only between a successful Process.Start and the child's exit; always false in slave
        /// mode, which never starts a process.
        /// </summary>
        public bool IsClientRunning
        {
            get
            {
                return clientProcess != null && !clientProcess.HasExited;
            }
        }

        /// <summary>
        /// Partner and None fall through with false, so in partner mode every send method traces an
        /// error and writes nothing.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                var rc = false;

                switch (runIKPmode)
                {
                    case IKPmode.Master:
                        rc = (serverNPStream != null) && serverNPStream.IsConnected;
                        break;

                    case IKPmode.Slave:
                        rc = (clientNPStream != null) && clientNPStream.IsConnected;
                        break;
                }

                return rc;
            }
        }

        /// <summary>
        /// Built on first access once the pipe is connected and reused afterwards; asked before a
        /// connection it returns null without caching that, so a later call can still build one.
        /// </summary>
        public StreamReader StreamNPReader
        {
            get
            {
                if (streamNPReader != null)
                {
                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.StreamReader streamNPReader bereits Vorhanden", "VERBOSE");
                    }

                    return streamNPReader;
                }

                switch (runIKPmode)
                {
                    case IKPmode.Master:
                        if ((serverNPStream != null) && serverNPStream.IsConnected)
                        {
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.StreamReader streamNPReader neu bauen", "VERBOSE");
                            }
                            streamNPReader = new StreamReader(serverNPStream, encodingNP);
                        }
                        else
                        {
                            if (generalSwitch.TraceInfo)
                            {
                                Trace.WriteLine("InterKomm.StreamReader streamNPReader KEIN neues bauen", "INFO");
                            }
                        }
                        break;
                    case IKPmode.Slave:
                        if ((clientNPStream != null) && clientNPStream.IsConnected)
                        {
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.StreamReader streamNPReader neu bauen", "VERBOSE");
                            }
                            streamNPReader = new StreamReader(clientNPStream, encodingNP);
                        }
                        else
                        {
                            if (generalSwitch.TraceInfo)
                            {
                                Trace.WriteLine("InterKomm.StreamReader streamNPReader KEIN neues bauen", "INFO");
                            }
                        }
                        break;
                }

                return streamNPReader;
            }
        }

        /// <summary>
        /// Same lazy rule as the reader: the first access after connect creates the writer, and all
        /// send methods share it. Each send calls WriteLine and then Flush, and the flush pushes
        /// the buffered text into the pipe.
        /// </summary>
        public StreamWriter StreamNPWriter
        {
            get
            {
                if (streamNPWriter != null) return streamNPWriter;

                switch (runIKPmode)
                {
                    case IKPmode.Master:
                        if ((serverNPStream != null) && serverNPStream.IsConnected)
                        {
                            streamNPWriter = new StreamWriter(serverNPStream, encodingNP);
                        }
                        break;
                    case IKPmode.Slave:
                        if ((clientNPStream != null) && clientNPStream.IsConnected)
                        {
                            streamNPWriter = new StreamWriter(clientNPStream, encodingNP);
                        }
                        break;
                }

                return streamNPWriter;
            }
        }

        /// <summary>
        /// Connects according to mode and returns true on success. Master: starts the child, serves
        /// a one-instance message-mode pipe named after the child's id and waits up to
        /// pipeConnectTimeOut for the connection. Slave: sleeps half that time, then connects as
        /// client. Partner: only starts the program. A caught failure runs CleanUp and returns
        /// false; in master and partner mode a call while the child still runs does nothing and
        /// returns false.
        /// </summary>
        public bool InterKommStart()
        {
            var rc = false;

            try
            {
                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.InterKommStart() start", "VERBOSE");
                }

                switch (runIKPmode)
                {
                    case IKPmode.Master:
                        if ((clientProcess == null) || clientProcess.HasExited)
                        {
                            // Created before the wait for a connection begins, because
                            // CallBackWaitConnection signals this event and only traces an error
                            // when it is null.
                            serverNPconnected = new ManualResetEvent(false);

                            // Process.Start throws Win32Exception when the program cannot be run,
                            // which the catch blocks below turn into CleanUp and false.
                            clientProcess = Process.Start(processStartInfo);
                            // ClientProcess_Exited locks the same Process object, so an exit
                            // during this start-up block is handled only after the block is left.
                            lock (clientProcess)
                            {
                                clientProcess.Exited += ClientProcess_Exited;
                                // Exited is raised only once EnableRaisingEvents is true; from
                                // then on, an exit reaches ClientProcess_Exited unless
                                // InterKommStop unsubscribes first.
                                clientProcess.EnableRaisingEvents = true;

                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStart() Prozess gestartet", "VERBOSE");
                                }

                                // The pipe name is the prefix plus the child's process id as eight
                                // hex digits. For example, prefix "VALVARIA" and id 4660 give
                                // "VALVARIA-00001234". The slave builds the same name from its own id,
                                // so the names only match when the process started here is the one
                                // that constructs the slave InterKomm.
                                pipeName = string.Format(PipeNameFormat, pipeNamePrefix, clientProcess.Id);

                                if (generalSwitch.TraceInfo)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStart() pipeName=" + pipeName, "INFO");
                                }

                                // maxNumberOfServerInstances 1 means a second server stream under
                                // the same name cannot be created while this one exists; both
                                // buffer sizes use PipeBufferMessageMaxLenght.
                                serverNPStream = new NamedPipeServerStream(pipeName,
                                                                           PipeDirection.InOut, 1,
                                                                           PipeTransmissionMode.Message,
                                                                           PipeOptions.Asynchronous,
                                                                           PipeBufferMessageMaxLenght,
                                                                           PipeBufferMessageMaxLenght);

                                // Begins the asynchronous wait and passes this instance as state,
                                // which CallBackWaitConnection casts back to reach
                                // serverNPconnected; the IAsyncResult is kept for
                                // EndWaitForConnection.
                                var result = serverNPStream.BeginWaitForConnection(CallBackWaitConnection, this);

                                // HasExited is checked first, so a child that already died skips
                                // the wait; otherwise WaitOne blocks up to pipeConnectTimeOut,
                                // 10000 ms by default, for the callback's signal. A timeout or a
                                // dead child leads to the else branch and CleanUp, which drops the
                                // pipe and kills the child if it still runs.
                                if (!clientProcess.HasExited && serverNPconnected.WaitOne(pipeConnectTimeOut))
                                {
                                    if (generalSwitch.TraceVerbose)
                                    {
                                        Trace.WriteLine("InterKomm.InterKommStart() Client ist connected", "VERBOSE");
                                    }

                                    // Completes the wait begun above; the callback only signals
                                    // and leaves this call to the starting thread.
                                    serverNPStream.EndWaitForConnection(result);

                                    // A background thread, so it does not keep the process alive
                                    // on exit; its name carries the master's process id as eight
                                    // hex digits.
                                    interKommRuntimeThread = new Thread(InterKommThreadRuntime)
                                        {
                                            IsBackground = true,
                                            Name =
                                                string.Format("InterKommThreadRuntime-{0:X8}", masterProcessId),
                                            Priority = ThreadPriority.Normal
                                        };

                                    // Set before Start, so the reader's while loop does not find
                                    // the flag false and end at once.
                                    isInterKommRunntimeRunning = true;

                                    if (generalSwitch.TraceVerbose)
                                    {
                                        Trace.WriteLine("InterKomm.InterKommStart() Runtime [vor start]", "VERBOSE");
                                    }

                                    interKommRuntimeThread.Start(this);

                                    // A 100 ms pause gives the reader thread time to begin before
                                    // the connected event is raised and the first message is sent.
                                    Thread.Sleep(100);

                                    if (generalSwitch.TraceInfo)
                                    {
                                        Trace.WriteLine("InterKomm.InterKommStart() Runtime [start OK]", "INFO");
                                    }

                                    var ea = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusConnected);

                                    if (generalSwitch.TraceVerbose)
                                    {
                                        Trace.WriteLine(
                                                        "InterKomm.InterKommStart() [A] OnStatusChanged=[...]",
                                                        "VERBOSE");
                                    }
                                    OnStatusChanged(ea);
                                    if (generalSwitch.TraceVerbose)
                                    {
                                        Trace.WriteLine(
                                                        "InterKomm.InterKommStart() [A] OnStatusChanged fertig",
                                                        "VERBOSE");
                                    }

                                    // The first message after connect gives the child the master's
                                    // id, for example "A!011!0001!4321" for id 4321. It goes out
                                    // before pipeStatusIntern becomes Connected, so the field is
                                    // still TypeNull while the StatusChanged handlers above run.
                                    SendAsync(AFAMcmd.StartProcess, 1, masterProcessId.ToString());
                                    pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeStatusConnected;
                                    rc = true;
                                }
                                else
                                {
                                    if (clientProcess.HasExited)
                                    {
                                        if (generalSwitch.TraceError)
                                        {
                                            Trace.WriteLine(
                                                            "InterKomm.InterKommStart() Client ist NICHT connected, weil Prozess nicht (mehr) da",
                                                            "ERROR");
                                        }
                                    }
                                    else
                                    {
                                        if (generalSwitch.TraceError)
                                        {
                                            Trace.WriteLine("InterKomm.InterKommStart() Client ist NICHT connected",
                                                            "ERROR");
                                        }
                                    }
                                    CleanUp();
                                }
                            }
                        }
                        else
                        {
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStart() Prozess war schon gestartet", "VERBOSE");
                            }
                        }
                        break;
                    case IKPmode.Slave:
                        // The slave names the pipe from its own process id, the same id the master
                        // took from Process.Start, so both sides arrive at one name without
                        // exchanging any value.
                        pipeName = string.Format(PipeNameFormat, pipeNamePrefix, slaveProcessId);

                        if (generalSwitch.TraceInfo)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() pipeName=" + pipeName, "INFO");
                        }

                        // With default settings on both sides the slave sleeps 5000 ms, while the
                        // master's 10000 ms wait began at Process.Start; the child's own start-up,
                        // this sleep and the connect must fit in the time that remains.
                        Thread.Sleep(pipeServerWaitForConnect);

                        // Opened for both directions and asynchronously, matching the server's
                        // options; "." is the local machine.
                        clientNPStream = new NamedPipeClientStream(".", pipeName,
                                                                   PipeDirection.InOut,
                                                                   PipeOptions.Asynchronous);

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() clientNPStream gebaut", "VERBOSE");
                        }

                        // Connect waits up to PipeConnectTimeOut and throws TimeoutException when
                        // no server appears, which the catch below turns into CleanUp and false.
                        // ReadMode is set to Message only after connecting, since a client pipe
                        // starts in byte read mode and the mode can be changed only on a connected
                        // pipe.
                        clientNPStream.Connect(PipeConnectTimeOut);
                        clientNPStream.ReadMode = PipeTransmissionMode.Message;

                        if (generalSwitch.TraceInfo)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() Connect zu NamedPipeServer, MessageMode",
                                            "INFO");
                        }

                        // The slave's thread name uses the current tick count in sixteen hex
                        // digits rather than a process id.
                        interKommRuntimeThread = new Thread(InterKommThreadRuntime)
                            {
                                IsBackground = true,
                                Name = string.Format("InterKommThreadRuntime-{0:X16}", DateTime.Now.Ticks),
                                Priority = ThreadPriority.Normal
                            };

                        isInterKommRunntimeRunning = true;

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() Runtime [vor start]", "VERBOSE");
                        }

                        interKommRuntimeThread.Start(this);

                        // A 10 ms pause before the connected event, shorter than the master's 100
                        // ms.
                        Thread.Sleep(10);

                        if (generalSwitch.TraceInfo)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() Runtime [start OK]", "INFO");
                        }

                        var eaSlave = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusConnected);

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() [A] OnStatusChanged=[...]",
                                            "VERBOSE");
                        }
                        OnStatusChanged(eaSlave);
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStart() [A] OnStatusChanged fertig",
                                            "VERBOSE");
                        }

                        // The slave sends nothing on connect; the master's StartProcess message
                        // reaches it through the reader thread as an A message.
                        pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeStatusConnected;
                        rc = true;

                        break;
                    case IKPmode.Partner:
                        // Partner mode shares clientProcess and the Exited handler with the master
                        // but builds no pipe, so pipeStatusIntern stays TypeNull and the program's
                        // exit raises a disconnect event from ClientProcess_Exited.
                        if ((clientProcess == null) || clientProcess.HasExited)
                        {
                            clientProcess = Process.Start(processStartInfo);
                            clientProcess.Exited += ClientProcess_Exited;
                            clientProcess.EnableRaisingEvents = true;

                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStart() Partner Prozess gestartet", "VERBOSE");
                            }

                            rc = true;
                        }
                        break;
                    default:
                        // Thrown inside the try, so the InvalidOperationException catch below
                        // traces it, runs CleanUp and returns false instead of letting it escape.
                        throw new InvalidOperationException("InterKomm.InterKommStart() Illegaler Mode");
                }
            }
            catch
                (TimeoutException toe)
            {
                // Each caught start failure runs CleanUp, which in master mode also kills a child
                // that had already been started.
                rc = false;
                CleanUp();
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStart() TimeoutException: " + toe), "ERROR");
                }
            }
            catch
                (ArgumentOutOfRangeException aooe)
            {
                rc = false;
                CleanUp();
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStart() ArgumentOutOfRangeException: " + aooe), "ERROR");
                }
            }
            catch
                (ObjectDisposedException ode)
            {
                rc = false;
                CleanUp();
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStart() ObjectDisposedException: " + ode), "ERROR");
                }
            }
            catch
                (InvalidOperationException ioe)
            {
                rc = false;
                CleanUp();
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStart() InvalidOperationException: " + ioe), "ERROR");
                }
            }
            catch
                (Win32Exception w32e)
            {
                rc = false;
                CleanUp();
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStart() Win32Exception: " + w32e), "ERROR");
                }
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm.InterKommStart() ... fertig, returns " + rc), "VERBOSE");
            }

            return rc;
        }

        /// <summary>
        /// Ends the link and returns true when the stop completed or there was nothing to stop in
        /// master or slave mode; SystemException and Win32Exception are traced and give false. Each
        /// mode has its own order of steps, shown below.
        /// </summary>
        public bool InterKommStop()
        {
            var rc = false;
            try
            {
                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.InterKommStop() start", "VERBOSE");
                }

                // Set before anything else, so that the reader thread's finally block and
                // ClientProcess_Exited, which both test this field, do not raise their own
                // disconnect; InterKommStop raises one itself below.
                pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeStatusDisConnected;

                switch (runIKPmode)
                {
                    case IKPmode.Master:
                        if ((clientProcess != null) && !clientProcess.HasExited)
                        {
                            // Exited is unhooked first, so the intended shutdown does not run
                            // ClientProcess_Exited, which would raise ParentProzessExited and
                            // dispose clientProcess while this method still uses it.
                            clientProcess.EnableRaisingEvents = false;
                            clientProcess.Exited -= ClientProcess_Exited;

                            // The end message "A!102!0001!-ENDE-" is sent while the pipe is still
                            // open, so the child can leave on its own within waitForExitTimeout;
                            // Kill is only used when it has not.
                            SendAsync(AFAMcmd.EndeNachricht, 1, "-ENDE-");

                            if (!clientProcess.WaitForExit(waitForExitTimeout))
                            {
                                if (generalSwitch.TraceInfo)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() Kill() notwendig", "INFO");
                                }
                                clientProcess.Kill();
                            }
                            else
                            {
                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() WaitForExit() OK", "VERBOSE");
                                }
                            }

                            isInterKommRunntimeRunning = false;

                            // Join waits up to JoinWaitTime, 10000 ms, for the reader to leave its
                            // loop; if it has not, Abort forces it out, which the reader traces as
                            // ThreadAbortException before its finally block runs.
                            if (!interKommRuntimeThread.Join(JoinWaitTime))
                            {
                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() vor hart stoppen", "VERBOSE");
                                }
                                interKommRuntimeThread.Abort();
                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() nach hart stoppen", "VERBOSE");
                                }
                            }
                            else
                            {
                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() nach sanft stoppen", "VERBOSE");
                                }
                            }

                            // Raised before CleanUp, while the pipe objects still exist.
                            var ea = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusDisConnected);

                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() [A] OnStatusChanged=[...]",
                                                "VERBOSE");
                            }
                            OnStatusChanged(ea);
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() [A] OnStatusChanged fertig",
                                                "VERBOSE");
                            }

                            CleanUp();
                            rc = true;
                        }
                        else
                        {
                            // A child that is missing or has already exited counts as stopped and
                            // true is returned; CleanUp is not run on this path.
                            if (generalSwitch.TraceInfo)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() ClientProzess war schon gestopt", "INFO");
                            }
                            rc = true;
                        }
                        break;
                    case IKPmode.Slave:
                        // The slave has no process to end: it clears the flag, joins or aborts the
                        // reader like the master, raises the disconnect event and runs CleanUp. If
                        // InterKommStart never created the thread, Join throws
                        // NullReferenceException, which the SystemException catch turns into
                        // false.
                        isInterKommRunntimeRunning = false;
                        if (!interKommRuntimeThread.Join(JoinWaitTime))
                        {
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() vor hart stoppen", "VERBOSE");
                            }
                            interKommRuntimeThread.Abort();
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() nach hart stoppen", "VERBOSE");
                            }
                        }
                        else
                        {
                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine("InterKomm.InterKommStop() nach sanft stoppen", "VERBOSE");
                            }
                        }

                        var ea1 = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusDisConnected);

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStop() [A] OnStatusChanged=[...]",
                                            "VERBOSE");
                        }
                        OnStatusChanged(ea1);
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommStop() [A] OnStatusChanged fertig",
                                            "VERBOSE");
                        }

                        CleanUp();
                        rc = true;
                        break;
                    case IKPmode.Partner:
                        // Partner mode sends no message: it waits up to waitForExitTimeout for the
                        // program to end by itself and kills it afterwards, without CleanUp, so
                        // the Process object stays in clientProcess.
                        if ((clientProcess != null) && !clientProcess.HasExited)
                        {
                            clientProcess.EnableRaisingEvents = false;
                            clientProcess.Exited -= ClientProcess_Exited;

                            if (!clientProcess.WaitForExit(waitForExitTimeout))
                            {
                                if (generalSwitch.TraceInfo)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() Kill() notwendig", "INFO");
                                }
                                clientProcess.Kill();
                            }
                            else
                            {
                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine("InterKomm.InterKommStop() WaitForExit() OK", "VERBOSE");
                                }
                            }
                        }
                        break;
                    default:
                        throw new InvalidOperationException("InterKomm.InterKommStop() Illegaler Mode");
                }
            }
            catch
                (Win32Exception w32e)
            {
                rc = false;
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStop() Win32Exception: " + w32e), "ERROR");
                }
            }
            catch
                (SystemException se)
            {
                // SystemException also covers InvalidOperationException from Kill on a process
                // that has just exited and the exceptions of Join and Abort; none of them leave
                // this method, which reports false.
                rc = false;
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.InterKommStop() SystemException: " + se), "ERROR");
                }
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine(("InterKomm.InterKommStop() ... fertig, returns " + rc), "VERBOSE");
            }

            return rc;
        }

        /// <summary>
        /// Fire-and-forget: writes one formatted A line and returns without waiting for the peer.
        /// Without a connection or writer it only traces an error, so the caller gets no signal; an
        /// IOException from a broken pipe is traced and swallowed, while any other exception is
        /// rethrown.
        /// </summary>
        public void SendAsync(AFAMcmd cmd, int version, string message)
        {
            try
            {
                var messageSB = new StringBuilder();
                // The cast gives the enum's number, so AFAMcmd.TestSyncCall is written as "014" in
                // the command field.
                messageSB.AppendFormat(PipeMessageFormat, PipeModeAsync, (int) cmd, version, message);

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendAsync()", "VERBOSE");
                }

                if (IsConnected)
                {
                    if (StreamNPWriter != null)
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine(("InterKomm.SendAsync() WriteLine(" + messageSB + ")"), "VERBOSE");
                        }

                        StreamNPWriter.WriteLine(messageSB.ToString());
                        StreamNPWriter.Flush();

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendAsync() WriteLine() fertig", "VERBOSE");
                        }
                    }
                    else
                    {
                        if (generalSwitch.TraceError)
                        {
                            Trace.WriteLine("InterKomm.SendAsync() StreamWriter nicht vorhanden!!!!!", "ERROR");
                        }
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendAsync() PIPE ist nicht verbunden!!!!!", "ERROR");
                    }
                }

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendAsync() ... beendet", "VERBOSE");
                }
            }
            catch
                (IOException ioe)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendAsync() IOException=" + ioe), "ERROR");
                }
            }
            catch
                (Exception e)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendAsync() Exception=" + e), "ERROR");
                }
                throw;
            }
        }

        /// <summary>
        /// Writes one S line and blocks the calling thread until the reader thread sets
        /// sendSyncManualEvent for an R reply or sendSyncTimeOut passes. It returns true with the
        /// full reply text, header included such as "R!014!0001!OK", or false with an "ERROR: ..."
        /// text. Only the reader thread receives replies, so a call from inside a ReveivedMessage
        /// handler blocks that thread and always times out.
        /// </summary>
        public bool SendSync(AFAMcmd cmd, int version, string message, ref string returnMessage)
        {
            try
            {
                var messageSB = new StringBuilder();
                messageSB.AppendFormat(PipeMessageFormat, PipeModeSync, (int) cmd, version, message);

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendSync()", "VERBOSE");
                }

                // A non-null event means another SendSync is waiting; this call then throws
                // NotSupportedException, which the general catch below rethrows after replacing
                // returnMessage with its own error text.
                if (sendSyncManualEvent == null)
                {
                    sendSyncManualEvent = new ManualResetEvent(false);
                    // The caller's returnMessage seeds the reply slot: the reader stores a reply
                    // only when the slot is not null, so a caller passing null gets true back with
                    // returnMessage still null.
                    sendSyncReturnMessage = returnMessage;

                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine(
                                        "InterKomm.SendSync() Event angelegt, sendSyncReturnMessage belegt",
                                        "VERBOSE");
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSync() Parallele SendSync() sind nicht unterstützt!",
                                        "ERROR");
                    }
                    returnMessage = "ERROR: Parallele SendSync() sind nicht unterstützt!";
                    throw new NotSupportedException("Parallele SendSync() sind nicht unterstützt!");
                }

                if (IsConnected)
                {
                    if (StreamNPWriter != null)
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine(("InterKomm.SendSync() WriteLine(" + messageSB + ")"), "VERBOSE");
                        }

                        StreamNPWriter.WriteLine(messageSB.ToString());
                        StreamNPWriter.Flush();

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendSync() WriteLine() fertig", "VERBOSE");
                        }

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendSync() vor dem Warten auf Antwort!!!!",
                                            "VERBOSE");
                        }

                        // The event is created per call and closed in finally, so a reply arriving
                        // after a timeout finds no event and an empty slot, and the reader traces
                        // and drops it.
                        if (sendSyncManualEvent.WaitOne(sendSyncTimeOut))
                        {
                            returnMessage = sendSyncReturnMessage;

                            if (generalSwitch.TraceVerbose)
                            {
                                Trace.WriteLine(("InterKomm.SendSync() Antwort=[" + returnMessage + "]"),
                                                "VERBOSE");
                            }
                            return true;
                        }

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendSync() keine Antwort => return false", "VERBOSE");
                        }
                        // The seconds shown come from integer division: the default 10000 gives
                        // "10Sekunden", and 4500 would show as 4.
                        returnMessage = "ERROR: Timeout, keine Antwort erhalten (SendSyncTimeout=" +
                                        (sendSyncTimeOut/1000) + "Sekunden)";
                        return false;
                    }

                    // Connected but without a writer: control leaves the try, the finally clears
                    // state and the method returns false with returnMessage as the caller passed
                    // it.
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSync() StreamWriter nicht vorhanden!!!!!", "ERROR");
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSync() PIPE ist nicht verbunden!!!!!", "ERROR");
                    }
                    returnMessage = "ERROR: PIPE ist nicht verbunden";
                    return false;
                }
            }
            catch
                (IOException ioe)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendSync() IOException=" + ioe), "ERROR");
                }
                returnMessage = "ERROR: Fehler in SendSync() e: " + ioe.Message;
            }
            catch
                (Exception e)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendSync() Exception=" + e), "ERROR");
                }
                returnMessage = "ERROR: Fehler in SendSync() e: " + e.Message;
                throw;
            }
            finally
            {
                // Runs on every path and resets the event and reply slot, so the next SendSync
                // finds no outstanding call.
                if (sendSyncManualEvent != null)
                {
                    sendSyncManualEvent.Close();
                    sendSyncManualEvent = null;
                }
                sendSyncReturnMessage = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendSync() ... fertig", "VERBOSE");
                }
            }
            return false;
        }

        /// <summary>
        /// Like SendSync but with a W header and no timeout: WaitOne(-1) blocks until the reader
        /// thread sets sendSyncWaitManualEvent, so if the peer never answers or the reader thread
        /// has ended, the call does not return. It throws NotSupportedException while a SendSync is
        /// waiting, because that call's event is the one it tests.
        /// </summary>
        public bool SendSyncWait(AFAMcmd cmd, int version, string message, ref string returnMessage)
        {
            try
            {
                var messageSB = new StringBuilder();
                messageSB.AppendFormat(PipeMessageFormat, PipeModeSyncWait, (int) cmd, version, message);

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendSyncWait()", "VERBOSE");
                }

                if (sendSyncManualEvent == null)
                {
                    sendSyncWaitManualEvent = new ManualResetEvent(false);
                    // Same seeding rule as SendSync: a null returnMessage means the reply text is
                    // not kept, and the call returns true with null.
                    sendSyncWaitReturnMessage = returnMessage;

                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine(
                                        "InterKomm.SendSyncWait() Event angelegt, sendSyncWaitReturnMessage belegt",
                                        "VERBOSE");
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSyncWait() Parallele SendSync() sind nicht unterstützt!",
                                        "ERROR");
                    }
                    returnMessage = "ERROR: Parallele SendSyncWait() sind nicht unterstützt!";
                    throw new NotSupportedException("Parallele SendSyncWait() sind nicht unterstützt!");
                }

                if (IsConnected)
                {
                    if (StreamNPWriter != null)
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine(("InterKomm.SendSyncWait() WriteLine(" + messageSB + ")"),
                                            "VERBOSE");
                        }

                        StreamNPWriter.WriteLine(messageSB.ToString());
                        StreamNPWriter.Flush();

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendSyncWait() WriteLine() fertig", "VERBOSE");
                        }

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.SendSyncWait() vor dem Warten auf Antwort!!!!",
                                            "VERBOSE");
                        }

                        // -1 is Timeout.Infinite.
                        sendSyncWaitManualEvent.WaitOne(-1);

                        returnMessage = sendSyncWaitReturnMessage;

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine(
                                            ("InterKomm.SendSyncWait() Antwort=[" + returnMessage + "]"),
                                            "VERBOSE");
                        }
                        return true;
                    }

                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSyncWait() StreamWriter nicht vorhanden!!!!!", "ERROR");
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.SendSyncWait() PIPE ist nicht verbunden!!!!!", "ERROR");
                    }
                    returnMessage = "ERROR: PIPE ist nicht verbunden";
                    return false;
                }
            }
            catch
                (IOException ioe)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendSyncWait() IOException=" + ioe), "ERROR");
                }
                returnMessage = "ERROR: Fehler in SendSyncWait() e: " + ioe.Message;
            }
            catch
                (Exception e)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.SendSyncWait() Exception=" + e), "ERROR");
                }
                returnMessage = "ERROR: Fehler in SendSyncWait() e: " + e.Message;
                throw;
            }
            finally
            {
                // Clearing the event sends later R replies back to the SendSync path in the reader
                // thread.
                if (sendSyncWaitManualEvent != null)
                {
                    sendSyncWaitManualEvent.Close();
                    sendSyncWaitManualEvent = null;
                }
                sendSyncWaitManualEvent = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.SendSyncWait() ... fertig", "VERBOSE");
                }
            }
            return false;
        }

        /// <summary>
        /// Answers an S or W message from the peer by writing an R line, which the peer's reader
        /// thread hands to its waiting SendSync or SendSyncWait. Replies carry no request id: the
        /// peer treats the next R line as the answer to whatever call it has waiting, and the
        /// command and version given here are only copied into the text.
        /// </summary>
        public void ReturnSync(AFAMcmd cmd, int version, string message)
        {
            try
            {
                var messageSB = new StringBuilder();
                messageSB.AppendFormat(PipeMessageFormat, PipeModeSyncAntwort, (int) cmd, version, message);

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.ReturnSync()", "VERBOSE");
                }

                if (IsConnected)
                {
                    if (StreamNPWriter != null)
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine(("InterKomm.ReturnSync() WriteLine(" + messageSB + ")"), "VERBOSE");
                        }

                        StreamNPWriter.WriteLine(messageSB.ToString());
                        StreamNPWriter.Flush();

                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.ReturnSync() WriteLine() fertig", "VERBOSE");
                        }
                    }
                    else
                    {
                        if (generalSwitch.TraceError)
                        {
                            Trace.WriteLine("InterKomm.ReturnSync() StreamWriter nicht vorhanden!!!!!", "ERROR");
                        }
                    }
                }
                else
                {
                    if (generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.ReturnSync() PIPE ist nicht verbunden!!!!!", "ERROR");
                    }
                }

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.ReturnSync() ... beendet", "VERBOSE");
                }
            }
            catch (IOException ioe)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.ReturnSync() IOException=" + ioe), "ERROR");
                }
            }
            catch
                (Exception e)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(("InterKomm.ReturnSync() Exception=" + e), "ERROR");
                }
                throw;
            }
        }

        #endregion

        #region Private ProcessPipe things

        /// <summary>
        /// Releases the pipe objects and the child process and sets each field to null, so calling
        /// it again does nothing more. Readers, writers and streams are closed and disposed only
        /// while IsConnected is true; once serverNPStream or clientNPStream is nulled, IsConnected
        /// reports false for that mode, so the reader and writer are handled first while the stream
        /// still exists. A child still running is killed.
        /// </summary>
        private void CleanUp()
        {
            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm.CleanUp() start", "VERBOSE");
            }

            if (streamNPReader != null)
            {
                if (IsConnected)
                {
                    streamNPReader.Close();
                    streamNPReader.Dispose();
                }
                streamNPReader = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C1] streamNPReader", "VERBOSE");
                }
            }

            if (streamNPWriter != null)
            {
                if (IsConnected)
                {
                    streamNPWriter.Close();
                    streamNPWriter.Dispose();
                }
                streamNPWriter = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C2] streamNPWriter", "VERBOSE");
                }
            }

            if (serverNPStream != null)
            {
                if (IsConnected)
                {
                    // Disconnect ends the client's session before the server stream is disposed.
                    serverNPStream.Disconnect();
                    serverNPStream.Dispose();
                }
                serverNPStream = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C3] serverNPStream", "VERBOSE");
                }
            }

            if (clientNPStream != null)
            {
                if (IsConnected)
                {
                    clientNPStream.Close();
                    clientNPStream.Dispose();
                }
                clientNPStream = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C4] clientNPStream", "VERBOSE");
                }
            }

            // Once this field is null, a late CallBackWaitConnection traces an error instead of
            // signalling.
            if (serverNPconnected != null)
            {
                serverNPconnected.Close();
                serverNPconnected = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C5] serverNPconnected", "VERBOSE");
                }
            }

            // Every CleanUp path, including Dispose and failed starts, therefore ends a child that
            // has not exited yet.
            if (clientProcess != null)
            {
                if (!clientProcess.HasExited)
                {
                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.CleanUp() [C6] -> clientProcess.Kill()", "VERBOSE");
                    }
                    clientProcess.Kill();
                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.CleanUp() [C6]    clientProcess.Kill() ->", "VERBOSE");
                    }
                }

                clientProcess.Close();
                clientProcess.Dispose();
                clientProcess = null;

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CleanUp() [C6] clientProcess", "VERBOSE");
                }
            }

            if (generalSwitch.TraceVerbose)
            {
                Trace.WriteLine("InterKomm.CleanUp() ... fertig", "VERBOSE");
            }
        }

        /// <summary>
        /// Static completion callback for BeginWaitForConnection, run on an I/O thread; it only
        /// signals serverNPconnected and leaves EndWaitForConnection to InterKommStart, which waits
        /// for that signal.
        /// </summary>
        private static void CallBackWaitConnection(IAsyncResult result)
        {
            var ik = result.AsyncState as InterKomm;

            if (ik != null)
            {
                if (ik.generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.CallBackWaitConnection() start", "VERBOSE");
                }

                if (ik.serverNPconnected != null)
                {
                    ik.serverNPconnected.Set();
                }
                else
                {
                    if (ik.generalSwitch.TraceError)
                    {
                        Trace.WriteLine("InterKomm.CallBackWaitConnection() serverNPconnected war null !!!!",
                                        "ERROR");
                    }
                }

                if (ik.generalSwitch.TraceInfo)
                {
                    Trace.WriteLine(
                                    "InterKomm.CallBackWaitConnection() ... fertig, connected signalisiert",
                                    "INFO");
                }
            }
            else
            {
                // Not gated by the switch, so this line is traced whatever level is configured.
                Trace.WriteLine("InterKomm.CallBackWaitConnection() IAsyncResult war vom Type=" + result.GetType(),
                                "ERROR");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when a master's or partner's child exits while still
        /// subscribed; InterKommStop unsubscribes before its own shutdown. It raises
        /// ParentProzessExited with the Process as sender, reads the exit code for tracing, and in
        /// finally disposes clientProcess and sets it to null, so IsClientRunning turns false.
        /// </summary>
        private void ClientProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                var p = sender as Process;

                if (p != null)
                {
                    lock (p)
                    {
                        OnParentProzessExited(sender, e);

                        // ExitCode is read after the ParentProzessExited handlers have run and
                        // before the Process object is disposed in finally.
                        int exitCode = p.ExitCode; // process exit code
                        p.EnableRaisingEvents = false;
                        // A new delegate instance still removes the earlier subscription, because
                        // delegates compare equal by target and method.
                        p.Exited -= new EventHandler(ClientProcess_Exited);

                        if (generalSwitch.TraceInfo)
                        {
                            Trace.WriteLine("InterKomm.ClientProcess_Exited() exited, ExitCode=" + exitCode, "INFO");
                        }
                    }
                }
                else
                {
                    if (generalSwitch.TraceWarning)
                    {
                        Trace.WriteLine("InterKomm.ClientProcess_Exited() Object war vom Type=" + sender.GetType(),
                                        "WARNING");
                    }
                }
            }
            catch
                (Exception exc)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine("InterKomm.ClientProcess_Exited() Exception: " + exc, "ERROR");
                }
            }
            finally
            {
                if (clientProcess != null)
                {
                    clientProcess.Dispose();
                    clientProcess = null;
                }

                // A child that exits before any connect or stop still reports a disconnect once;
                // after a connect, the runtime thread's finally block reports the broken pipe.
                if (pipeStatusIntern == InterKommEventArgs.ArgumentType.TypeNull)
                {
                    pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeStatusDisConnected;
                    var ea = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusDisConnected);

                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.ClientProcess_Exited() OnStatusChanged=[...]", "VERBOSE");
                    }
                    OnStatusChanged(ea);
                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.ClientProcess_Exited() OnStatusChanged fertig", "VERBOSE");
                    }
                }
            }
        }

        /// <summary>
        /// Reader loop on the background thread. Each Read fills the buffer with the characters
        /// available and the result is treated as one message, dispatched by its first letter: A, S
        /// and W raise ReveivedMessage, and R completes a waiting SendSync or SendSyncWait. The
        /// loop ends when the flag is cleared, when the reader is missing or the pipe is not
        /// connected, or when a read or handler throws.
        /// </summary>
        private void InterKommThreadRuntime(object obj)
        {
            try
            {
                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.InterKommThreadRuntime()", "VERBOSE");
                }

                // The reader is fetched once; if it is null because the pipe is not connected, the
                // outer loop clears the flag on its first pass and the thread ends.
                var sr = StreamNPReader;
                var messageReadBuffer = new char[PipeBufferMessageMaxLenght];
                int messageReadBufferMaxLen = messageReadBuffer.Length;
                // The builder's maximum capacity equals the buffer length, so appending a full
                // read stays within it.
                var messageSB = new StringBuilder(0, messageReadBufferMaxLen);

                while (isInterKommRunntimeRunning)
                {
                    if (IsConnected && (sr != null))
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommThreadRuntime() vor lesen von der Pipe", "VERBOSE");
                        }

                        try
                        {
                            int messageReadLen;
                            // Read returns 0 at the end of the stream, which leaves this inner
                            // loop; the flag is checked before each read, but clearing it does not
                            // interrupt a Read that is already blocking.
                            while (isInterKommRunntimeRunning &&
                                   ((messageReadLen = sr.Read(messageReadBuffer, 0, messageReadBufferMaxLen)) > 0))
                            {
                                // WriteLine appends Environment.NewLine, "\r\n" on Windows; when
                                // the read ends in '\n' two characters are dropped. For
                                // "A!011!0001!4321\r\n" that leaves 15 characters of message.
                                if (messageReadBuffer[messageReadLen - 1] == '\n') messageReadLen -= 2;

                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine(
                                                    ("InterKomm.InterKommThreadRuntime() messageReadLen=" +
                                                     messageReadLen),
                                                    "VERBOSE");
                                }

                                messageSB.Length = 0;
                                messageSB.Append(messageReadBuffer, 0, messageReadLen);

                                var messageText = messageSB.ToString();
                                // Eleven characters is a bare header such as "A!011!0001!" with
                                // empty text; any text of 11 or fewer characters gets "ERROR -
                                // keine Message" appended, which also guarantees Substring(0, 1)
                                // below has a character to take.
                                if (messageText.Length <= 11)
                                {
                                    messageText += "ERROR - keine Message";
                                }

                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine(
                                                    (
                                                        "InterKomm.InterKommThreadRuntime() nachrichtText.Length=" +
                                                        messageText.Length),
                                                    "VERBOSE");
                                }

                                if (generalSwitch.TraceVerbose)
                                {
                                    Trace.WriteLine(
                                                    ("InterKomm.InterKommThreadRuntime() nachrichtText=[" +
                                                     messageText + "]"), "VERBOSE");
                                }

                                // Upper-casing makes the mode letter case-insensitive, so "a!..."
                                // is handled as an A message.
                                switch (messageText.Substring(0, 1).ToUpper())
                                {
                                        #region Async - Message

                                    case PipeModeAsync:
                                        {
                                            var nrwea = new InterKommEventArgs(messageText);

                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [A] OnReveivedMessage=[...]",
                                                                "VERBOSE");
                                            }
                                            OnReveivedMessage(nrwea);
                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [A] OnReveivedMessage fertig",
                                                                "VERBOSE");
                                            }
                                            break;
                                        }

                                        #endregion

                                        #region Sync - Message

                                    // S and W messages are raised the same way as A; the letter
                                    // stays in the text, so the handler can tell that the sender
                                    // is waiting for a ReturnSync.
                                    case PipeModeSync:
                                        {
                                            var nrwea = new InterKommEventArgs(messageText);

                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [S] OnReveivedMessage=[...]",
                                                                "VERBOSE");
                                            }
                                            OnReveivedMessage(nrwea);
                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [S] OnReveivedMessage fertig",
                                                                "VERBOSE");
                                            }
                                            break;
                                        }

                                        #endregion

                                        #region Sync - Message

                                    case PipeModeSyncWait:
                                        {
                                            var nrwea = new InterKommEventArgs(messageText);

                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [W] OnReveivedMessage=[...]",
                                                                "VERBOSE");
                                            }
                                            OnReveivedMessage(nrwea);
                                            if (generalSwitch.TraceVerbose)
                                            {
                                                Trace.WriteLine(
                                                                "InterKomm.InterKommThreadRuntime() [W] OnReveivedMessage fertig",
                                                                "VERBOSE");
                                            }
                                            break;
                                        }

                                        #endregion

                                        #region Sync - Antwort

                                    // An R reply goes to SendSyncWait while its event exists and
                                    // to SendSync otherwise. In both cases the text is stored only
                                    // when the waiting call seeded a non-null slot, and the event
                                    // is set whenever it exists, so the caller wakes even when the
                                    // text is discarded; with no call waiting the reply is
                                    // dropped.
                                    case PipeModeSyncAntwort:

                                        if (sendSyncWaitManualEvent == null)
                                        {
                                            if (sendSyncReturnMessage != null)
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] Antwort weitergeben",
                                                                    "VERBOSE");
                                                }
                                                // The text is stored before Set, because the waiting
                                                // thread reads the slot right after its WaitOne
                                                // returns.
                                                sendSyncReturnMessage = messageText;
                                            }
                                            else
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] KEINE Antwort weitergegeben",
                                                                    "VERBOSE");
                                                }
                                            }

                                            if (sendSyncManualEvent != null)
                                            {
                                                sendSyncManualEvent.Set();

                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] Event ausgelöst",
                                                                    "VERBOSE");
                                                }
                                            }
                                            else
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] KEIN Event ausgelöst",
                                                                    "VERBOSE");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (sendSyncWaitReturnMessage != null)
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] Antwort weitergeben",
                                                                    "VERBOSE");
                                                }
                                                sendSyncWaitReturnMessage = messageText;
                                            }
                                            else
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] KEINE Antwort weitergegeben",
                                                                    "VERBOSE");
                                                }
                                            }

                                            if (sendSyncWaitManualEvent != null)
                                            {
                                                sendSyncWaitManualEvent.Set();

                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] Event ausgelöst",
                                                                    "VERBOSE");
                                                }
                                            }
                                            else
                                            {
                                                if (generalSwitch.TraceVerbose)
                                                {
                                                    Trace.WriteLine(
                                                                    "InterKomm.InterKommThreadRuntime() [R] KEIN Event ausgelöst",
                                                                    "VERBOSE");
                                                }
                                            }
                                        }
                                        break;

                                        #endregion

                                        #region Internal  - Outbound

                                    // Mode X and any unknown mode letter throw. The general catch
                                    // below traces them and ends the runtime thread, not the process.
                                    case PipeModeInternal:
                                        throw new NotImplementedException("Type [X] noch nicht implementiert");

                                        #endregion

                                    default:
                                        throw
                                            new NotImplementedException("Type [" +
                                                                        messageText.Substring(0, 1) +
                                                                        "] noch nicht implementiert");
                                }
                            }
                        }
                        catch
                            (IOException ioe)
                        {
                            // A broken pipe shows up here as IOException; clearing the flag ends
                            // the outer loop, and the finally block reports the disconnect.
                            if (generalSwitch.TraceError)
                            {
                                Trace.WriteLine(("InterKomm.InterKommThreadRuntime() IOException=" + ioe), "ERROR");
                            }
                            isInterKommRunntimeRunning = false;
                        }
                    }
                    else
                    {
                        if (generalSwitch.TraceVerbose)
                        {
                            Trace.WriteLine("InterKomm.InterKommThreadRuntime() kann nicht von der Pipe lesen",
                                            "VERBOSE");
                        }
                        // Without a reader or a connection the flag is cleared, so the outer loop
                        // stops instead of repeating the check.
                        isInterKommRunntimeRunning = false;
                    }
                }
            }
            catch (ObjectDisposedException ode)
            {
                // Reached when the reader or the pipe stream under it was disposed, for example by
                // CleanUp, while the loop was still using it.
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(
                                    "InterKomm.InterKommThreadRuntime() ObjectDisposedException e " +
                                    ode.Message, "ERROR");
                }
            }
            catch
                (ThreadAbortException tae)
            {
                // Comes from InterKommStop's Abort after a Join that timed out; the runtime raises
                // it again at the end of this catch, but the finally block below still runs first.
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(
                                    "InterKomm.InterKommThreadRuntime() OK, ThreadAbortException e " + tae.Message,
                                    "ERROR");
                }
            }
            catch
                (ThreadInterruptedException tie)
            {
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine(
                                    "InterKomm.InterKommThreadRuntime() OK, ThreadInterruptedException e " +
                                    tie.Message, "ERROR");
                }
            }
            catch
                (Exception e)
            {
                // Any other exception ends the thread here, including one thrown by a
                // ReveivedMessage handler, since the inner try around the dispatch only catches
                // IOException; a failing handler therefore ends the link.
                if (generalSwitch.TraceError)
                {
                    Trace.WriteLine("InterKomm.InterKommThreadRuntime() Exception e " + e.Message, "ERROR");
                }
            }
            finally
            {
                if (generalSwitch.TraceInfo)
                {
                    Trace.WriteLine("InterKomm.InterKommThreadRuntime() setze isInterKommRunntimeRunning=false",
                                    "INFO");
                }
                isInterKommRunntimeRunning = false;

                // A disconnect event is raised here unless InterKommStop has already set the status
                // to DisConnected: a pipe that breaks after a successful start (Connected) or before
                // any start (TypeNull) is reported once.
                if (pipeStatusIntern != InterKommEventArgs.ArgumentType.TypeStatusDisConnected)
                {
                    pipeStatusIntern = InterKommEventArgs.ArgumentType.TypeStatusDisConnected;
                    var ea = new InterKommEventArgs(InterKommEventArgs.ArgumentType.TypeStatusDisConnected);

                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.InterKommThreadRuntime() OnStatusChanged=[...]", "VERBOSE");
                    }
                    OnStatusChanged(ea);

                    if (generalSwitch.TraceVerbose)
                    {
                        Trace.WriteLine("InterKomm.InterKommThreadRuntime() OnStatusChanged fertig", "VERBOSE");
                    }
                }

                if (generalSwitch.TraceVerbose)
                {
                    Trace.WriteLine("InterKomm.InterKommThreadRuntime() ... beendet", "VERBOSE");
                }
            }
        }

        #endregion
    }
}
