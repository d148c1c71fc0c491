/*
 * Request to regenerate query stores for one repository and project, with the default
 * OperationRequestDto values.
 */
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class RegenerateQueryStoresRequestDto : OperationRequestDto
    {
        [DataMember]
        public Guid RepositoryGuid { get; set; }
        [DataMember]
        public Guid ProjectGuid { get; set; }

        public RegenerateQueryStoresRequestDto()
            : base()
        {
        }
    }
}
