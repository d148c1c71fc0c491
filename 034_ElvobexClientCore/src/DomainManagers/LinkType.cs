/*
 * Enumerates three link kinds with explicit values 0, 1 and 2.
 */
namespace Elvobex.Client.Core.DomainManagers
{
    public enum LinkType
    {
        LinkRoot = 0,
        LinkChild = 1,
        HyperLink = 2,
    }
}
