/*
 * Turns an NFCategory into a SolidColorBrush built from its ARGB components, with the brightness
 * changed by a percentage read from the converter parameter. Any other value yields light gray.
 * Converting back is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  internal class NFCategoryColorConverter : IValueConverter
  {
    public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
     if (value is NFCategory oColor)
      {
        var dPercent = 0.0;
        try
        {
          var oCulture = new CultureInfo("en-US");
          // The parameter is parsed with en-US number format, so a XAML value like "0.2" reads the
          // same under any UI culture. A null or unparsable parameter throws here, the exception
          // is swallowed, and dPercent stays 0.
          dPercent = Double.Parse(parameter.ToString(), oCulture.NumberFormat);
        }
        catch
        {
        }

        return new SolidColorBrush(NFWpfStaticTools.ChangeColorBrightness(Color.FromArgb((byte)oColor.ColorA, (byte)oColor.ColorR, (byte)oColor.ColorG, (byte)oColor.ColorB), dPercent));
      }

      return Brushes.LightGray;
    }

    public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

  }
}
