/*
 * Copies a string into a SecureString one character at a time, and reads a SecureString back
 * through an unmanaged Unicode buffer that is zeroed and freed once the managed copy exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Elvobex.Tools
{
    /// <summary>
    /// Converts between plain strings and SecureString, for the password fields and
    /// NFCryptography's SecureString overloads.
    /// </summary>
    public static class NFSecureString
    {
        public static SecureString StringToSecureString(string Text)
        {
            var Secure = new SecureString();
            // A null Text throws here, and an empty one gives an empty SecureString.
            foreach (char C in Text)
            {
                Secure.AppendChar(C);
            }
            return Secure;
        }

        public static string SecureStringToString(SecureString Secure)
        {
            IntPtr Ptr = Marshal.SecureStringToGlobalAllocUnicode(Secure);
            try
            {
                return Marshal.PtrToStringUni(Ptr);
            }
            finally
            {
                // Runs even when PtrToStringUni throws, so the unmanaged plain-text copy is always
                // wiped.
                Marshal.ZeroFreeGlobalAllocUnicode(Ptr);
            }
        }
    }
}
