/*
 * Exposes target kinds to COM under a fixed GUID; each value is set explicitly, with gaps, and COM
 * callers see exactly these integers.
 */
using System.Runtime.InteropServices;

namespace Elvobex.Presentation.Plugin.Office.Interfaces.NF8
{
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC1"), ComVisible(true)]
    public enum TargetTypeEnum
    {
        TargetTypeNone = 0,
        TargetTypePage = 1,
        TargetTypeBookmark = 2,
        TargetTypeNameDest = 4,
        TargetTypeAnchor = 5,
        TargetTypeCase = 9,
        TargetTypeAnnot = 10,
        TargetTypeCellRange = 15,
        TargetTypeWorksheet = 16,
        TargetTypeNamedRange = 17,
        TargetTypeNamedRangeLocal = 18,
        TargetTypeSlideByIndex = 19,
        TargetTypeSlideById = 20,
        /// <summary>
        /// Value 22, distinct from TargetTypePage (1); 21 is unused.
        /// </summary>
        TargetTypePages = 22,
    }
}
