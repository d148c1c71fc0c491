namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Which date an attached document gets, stored under the setting DateForAttachedDocuments that the
    /// modules read: "LastAccess" (the file's last write time, the default) or "Now".
    /// </summary>
    public enum EnumDateForAttachedDocuments
    {
        LastAccess,
        Now
    }
}
