/*
 * Builds a brightness-adjusted SolidColorBrush from the ARGB colour of a relation column's
 * Category. The percentage comes from the binding parameter. Values that are not an
 * NFRelationColumnViewModel get light gray, and converting back throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  // NO EXPORT!!!
  internal class NFRelationColumnColorConverter : IValueConverter
  {
    public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      if (value is NFRelationColumnViewModel oColumn)
      {
        var dPercent = 0.0;
        try
        {
          var oCulture = new CultureInfo("en-US");
          // Parsing with the en-US culture keeps the decimal point fixed. A missing or malformed
          // parameter is caught silently and leaves the adjustment at 0.
          dPercent = Double.Parse(parameter.ToString(), oCulture.NumberFormat);
        }
        catch
        {
        }

        return new SolidColorBrush(NFWpfStaticTools.ChangeColorBrightness(Color.FromArgb((byte)oColumn.Category.ColorA, (byte)oColumn.Category.ColorR, (byte)oColumn.Category.ColorG, (byte)oColumn.Category.ColorB), dPercent));
      }

      // Null and every other type fall through to this fallback brush.
      return Brushes.LightGray;
    }

    public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

  }
}
