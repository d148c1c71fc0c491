using System;
using System.Linq;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// All flags are read from environment variables on every access, so changes take effect
    /// immediately and nothing is cached.
    /// </summary>
    public class NFIntegrationContext
    {
        /// <summary>
        /// Systemweite Umgebungsvariable, wenn E2A-Modus beim Start eingeschaltet ist.
        /// </summary>
        public const string ENV_E2A_VARNAME = @"E2A";

        /// <summary>
        /// Systemweite Umgebungsvariable, wenn EIP-Integrationsmodus beim Start eingeschaltet ist.
        /// </summary>
        public const string ENV_EIP_VARNAME = @"USEEIP";

        /// <summary>
        /// Systemweite Umgebungsvariable für den Portwert wenn der eIP-Integrationsmodus eingeschaltet ist.
        /// </summary>
        public const string ENV_EIPPORT_VARNAME = @"EIPPORT";

        /// <summary>
        /// Systemweite Umgebungsvariable, wenn ESTA-Modus beim Start eingeschaltet ist.
        /// </summary>
        public const string ENV_ESTA_VARNAME = @"ELVOBEX_ESTA_INTEGRATION";

        /// <summary>
        /// Systemweite Umgebungsvariable, wenn ESTA-Light-Modus (statt Zeitstrahl wird Navigation verwendet) beim Start eingeschaltet ist.
        /// </summary>
        public const string ENV_ESTA_LIGHT_VARNAME = @"ELVOBEX_ESTA_LIGHT_INTEGRATION";

        /// <summary>
        /// Systemweite Umgebungsvariable, wenn ICI-Modus beim Start eingeschaltet ist.
        /// </summary>
        public const string ENV_ICI_VARNAME = @"ELVOBEX_ICI_INTEGRATION";

        /// <summary>
        /// Systemweite Umgebungsvariable für den OLE-Einbettungsmodus.
        /// </summary>
        public const string ENV_OLEEMBEDDED_VARNAME = @"NFOLEEMBEDDED";

        /// <summary>
        /// Ist Manager eingebettet, z.B. als Addin, als DLL aufgerufen oder als OLE-DLL von E2A.
        /// </summary>
        public static bool EmmbeddedScenario => E2A || EIP || Embedded;
        
        /// <summary>
        /// In diesem Integrationsmodus wird der Datenbankindex immer synchron aktualisiert um keine nicht aktuelle Daten aus ESTA zu verwenden.
        /// </summary>
        public static bool FulltextIndexUpdateSynchronous => ESTA;
        
        /// <summary>
        /// Projekte werden von außen vorgegeben und können nicht lokal angelegt werden.
        /// </summary>
        public static bool ExternalProjectManagement => ESTA || EIP;
        
        /// <summary>
        /// E2A ist Integrationspartner. 
        /// </summary>
        public static bool E2A
        {
            // Any value counts as set. The setter writes "" for false; on .NET Framework that
            // removes the process variable, so the getter returns false again.
            get => Environment.GetEnvironmentVariable(ENV_E2A_VARNAME, EnvironmentVariableTarget.Process) != null;
            set
            {
                if (value)
                    Environment.SetEnvironmentVariable(ENV_E2A_VARNAME, @"active", EnvironmentVariableTarget.Process);
                else
                    Environment.SetEnvironmentVariable(ENV_E2A_VARNAME, @"", EnvironmentVariableTarget.Process);
            }
        }

        /// <summary>
        /// eIP ist Integrationspartner.
        /// </summary>
        public static bool EIP => Environment.GetEnvironmentVariable(ENV_EIP_VARNAME, EnvironmentVariableTarget.Machine) != null && Environment.GetEnvironmentVariable(ENV_EIP_VARNAME, EnvironmentVariableTarget.Machine).Equals(@"true", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// ESTA ist Integrationspartner.
        /// </summary>
        public static bool ESTA => Environment.GetEnvironmentVariable(ENV_ESTA_VARNAME, EnvironmentVariableTarget.Machine) != null &&
                                   (Environment.GetEnvironmentVariable(ENV_ESTA_VARNAME, EnvironmentVariableTarget.Machine).Equals(@"true", StringComparison.InvariantCultureIgnoreCase) ||
                                    Environment.GetEnvironmentVariable(ENV_ESTA_VARNAME, EnvironmentVariableTarget.Machine).Equals(@"1", StringComparison.InvariantCultureIgnoreCase));

        /// <summary>
        /// ESTA-Light ist Integrationspartner.
        /// </summary>
        public static bool ESTA_LIGHT => Environment.GetEnvironmentVariable(ENV_ESTA_LIGHT_VARNAME, EnvironmentVariableTarget.Machine) != null &&
                                         (Environment.GetEnvironmentVariable(ENV_ESTA_LIGHT_VARNAME, EnvironmentVariableTarget.Machine).Equals(@"true", StringComparison.InvariantCultureIgnoreCase) ||
                                          Environment.GetEnvironmentVariable(ENV_ESTA_LIGHT_VARNAME, EnvironmentVariableTarget.Machine).Equals(@"1", StringComparison.InvariantCultureIgnoreCase));
        
        /// <summary>
        /// ESTA bzw. ESTA light sind Integrationspartner.
        /// </summary>
        public static bool ESTA_ANY => ESTA || ESTA_LIGHT;
        
        /// <summary>
        /// ICI ist Integrationspartner.
        /// </summary>
        public static bool ICI => Environment.GetEnvironmentVariable(ENV_ICI_VARNAME, EnvironmentVariableTarget.Machine) != null && !String.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(ENV_ICI_VARNAME, EnvironmentVariableTarget.Machine));

        /// <summary>
        /// Run the integrated external communication http server?
        /// </summary>
        public static bool UseHttpServer
        {
            get
            {
                // Any integer, including 0 or a negative number, enables the server; text that is
                // not a number does not.
                var httpPort = Environment.GetEnvironmentVariable("NFHTTP");
                if (!String.IsNullOrEmpty(httpPort) && int.TryParse(httpPort, out var port))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Opened project's repository id from open NFHTTP call.
        /// </summary>
        public static String EipContextRepositoryId { get; set; }

        /// <summary>
        /// Opened project's external context id from open NFHTTP call.
        /// </summary>
        public static String EipContextExternalContextId { get; set; }

        /// <summary>
        /// Opened project's external context string from open NFHTTP call.
        /// </summary>
        public static String EipContextExternalContextString { get; set; }

        /// <summary>
        /// My user's ID from open NFHTTP call.
        /// </summary>
        public static String EipContextMyUserId { get; set; }

        /// <summary>
        /// My user's name from open NFHTTP call.
        /// </summary>
        public static String EipContextMyUserName { get; set; }

        /// <summary>
        /// Should the 'my projects' display show the currently opened project?
        /// </summary>
        public static bool EipOwnedProjectsShowActiveProject { get; set; }

        /// <summary>
        /// Action used when selecting an owned project.
        /// </summary>
        public static Int32 EipSelectOwnedProjectAction { get; set; }

        /// <summary>
        /// The HTTP server port use to debug 'useHttpServer'.
        /// </summary>
        public static int UseHttpServerPort
        {
            get
            {
                // Returns 9006 when NFHTTP is missing or not an integer, even though UseHttpServer
                // is false in that case.
                var httpPort = Environment.GetEnvironmentVariable("NFHTTP");
                if (!String.IsNullOrEmpty(httpPort) && int.TryParse(httpPort, out var port))
                    return port;

                return 9006;
            }
        }
        
        /// <summary>
        /// A plain static field set by code, not by an environment variable.
        /// </summary>
        public static bool Embedded; //Externes Programm (z.B. E2A oder EIP) ruft Manager auf
    }
}
