using System.Windows.Media;

namespace Elvobex.Tools
{
    /// <summary>
    /// Colour helpers of the WPF converters (category and relation column colours).
    /// </summary>
    public static class NFWpfStaticTools
    {
        /// <summary>
        /// A factor below 0 darkens the colour by that share (-0.2: each channel to 80 %), above 0
        /// lightens it by that share of the way to white; the alpha channel stays.
        /// </summary>
        public static Color ChangeColorBrightness(Color Color, double CorrectionFactor)
        {
            double Red = Color.R;
            double Green = Color.G;
            double Blue = Color.B;
            if (CorrectionFactor < 0)
            {
                CorrectionFactor = 1 + CorrectionFactor;
                Red *= CorrectionFactor;
                Green *= CorrectionFactor;
                Blue *= CorrectionFactor;
            }
            else
            {
                Red = (255 - Red) * CorrectionFactor + Red;
                Green = (255 - Green) * CorrectionFactor + Green;
                Blue = (255 - Blue) * CorrectionFactor + Blue;
            }
            return Color.FromArgb(Color.A, (byte)Red, (byte)Green, (byte)Blue);
        }
    }
}
