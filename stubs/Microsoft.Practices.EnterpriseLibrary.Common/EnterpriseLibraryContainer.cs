// Stand-in for Enterprise Library's EnterpriseLibraryContainer (no registry serves Enterprise Library for this code):
// the process-wide locator of the library's objects. Configured in the plainest way: without a locator set by the
// program, each type asked for is built once with its default configuration and handed out to every later caller.
using System;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class EnterpriseLibraryContainer
    {
        private static IServiceLocator current;

        public static IServiceLocator Current
        {
            get { return current ?? (current = new DefaultContainer()); }
            set { current = value; }
        }

        /// <summary>One instance a type, built by its parameterless constructor (public or not) on first request.</summary>
        private sealed class DefaultContainer : ServiceLocatorImplBase
        {
            private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

            protected override object DoGetInstance(Type serviceType, string key)
            {
                lock (instances)
                {
                    object instance;
                    if (!instances.TryGetValue(serviceType, out instance))
                    {
                        instance = Activator.CreateInstance(serviceType, true);
                        instances.Add(serviceType, instance);
                    }
                    return instance;
                }
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new[] { DoGetInstance(serviceType, null) };
            }
        }
    }
}
