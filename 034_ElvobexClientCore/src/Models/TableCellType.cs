namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a table cell.
    /// </summary>
    public enum TableCellType
    {
        Text = 0
    }
}
