using System;

namespace Elvobex.Tools
{
    /// <summary>
    /// Localized strings by module and key, exported by ZendeRelStringLocalizer.
    /// </summary>
    public interface INFStringLocalizer
    {
        String GetString(String Module, String Key, String Default = "", String CultureCode = "");
    }
}
