// Stand-in for CommonServiceLocator 1.x (namespace Microsoft.Practices.ServiceLocation), which no registry serves under
// that namespace: the static ServiceLocator the parts resolve their services through, the locator interface, the base
// class a container adapter derives from, and the exception it throws. Only the members the parts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Hands out the current locator; the program sets it once its container is composed.</summary>
    public delegate IServiceLocator ServiceLocatorProvider();

    public interface IServiceLocator : IServiceProvider
    {
        object GetInstance(Type serviceType);
        object GetInstance(Type serviceType, string key);
        IEnumerable<object> GetAllInstances(Type serviceType);
        TService GetInstance<TService>();
        TService GetInstance<TService>(string key);
        IEnumerable<TService> GetAllInstances<TService>();
    }

    public static class ServiceLocator
    {
        private static ServiceLocatorProvider currentProvider;

        /// <summary>The locator of the provider last set; without one there is nothing to resolve from.</summary>
        public static IServiceLocator Current
        {
            get
            {
                if (currentProvider == null)
                    throw new InvalidOperationException("ServiceLocationProvider must be set.");
                return currentProvider();
            }
        }

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            currentProvider = newProvider;
        }
    }

    /// <summary>
    /// Base of a container adapter: the typed and keyed overloads all go through DoGetInstance and
    /// DoGetAllInstances, and any failure of the container comes out as an ActivationException.
    /// </summary>
    public abstract class ServiceLocatorImplBase : IServiceLocator
    {
        public virtual object GetService(Type serviceType)
        {
            return GetInstance(serviceType, null);
        }

        public virtual object GetInstance(Type serviceType)
        {
            return GetInstance(serviceType, null);
        }

        public virtual object GetInstance(Type serviceType, string key)
        {
            try
            {
                return DoGetInstance(serviceType, key);
            }
            catch (ActivationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ActivationException(string.Format("Activation error occurred while trying to get instance of type {0}, key \"{1}\"", serviceType.Name, key), ex);
            }
        }

        public virtual IEnumerable<object> GetAllInstances(Type serviceType)
        {
            try
            {
                return DoGetAllInstances(serviceType);
            }
            catch (Exception ex)
            {
                throw new ActivationException(string.Format("Activation error occurred while trying to get all instances of type {0}", serviceType.Name), ex);
            }
        }

        public virtual TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService), null);
        }

        public virtual TService GetInstance<TService>(string key)
        {
            return (TService)GetInstance(typeof(TService), key);
        }

        public virtual IEnumerable<TService> GetAllInstances<TService>()
        {
            return GetAllInstances(typeof(TService)).Cast<TService>();
        }

        protected abstract object DoGetInstance(Type serviceType, string key);

        protected abstract IEnumerable<object> DoGetAllInstances(Type serviceType);
    }

    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException()
        {
        }

        public ActivationException(string message) : base(message)
        {
        }

        public ActivationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ActivationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
