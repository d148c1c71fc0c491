using System.Drawing;

namespace Elvobex.Presentation.Plugin.Office.Properties
{
    /// <summary>
    /// The ribbon buttons' images, embedded beside this file as PNG.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Anbindung_Dialog_32x32px => GetBitmap("Anbindung_Dialog_32x32px");

        internal static Bitmap Anbindung_Struktur_32x32px => GetBitmap("Anbindung_Struktur_32x32px");

        internal static Bitmap Anbindung_Liste_32x32px => GetBitmap("Anbindung_Liste_32x32px");

        internal static Bitmap window_filepoolmodule_32x32_up => GetBitmap("window_filepoolmodule_32x32_up");

        private static Bitmap GetBitmap(string name)
        {
            // The stream stays open: the bitmap reads from it for as long as it lives.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name + ".png"));
        }
    }
}
