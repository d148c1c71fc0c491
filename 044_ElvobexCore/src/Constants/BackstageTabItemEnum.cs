namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents an enumeration of specific backstage tab (buttons).
    /// </summary>
    public enum BackstageTabItemEnum
    {
        /// <summary>
        /// "Projects" button (New, Open, Edit, Delete ...)
        /// </summary>
        Projects = 10,

        /// <summary>
        /// "Repositories" button (New, Open, Edit, Delete ...)
        /// </summary>
        Repositories = 11,


        /// <summary>
        /// "Help & About" button (to open help file, about window).
        /// </summary>
        HelpInfo = 20,

        /// <summary>
        /// "Options" button (to open options window).
        /// </summary>
        Options = 21,

        /// <summary>
        /// "Update License" button (to open activeUpdate window).
        /// </summary>
        UpdateLicense = 22
    }
}
