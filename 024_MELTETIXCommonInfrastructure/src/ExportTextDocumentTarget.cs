/*
 * Text export destinations numbered 1 to 4, so the default value 0 matches no member.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ExportTextDocumentTarget
    {
        PrintViaDialog = 1,
        QuickPrint = 2,
        File = 3,
        Project = 4,
    }
}
