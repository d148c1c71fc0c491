// Stand-in for Telerik's document unit conversions (Telerik UI for WPF, not served): points and device-independent pixels.
namespace Telerik.Windows.Documents.Model
{
    public static class Unit
    {
        /// <summary>Points (1/72 inch) to device-independent pixels (1/96 inch).</summary>
        public static double PointToDip(double points) => points * 96d / 72d;
    }
}
