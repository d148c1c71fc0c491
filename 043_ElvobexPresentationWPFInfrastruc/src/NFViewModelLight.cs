/*
 * Abstract base for view models. It supplies change-notifying properties for the title, the
 * enabled, visible and read-only state, busy indication and the domain object a view model
 * represents, along with the dispose pattern and identity rules. DomainObject and Node share one
 * backing field, and setting either toggles IsEnabled. IsReadOnly and IsEditable are two views of
 * a single flag. The busy-related setters serialize through a private lock so they can be updated
 * from other threads. Equality, hash code and comparison use the node's Id whenever both sides
 * have a node.
 */
#region Using Directives

using System;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Tools;
using Elvobex.Common;

#endregion

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public abstract class NFViewModelLight : NotificationObject, IDisposable, INFViewModelLight, IComparable<NFViewModelLight>
    {
        #region Private Methods

        private bool _Disposed;
        String _Title = "";

        bool _IsEnabled = false;
        bool _IsVisible;
        bool _IsReadOnly = false;
        bool _IsBusy;
        bool _BusyIsIndeterminate = true;
        String _BusyMessage = "";
        int _BusyProgressValue;
        NFDomainObject _DomainObject = null;
        bool _IsLink;
        NFNode _LinkNode;
        NFCategory _Category;
        NFStructureItemViewModel _MyStructureItemViewModel = null;
        String _ViewName = "";

        /// <summary>
        /// Per-instance lock shared by the four busy-related setters.
        /// </summary>
        private readonly object _LockObject = new object();

        NFOptionListType _OptionListType;

        #endregion

        #region Constructor & Co.

        protected NFViewModelLight()
        {
        }

        /// <summary>
        ///   Call Dispose when you are finished using the ViewModel.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from running Dispose(false) again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose(bool disposing) overload method operates in two distinct modes.
        /// </summary>
        /// <param name='disposing'>When disposing equals true, the method has been called directly or indirectly by a user's code and managed and unmanaged resources can be disposed. 
        ///  When disposing equals false the method has been called by the runtime from inside the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing to release at this level; derived overrides do their own cleanup and then
            // call this base method.
            if (!_Disposed)
            {
                // NOTE: when disposing is true, it means the
                //       user called Dispose() directly
            }
            _Disposed = true;
        }

        /// <summary>
        ///   In case the user forget to call it, make sure that every acquired resource is
        ///   disposed and the event handlers are unsubscribed.
        /// </summary>
        ~NFViewModelLight()
        {
            // Finalizer path: runs Dispose(false) only when Dispose() was never called.
            Dispose(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// One static event shared by all view models; it starts signaled, so waiters pass until
        /// some code resets it.
        /// </summary>
        public static System.Threading.EventWaitHandle WaitHandleBusy = new System.Threading.ManualResetEvent(true);

        public String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (value != _Title)
                {
                    _Title = value;

                    RaisePropertyChanged("Title");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (value != _IsEnabled)
                {
                    _IsEnabled = value;

                    try
                    {
                        RaisePropertyChanged("IsEnabled");
                    }
                    catch (Exception)
                    {
                        // kann passieren wenn View schon weg ist
                    }
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (value != _IsVisible)
                {
                    _IsVisible = value;

                    RaisePropertyChanged("IsVisible");
                }
            }
        }

        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                // The compare, the assignment and the notification happen together under the lock,
                // so concurrent busy updates cannot interleave. Property-changed handlers
                // therefore run while the lock is held.
                lock (this._LockObject)
                {
                    if (value != _IsBusy)
                    {
                        _IsBusy = value;

                        RaisePropertyChanged("IsBusy");
                    }
                }
            }
        }

        public bool BusyIsIndeterminate
        {
            get
            {
                return _BusyIsIndeterminate;
            }
            set
            {
                lock (this._LockObject)
                {
                    if (value != _BusyIsIndeterminate)
                    {
                        _BusyIsIndeterminate = value;

                        RaisePropertyChanged("BusyIsIndeterminate");
                    }
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _IsReadOnly;
            }
            set
            {
                if (value != _IsReadOnly)
                {
                    _IsReadOnly = value;

                    // Both names are raised because IsEditable is derived from the same field.
                    RaisePropertyChanged("IsReadOnly");
                    RaisePropertyChanged("IsEditable");
                }
            }
        }

        public bool IsEditable
        {
            get
            {
                return !_IsReadOnly;
            }
            set
            {
                // Equality here means the requested state differs from the current one; for
                // example, setting IsEditable to true while _IsReadOnly is true stores false.
                if (value == _IsReadOnly)
                {
                    _IsReadOnly = !value;

                    RaisePropertyChanged("IsEditable");
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        public String BusyMessage
        {
            get
            {
                return _BusyMessage;
            }
            set
            {
                lock (this._LockObject)
                {
                    if (value != _BusyMessage)
                    {
                        _BusyMessage = value;

                        RaisePropertyChanged("BusyMessage");
                    }
                }
            }
        }

        public int BusyProgressValue
        {
            get
            {
                return _BusyProgressValue;
            }
            set
            {
                lock (this._LockObject)
                {
                    if (value != _BusyProgressValue)
                    {
                        _BusyProgressValue = value;

                        RaisePropertyChanged("BusyProgressValue");
                    }
                }
            }
        }

        public NFOptionListType OptionListType
        {
            get
            {
                return _OptionListType;
            }
            set
            {
                if (value != _OptionListType)
                {
                    _OptionListType = value;

                    RaisePropertyChanged("OptionListType");
                }
            }
        }

        public NFDomainObject DomainObject
        {
            get
            {
                return _DomainObject;
            }
            set
            {
                if (value != _DomainObject)
                {
                    _DomainObject = value;

                    RaisePropertyChanged("DomainObject");
                    // A non-null object enables the view model, and null disables it.
                    IsEnabled = value != null;
                }
            }
        }

        public NFNode Node
        {
            get
            {
                // Returns null when the domain object is not an NFNode.
                return _DomainObject as NFNode;
            }
            set
            {
                // Writes the same field as DomainObject but raises only "Node", so bindings to
                // DomainObject are not notified by this setter.
                if (value != _DomainObject)
                {
                    _DomainObject = value;

                    RaisePropertyChanged("Node");
                    IsEnabled = value != null;
                }
            }
        }

        public bool IsLink
        {
            get
            {
                return _IsLink;
            }
            set
            {
                if (value != _IsLink)
                {
                    _IsLink = value;

                    RaisePropertyChanged("IsLink");

                    // In einer FF-Query verwenden wir neuerdings keinen Treeview mehr sondern eine Tabelle und die Linkbezeichnung wird per OptionList angezeigt aber die FF-Option ist da nicht verfügbar
                    if (_IsLink)
                    {
                        OptionListType = NFOptionListType.UpdateDialogTreeViewContextLinkDescription;
                    }
                }
            }
        }

        public NFNode LinkNode
        {
            get
            {
                return _LinkNode;
            }
            set
            {
                if (value != _LinkNode)
                {
                    _LinkNode = value;

                    RaisePropertyChanged("LinkNode");
                }
            }
        }

        public bool IsSyncCopy
        {
            get
            {
                // A sync copy is a non-link node with a non-empty SyncGroup.
                return Node != null && Node.SyncGroup != Guid.Empty && !IsLink;
            }
        }

        public NFCategory Category
        {
            get
            {
                return _Category;
            }
            set
            {
                if (value != _Category)
                {
                    _Category = value;

                    RaisePropertyChanged("Category");
                }
            }
        }

        public NFStructureItemViewModel MyStructureItemViewModel
        {
            get
            {
                return _MyStructureItemViewModel;
            }
            set
            {
                if (value != _MyStructureItemViewModel)
                {
                    _MyStructureItemViewModel = value;

                    RaisePropertyChanged("MyStructureItemViewModel");
                }
            }
        }

        public String ViewName
        {
            get
            {
                return _ViewName;
            }
            set
            {
                if (value != _ViewName)
                {
                    _ViewName = value;

                    RaisePropertyChanged("ViewName");
                }
            }
        }

        #endregion

        #region Method

        public virtual void Shutdown()
        {
        }

        public virtual void UpdateCommandStates()
        {
            //Wird von den aktiven ViewModels überschrieben und deren Commandstates so synchron gehalten.
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            NFViewModelLight viewModel = obj as NFViewModelLight;

            // When either side has no node, or obj is not a view model of this type, comparison
            // falls back to base.Equals.
            if (viewModel == null || viewModel.Node == null || Node == null)
            {
                return base.Equals(obj);
            }

            // Two view models wrapping nodes with the same Id are equal even if they are different
            // instances.
            return Node.Id == viewModel.Node.Id;
        }

        public override int GetHashCode()
        {
            // Matches Equals: node-backed instances hash by node Id, and the rest use the base
            // hash.
            if (this.Node == null)
            {
                return base.GetHashCode();
            }

            return this.Node.Id.GetHashCode();
        }

        public int CompareTo(NFViewModelLight other)
        {
            // Yields only 0 or 1: 0 when both nodes share an Id, and 1 in every other case,
            // including a missing node on either side, so it expresses sameness rather than an
            // order.
            if (other.Node == null || Node == null)
            {
                return 1;
            }

            if (this.Node.Id != other.Node.Id)
                return 1;
            else
                return 0;
        }

        #endregion
    }
}
