/*
 * Defines an application exception type with the usual constructor set, including the
 * serialization constructor that lets it cross serialization boundaries; Message and ToString
 * defer to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Elvobex.Common
{
    [Serializable]
    public class NFException : ApplicationException
    {
        public NFException()
        {
        }

        public NFException(string message) : base(message)
        {
        }

        public NFException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Called by the runtime during deserialization to restore the exception's state.
        /// </summary>
        protected NFException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string Message
        {
            get { return base.Message; }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
