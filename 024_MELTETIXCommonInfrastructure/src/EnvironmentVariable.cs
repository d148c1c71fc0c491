namespace MELTETIX.Common.Infrastructure
{
    public struct EnvironmentVariable
    {
        /// <summary>
        /// The engine, services and manager variables each share a prefix, NFENGINE_, NFSERVICES_
        /// and ZENDEREL_, which names the process that reads them.
        /// </summary>
        public const string DataBasePath = "NFENGINE_BASEPATH";
        public const string EngineTrace = "NFENGINE_TRACE";

        public const string ServicesConfigBasePath = "NFSERVICES_CONFIGBASEPATH";
        public const string ServicesTrace = "NFSERVICES_TRACE";

        public const string ManagerTrace = "ZENDEREL_TRACE";
        public const string SuppressModules = "ZENDEREL_SUPPRESSMODULES";

        // Not all modules may be able to be trimmed. This is not currently supported, the parameter is rather ignored.
        // One example may be incremental repository handling.
        public const string ServiceWaitForAllWriteOperations = "NFSERVICES_WAITFORALLWRITEOPERATIONS";
    }
}
