using System;

namespace Elvobex.Presentation.WPF.Shell
{
    public static class NFStringHelper
    {
        /// <summary>
        /// The type's name without the "NF" prefix, as the shell's classes show themselves.
        /// </summary>
        public static string ToStringHelper(Type Type)
        {
            var name = Type.Name;
            return name.StartsWith("NF") ? name.Remove(0, 2) : name;
        }
    }
}
