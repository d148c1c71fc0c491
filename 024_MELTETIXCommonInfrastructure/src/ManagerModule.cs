/*
 * Bit flags for Manager modules that can be combined with bitwise OR. Each member doubles the
 * previous one, so the values run 1, 2, 4 and so on up to 16384 for Viewer.
 */
using System;

namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// No member has the value 0, so an empty combination prints as "0" rather than as a name.
    /// </summary>
    [Flags]
    public enum ManagerModule
    {
        SingleProjectStores = 1,
        MultiProjectStores = SingleProjectStores * 2,
        Structures = MultiProjectStores * 2,
        /// <summary>
        /// Items is 8 and TextEditor is 16, so Items | TextEditor is 24 and prints as "Items,
        /// TextEditor".
        /// </summary>
        Items = Structures * 2,
        TextEditor = Items * 2,
        Search = TextEditor * 2,
        Tables = Search * 2,
        ExportImport = Tables * 2,
        LegacyViewer = ExportImport * 2,
        Documents = LegacyViewer * 2,
        FilePool = Documents * 2,
        Properties = FilePool * 2,
        AttachmentPool = Properties * 2,
        Visualizations = AttachmentPool * 2,
        Viewer = Visualizations * 2
    }
}
