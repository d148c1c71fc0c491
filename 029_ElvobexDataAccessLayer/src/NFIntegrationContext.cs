/*
 * Keeps the E2A integration flag as a machine-level environment variable, read as true only when
 * its value is exactly "1" and written as "1" or "0".
 */
using System;

namespace Elvobex.DataAccessLayer
{
    public class NFIntegrationContext
    {
        public const string ENV_E2A_VARNAME = "E2A";

        public static bool E2A
        {
            get
            {
                return Environment.GetEnvironmentVariable(ENV_E2A_VARNAME, EnvironmentVariableTarget.Machine) == "1";
            }
            set
            {
                Environment.SetEnvironmentVariable(ENV_E2A_VARNAME, value ? "1" : "0", EnvironmentVariableTarget.Machine);
            }
        }
    }
}
