namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a table column.
    /// </summary>
    public enum TableColumnType
    {
        Text = 0
    }
}
