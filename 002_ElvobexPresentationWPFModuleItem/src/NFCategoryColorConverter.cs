/*
 * Turns a bound NFCategory into a brush: with the parameter "Background", its RGB values give a
 * solid brush, or light gray when the value is no category; any other parameter gives black, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Elvobex.Common;
namespace Elvobex.Presentation.WPF.Module.Items
{
internal class NFCategoryColorConverter : IValueConverter
{
public Object Convert(Object value, Type targetType, object parameter, CultureInfo culture)
{
var _Category = value as NFCategory;
if(parameter.ToString() == "Background")
{
if(_Category != null)
	return new SolidColorBrush(Color.FromRgb((Byte)_Category.ColorR,(Byte)_Category.ColorG,(Byte)_Category.ColorB));
return Brushes.LightGray;
}
else
	return Brushes.Black;
}
public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
{
throw new NotImplementedException();
}
}
}	// namespace Elvobex.Presentation.WPF.Module.Items
