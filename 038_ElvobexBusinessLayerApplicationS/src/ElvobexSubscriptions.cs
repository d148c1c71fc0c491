/*
 * Declares three WCF services for publish-subscribe notifications, built on the ServiceModelEx
 * base classes. Two are subscription managers for the INFPublishingService contract. The third is
 * a publishing service whose operations pass their arguments to the inherited FireEvent. Each is
 * exported to MEF as a non-shared part, created per call by WCF, and has its exceptions shielded
 * by NFApplicationServicePolicy. The publishing service resolves its engine server and exception
 * manager from service locators in its constructor, so both containers must be configured before
 * the first call reaches it.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using ServiceModelEx;

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;

namespace Elvobex.BusinessLayer.ApplicationServices
  {
    /// <summary>
    /// Adds no members of its own; the whole subscription handling for INFPublishingService comes
    /// from the SubscriptionManager base class.
    /// </summary>
    [Export(typeof(IPersistentSubscriptionService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFPeristentSubscriptionService : SubscriptionManager<INFPublishingService>, IPersistentSubscriptionService
      {
      }

    /// <summary>
    /// Has the same empty body and base class as the persistent variant above, but is exported
    /// under INFSubscriptionService.
    /// </summary>
    [Export(typeof(INFSubscriptionService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFSubscriptionService : SubscriptionManager<INFPublishingService>, INFSubscriptionService
      {
      }

    [Export(typeof(INFPublishingService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [ExceptionShielding("NFApplicationServicePolicy")]
    public class NFPublishingService : PublishService<INFPublishingService>, INFPublishingService, IDisposable
      {
        private bool _Disposed = false;

        public NFPublishingService()
          {
            // Both lookups run on every construction, and with per-call instancing that means once
            // per incoming call.
            this.EngineServer = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFEngineServer>();
            this.EntLibExceptionManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>();
          }

        public void Dispose()
          {
            Dispose(true);
            // Dispose has already run at this point, so the finalizer is taken off the
            // finalization queue.
            System.GC.SuppressFinalize(this);
          }

        /// <summary>
        /// Dispose folgendes im "using"- Konstrukt initialisiertes Klassenobjekt.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
          {
            if (!_Disposed)
              {
              }

            // Set on both the explicit and the finalizer path, so any later call finds the
            // instance already marked as disposed.
            _Disposed = true;
          }

        /// <summary>
        /// Destruktor - ruft Dispose auf.
        /// </summary>
        ~NFPublishingService()
          {
            Dispose(false);
          }

        public INFEngineServer EngineServer { get; private set; }
        public Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager EntLibExceptionManager { get; private set; }


        /// <summary>
        /// Raises the OutputMessage event.
        /// </summary>
        [System.ServiceModel.OperationBehavior(Impersonation = System.ServiceModel.ImpersonationOption.Required)]
        public void OnOutputMessage(string Message)
          {
            // Hands the message unchanged to the inherited FireEvent, which publishes the call
            // under this operation to the subscribers.
            FireEvent(Message);
          }

        /// <summary>
        /// Raises the OnProgress event.
        /// </summary> 
        [System.ServiceModel.OperationBehavior(Impersonation = System.ServiceModel.ImpersonationOption.Required)]
        public void OnProgress(string Message, bool Reset, int Percentage)
          {
            // All three arguments are passed on as given; Percentage is not range-checked here.
            FireEvent(Message, Reset, Percentage);
          }



        public override string ToString()
          {
            return base.ToString();
          }
      }
  }
