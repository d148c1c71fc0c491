// Stand-in for Enterprise Library's ExceptionShielding WCF behaviour: an exception that leaves a service operation runs
// through the named exception policy; a FaultException the policy hands back goes to the client as it is, any other
// outcome goes as a shielded fault that names only the handling id, never the exception's own text.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ExceptionShieldingAttribute : Attribute, IServiceBehavior
    {
        public ExceptionShieldingAttribute(string exceptionPolicyName)
        {
            ExceptionPolicyName = exceptionPolicyName;
        }

        public string ExceptionPolicyName { get; set; }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(new ExceptionShieldingErrorHandler(ExceptionPolicyName));
            }
        }
    }

    public class ExceptionShieldingErrorHandler : IErrorHandler
    {
        public ExceptionShieldingErrorHandler(string exceptionPolicyName)
        {
            ExceptionPolicyName = exceptionPolicyName;
        }

        public string ExceptionPolicyName { get; private set; }

        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // A fault the operation threw on purpose is the contract's answer: it passes unchanged.
            var faultException = error as FaultException;
            if (faultException == null)
            {
                var handlingInstanceId = Guid.NewGuid();
                Exception exceptionToThrow = null;
                try
                {
                    EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>().HandleException(error, ExceptionPolicyName, out exceptionToThrow);
                }
                catch (Exception)
                {
                    exceptionToThrow = null;
                }

                faultException = exceptionToThrow as FaultException ?? new FaultException(new FaultReason(string.Format(
                    "An error has occurred while consuming this service. Please contact your administrator for more information. Error ID: {0}",
                    handlingInstanceId)), FaultCode.CreateReceiverFaultCode("UnhandledException", "http://www.microsoft.com/practices/EnterpriseLibrary/ExceptionHandling"));
            }

            // Sent under the operation's reply action, so that a duplex client that matches replies by
            // their action (Mono's) hands the fault to the waiting call.
            var context = OperationContext.Current;
            var operation = context == null ? null : context.EndpointDispatcher.DispatchRuntime.Operations.FirstOrDefault(o => o.Action == context.IncomingMessageHeaders.Action);
            fault = Message.CreateMessage(version, faultException.CreateMessageFault(), operation != null ? operation.ReplyAction : faultException.Action);
        }
    }
}
