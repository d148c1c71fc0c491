/*
 * Client entity states, numbered explicitly from 0 (Added) to 5 (Saving).
 */
namespace Elvobex.Client.Core.Models
{
    public enum EntityState
    {
        Added = 0,
        Unchanged = 1,
        Modified = 2,
        Deleted = 3,
        Populated = 4,
        Saving = 5,
    }
}
