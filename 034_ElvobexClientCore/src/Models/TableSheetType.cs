namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a table sheet.
    /// </summary>
    public enum TableSheetType
    {
        Undefined = 0
    }
}
