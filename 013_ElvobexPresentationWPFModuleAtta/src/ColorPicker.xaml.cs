using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    using System.Windows.Media.Imaging;

    public partial class ColorPicker : Window
    {
        /// <summary>
        /// A writeable bitmap that contains the generated hue slider image.
        /// </summary>
        private static readonly WriteableBitmap hueBitmap;

        /// <summary>
        /// The bytes per pixel.
        /// </summary>
        private static readonly int bytesPerPixel;

        /// <summary>
        /// The bounds of the hue bitmap.
        /// </summary>
        private static readonly Int32Rect bitmapBounds;

        /// <summary>
        /// The size of the buffer.
        /// </summary>
        private static readonly int bufferSize;

        /// <summary>
        /// The array of bytes that represent the bitmap pixels.
        /// </summary>
        private static readonly byte[] bitmapPixelArray;

        #region Private Fields

        /// <summary>
        /// The selected color.
        /// </summary>
        private Color selectedColor;

        /// <summary>
        /// A <see cref="Storyboard"/> that hides the <see cref="ColorPicker"/>.
        /// </summary>
        private static readonly Storyboard hidePickerStoryboard;

        /// <summary>
        /// A <see cref="Storyboard"/> that shows the <see cref="ColorPicker"/>.
        /// </summary>
        private static readonly Storyboard showPickerStoryboard;

        /// <summary>
        /// A DoubleAnimation used to control the pop animation opacity.
        /// </summary>
        private static readonly DoubleAnimation popDoubleAnimation;

        /// <summary>
        /// A DoubleAnimation used to control the hide animation opacity.
        /// </summary>
        private static readonly DoubleAnimation hideDoubleAnimation;

        /// <summary>
        /// A DoubleAnimation used to control the hide animation height.
        /// </summary>
        private static readonly DoubleAnimation hideHeightDoubleAnimation;

        /// <summary>
        /// A value indicating whether the initialize method has been called.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// A value indicating whether the update is internal.
        /// </summary>
        private bool internalUpdate;

        /// <summary>
        /// The last value of the text box.
        /// </summary>
        private double lastTextBoxValue;

        /// <summary>
        /// The last selected color.
        /// </summary>
        private Color lastSelectedColor;

        /// <summary>
        /// A value indicating whether the picker gets closed.
        /// </summary>
        private bool closePicker;

        #endregion

        /// <summary>
        /// Runs once before the first ColorPicker is created, so every window shares the same
        /// bitmap, pixel array and storyboards.
        /// </summary>
        static ColorPicker()
        {
            // At 96 DPI, one device-independent unit equals one pixel, so the 192 by 192 image
            // keeps that size on screen.
            WriteableBitmap writeableBitmap = new WriteableBitmap(192, 192, 96, 96, GetBitmapPixelFormat(), null);
            hueBitmap = writeableBitmap;
            PixelFormat pixelFormat = hueBitmap.Format;
            // Rounds the bit count up to whole bytes. For example, 32 bits gives (32 + 7) / 8 = 4
            // bytes and 24 bits gives 3 bytes.
            bytesPerPixel = (pixelFormat.BitsPerPixel + 7) / 8;
            // Covers the whole bitmap from the origin and is taken from the bitmap's own size, so
            // it stays correct if the 192 by 192 size changes.
            bitmapBounds = new Int32Rect(0, 0, hueBitmap.PixelWidth, hueBitmap.PixelHeight);

            bufferSize = GetBitmapStride(hueBitmap) * bytesPerPixel;
            // The array length is bufferSize times the pixel height, so it scales with both the
            // row measure and the number of rows.
            bitmapPixelArray = new byte[bufferSize * GetBitmapPixelHeight(hueBitmap)];

            hidePickerStoryboard = new Storyboard();
            showPickerStoryboard = new Storyboard();

            // Each animation below sets only a duration of 200 milliseconds. It sets no From, To
            // or target, so those must be supplied before the storyboards play.
            DoubleAnimation popOpacityAnimation = new DoubleAnimation()
            {
                Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200))
            };

            // WPF rejects an acceleration ratio and a deceleration ratio that add up to more than
            // 1. Here they add up to 0.8, which is allowed.
            SetDecelerationRatio(popOpacityAnimation, 0.4);
            SetAccelerationRatio(popOpacityAnimation, 0.4);
            popDoubleAnimation = popOpacityAnimation;

            DoubleAnimation hideOpacityAnimation = new DoubleAnimation();
            hideOpacityAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200));
            SetDecelerationRatio(hideOpacityAnimation, 0.4);
            hideOpacityAnimation.DecelerationRatio = 0.4;
            hideDoubleAnimation = hideOpacityAnimation;

            DoubleAnimation heightDoubleAnimation = new DoubleAnimation()
            {
                Duration = new Duration(new TimeSpan(0, 0, 0, 0, 200))
            };

            SetDecelerationRatio(heightDoubleAnimation, 0.4);
            heightDoubleAnimation.DecelerationRatio = 0.4;
            hideHeightDoubleAnimation = heightDoubleAnimation;

            hidePickerStoryboard.Children.Add(popDoubleAnimation);
            hidePickerStoryboard.Children.Add(hideDoubleAnimation);

            showPickerStoryboard.Children.Add(hideHeightDoubleAnimation);
        }

        public ColorPicker()
        {
            this.InitializeComponent();
        }
    }
}
