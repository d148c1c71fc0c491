/*
 * Turns a bound NFCategory into a WPF brush. With the parameter "Background" it builds a solid
 * brush from the category's red, green and blue values, or returns light gray when the value is
 * not a category. Any other parameter gives black, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    internal class NFCategoryColorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var cat = value as NFCategory;

            // The binding must supply a ConverterParameter, because ToString is called on it with
            // no null check.
            if (parameter.ToString() == "Background")
            {
                if (cat != null)
                    return new SolidColorBrush(Color.FromRgb((byte) cat.ColorR, (byte) cat.ColorG, (byte) cat.ColorB));
                return Brushes.LightGray;
            }

            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
