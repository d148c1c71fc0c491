/*
 * Wraps a WCF operation invoker so that a synchronous call runs on a new STA thread, and the
 * calling thread blocks until that thread ends. OperationContext.Current is copied onto the new
 * thread so the operation still sees the caller's context. The result, the outputs or a thrown
 * exception are captured inside the thread and read only after Join. An exception is rethrown with
 * its original stack trace. Every other member passes straight to the wrapped invoker.
 */
using System;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// Runs a synchronous operation on a thread of its own in a single-threaded apartment, with the
    /// caller's operation context; the asynchronous path is handed on unchanged.
    /// </summary>
    public class NFStaInvoker : IOperationInvoker
    {
        private readonly IOperationInvoker _Invoker;

        public NFStaInvoker(IOperationInvoker Invoker)
        {
            _Invoker = Invoker;
        }

        public bool IsSynchronous
        { get { return _Invoker.IsSynchronous; } }

        public object[] AllocateInputs()
        {
            return _Invoker.AllocateInputs();
        }

        public object Invoke(object Instance, object[] Inputs, out object[] Outputs)
        {
            object result = null;
            object[] outputs = null;
            ExceptionDispatchInfo error = null;
            var context = OperationContext.Current;
            // A new thread is created for every call, and the lambda writes its results into the
            // captured locals.
            var thread = new Thread(() =>
            {
                OperationContext.Current = context;
                try { result = _Invoker.Invoke(Instance, Inputs, out outputs); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join makes the writes from the thread visible here before result, outputs and error
            // are read.
            thread.Join();
            // Throwing here leaves Outputs unassigned, which C# allows because the method exits by
            // an exception.
            if (error != null)
                error.Throw();
            Outputs = outputs;
            return result;
        }

        public IAsyncResult InvokeBegin(object Instance, object[] Inputs, AsyncCallback Callback, object State)
        {
            return _Invoker.InvokeBegin(Instance, Inputs, Callback, State);
        }

        public object InvokeEnd(object Instance, out object[] Outputs, IAsyncResult Result)
        {
            return _Invoker.InvokeEnd(Instance, out Outputs, Result);
        }
    }
}
