/*
 * Looks up a localized string by key in the "Strings" dictionary of "DalriLix".
 */
using System.Globalization;
using WPFLocalizeExtension.Engine;

namespace Elvobex.Tools
{
    public class NfLoc
    {

        public static string GetString(string key)
        {
                // The culture is fixed to "de", whatever the current UI culture is.
                return (string)LocalizeDictionary.Instance.GetLocalizedObject("DalriLix", "Strings", key, new CultureInfo("de"));
        }

    }
}
