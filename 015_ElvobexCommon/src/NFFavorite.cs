using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Elvobex.Common {
    /// <summary>Represents a favorite of the user. Favorites are usually projects, but generally speaking it is possible to mark any domain-object as favorite.</summary>
    [DataContract(IsReference=true), Serializable]
    public class NFFavorite : IDisposable, INotifyPropertyChanged, IValidatableObject {
        /// <summary>
        /// Set once by Dispose and never cleared, so repeated Dispose calls do nothing further.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Lower and higher scores give the user's order of favourites; the default is zero until
        /// the user sets one.
        /// </summary>
        private int _Score = 0;

        /// <summary>
        /// Empty GUIDs mean the favourite is not yet bound to a repository or project.
        /// </summary>
        private Guid _RepositoryId = Guid.Empty;

        private Guid _ProjectId = Guid.Empty;

        private NFRepository _Repository = null;

        private NFProject _Project = null;

        /// <summary>Returns a new instance of NFFavorite.</summary>
        /// <returns>A new instance of NFFavorite.</returns>
        public static NFFavorite GetInstance() {
            // Only constructs a new object; all fields keep their defaults.
            return new NFFavorite();
        }

        /// <summary>This event is raised when property is changing. It passes the property name.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        /// <summary>Disposes the NFFavorite.</summary>
        public void Dispose() {
            // Suppressing finalization after disposing stops the finalizer from running Dispose a
            // second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposes the NFFavorite.</summary>
        protected virtual void Dispose(Boolean disposing) {
            // No resources are released at present; the method only records that disposal took
            // place.
            if (!_Disposed) {
            }
            _Disposed = true;
        }

        /// <summary>Implements the Dispose pattern.</summary>
        ~NFFavorite() {
            // Runs only if Dispose was never called, with disposing false so managed objects are
            // not touched.
            Dispose(false);
        }

        /// <summary>Gets or sets the score value. The user can set the favorites in a specific order. The order is retained in the repository.</summary>
        [DataMember]
        public Int32 Score {
            get {
                return this._Score;
            }
            set {
                // Assigning an equal value raises no event, so listeners only hear about real
                // changes.
                if (value != this._Score) {
                    this._Score = value;
                    this.NotifyPropertyChanged("Score");
                }
            }
        }

        /// <summary>Gets or sets the ID of the repository.</summary>
        [DataMember]
        public Guid RepositoryId {
            get {
                return this._RepositoryId;
            }
            set {
                // GUIDs compare by value, so setting the same ID again is silent.
                if (value != this._RepositoryId) {
                    this._RepositoryId = value;
                    this.NotifyPropertyChanged("RepositoryId");
                }
            }
        }

        /// <summary>Gets or sets the ID of the project, if favorite is a project.</summary>
        [DataMember]
        public Guid ProjectId {
            get {
                return this._ProjectId;
            }
            set {
                if (value != this._ProjectId) {
                    this._ProjectId = value;
                    this.NotifyPropertyChanged("ProjectId");
                }
            }
        }

        /// <summary>Gets or sets the related repository.</summary>
        [DataMember, XmlIgnore]
        public NFRepository Repository {
            // Excluded from XML serialization but kept in the data contract; XML output carries
            // only RepositoryId.
            get {
                return this._Repository;
            }
            set {
                // Compares references, so a different object with equal content still raises
                // PropertyChanged.
                if (value != this._Repository) {
                    this._Repository = value;
                    this.NotifyPropertyChanged("Repository");
                }
            }
        }

        /// <summary>Gets or sets the related project, if favorite is a project.</summary>
        [DataMember, XmlIgnore]
        public NFProject Project {
            get {
                return this._Project;
            }
            set {
                if (value != this._Project) {
                    this._Project = value;
                    this.NotifyPropertyChanged("Project");
                }
            }
        }

        /// <summary>Returns the string representation of the NFFavorite.</summary>
        /// <returns>The string representation of the NFFavorite.</returns>
        public override string ToString() {
            return base.ToString();
        }

        /// <summary>Raises the BeforePropertyChanged event.</summary>
        /// <param name = "info">Contains information about properites which are changing. Normally simply the property name.</param>
        protected void NotifyBeforePropertyChanged(string info) {
            // BeforePropertyChanged is declared but no property setter raises it; only derived
            // classes could call this.
            if (this.BeforePropertyChanged != null) {
                this.BeforePropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>This event is raised when property has been changed. It passes the property name.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the PropertyChanged event.</summary>
        /// <param name = "info">Contains information about properites which are changed. Normally simply the property name.</param>
        public void NotifyPropertyChanged(string info) {
            // Handlers are not serialized, so a deserialized favourite has no listeners until they
            // subscribe again.
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>Custom validation. This method is not automatically being called and therefore it needs to be explicitly called from outside.</summary>
        /// <param name = "Context">ValidationContext for validation.</param>
        /// <returns>Enumerable of ValidationResults.</returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context) {
            // Always returns an empty sequence, so every favourite currently passes validation.
            yield break;
        }
    }
}
