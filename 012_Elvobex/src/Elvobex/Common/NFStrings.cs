/*
 * Exposes the NodeName resource string, read afresh on every access.
 */
namespace Elvobex.Common
{
    public class NFStrings
    {
        public static string NodeName => Elvobex.Common.Properties.Resources.NodeName;
    }
}
