/*
 * Declares one WCF operation that returns a project, chosen by repository and project Guid, as a
 * Stream, with NFApplicationServiceFault declared for failures.
 */
using Elvobex.Common;
using System.IO;
using System.ServiceModel;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    [ServiceContract]
    public interface INFRepositoryStreamService
    {
        [FaultContract(typeof(NFApplicationServiceFault))]
        [OperationContract]
        Stream GetProjectAsStream(System.Guid RepositoryGuid, System.Guid ProjectGuid);
    }
}
