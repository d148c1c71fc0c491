// Stand-in for ServiceModelEx's ServiceHost<T>: a typed System.ServiceModel.ServiceHost, its endpoints taken from the
// configuration file under the service's configuration name.
namespace ServiceModelEx
{
    using System;
    using System.ServiceModel;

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
    }
}
