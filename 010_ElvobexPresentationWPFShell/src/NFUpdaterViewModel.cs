/*
 * Backs an update screen with a view reference, add-documents and OK commands, and overrides of
 * the NFViewModel hooks for command state, event subscription, settings and disposal. It is
 * exported as a single shared instance, so every importer gets the same object and the same View.
 * The caller assigns View through its public setter. Both can-execute checks always return true.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// With the Shared creation policy, MEF builds one instance and gives it to every importer.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFUpdaterViewModel : NFViewModel, INFUpdaterViewModel
    {
        private static readonly Object _LockObject = new Object();

        public INFUpdaterView View
        {
            get;
            set;
        }
        public ICommand AddDocumentsCommand
        {
            get;
            private set;
        }
        public ICommand OkCommand
        {
            get;
            private set;
        }

        private void Update()
        {

        }
        private void OnAddDocuments()
        {

        }
        private bool CanAddDocuments()
        {
            return true;
        }
        private void OnOk()
        {

        }
        private bool CanOk()
        {
            return true;
        }

        public void Initialize()
        {

        }
        public override void UpdateCommandStates()
        {

        }
        public override void SubscribeToEvents()
        {

        }
        public override void UnsubscribeFromEvents()
        {

        }
        public override void GetSettings()
        {

        }
        public override void SaveSettings()
        {

        }
        /// <summary>
        /// This returns the fixed text "Update" whatever the object's state.
        /// </summary>
        public override string ToString()
        {
            return "Update";
        }
        protected override void Dispose(Boolean disposing)
        {

        }
    }
}
