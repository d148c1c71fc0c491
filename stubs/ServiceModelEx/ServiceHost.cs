// Stand-in for ServiceModelEx's ServiceHost<T>: a typed System.ServiceModel.ServiceHost, its endpoints taken from the
// configuration file under the service's configuration name. The service type's behaviour attributes are applied on
// opening, as .NET's host does (Mono's takes only ServiceBehavior).
namespace ServiceModelEx
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Description;

    public class ServiceHost<T> : ServiceHost
    {
        public ServiceHost(params Uri[] baseAddresses)
            : base(typeof(T), baseAddresses)
        {
        }

        public ServiceHost(T singleton, params Uri[] baseAddresses)
            : base(singleton, baseAddresses)
        {
        }

        protected override void OnOpening()
        {
            foreach (var behavior in Description.ServiceType.GetCustomAttributes(true).OfType<IServiceBehavior>())
            {
                if (!Description.Behaviors.Contains(behavior.GetType()))
                {
                    Description.Behaviors.Add(behavior);
                }
            }

            base.OnOpening();
        }
    }
}
