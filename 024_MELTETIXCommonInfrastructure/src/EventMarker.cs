/*
 * An unset EventMarker field holds None, because C# defaults enums to 0.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum EventMarker
    {
        None = 0,
        SyncMember = 1,
        Denormalize = 2
    }
}
