/*
 * Holds an engine record: a name, an endpoint name postfix and a collection of authorization
 * contexts. It raises BeforePropertyChanged and then PropertyChanged around each property change
 * that takes effect. GetInstance builds an engine and runs Initialize with NewId true.
 * AddAuthorizationContext points each newly added context back at this engine, both by object and
 * by Id, so the graph holds references in both directions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Microsoft.Win32;


namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the
    /// engine-to-context-to-engine cycle built by AddAuthorizationContext serializes as shared
    /// references instead of recursing.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFEngine: NFDomainObject, IValidatableObject
    {
        private bool _Disposed = false;

        /// <summary>
        /// Construction alone does not call Initialize; this factory does, with NewId true, so
        /// callers needing a fresh Id should use it rather than the bare constructor.
        /// </summary>
        public static NFEngine GetInstance()
        {
            NFEngine _NewEngine = new NFEngine();
            _NewEngine.Initialize(true);
            return _NewEngine;
        }

		#region INotifyPropertyChanged Members

		/// <summary>
		/// The new modifier hides an inherited member of the same name, and the handlers attached
		/// to this event are the ones NotifyBeforePropertyChanged below raises; NonSerialized keeps
		/// handlers out of binary serialization.
		/// </summary>
		[field: NonSerialized]
		public new event PropertyChangedEventHandler BeforePropertyChanged;

		#endregion

        // Name
        private string _Name = "";
        [DataMember]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // A null backing field is first turned into "", so with a null field, assigning ""
                // raises no events, while assigning null then stores null again.
                if (this._Name == null)
                {
                    this._Name = "";
                }
                if (value != this._Name)
                {
                    this.NotifyBeforePropertyChanged("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }


        /// <summary>
        /// The collection is created here, so AddAuthorizationContext and
        /// RemoveAuthorizationContext can be called right after construction.
        /// </summary>
        public NFEngine()
        {
            DomainObjectType = 0;
            AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
        }

        /// <summary>
        /// The flag is set whether or not it was already set, and the call is always passed on to
        /// the base.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!this._Disposed)
            {

            }

            this._Disposed = true;
            base.Dispose(Disposing);

        }


        // EndpointNamePostfix
        private string _EndpointNamePostfix = "";
        [DataMember]
        public string EndpointNamePostfix
        {
            get
            {

            return this._EndpointNamePostfix;

            }
            set
            {
                // initially ""
                if (this._EndpointNamePostfix == null)
                {
                    this._EndpointNamePostfix = "";
                }
                if (value != this._EndpointNamePostfix)
                {
                    this.NotifyBeforePropertyChanged("EndpointNamePostfix");
                    this._EndpointNamePostfix = value;
                    this.NotifyPropertyChanged("EndpointNamePostfix");
                }
            }
        }

        [DataMember]
        public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }

        /// <summary>
        /// Values go through the setters, so each changed value raises both events;
        /// AuthorizationContexts is not copied.
        /// </summary>
        public void CopyFrom(NFEngine Engine)
        {
            base.CopyFrom(Engine);
            this.Name = Engine.Name;
            this.EndpointNamePostfix = Engine.EndpointNamePostfix;
        }

        /// <summary>
        /// Contains screens out duplicates, so adding the same context twice returns 1 both times
        /// and leaves one entry; the count is returned whether or not anything was added.
        /// </summary>
        public Int32 AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);
                AuthorizationContext.Engine = this;
                AuthorizationContext.EngineId = this.Id;
            }

            return AuthorizationContexts.Count;
        }

        /// <summary>
        /// The removed context keeps the Engine and EngineId values that AddAuthorizationContext
        /// gave it.
        /// </summary>
        public void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Remove(AuthorizationContext);
            }
        }

        public override void Initialize(bool NewId=true)
        {
            base.Initialize(NewId);
        }

        public override string ToString()
        {
            return base.ToString();
        }

    #region NotifyPropertyChanged

        /// <summary>
        /// Copying the delegate to a local before the null check means the handler list tested is
        /// the one invoked.
        /// </summary>
        protected void NotifyBeforePropertyChanged(string info)
    {
        PropertyChangedEventHandler h = this.BeforePropertyChanged;
        if (h != null)
            h(this, new PropertyChangedEventArgs(info));
    }

    #endregion // NotifyPropertyChanged

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Yields no results, so validation of an engine always passes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }

           #endregion

    }
}
