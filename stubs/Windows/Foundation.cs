// Stand-in for Windows.Foundation and Windows.Foundation.Collections: only what the Edge desktop bridge calls.
namespace Windows.Foundation
{
    using System;
    using System.Threading.Tasks;

    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3,
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);

    public interface IAsyncOperation<TResult>
    {
        AsyncOperationCompletedHandler<TResult> Completed { get; set; }

        TResult GetResults();
    }

    /// <summary>An operation over a task; a handler set after it has completed is called at once.</summary>
    internal class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        private AsyncOperationCompletedHandler<TResult> _completed;

        public AsyncOperation(Task<TResult> task)
        {
            Task = task;
        }

        public Task<TResult> Task { get; }

        public AsyncOperationCompletedHandler<TResult> Completed
        {
            get { return _completed; }
            set
            {
                _completed = value;
                Task.ContinueWith(t => value(this, t.IsFaulted ? AsyncStatus.Error : t.IsCanceled ? AsyncStatus.Canceled : AsyncStatus.Completed));
            }
        }

        /// <summary>
        /// This blocks until the task ends; on WinRT, GetResults throws instead while the operation
        /// has not yet completed.
        /// </summary>
        public TResult GetResults() => Task.Result;
    }
}

namespace Windows.Foundation.Collections
{
    using System.Collections.Generic;

    public class ValueSet : Dictionary<string, object>
    {
    }
}

namespace System
{
    using System.Runtime.CompilerServices;
    using global::Windows.Foundation;

    /// <summary>Lets an IAsyncOperation be awaited.</summary>
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            // This works only for operations this stub built; any other IAsyncOperation fails the
            // cast, unlike the real extension.
            return ((AsyncOperation<TResult>)source).Task.GetAwaiter();
        }
    }
}
