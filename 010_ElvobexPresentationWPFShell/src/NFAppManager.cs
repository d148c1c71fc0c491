using System.Collections.Generic;

namespace Elvobex.Presentation.WPF.Shell
{
    public static class NFGlobalNames
    {
        public const string NotificationManager = "NotificationManager";
    }

    /// <summary>
    /// The Manager's shared objects by name; the notification manager is made on first request.
    /// </summary>
    public static class NFAppManager
    {
        private static readonly Dictionary<string, object> _Objects = new Dictionary<string, object>();

        public static object GetObject(string Name)
        {
            lock (_Objects)
            {
                if (!_Objects.TryGetValue(Name, out var value) && Name == NFGlobalNames.NotificationManager)
                    _Objects[Name] = value = new NFNotificationManager();
                return value;
            }
        }
    }
}
