using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Shared MEF export, so every importer gets this one client and its four event subscriptions
    /// exist at most once per container.
    /// </summary>
    [Export(typeof(INFEIPClient))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFEIPClient : NFController, INFEIPClient
    {
        private bool _Disposed; //ob dieses Objekt schon entsorgt wurde
        /// <summary>
        /// Default port; used as is when EIPPORT is unset or does not parse as an integer.
        /// </summary>
        private readonly int _EibPortNumber = 11000;  //Port für Kommandosatzkommunikation mit eIP
        private IPEndPoint _RemoteEndpoint; //Kommunikationsendpunkt eIP
        private readonly JavaScriptSerializer _JsonSerializer;

        /// <summary>
        /// Does nothing unless the machine-level USEEIP variable equals "true"; then the serializer
        /// stays null and every command serializes to an empty string.
        /// </summary>
        public NFEIPClient()
        {
            if (NFIntegrationContext.EIP)  //Kommunikation eIP ist aktiviert
            {
                SubscribeToEvents();  //Eventhandling initialisieren

                // EIPPORT is read at process level, while USEEIP is read at machine level.
                if (Environment.GetEnvironmentVariable(NFIntegrationContext.ENV_EIPPORT_VARNAME, EnvironmentVariableTarget.Process) != null) //Kommunikationsport eIP entsprechend einstellen
                {
                    try
                    {
                        // Int32.Parse throws on text such as "abc" or on values beyond Int32; the
                        // empty catch keeps the port already set.
                        _EibPortNumber = Int32.Parse(Environment.GetEnvironmentVariable(NFIntegrationContext.ENV_EIPPORT_VARNAME,EnvironmentVariableTarget.Process));
                    }
                    catch //Bei Fehler Standardport verwenden
                    { }
                }

                // Any exception here is rethrown unchanged, so a failing DNS lookup aborts
                // construction of the whole export.
                try  //Kommunikationsendpunkt eIP parametrieren - nicht abfangen, da sonst ganzes Modul in das catch-Statement der Initialize-Methode geht und alles andere auch nicht funktioniert           
                {
                    // An empty host name resolves the local machine, so the endpoint is the first
                    // IPv4 address of this host, not loopback.
                    IPHostEntry ipHostInfo = Dns.GetHostEntry(String.Empty);
                    if (ipHostInfo.AddressList.Length > 0)
                    {
                        IPAddress ipAddress = ipHostInfo.AddressList.FirstOrDefault(n => n.AddressFamily == AddressFamily.InterNetwork); //only IPv4

                        // With no IPv4 address the endpoint stays null, and the first Connect in
                        // Send fails and falls through to the loopback attempt.
                        if (ipAddress != null)
                            _RemoteEndpoint = new IPEndPoint(ipAddress, _EibPortNumber);
                        else
                            _RemoteEndpoint = null;
                        
                    }

                    // Created only after the lookup succeeds; if the lookup throws, the
                    // constructor does not complete.
                    _JsonSerializer = new JavaScriptSerializer();
                }
                catch(Exception)//Fehler wird in der Initialize-Methode abgearbeitet
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Unsubscribes only once and only when EIP is still active; if the variable changed since
        /// construction, the subscriptions are left in place.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing && NFIntegrationContext.EIP)
                {
                    UnsubscribeFromEvents();  // Eventsbehandlung kündigen
                }
            }

            _Disposed = true;

            // The base class is disposed after this class's own cleanup, and on every call, even a
            // repeated one.
            base.Dispose(disposing);  // must be last
        }

        //Erlaubt den Zugriff auf die MEF-Container-Instanz
        [Import]
        public CompositionContainer MefContainer { get; set; }

        /// <summary>
        /// Die eigentliche Sendefunktion. Es wird ein zu sendender Text und die Buffergröße für die Antwortnachricht angegeben.
        /// 
        /// Wird aus einem beliebigen Thread heraus ausgeführt.
        /// </summary>
        private String Send(String Message, int AnswerBufferLength = 1024)
        {
            // Runs on Prism background threads and can run concurrently; both attempts write the
            // shared _RemoteEndpoint without locking.
            try
            {
                String Result = ""; //Standardergebnis
                // Create a TCP/IP  socket.
                using (Socket sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // A positive ExternalCommunicationPort overrides the EIPPORT or default port,
                    // and the endpoint object keeps that port afterwards.
                    if (InfrastructureClientService.ExternalCommunicationPort > 0 && _RemoteEndpoint != null)
                        _RemoteEndpoint.Port = InfrastructureClientService.ExternalCommunicationPort;
  
                    // Connect
                    sender.Connect(_RemoteEndpoint);

                    // Senden
                    sender.Send(Encoding.UTF8.GetBytes(Message));

                    // Antwortnachricht
                    var buffer = new Byte[AnswerBufferLength];
                    // A single Receive call; a reply longer than AnswerBufferLength (1024 bytes by
                    // default) or split across packets is cut short, and a UTF-8 character can be
                    // split at the cut.
                    var respLength = sender.Receive(buffer);
                    Result = Encoding.UTF8.GetString(buffer, 0, respLength);  // Interpretation der Antwort als UTF-8 String

                    // Release the socket.
                    sender.Shutdown(SocketShutdown.Both);
                    sender.Disconnect(false);
                    sender.Close();
                }
                return Result;
            }
            catch  //auf Loopback versuchen (falls Verbindung über einen lokalen Dienst genutzt wird)
            {
                // Any failure of the first attempt, including a failure after the message was
                // sent, leads to a second send, so the partner can receive a command twice.
                try //zweiter Versuch auf Loopback 
                {
                    // Replaces _RemoteEndpoint with the loopback address permanently, so later
                    // calls start with loopback.
                    IPHostEntry ipHostInfo = Dns.GetHostEntry("127.0.0.1");
                    if (ipHostInfo.AddressList.Length > 0)
                    {
                        IPAddress ipAddress = ipHostInfo.AddressList.FirstOrDefault(n => n.AddressFamily == AddressFamily.InterNetwork); //only IPv4

                        // Uses _EibPortNumber again; line 141 then applies
                        // ExternalCommunicationPort if it is set.
                        if (ipAddress != null)
                            _RemoteEndpoint = new IPEndPoint(ipAddress, _EibPortNumber);
                        else
                            _RemoteEndpoint = null;
                   
                    }

                    String Result = ""; //Standardergebnis
                    // Create a TCP/IP  socket.
                    using (Socket sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                    {
                        if (InfrastructureClientService.ExternalCommunicationPort > 0 && _RemoteEndpoint != null)
                            _RemoteEndpoint.Port = InfrastructureClientService.ExternalCommunicationPort;

                        // Connect
                        sender.Connect(_RemoteEndpoint);

                        // Senden
                        sender.Send(Encoding.UTF8.GetBytes(Message));

                        // Antwortnachricht
                        var buffer = new Byte[AnswerBufferLength];
                        var respLength = sender.Receive(buffer);
                        Result = Encoding.UTF8.GetString(buffer, 0, respLength);  // Interpretation der Antwort als UTF-8 String

                        // Release the socket.
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Disconnect(false);
                        sender.Close();
                    }

                    return Result;
                }
                catch (Exception ex)  //Fehlermeldung, wenn 2. Versuch sich nicht verbinden konnte
                {
                    // The logged text includes the full payload and endpoint; "No endpoint!"
                    // covers a null endpoint.
                    var sErr = string.Format("Exception in SENDING a command to eIP.\n\nException Message:\n\n{0}\n\nMessage Payload:\n\n{1}\n\nEndpoint:\n\n{2}", ex.Message, Message,(_RemoteEndpoint != null) ?  _RemoteEndpoint.ToString() : "No endpoint!");

                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(sErr);  //Meldung in Serverprotokoll

                    // The message box is marshalled to the UI thread because Send runs on a
                    // background thread.
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke(new System.Action(() =>
                    {
                        InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFEIPClient_Send_), Elvobex.Tools.Strings.NFEIPClient_Send_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                    }));

                    // An empty string means both attempts failed; callers cannot tell it apart
                    // from an empty reply.
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns "" before the constructor has created the serializer, i.e. when EIP was off at
        /// construction.
        /// </summary>
        private String Command2Json(EipCommand Command)
        {
            if (_JsonSerializer != null)
                return _JsonSerializer.Serialize(Command);

            return "";
        }

        #region Events
        
        /// <summary>
        /// Dereferences ActiveOpenStructureItemViewModel.Project without a null check, so there
        /// must be an open project.
        /// </summary>
        private void OpenEipAttachment(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (NFIntegrationContext.EIP)
            {
                var cmd = new EipCommand();  //Kommandodefinition
                cmd.name = "OpenDocument";
                // Each parameter is a separate one-entry dictionary, so the JSON form is
                // [{"key":"value"}, ...] and the order of the list is kept.
                cmd.param = new List<Dictionary<string, string>>();  //Standardparameter sind Liste (Key=>Value)!
                cmd.param.Add(new Dictionary<string, string>() { { "Aktenzeichen", InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.ExternalId1 } });  //param1=>Aktenzeichen
                cmd.param.Add(new Dictionary<string, string>() { { "Dokumentenname", AttachmentInfo.SourceUri } });  //param2=>Dokumentenname
                // The page parameter is added only for page-numbered targets, so the partner
                // receives either two or three parameters.
                if (AttachmentInfo.TargetType == NFAttachmentTargetType.Page)
                    cmd.param.Add(new Dictionary<string, string>() { { "Seite", AttachmentInfo.TargetValue1 } });  //param3=>Seite zu öffnen

                var msg = Command2Json(cmd);   //Umwandeln in JSON-Nachricht

                // The reply is not evaluated.
                var recmsg = Send(msg);  //Versenden und Rückantwort erhalten (kann ' . Aktenzeichen.Dokname.int' sein, oder ' . Aktenzeichen . Fehlermeldung' im Fehlerfall. Muss so codiert sein, damit eIP parsen kann!
            }
        }

        /// <summary>
        /// The Project argument is ignored; the data comes from the currently selected node view
        /// model.
        /// </summary>
        private void ProjectNodeSelected(NFProject Project)
        {
            if (NFIntegrationContext.EIP && InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
            {
                var cmd = new EipCommand();  //Kommandodefinition
                cmd.name = "CurrentNodeRelationTableData";
                cmd.param = new List<Dictionary<string, string>>();  //Standardparameter sind Liste (Key=>Value)!
                cmd.param.Add(new Dictionary<string, string>() { { "Aktenzeichen", InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.ExternalId1 } });  //param1=>Aktenzeichen
                // Uses the same command name as StructureNodeSelected and
                // RelationColumnConfigurationChanged, so the partner receives one message shape
                // for all three events.
                cmd.param.Add(new Dictionary<string, string>() { { "RelationTableData", InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetRelationColumnDataString() } });  //param2=>Relationstabellendaten

                var msg = Command2Json(cmd);   //Umwandeln in JSON-Nachricht

                var recmsg = Send(msg);  //Versenden und Rückantwort erhalten (kann ' . Aktenzeichen.Dokname.int' sein, oder ' . Aktenzeichen . Fehlermeldung' im Fehlerfall. Muss so codiert sein, damit eIP parsen kann!
            }
        }

        private void StructureNodeSelected(NFStructureNode StructureNode)
        {
            if (NFIntegrationContext.EIP && InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
            {

                var cmd = new EipCommand();  //Kommandodefinition
                cmd.name = "CurrentNodeRelationTableData";
                cmd.param = new List<Dictionary<string, string>>();  //Standardparameter sind Liste (Key=>Value)!
                cmd.param.Add(new Dictionary<string, string>() { { "Aktenzeichen", InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.ExternalId1 } });  //param1=>Aktenzeichen
                cmd.param.Add(new Dictionary<string, string>() { { "RelationTableData", InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetRelationColumnDataString() } });  //param2=>Relationstabellendaten

                var msg = Command2Json(cmd);   //Umwandeln in JSON-Nachricht

                var recmsg = Send(msg);  //Versenden und Rückantwort erhalten (kann ' . Aktenzeichen.Dokname.int' sein, oder ' . Aktenzeichen . Fehlermeldung' im Fehlerfall. Muss so codiert sein, damit eIP parsen kann!
            }
        }

        /// <summary>
        /// Unlike the selection handlers, this one sends the data of the node that was passed in,
        /// not of the selected node.
        /// </summary>
        private void RelationColumnConfigurationChanged(NFTreeNodeViewModel TreeNode)
        {
            if (NFIntegrationContext.EIP && TreeNode != null)
            {
                var cmd = new EipCommand();  //Kommandodefinition
                cmd.name = "CurrentNodeRelationTableData";
                cmd.param = new List<Dictionary<string, string>>();  //Standardparameter sind Liste (Key=>Value)!
                cmd.param.Add(new Dictionary<string, string>() { { "Aktenzeichen", InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.ExternalId1 } });  //param1=>Aktenzeichen
                cmd.param.Add(new Dictionary<string, string>() { { "RelationTableData", TreeNode.GetRelationColumnDataString() } });  //param2=>Relationstabellendaten

                var msg = Command2Json(cmd);   //Umwandeln in JSON-Nachricht

                var recmsg = Send(msg);  //Versenden und Rückantwort erhalten (kann ' . Aktenzeichen.Dokname.int' sein, oder ' . Aktenzeichen . Fehlermeldung' im Fehlerfall. Muss so codiert sein, damit eIP parsen kann!
            }
        }
        #endregion

        #region IMPLEMENTATION of INFEIPClient

        /// <summary>
        /// Empty; all setup happens in the constructor.
        /// </summary>
        public void Initialize()
        {
        }

        // Ein Beispielkommando mit angehängter Nachricht: 
        //EIP sendet: '{ "name": "CMD1", "param": [ { "Param1" : "Value1" }]}' 
        //JS-Client sendet: "String Response" 
        public void SampleCommand()
        {
            var cmd = new EipCommand();  //Kommandodefinition
            cmd.name = "CMD1";
            cmd.param = new List<Dictionary<string, string>>();  //Standardparameter sind Liste (Key=>Value)!
            cmd.param.Add(new Dictionary<string, string>() { { "Param1", "Value1" } });
            var msg = Command2Json(cmd);   //Umwandeln in JSON-Nachricht

            var recmsg = Send(msg);  //Versenden und Rückantwort erhalten (kann ' . Aktenzeichen.Dokname.int' sein, oder ' . Aktenzeichen . Fehlermeldung' im Fehlerfall. Muss so codiert sein, damit eIP parsen kann!
        }
        #endregion

        #region IMPLEMENTATION of NFController

        //Eventsbehandlung hinzufügen
        public override void SubscribeToEvents()
        {
            // BackgroundThread keeps the blocking socket calls off the UI thread, which is why
            // Send has to dispatch its error box.
            EventAggregator.GetEvent<NFOpenEipAttachmentEvent>().Subscribe(OpenEipAttachment, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelected, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Subscribe(RelationColumnConfigurationChanged, ThreadOption.BackgroundThread);
        }

        //Eventsbindings entfernen
        public override void UnsubscribeFromEvents()
        {
            // Must remove the same four handlers added in SubscribeToEvents; otherwise the event
            // aggregator keeps invoking a disposed client.
            EventAggregator.GetEvent<NFOpenEipAttachmentEvent>().Unsubscribe(OpenEipAttachment);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelected);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelected);
            EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Unsubscribe(RelationColumnConfigurationChanged);
        }

        #endregion // IMPLEMENTATION of NFController

        #region private und deklarative Memberdefinitionen

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Kommandodefinition für die JSON-Kommunikation mit eIP.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        private class EipCommand
        {
            public string name { get; set; }

            public List<Dictionary<string, string>> param { get; set; }
        }

        #endregion // private und deklarative Memberdefinitionen
    }
}
