namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a table row.
    /// </summary>
    public enum TableRowType
    {
        Standard = 0
    }
}
