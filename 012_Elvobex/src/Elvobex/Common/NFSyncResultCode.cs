/*
 * Sync outcome codes: zero for success, negative for unknown type.
 */
namespace Elvobex.Common
{
    public enum NFSyncResultCode
    {
        Ok = 0,
        UnknownType = -1,
        Error = 1,
        OtherException = 2,
        Aborted = 100
    }
}
