using System.Drawing.Imaging;
using System.IO.Compression;
using System.Security.Cryptography;

namespace Elvobex.Common
{
}
