/*
 * Holds a link's LinkType together with the Guid of the node it refers to.
 */
using System;

namespace Elvobex.Client.Core.DomainManagers
{
    public class LinkInfo
    {
        public LinkType LinkType { get; set; }
        public Guid OriginalNodeId { get; set; }
    }
}
