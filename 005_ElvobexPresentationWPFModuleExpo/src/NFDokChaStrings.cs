namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// The protocol lines that the NFX export writes while it builds the archive's data files.
    /// </summary>
    public static class NFDokChaStrings
    {
        public const string Exp_ExportImport_Generate_ProtocolFiles_Start = "Export: writing the data files...";
        public const string Exp_ExportImport_Generate_ProtocolFiles_End = "Export: data files written.";
        public const string Exp_ExportImport_Generate_ProtocolFiles_EnterBgFunction = "Export: background step started.";
        public const string Exp_ExportImport_Generate_ProtocolFiles_ExitBgFunction = "Export: background step finished.";
        public const string Exp_ExportImport_Generate_ProtocolFiles_Files = "Export: packing the files of {0} documents...";
        public const string Exp_ExportImport_Generate_ProtocolFiles_Data_Project_Serialize_Start = "Export: writing the project data...";
        public const string Exp_ExportImport_Generate_ProtocolFiles_Data_Project_Serialize_End = "Export: project data written.";
        public const string Exp_ExportImport_Generate_FromFiles_Start = "Export: building the archive from the data files...";
    }

    /// <summary>
    /// Logical types of annotations that the NFX import leaves as they are.
    /// </summary>
    public static class NFObjectType
    {
        /// <summary>An annotation that records a repository synchronization.</summary>
        public const int RepositorySyncEvent = 200;
    }
}
