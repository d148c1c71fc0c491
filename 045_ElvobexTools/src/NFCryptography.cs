/*
 * Computes MD5 and SHA-512 digests and does AES encryption and decryption of bytes, strings and
 * SecureStrings, plus plain Base64 encoding. All cipher overloads funnel into
 * Encrypt/Decrypt(byte[]), which build an AES transform and hand it to Crypt to stream the data
 * through. The text overloads wrap that with UTF-8 and Base64, so ciphertext always travels as
 * Base64. The overloads without a key use the class's static Key1 and Iv1, so they only round-trip
 * with each other or with overloads given the same bytes.
 */
using System;
using static ZetaLongPaths.ZlpIOHelper;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Security;

namespace Elvobex.Tools
{
    /// <summary>
    /// Every hashing and cipher member is static and keeps no state; only the two Base64 helpers
    /// need an instance.
    /// </summary>
    [Serializable]
    public class NFCryptography : IDisposable
    {
        /// <summary>
        /// A static MD5 generator
        /// </summary>
        public static string GetMD5HashFromFile(string FileName)
        {
            // check if file exists
            if (FileExists(FileName))
            {
                // Any read or hashing failure returns the same empty string as a missing file, so
                // callers cannot tell the two apart.
                try
                {
                    // create a stream
                    var FStream = new ZetaLongPaths.ZlpFileInfo(FileName).OpenRead();

                    // get MD5 hash
                    var MD5Wrapper = new MD5CryptoServiceProvider();
                    // ComputeHash reads the stream to its end and returns the 16-byte MD5 digest.
                    var MD5Hash = MD5Wrapper.ComputeHash(FStream);

                    // read and close the stream
                    FStream.Close();

                    // concat
                    var Bd = new StringBuilder();

                    // Each byte becomes two lowercase hex digits, so 16 bytes give a 32-character
                    // string; for example byte 10 becomes "0a".
                    for (int I = 0, loopTo = MD5Hash.Length - 1; I <= loopTo; I++)
                        Bd.Append(MD5Hash[I].ToString("x2"));
                    // done
                    return Bd.ToString();

                }
                catch (Exception)
                {
                    // failed -> return empty string
                    return "";
                }
            }
            // no file
            else
                return "";
        }

        /// <summary>
        /// A static MD5 generator
        /// </summary>
        public static string GetMD5HashFromStream(Stream Str)
        {
            // Hashing starts at the stream's current position and reads to the end; the stream is
            // neither rewound nor closed, so the caller still owns it.
            try
            {
                // get md5 service provider
                var MD5Wrapper = new MD5CryptoServiceProvider();

                // get md5 hash
                var MD5Hash = MD5Wrapper.ComputeHash(Str);

                // concat
                var Bd = new StringBuilder();

                // Same hex formatting as the file overload: a 32-character lowercase string.
                for (int I = 0, loopTo = MD5Hash.Length - 1; I <= loopTo; I++)
                    Bd.Append(MD5Hash[I].ToString("x2"));

                // done
                return Bd.ToString();
            }
            catch (Exception)
            {
                // failed -> return empty string
                return "";
            }
        }

        /// <summary>
        /// Returns the SHA512-Hash of a given string
        /// </summary>
        public static string GetSHA512HashFromString(string Input)
        {
            // Unlike the MD5 helpers this returns Base64, not hex: 64 digest bytes give 88
            // characters ending in "==". A null Input throws from GetBytes.
            return Convert.ToBase64String(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(Input)));
        }

        /// <summary>
        /// Crypt?!
        /// </summary>
        public static byte[] Crypt(byte[] Data, byte[] Key, byte[] Iv, ICryptoTransform Cryptor)
        {
            // Ciphertext or plaintext collects in memory, so the whole result must fit in one
            // array.
            var MS = new MemoryStream();
            // Disposing the CryptoStream flushes the final block, adding padding when encrypting
            // and checking it when decrypting, so output is read only after this block ends.
            using (var CS = new CryptoStream(MS, Cryptor, CryptoStreamMode.Write))
            {
                CS.Write(Data, 0, Data.Length);
            }

            // ToArray still works after the CryptoStream has closed the MemoryStream.
            return MS.ToArray();
        }

        /// <summary>
        /// Shorthand encrypt bytes
        /// </summary>
        public static byte[] Encrypt(byte[] Data, byte[] Key, byte[] Iv)
        {
            // Aes.Create uses CBC with PKCS7 padding by default. The key length picks the AES
            // variant and must be 16, 24 or 32 bytes, and the IV must be 16 bytes, or
            // CreateEncryptor throws.
            using (var Aes_128 = Aes.Create())
            {
                using (var Encryptor = Aes_128.CreateEncryptor(Key, Iv))
                {
                    // Output is padded up to the next multiple of 16 bytes, so 5 input bytes give
                    // 16 and 16 give 32. Returning inside using disposes the transform only after
                    // Crypt finishes.
                    return Crypt(Data, Key, Iv, Encryptor);
                }
            }
        }

        /// <summary>
        /// Shorthand decrypt bytes
        /// </summary>
        public static byte[] Decrypt(byte[] Data, byte[] Key, byte[] Iv)
        {
            using (var Aes_128 = Aes.Create())
            {
                using (var Decryptor = Aes_128.CreateDecryptor(Key, Iv))
                {
                    // A wrong key or IV, or truncated data, usually fails the padding check and
                    // throws CryptographicException rather than returning garbage.
                    return Crypt(Data, Key, Iv, Decryptor);
                }
            }
        }

        /// <summary>
        /// Shorthand encrypt
        /// </summary>
        public static string Encrypt(string Text, byte[] Key, byte[] Iv)
        {
            // For example "hello" is 5 UTF-8 bytes, which become 16 cipher bytes and then 24
            // Base64 characters.
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(Text), Key, Iv));
        }

        /// <summary>
        /// Shorthand decrypt
        /// </summary>
        public static string Decrypt(string Text, byte[] Key, byte[] Iv)
        {
            // Text that is not valid Base64 throws FormatException before any decryption happens.
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(Text), Key, Iv));
        }

        /// <summary>
        /// Static test private key
        /// </summary>
        private static readonly byte[] Key1 = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");

        /// <summary>
        /// Static test initialization vector
        /// </summary>
        private static readonly byte[] Iv1 = Encoding.UTF8.GetBytes("IV_PLACEHOLDER__");

        /// <summary>
        /// Shorthand encrypt
        /// </summary>
        public static string Encrypt(string Text)
        {
            // Uses the shared Key1/Iv1 pair, so the result is readable only by Decrypt(string) or
            // by an overload given those same bytes.
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(Text), Key1, Iv1));
        }

        /// <summary>
        /// Shorthand decrypt
        /// </summary>
        public static string Decrypt(string Text)
        {
            // The counterpart of Encrypt(string), using the same shared key and IV.
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(Text), Key1, Iv1));
        }

        /// <summary>
        /// Shorthand encrypt
        /// </summary>
        public static SecureString Encrypt(SecureString Text, byte[] Key, byte[] Iv)
        {
            // Follows the string overload's path, converting out of the SecureString first; the
            // result is the Base64 ciphertext wrapped in a new SecureString.
            return NFSecureString.StringToSecureString(Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(NFSecureString.SecureStringToString(Text)), Key, Iv)));
        }

        /// <summary>
        /// Shorthand decrypt
        /// </summary>
        public static SecureString Decrypt(SecureString Text, byte[] Key, byte[] Iv)
        {
            // Expects the SecureString to hold Base64 ciphertext, as produced by the matching
            // Encrypt.
            return NFSecureString.StringToSecureString(Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(NFSecureString.SecureStringToString(Text)), Key, Iv)));
        }

        /// <summary>
        /// Shorthand encrypt
        /// </summary>
        public static SecureString Encrypt(SecureString Text)
        {
            // Shared-key version of the SecureString encrypt.
            return NFSecureString.StringToSecureString(Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(NFSecureString.SecureStringToString(Text)), Key1, Iv1)));
        }

        /// <summary>
        /// Shorthand decrypt
        /// </summary>
        public static SecureString Decrypt(SecureString Text)
        {
            // Shared-key version of the SecureString decrypt.
            return NFSecureString.StringToSecureString(Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(NFSecureString.SecureStringToString(Text)), Key1, Iv1)));
        }

        /// <summary>
        /// Shorthand encode 64
        /// </summary>
        public string EncodeBase64(string str)
        {
            // Text goes through UTF-8 before Base64, so "hi" becomes "aGk=".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }

        /// <summary>
        /// Shorthand decode 64
        /// </summary>
        public string DecodeBase64(string str)
        {
            // Throws FormatException on invalid Base64; bytes that are not valid UTF-8 decode to
            // replacement characters.
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }

        #region IDisposable Member

        private bool _Disposed;

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running again for an object that has already been disposed
            // explicitly.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }
            this._Disposed = true;
        }

        ~NFCryptography()
        {
            Dispose(false);
        }

        #endregion
    }
}
