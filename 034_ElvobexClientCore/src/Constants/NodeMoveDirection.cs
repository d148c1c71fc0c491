namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Direction in which ProjectManager.MoveNode shifts a node among its siblings.
    /// </summary>
    public enum NodeMoveDirection
    {
        Up,
        Down
    }
}
