/*
 * Keeps the picker's selected color, its three RGB sliders and its preview fill in step, using a
 * flag so that moving the sliders from code does not feed back into the color. Small static
 * helpers give the bitmap pixel format, stride and height, and set animation easing ratios.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// The members of the color picker that its constructor, its layout and the text editor's color commands use.
    /// </summary>
    public partial class ColorPicker
    {
        public Color SelectedColor
        {
            get { return this.selectedColor; }
            set
            {
                this.selectedColor = value;
                // While this flag is set, Slider_ValueChanged ignores the slider moves below, so
                // the setter does not re-enter itself.
                this.internalUpdate = true;
                this.redSlider.Value = value.R;
                this.greenSlider.Value = value.G;
                this.blueSlider.Value = value.B;
                this.internalUpdate = false;
                this.previewRectangle.Fill = new SolidColorBrush(value);
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The handler reads all three sliders, so it skips events raised before blueSlider is
            // assigned. FromRgb always gives an opaque color.
            if (!this.internalUpdate && this.blueSlider != null)
                this.SelectedColor = Color.FromRgb((byte)this.redSlider.Value, (byte)this.greenSlider.Value, (byte)this.blueSlider.Value);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private static PixelFormat GetBitmapPixelFormat()
        {
            // Bgra32 has four bytes per pixel.
            return PixelFormats.Bgra32;
        }

        // In pixels: the callers multiply it by the bytes per pixel.
        private static int GetBitmapStride(WriteableBitmap Bitmap)
        {
            // For a bitmap 100 pixels wide this returns 100, and callers multiply it by 4 to get
            // 400 bytes.
            return Bitmap.PixelWidth;
        }

        private static int GetBitmapPixelHeight(WriteableBitmap Bitmap)
        {
            return Bitmap.PixelHeight;
        }

        private static void SetAccelerationRatio(DoubleAnimation Animation, double Ratio)
        {
            Animation.AccelerationRatio = Ratio;
        }

        private static void SetDecelerationRatio(DoubleAnimation Animation, double Ratio)
        {
            Animation.DecelerationRatio = Ratio;
        }
    }
}
