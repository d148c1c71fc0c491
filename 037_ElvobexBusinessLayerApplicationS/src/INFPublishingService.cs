using System.ServiceModel;
using Elvobex.Common;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  /// <summary>
  /// Both operations are one-way, so the publisher does not block on the receiver.
  /// </summary>
  [ServiceContract]
  public interface INFPublishingService
  {
    [OperationContract(IsOneWay = true)]
    void OnOutputMessage(string Message);

    [OperationContract(IsOneWay = true)]
    void OnProgress(string Message, bool Reset, int Percentage);
  }

  /// <summary>
  /// Transient subscriptions to the publishing service's events: the subscriber's callback receives them.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(INFPublishingService))]
  public interface INFSubscriptionService : ServiceModelEx.ISubscriptionService
  {
  }
}
