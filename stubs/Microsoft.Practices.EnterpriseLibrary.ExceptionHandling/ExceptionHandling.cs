// Stand-in for Enterprise Library's Exception Handling block (no registry serves Enterprise Library for this code): an
// ExceptionManager runs the named policy's handlers over an exception and reports, by its post-handling action,
// whether the caller should throw and what. Only the members the parts call. The plainest configuration: each policy
// name the code uses logs the exception and asks the caller to rethrow it.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Instrumentation;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public enum PostHandlingAction
    {
        /// <summary>The exception is handled: nothing is thrown.</summary>
        None,
        /// <summary>The caller rethrows the original exception.</summary>
        NotifyRethrow,
        /// <summary>The caller throws the exception the handlers returned.</summary>
        ThrowNewException
    }

    public interface IExceptionHandler
    {
        /// <summary>Returns the exception to hand to the next handler (the same one or another).</summary>
        Exception HandleException(Exception exception, Guid handlingInstanceId);
    }

    /// <summary>A named policy: its handlers run in order, then its post-handling action decides.</summary>
    public class ExceptionPolicyImpl
    {
        private readonly IExceptionHandler[] handlers;

        public ExceptionPolicyImpl(string policyName, PostHandlingAction postHandlingAction, IEnumerable<IExceptionHandler> handlers)
        {
            PolicyName = policyName;
            PostHandlingAction = postHandlingAction;
            this.handlers = handlers.ToArray();
        }

        public string PolicyName { get; private set; }
        public PostHandlingAction PostHandlingAction { get; private set; }

        /// <summary>True when the caller should throw; exceptionToThrow is set only for ThrowNewException.</summary>
        public bool HandleException(Exception exceptionToHandle, out Exception exceptionToThrow)
        {
            Guid handlingInstanceId = Guid.NewGuid();
            Exception current = exceptionToHandle;
            foreach (var handler in handlers)
            {
                try
                {
                    current = handler.HandleException(current, handlingInstanceId);
                }
                catch (Exception ex)
                {
                    throw new ExceptionHandlingException(string.Format("Unable to handle exception: '{0}' in policy '{1}'.", handler.GetType().Name, PolicyName), ex);
                }
            }

            exceptionToThrow = PostHandlingAction == PostHandlingAction.ThrowNewException ? current : null;
            return PostHandlingAction != PostHandlingAction.None;
        }
    }

    public class ExceptionManager
    {
        /// <summary>The policy names the code hands to HandleException.</summary>
        private static readonly string[] DefaultPolicyNames = { "ExceptionShieldingZendeRel", "ExceptionShieldingNFEngine", "ExceptionShieldingNFBatchTool" };

        private readonly Dictionary<string, ExceptionPolicyImpl> policies;

        /// <summary>The default configuration: each known policy logs to the container's log writer and rethrows.</summary>
        internal ExceptionManager()
            : this(DefaultPolicyNames.Select(name => new ExceptionPolicyImpl(name, PostHandlingAction.NotifyRethrow,
                new IExceptionHandler[] { new LoggingExceptionHandler(EnterpriseLibraryContainer.Current.GetInstance<LogWriter>(), LogWriter.DefaultCategory) })))
        {
        }

        public ExceptionManager(IEnumerable<ExceptionPolicyImpl> policies)
        {
            this.policies = policies.ToDictionary(policy => policy.PolicyName);
        }

        /// <summary>Runs the named policy; an unknown name is an error of the configuration.</summary>
        public bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            if (exceptionToHandle == null)
                throw new ArgumentNullException("exceptionToHandle");

            ExceptionPolicyImpl policy;
            if (policyName == null || !policies.TryGetValue(policyName, out policy))
                throw new ExceptionHandlingException(string.Format("The policy with name '{0}' cannot be found. Exception handling aborted.", policyName));

            return policy.HandleException(exceptionToHandle, out exceptionToThrow);
        }
    }

    [Serializable]
    public class ExceptionHandlingException : Exception
    {
        public ExceptionHandlingException(string message) : base(message)
        {
        }

        public ExceptionHandlingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
