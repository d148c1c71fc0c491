/*
 * Diagram layouts in bands: Sugiyama at 0, mindmaps at 5 to 6, trees at 10 to 14, radial at 20.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DiagramLayout
    {
        Sugiyama = 0,
        MindmapHorizontal = 5,
        MindmapVertical = 6,
        TreeDown = 10,
        TreeUp = 11,
        TreeRight = 12,
        TreeLeft = 13,
        TipOverTree = 14,
        Radial = 20
    }
}
