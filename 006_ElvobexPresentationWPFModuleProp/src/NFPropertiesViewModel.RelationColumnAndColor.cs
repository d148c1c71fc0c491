/*
 * Defines a light view model that wraps one relation column for the properties module, and a WPF
 * value converter that turns a category's ARGB components into a brush. The view model looks up
 * its category through the parent properties view model's SystemService during construction, so
 * the parent must already have that service available. The converter reads a brightness adjustment
 * from the binding's ConverterParameter.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    public sealed class NFRelationColumnViewModel : NFViewModelLight
    {
        private bool _Disposed;
        private NFPropertiesViewModel _PropertiesViewModel;

        public NFRelationColumnViewModel(NFPropertiesViewModel PropertiesViewModel, NFRelationColumn RelationColumn)
        {
            this._PropertiesViewModel = PropertiesViewModel;

            // Properties
            this.RelationColumn = RelationColumn;

            // The category is found by pairing the RelationColumn domain type code with the
            // column's full category name, fetched by passing false.
            this.Category = this._PropertiesViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, RelationColumn.GetFullCategoryName(false));
        }

        /// <summary>
        /// The flag is set and the base Dispose runs on every call, including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }

            this._Disposed = true;
            base.Dispose(disposing);
        }

        public NFPropertiesViewModel PropertiesViewModel
        {
            get { return this._PropertiesViewModel; }
            private set { this._PropertiesViewModel = value; }
        }

        public NFRelationColumn RelationColumn { get; private set; }

        public override string ToString()
        {
            return base.ToString();
        }
    }

    /// <summary>
    /// Maps an NFCategory to a brush for bindings; any other value, including null, yields the
    /// light gray brush.
    /// </summary>
    public class NFCategoryColorConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is NFCategory NFCategory)
            {
                Double DB = 0;

                try
                {
                    // The value is parsed with en-US formatting, so a XAML value such as 0.5
                    // always uses a dot separator whatever the UI culture is. A null or unparsable
                    // parameter throws here, the exception is swallowed, and DB stays 0.
                    DB = double.Parse(parameter.ToString(), new System.Globalization.CultureInfo("en-US").NumberFormat);
                }
                catch
                {
                }

                // Each stored component is cast to byte, so values outside 0-255 do not fit. The
                // parsed DB, or 0 on failure, is passed straight to ChangeColorBrightness.
                return new SolidColorBrush(NFWpfStaticTools.ChangeColorBrightness(Color.FromArgb((byte)NFCategory.ColorA, (byte)NFCategory.ColorR, (byte)NFCategory.ColorG, (byte)NFCategory.ColorB), DB));
            }
            else
            {
                return Brushes.LightGray;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming value is ignored and a newly constructed NFCategory is returned, so a
            // two-way binding would send that new object back to the source.
            return new NFCategory();
        }
    }
}
