namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Category names given to new entities; the name of a member is the category string stored.
    /// </summary>
    public enum Category
    {
        RelationColumn_Standard
    }
}
