/*
 * Kinds of list item, grouped by numeric range: 0 standard, 5 text export, 10–15 footnotes, 20–25
 * endnotes.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ListItemType
    {
        Standard,
        TextDocumentExport = 5,
        /// <summary>
        /// Letters A–F map to the units digit 0–5 in both groups, so FootnoteTypeC is 12 and
        /// EndnoteTypeC is 22.
        /// </summary>
        FootnoteTypeA = 10,
        FootnoteTypeB = 11,
        FootnoteTypeC = 12,
        FootnoteTypeD = 13,
        FootnoteTypeE = 14,
        FootnoteTypeF = 15,
        EndnoteTypeA = 20,
        EndnoteTypeB = 21,
        EndnoteTypeC = 22,
        EndnoteTypeD = 23,
        EndnoteTypeE = 24,
        EndnoteTypeF = 25
    }
}
