/*
 * Defines the attribute C# extension methods need, for frameworks lacking it.
 */
using System;

namespace System.Runtime.CompilerServices {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExtensionAttribute : Attribute { }
}
