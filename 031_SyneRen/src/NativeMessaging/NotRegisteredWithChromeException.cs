/*
 * Exception type with the four standard constructors: empty, message only, message with an inner
 * exception, and the protected one that restores state from serialization data through the base
 * class.
 */
using System;
using System.Runtime.Serialization;

namespace NativeMessaging
{
    [Serializable]
    public class NotRegisteredWithChromeException : Exception
    {
        public NotRegisteredWithChromeException() { }

        public NotRegisteredWithChromeException(string message) : base(message) { }

        public NotRegisteredWithChromeException(string message, Exception inner) : base(message, inner) { }
        protected NotRegisteredWithChromeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
