/*
 * Fixed double values for window layout, comment text and unit conversion.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct DoubleConstant
    {
        #region Shell Window

        public const double ShellWíndowDefaultLeft = 0;
        public const double ShellWíndowDefaultTop = 0;
        public const double ShellWíndowDefaultWidth = 1000;
        public const double ShellWíndowDefaultHeight = 750;

        #endregion

        #region Comments

        public const double CommentFontSize = 11;

        #endregion

        /// <summary>
        /// 1440 twips per inch divided by 25.4 mm per inch gives 56.69, rounded to 56.7. For
        /// example, 10 mm becomes 567 twips.
        /// </summary>
        public const double TwipsPerMillimeter = 56.7;
    }
}
