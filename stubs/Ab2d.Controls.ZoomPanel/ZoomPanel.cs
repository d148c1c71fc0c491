// Stand-in for Ab2d's ZoomPanel: a content control whose ZoomFactor scales its content through a layout transform.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ab2d.Controls
{
    public class ZoomPanel : ContentControl
    {
        public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
            "ZoomFactor", typeof(double), typeof(ZoomPanel), new PropertyMetadata(1.0, OnZoomFactorChanged));

        public double ZoomFactor
        {
            get { return (double)GetValue(ZoomFactorProperty); }
            set { SetValue(ZoomFactorProperty, value); }
        }

        private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            double factor = (double)e.NewValue;
            ((ZoomPanel)d).LayoutTransform = new ScaleTransform(factor, factor);
        }
    }
}
