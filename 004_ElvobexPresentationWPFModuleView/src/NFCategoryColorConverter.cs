/*
 * A one-way WPF value converter that picks brushes for category display. With the parameter
 * "Background", an NFCategory yields a solid brush of its RGB components and any other value
 * yields light gray. Every other parameter yields black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    class NFCategoryColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null, because ToString is called on it unguarded.
            if (parameter.ToString() == "Background")
            {
                if (value is NFCategory colorCategory)
                {
                    // Each component is cast to byte, so values are expected to lie in 0–255.
                    return new SolidColorBrush(Color.FromRgb((byte)colorCategory.ColorR, (byte)colorCategory.ColorG, (byte)colorCategory.ColorB));
                }
                return Brushes.LightGray;
            };
            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, since converting back always throws.
            throw new NotImplementedException();
        }
    }
}
