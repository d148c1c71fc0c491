using System;
using System.Globalization;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Reads a stored setting text as the type the settings pages show it in; a missing setting gives the type's default.
    /// </summary>
    internal static class NFStringExtensions
    {
        public static object ToType(this string Value, Type Type)
        {
            if (Value == null)
                return Type.IsValueType ? Activator.CreateInstance(Type) : null;
            return Convert.ChangeType(Value, Type, CultureInfo.InvariantCulture);
        }
    }
}
