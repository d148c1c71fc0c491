using System.Linq;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents allowed diagram layouts.
    /// </summary>
    public enum DiagramLayout
    {
        /// <summary>
        /// Sugiyama.
        /// </summary>
        Sugiyama = 0,

        /// <summary>
        /// Mind map horizontal.
        /// </summary>
        MindmapHorizontal = 5,

        /// <summary>
        /// Mind map vertical.
        /// </summary>
        MindmapVertical = 6,

        /// <summary>
        /// Tree from top down.
        /// </summary>
        TreeDown = 10,

        /// <summary>
        /// Tree from bottom top.
        /// </summary>
        TreeUp = 11,

        /// <summary>
        /// Tree from left to right.
        /// </summary>
        TreeRight = 12,

        /// <summary>
        /// Tree from right to left.
        /// </summary>
        TreeLeft = 13,

        /// <summary>
        /// Tip over tree (not sugiyama).
        /// </summary>
        TipOverTree = 14,

        /// <summary>
        /// Radial.
        /// </summary>
        Radial = 20,
    }
}
