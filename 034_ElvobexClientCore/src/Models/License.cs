namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Licence bits of the current user; the structure checks test them as flags against the user's licence mask.
    /// </summary>
    public enum License
    {
        Smart = 1,
        Professional = 2,
        Extended = 4,
        PseEditor = 8,
        PseHierarchy = 16
    }
}
