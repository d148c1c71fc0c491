/*
 * Converts images between WPF ImageSource objects, System.Drawing images and byte arrays. It also
 * builds ImageSource objects from pack URIs that point at assembly resources. Byte arrays are the
 * shared form: System.Drawing images keep their original format, a BitmapImage round-trips through
 * its StreamSource, and any BitmapSource can be encoded as PNG.
 */
using ZetaLongPaths;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Reflection;

namespace Elvobex.Tools
{
    public class NFImageConverter
    {
        public static ImageSource GetImageSourceFromResource(string AssemblyName, string ResourceName)
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/" + AssemblyName + ";component/" + ResourceName, UriKind.RelativeOrAbsolute));
        }

        public static ImageSource GetImageSourceFromInfrastructureAssembly(string ResourceName)
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/NFPresentationWpfInfrastructure;component/" + ResourceName, UriKind.RelativeOrAbsolute));
        }

        public static byte[] IconToByteArray(System.Drawing.Icon icon)
        {
            MemoryStream ms = new MemoryStream();
            icon.Save(ms);
            return ms.ToArray();
        }

        public static byte[] ImageToByteArray(System.Drawing.Image ImageIn)
        {
            MemoryStream ms = new MemoryStream();
            // RawFormat keeps the encoding the image was loaded with, so a JPEG comes back as JPEG
            // bytes.
            ImageIn.Save(ms, ImageIn.RawFormat);
            return ms.ToArray();
        }

        public static byte[] ImageFileToByteArray(string Filename)
        {
            if (ZlpIOHelper.FileExists(Filename))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(Filename))
                {
                    return ImageToByteArray(image);
                }
            }
            else
            {
                // A missing file yields the bytes of the embedded question-mark image instead of
                // an error.
                return ImageToByteArray(System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Elvobex.Tools.Resources.questionmark_green_16x16.png")));
            }
        }
        
        public static System.Drawing.Image ByteArrayToImage(byte[] ByteArrayIn)
        {
            // The stream is left open because a System.Drawing image read from a stream needs that
            // stream for as long as the image exists.
            MemoryStream ms = new MemoryStream(ByteArrayIn);
            return System.Drawing.Image.FromStream(ms);
        }

        public static bool ByteArrayToImageFile(byte[] ByteArrayIn, string Filename)
        {
            try
            {
                ByteArrayToImage(ByteArrayIn).Save(Filename);
                return true;
            }
            catch {
                // Any failure, such as unreadable image data or an unwritable path, returns false
                // instead of throwing.
                return false;
            }
        }

        public static BitmapImage ByteArrayToBitmapImage(byte[] bytes)
        {
            MemoryStream stream = new MemoryStream(bytes);
            BitmapImage image = new BitmapImage();
            // With no CacheOption set, the BitmapImage keeps this stream as its StreamSource,
            // which is what BitmapImageToByteArray reads back.
            image.BeginInit();
            image.StreamSource = stream;
            image.EndInit();
            return image;
        }

        public static byte[] BitmapImageToByteArray(BitmapImage imageSource)
        {
            // Only images created from a stream have a StreamSource; an image loaded from a
            // UriSource gives null here. Disposing the BinaryReader also closes that stream.
            Stream stream = imageSource.StreamSource;
            Byte[] buffer = null;
            if (stream != null && stream.Length > 0)
            {
                stream.Position = 0;
                using (BinaryReader br = new BinaryReader(stream))
                {
                    buffer = br.ReadBytes((Int32)stream.Length);
                }
            }

            return buffer;
        }

        public static byte[] BitmapSourceToPngByteArray(BitmapSource bitmapSource)
        {
            // Null input gives an empty array rather than null.
            if (bitmapSource == null)
            {
                return new byte[0];
            }

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            using (var memoryStream = new System.IO.MemoryStream())
            {
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(memoryStream);

                return memoryStream.ToArray();
            }
        }
    }
}
