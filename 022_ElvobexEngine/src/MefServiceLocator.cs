/*
 * Adapts a MEF export provider to the Common Service Locator, resolving lookups by type or by key
 * to the MEF exports of that contract.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Engine
{
    public class MefServiceLocator : ServiceLocatorImplBase
    {
        readonly ExportProvider provider;

        public MefServiceLocator(ExportProvider provider)
        {
            this.provider = provider;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // With no key, the type's MEF contract name is used, as for a plain type-based export.
            if (key == null)
                key = AttributedModelServices.GetContractName(serviceType);

            var exports = provider.GetExports<object>(key);

            // Of several matches the first wins; none raises ActivationException naming the
            // contract.
            if (exports.Any())
                return exports.First().Value;

            throw new ActivationException(string.Format("{0}", key));
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return provider.GetExportedValues<object>(AttributedModelServices.GetContractName(serviceType));
        }
    }
}
