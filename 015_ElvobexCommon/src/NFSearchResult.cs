/*
 * Holds one search hit as an NFNode subtype for data-contract transport: the id and node type of
 * what was found, where it was found (FoundIn, Page, Offset, Length) and the expression searched
 * for. Create it through GetInstance, which runs Initialize to set the category, then stamps the
 * current local time and the project id. Each property setter raises a before-change and an
 * after-change notification only when the new value differs.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#endregion // Imports

namespace Elvobex.Common {
    /// <summary>
    /// Equality through IEquatable compares Id alone, so two hits with different positions but the
    /// same Id count as equal.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFSearchResult : NFNode, IEquatable<NFSearchResult>, IValidatableObject {

        #region Constructor/Destructor
        /// <summary>
        /// ReferencedOn and MyProjectId are assigned after Initialize, so the returned instance
        /// carries these values whatever Initialize set.
        /// </summary>
        public static NFSearchResult GetInstance(Guid ProjectId) {
            NFSearchResult instance = new NFSearchResult();
            instance.Initialize();
            instance.ReferencedOn = System.DateTime.Now;
            instance.MyProjectId = ProjectId;
            return instance;
        }

        /// <summary>
        /// FoundNodeType starts at 8 for every instance, including those built without GetInstance.
        /// </summary>
        public NFSearchResult() {
            FoundNodeType = 8;
        }

        /// <summary>
        /// Records disposal on this instance before the base class runs its own Dispose logic.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            this._Disposed = true;
            base.Dispose(Disposing);
        }
        private bool _Disposed;



        #endregion // Constructor/Destructor


        #region Property/field functions

        private Guid _FoundId = Guid.Empty;
        [DataMember]
        public Guid FoundId {
            get { return this._FoundId; }
            // Assigning an equal Guid raises neither notification, so listeners only see real
            // changes.
            set {
                if (value != this._FoundId) {
                    this.NotifyBeforePropertyChanged("FoundId");
                    _FoundId = value;
                    this.NotifyPropertyChanged("FoundId");
                }
            }
        }

        private int _FoundNodeType;
        [DataMember]
        public int FoundNodeType {
            get { return this._FoundNodeType; }
            set {
                if (value != this._FoundNodeType) {
                    this.NotifyBeforePropertyChanged("FoundNodeType");
                    _FoundNodeType = value;
                    this.NotifyPropertyChanged("FoundNodeType");
                }
            }
        }

        private string _FoundIn = "";
        [DataMember]
        public string FoundIn {
            get { return this._FoundIn; }
            set {
                // A null backing field is first turned into an empty string. So assigning null
                // when the field is null still counts as a change: null differs from "", both
                // notifications fire, and null is stored.
                if (this._FoundIn == null) { this._FoundIn = ""; }
                if (value != this._FoundIn) {
                    this.NotifyBeforePropertyChanged("FoundIn");
                    _FoundIn = value;
                    this.NotifyPropertyChanged("FoundIn");
                }
            }
        }

        private int _Page;
        [DataMember]
        public int Page {
            get { return this._Page; }
            set {
                if (value != this._Page) {
                    this.NotifyBeforePropertyChanged("Page");
                    _Page = value;
                    this.NotifyPropertyChanged("Page");
                }
            }
        }

        private int _Offset;
        [DataMember]
        public int Offset {
            get { return this._Offset; }
            set {
                if (value != this._Offset) {
                    this.NotifyBeforePropertyChanged("Offset");
                    _Offset = value;
                    this.NotifyPropertyChanged("Offset");
                }
            }
        }

        private int _Length;
        [DataMember]
        public int Length {
            get { return this._Length; }
            set {
                if (value != this._Length) {
                    this.NotifyBeforePropertyChanged("Length");
                    _Length = value;
                    this.NotifyPropertyChanged("Length");
                }
            }
        }

        private string _SearchExpression = "";
        [DataMember]
        public string SearchExpression {
            get { return this._SearchExpression; }
            set {
                // This uses the same null-to-empty pre-step as FoundIn, with the same effect when
                // null is assigned.
                if (this._SearchExpression == null) { this._SearchExpression = ""; }
                if (value != this._SearchExpression) {
                    this.NotifyBeforePropertyChanged("SearchExpression");
                    _SearchExpression = value;
                    this.NotifyPropertyChanged("SearchExpression");
                }
            }
        }
        #endregion // Property/field functions


        #region Function(s)
        /// <summary>
        /// Runs the base initialization first, so the category assigned here is the one that
        /// remains.
        /// </summary>
        public override void Initialize(bool NewId = true) {
            base.Initialize(NewId);
            this.Category = "SearchResult_Standard";
        }

        public override string ToString() {
            return base.ToString();
        }
        #endregion // Function(s)

        #region IEquatable<NFSearchResult> overrides and functions

        /// <summary>
        /// Passing null returns false instead of throwing.
        /// </summary>
        public bool Equals(NFSearchResult other) {
            if (other == null)
                return false;

            return (this.Id == other.Id);
        }
        #endregion // IEquatable<NFSearchResult> overrides and functions

        #region IValidatableObject Members

        /// <summary>
        /// Produces no validation results, so validation always passes for this type.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context) {
            yield break;
        }

        #endregion
    }
}
