/*
 * A RealProxy whose transparent proxy implements the given interface, so every call on it lands in
 * Invoke. A property setter stores its value under the property's name, and the matching getter
 * returns it. Any other call, including a getter of a property never set, is added to Calls and
 * answered with a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Elvobex.Tests.Infrastructure
{
    /// <summary>
    /// Plays one of the infrastructure's service interfaces: properties keep what is set on them, calls are
    /// recorded by name, other members answer the default (an empty list where a list is asked for).
    /// </summary>
    public sealed class InterfaceFake : RealProxy
    {
        /// <summary>
        /// Values are keyed by the property's name without its set_ or get_ prefix.
        /// </summary>
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        public InterfaceFake(Type type) : base(type) { }

        public List<Tuple<string, object[]>> Calls { get; } = new List<Tuple<string, object[]>>();

        public static T Create<T>(out InterfaceFake fake)
        {
            fake = new InterfaceFake(typeof(T));
            return (T)fake.GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            object result = null;
            lock (_Values)
            {
                // A getter with nothing stored falls through to the last branch and is recorded as
                // a call.
                if (method.Name.StartsWith("set_") && call.InArgCount == 1)
                    _Values[method.Name.Substring(4)] = call.InArgs[0];
                else if (method.Name.StartsWith("get_") && _Values.TryGetValue(method.Name.Substring(4), out object value))
                    result = value;
                else
                {
                    Calls.Add(Tuple.Create(method.Name, call.Args));
                    Type type = method.ReturnType;
                    // A generic enumerable return gets a new List of its first type argument, for
                    // example List<Guid> for IEnumerable<Guid>. Value types get their default,
                    // such as 0 or false, and reference types and void get null.
                    if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
                        result = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]));
                    else if (type.IsValueType && type != typeof(void))
                        result = Activator.CreateInstance(type);
                }
            }
            // The answer carries no out arguments.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
