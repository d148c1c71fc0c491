/*
 * Carries the options of one search request: a context Guid, a search expression, boolean and file
 * condition strings, several bool switches and full-text settings. Each property setter compares
 * the new value with the stored one. On a change it raises BeforePropertyChanged while the old
 * value is still readable, stores the value, then raises PropertyChanged. Setting a value equal to
 * the current one raises nothing. Disposal only records a flag; the finalizer and Dispose both
 * route through Dispose(bool).
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true lets the same search object appear more than once in a data contract
    /// graph and be deserialized as one instance.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFSearch: IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by Dispose(bool) and read nowhere else in this class.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Returns a plain new instance with every field at its declared default.
        /// </summary>
        public static NFSearch GetInstance()
        {
            return new NFSearch();
        }

        /// <summary>
        /// NonSerialized applies to the event's backing field, so subscribers are dropped when the
        /// object is binary serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        #region IDisposable Members

        /// <summary>
        /// SuppressFinalize stops the finalizer from running Dispose(false) a second time once an
        /// explicit Dispose has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is not consulted; both the explicit and the finalizer path only
        /// set the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (!this._Disposed)
            {

            }

            this._Disposed = true;
        }

        #endregion

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~NFSearch()
        {
            Dispose(false);
        }

        #region Properties

        // SearchContext
        [DataMember]
        public Guid SearchContext
        {
            get
            {
                return this._SearchContext;
            }
            set
            {
                // Guid uses value equality, so assigning a Guid with the same bytes as the stored
                // one raises no events.
                if (value != this._SearchContext)
                {
                    this.NotifyBeforePropertyChanged("SearchContext");
                    this._SearchContext = value;
                    this.NotifyPropertyChanged("SearchContext");
                }
            }
        }

        /// <summary>
        /// Guid.Empty is the starting context until a caller assigns one.
        /// </summary>
        private Guid _SearchContext = Guid.Empty;

        // SearchExpression
        [DataMember]
        public string SearchExpression
        {
            get
            {
                return this._SearchExpression;
            }
            set
            {
                // Turning a null field into "" before the comparison means a string field never
                // compares as null against "": with a null field, assigning "" stores "" silently.
                if (this._SearchExpression == null)
                {
                    this._SearchExpression = "";
                }
                if (value != this._SearchExpression)
                {
                    this.NotifyBeforePropertyChanged("SearchExpression");
                    this._SearchExpression = value;
                    this.NotifyPropertyChanged("SearchExpression");
                }
            }
        }

        /// <summary>
        /// Starts as "", so reading SearchExpression on a new instance returns an empty string
        /// rather than null.
        /// </summary>
        private string _SearchExpression = "";

        // BooleanConditions
        [DataMember]
        public string BooleanConditions
        {
            get
            {
                return this._BooleanConditions;
            }
            set
            {
                // Same normalization as SearchExpression: a null field becomes "" first, then the
                // value is compared by string content.
                if (this._BooleanConditions == null)
                {
                    this._BooleanConditions = "";
                }
                if (value != this._BooleanConditions)
                {
                    this.NotifyBeforePropertyChanged("BooleanConditions");
                    this._BooleanConditions = value;
                    this.NotifyPropertyChanged("BooleanConditions");
                }
            }
        }
        private string _BooleanConditions = "";

        // FileConditions
        [DataMember]
        public string FileConditions
        {
            get
            {
                return this._FileConditions;
            }
            set
            {
                // Comparison is by string content, so assigning an equal but separate string
                // instance raises no events.
                if (this._FileConditions == null)
                {
                    this._FileConditions = "";
                }
                if (value != this._FileConditions)
                {
                    this.NotifyBeforePropertyChanged("FileConditions");
                    this._FileConditions = value;
                    this.NotifyPropertyChanged("FileConditions");
                }
            }
        }
        private string _FileConditions = "";

        // CurrentProject
        [DataMember]
        public bool CurrentProject
        {
            get
            {
                return this._CurrentProject;
            }
            set
            {
                // Each bool setter fires only on a real flip; setting false on a new instance,
                // where the default is false, raises nothing.
                if (value != this._CurrentProject)
                {
                    this.NotifyBeforePropertyChanged("CurrentProject");
                    this._CurrentProject = value;
                    this.NotifyPropertyChanged("CurrentProject");
                }
            }
        }
        private bool _CurrentProject = false;

        // OnlyStructure
        [DataMember]
        public bool OnlyStructure
        {
            get
            {
                return this._OnlyStructure;
            }
            set
            {
                if (value != this._OnlyStructure)
                {
                    this.NotifyBeforePropertyChanged("OnlyStructure");
                    this._OnlyStructure = value;
                    this.NotifyPropertyChanged("OnlyStructure");
                }
            }
        }
        private bool _OnlyStructure = false;

        // WholeWords
        [DataMember]
        public bool WholeWords
        {
            get
            {
                return this._WholeWords;
            }
            set
            {
                if (value != this._WholeWords)
                {
                    this.NotifyBeforePropertyChanged("WholeWords");
                    this._WholeWords = value;
                    this.NotifyPropertyChanged("WholeWords");
                }
            }
        }
        /// <summary>
        /// WholeWords, AllWords and AtLeastOneWord are independent fields; nothing here keeps them
        /// mutually exclusive.
        /// </summary>
        private bool _WholeWords = false;

        // AllWords
        [DataMember]
        public bool AllWords
        {
            get
            {
                return this._AllWords;
            }
            set
            {
                if (value != this._AllWords)
                {
                    this.NotifyBeforePropertyChanged("AllWords");
                    this._AllWords = value;
                    this.NotifyPropertyChanged("AllWords");
                }
            }
        }
        private bool _AllWords = false;

        // AtLeastOneWord
        [DataMember]
        public bool AtLeastOneWord
        {
            get
            {
                return this._AtLeastOneWord;
            }
            set
            {
                if (value != this._AtLeastOneWord)
                {
                    this.NotifyBeforePropertyChanged("AtLeastOneWord");
                    this._AtLeastOneWord = value;
                    this.NotifyPropertyChanged("AtLeastOneWord");
                }
            }
        }
        private bool _AtLeastOneWord = false;

        // CaseSensitive
        [DataMember]
        public bool CaseSensitive
        {
            get
            {
                return this._CaseSensitive;
            }
            set
            {
                if (value != this._CaseSensitive)
                {
                    this.NotifyBeforePropertyChanged("CaseSensitive");
                    this._CaseSensitive = value;
                    this.NotifyPropertyChanged("CaseSensitive");
                }
            }
        }
        private bool _CaseSensitive = false;

        // FulltextSearch
        [DataMember]
        public bool FulltextSearch
        {
            get
            {
                return this._FulltextSearch;
            }
            set
            {
                // Switching FulltextSearch does not reset FulltextSearchFlags or
                // FulltextSearchMaxDocsToRetrieve; each keeps its own value.
                if (value != this._FulltextSearch)
                {
                    this.NotifyBeforePropertyChanged("FulltextSearch");
                    this._FulltextSearch = value;
                    this.NotifyPropertyChanged("FulltextSearch");
                }
            }
        }
        private bool _FulltextSearch = false;

        // FulltextSearchFlags
        [DataMember]
        public int FulltextSearchFlags
        {
            get
            {
                return this._FulltextSearchFlags;
            }
            set
            {
                // The flags are held as a single int and compared as a whole, so changing any bit
                // raises both events once.
                if (value != this._FulltextSearchFlags)
                {
                    this.NotifyBeforePropertyChanged("FulltextSearchFlags");
                    this._FulltextSearchFlags = value;
                    this.NotifyPropertyChanged("FulltextSearchFlags");
                }
            }
        }
        private int _FulltextSearchFlags = 0;

        // FulltextSearchMaxDocsToRetrieve
        [DataMember]
        public int FulltextSearchMaxDocsToRetrieve
        {
            get
            {
                return this._FulltextSearchMaxDocsToRetrieve;
            }
            set
            {
                if (value != this._FulltextSearchMaxDocsToRetrieve)
                {
                    this.NotifyBeforePropertyChanged("FulltextSearchMaxDocsToRetrieve");
                    this._FulltextSearchMaxDocsToRetrieve = value;
                    this.NotifyPropertyChanged("FulltextSearchMaxDocsToRetrieve");
                }
            }
        }
        /// <summary>
        /// A new instance caps full-text retrieval at 1000 documents until a caller changes it.
        /// </summary>
        private int _FulltextSearchMaxDocsToRetrieve = 1000;

        #endregion  // Properties

        #region Methods

        /// <summary>
        /// Defers to object.ToString, which returns the full type name rather than any search
        /// contents.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }


        #endregion
        #region NotifyPropertyChanged

        /// <summary>
        /// Fires before the field changes, so handlers can still read the old value through the
        /// property.
        /// </summary>
        protected void NotifyBeforePropertyChanged(string info)
        {
            PropertyChangedEventHandler h = this.BeforePropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(info));
        }
    #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged is raised after the new value is stored, completing the before and after
        /// pair.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a change notification for any property name without
        /// changing a value.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }
        #endregion
    }
}
