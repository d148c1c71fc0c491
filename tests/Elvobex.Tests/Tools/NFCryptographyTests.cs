/*
 * Checks that the hash helpers give fixed, repeatable digests. It also checks that the encryption
 * helpers give the same output for the same key and IV, undo each other, and reject a wrong key.
 * Test files come from a TempFolder, which removes them when the test ends.
 */
namespace Elvobex.Tests.Tools
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Elvobex.Tools;
    using Xunit;

    /// <summary>The hashes that compare files and the AES shorthands that store repository passwords.</summary>
    public class NFCryptographyTests
    {
        [Fact]
        public void Md5OfAFileIsItsLowerCaseHexDigestAndEmptyForAMissingFile()
        {
            using (var folder = new TempFolder())
            {
                string file = folder.File("a.txt", "abc");

                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NFCryptography.GetMD5HashFromFile(file));
                // A missing file yields an empty string instead of an exception.
                Assert.Equal("", NFCryptography.GetMD5HashFromFile(Path.Combine(folder.Path, "missing.txt")));
            }
        }

        [Fact]
        public void Sha512OfAStringHashesItsUtf8BytesAsBase64()
        {
            // The input contains non-ASCII letters, so the expected Base64 digest matches only if
            // the string is encoded as UTF-8 before hashing.
            Assert.Equal("M3gnzlPygLvqyp9PO/r4frb3Q1jNeqLM1pLux9GetS/duuwU0pKZD12szrFC9FpLTGa8/XHD+me2+aaVpilu/g==", NFCryptography.GetSHA512HashFromString("Grüße"));
        }

        [Fact]
        public void EncryptedTextDecryptsToItselfOnlyWithTheSameKey()
        {
            byte[] key = Encoding.UTF8.GetBytes("0123456789abcdef");
            byte[] otherKey = Encoding.UTF8.GetBytes("fedcba9876543210");
            byte[] iv = Encoding.UTF8.GetBytes("abcdefghijklmnop");

            string cipher = NFCryptography.Encrypt("Passwort ä", key, iv);

            Assert.NotEqual("Passwort ä", cipher);
            // The same plaintext, key and IV always give the same ciphertext, so encryption adds
            // no random part of its own.
            Assert.Equal(cipher, NFCryptography.Encrypt("Passwort ä", key, iv));
            Assert.Equal("Passwort ä", NFCryptography.Decrypt(cipher, key, iv));
            // Decrypting with the wrong key throws a CryptographicException or a subtype of it.
            Assert.ThrowsAny<CryptographicException>(() => NFCryptography.Decrypt(cipher, otherKey, iv));
        }

        [Fact]
        public void ASecurePasswordRoundTripsThroughTheBuiltInKey()
        {
            var password = NFSecureString.StringToSecureString("geheim");

            // The SecureString overloads take no key or IV, so they rely on one held inside
            // NFCryptography.
            var encrypted = NFCryptography.Encrypt(password);

            // Encrypting the SecureString gives the same text as the string overload, and
            // decrypting it gives back the original password.
            Assert.Equal(NFCryptography.Encrypt("geheim"), NFSecureString.SecureStringToString(encrypted));
            Assert.Equal("geheim", NFSecureString.SecureStringToString(NFCryptography.Decrypt(encrypted)));
        }
    }
}
