using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The service locator the modules resolve their services through, as the bootstrapper sets it: a real event
    /// aggregator, the instances a test registers, and for the client service interfaces a stand-in whose properties
    /// keep what is set on them and whose calls answer what the test gave for that method name, else the default.
    /// Interfaces that name WPF types (the infrastructure client service) cannot load under Mono: they resolve to null.
    /// </summary>
    public sealed class ModuleServices : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, object> _Instances = new Dictionary<Type, object>();

        public ModuleServices()
        {
            _Instances[typeof(IEventAggregator)] = new EventAggregator();
            ServiceLocator.SetLocatorProvider(() => this);
        }

        public Dictionary<string, Func<object[], object>> Answers { get; } = new Dictionary<string, Func<object[], object>>();

        public List<string> Calls { get; } = new List<string>();

        public void Register<T>(T instance) => _Instances[typeof(T)] = instance;

        /// <summary>Registers the stand-in for a service interface.</summary>
        public T Stand<T>() { var Instance = (T)new StandIn(typeof(T), this).GetTransparentProxy(); Register(Instance); return Instance; }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            lock (_Instances)
            {
                _Instances.TryGetValue(serviceType, out object instance);
                return instance;
            }
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { DoGetInstance(serviceType, null) };

        private sealed class StandIn : RealProxy
        {
            private readonly ModuleServices _Owner;
            private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

            public StandIn(Type type, ModuleServices owner) : base(type) { _Owner = owner; }

            public override IMessage Invoke(IMessage msg)
            {
                var Call = (IMethodCallMessage)msg;
                var Method = (MethodInfo)Call.MethodBase;
                object Result = null;
                if (Method.Name.StartsWith("set_") && Call.InArgCount == 1)
                    _Values[Method.Name.Substring(4)] = Call.InArgs[0];
                else if (Method.Name.StartsWith("get_") && _Values.TryGetValue(Method.Name.Substring(4), out object Value))
                    Result = Value;
                else if (_Owner.Answers.TryGetValue(Method.Name, out Func<object[], object> Answer))
                    Result = Answer(Call.Args);
                else if (Method.ReturnType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(Method.ReturnType))
                    Result = Activator.CreateInstance(typeof(List<>).MakeGenericType(Method.ReturnType.GetGenericArguments()[0]));
                else if (Method.ReturnType.IsValueType && Method.ReturnType != typeof(void))
                    Result = Activator.CreateInstance(Method.ReturnType);
                lock (_Owner.Calls) _Owner.Calls.Add(Method.Name);
                return new ReturnMessage(Result, null, 0, Call.LogicalCallContext, Call);
            }
        }
    }
}
