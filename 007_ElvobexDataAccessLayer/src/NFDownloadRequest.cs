using Elvobex.Common;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Implement a download request.
    /// </summary>
    // The message contract defines several headers and one body. The header fields are
    // marked with this attribute, and specify that the header fields must be
    // understood by the service type that receives the SOAP messages.
    [MessageContract]
    public class NFDownloadRequest
    {
        /// <summary>
        /// MustUnderstand on every header means a receiver that does not recognise one of these
        /// headers rejects the whole message.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public Guid RepositoryGuid;
        [MessageHeader(MustUnderstand = true)]
        public Guid ProjectGuid;
        [MessageHeader(MustUnderstand = true)]
        public bool OnlyStructureNodes;
        /// <summary>
        /// When set, the request names the objects by their ids instead of by the single file in
        /// the body.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public List<Guid> Guids;
        /// <summary>
        /// The file travels in the body while the ids and flags travel as headers.
        /// </summary>
        [MessageBodyMember]
        public NFFile File;
    }
}
