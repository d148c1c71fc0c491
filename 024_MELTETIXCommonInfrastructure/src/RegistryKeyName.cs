/*
 * Registry subkey paths under App Paths for three executables. The hive is not part of the string,
 * and each backslash is escaped in the C# literal.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct RegistryKeyName
    {
        public const string PdfEditorExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\NFPDFEditor.exe";
        public const string AcrobatFullExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Acrobat.exe";
        public const string AcrobatReaderExe = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\AcroRd32.exe";
    }
}
