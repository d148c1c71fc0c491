using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Elvobex.BusinessLayer.ApplicationServices
  {
    /// <summary>
    /// Operation-Behavior, das den Invoker einer Operation durch einen STA-Invoker ersetzt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class NFStaOperationBehavior : Attribute, IOperationBehavior
      {
        /// <summary>
        /// Binding Parameters
        /// </summary>
        /// <param name="OperationDescription"></param>
        /// <param name="BindingParameters"></param>
        public void AddBindingParameters(OperationDescription OperationDescription, BindingParameterCollection BindingParameters)
          {
          }

        /// <summary>
        /// ApplyClientBehavior
        /// </summary>
        /// <param name="OperationDescription"></param>
        /// <param name="ClientOperation"></param>
        public void ApplyClientBehavior(OperationDescription OperationDescription, ClientOperation ClientOperation)
          {
          }

        /// <summary>
        /// Behavior für eine Dispatch Message
        /// </summary>
        /// <param name="OperationDescription"></param>
        /// <param name="DispatchOperation"></param>
        public void ApplyDispatchBehavior(OperationDescription OperationDescription, DispatchOperation DispatchOperation)
          {
            // The original invoker is wrapped rather than discarded, so the wrapper can still call
            // the operation. This applies only to the dispatch side of the method carrying the
            // attribute, and client proxies are left unchanged.
            DispatchOperation.Invoker = new NFStaInvoker(DispatchOperation.Invoker);
          }

        /// <summary>
        /// Validate
        /// </summary>
        public void Validate(OperationDescription OperationDescription)
          {
          }
      }
  }
