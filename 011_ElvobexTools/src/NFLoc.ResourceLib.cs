/*
 * Looks up localized text by key through WPFLocalizeExtension, always in German.
 */
namespace Elvobex.Tools
{
	using WPFLocalizeExtension.Engine;
    using System.Globalization;
	public class NFLoc
	{
		public static string GetString(string Key)
		{
			// Reads key from source NFResourceLib, dictionary Strings; the culture is fixed to
			// German rather than the current culture.
			return (string)WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("NFResourceLib", "Strings", Key, new CultureInfo("de"));
        }
	}
}
