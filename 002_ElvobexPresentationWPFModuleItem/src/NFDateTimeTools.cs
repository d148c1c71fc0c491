using System;
using System.Globalization;

namespace Elvobex.Tools
{
    /// <summary>
    /// Reads a date the user types into the items table's date cells.
    /// </summary>
    public static class NFDateTimeTools
    {
        /// <summary>
        /// The current culture's forms first, then the German ones (31.12.2024, 31.12.24); an
        /// empty or unreadable text gives false.
        /// </summary>
        public static bool ParseDateTime(string Text, out DateTime Result)
        {
            Result = DateTime.MinValue;
            if (String.IsNullOrWhiteSpace(Text))
                return false;
            return DateTime.TryParse(Text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out Result)
                || DateTime.TryParse(Text.Trim(), CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.AllowWhiteSpaces, out Result);
        }
    }
}
