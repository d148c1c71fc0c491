/*
 * Records the fulltext indexing status of one domain object: its Id, its project, a first and last
 * index id, and an entity state. Outside derived types, instances come from GetInstance, which
 * copies the Id and project from the domain object and marks the record Added. The protected
 * constructor starts a record as Unchanged with both index ids at 0. Equality and hash code both
 * use Id alone, so two records for the same object count as one in sets and dictionaries.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

namespace Elvobex.Common
{
    #region Class NFFulltextIndexInfo

    #region Serializable
    // IsReference = true makes the data contract serializer keep object identity, writing a shared
    // instance once and referring to it elsewhere.
    [Serializable()]
    [DataContract(IsReference = true)]
    #endregion
    public class NFFulltextIndexInfo : IDisposable, IEquatable<NFFulltextIndexInfo>, INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor is protected, so code outside derived types creates instances through
        /// this method.
        /// </summary>
        static public NFFulltextIndexInfo GetInstance(NFDomainObject ForDomainObject)
        {
            NFFulltextIndexInfo Result = new NFFulltextIndexInfo();
            Result.Id = ForDomainObject.Id;
            Result.ProjectId = ForDomainObject.MyProjectId;
            Result.State = NFEntityState.Added;
            return Result;
        }

        #region Constructors 

        /// <summary>
        /// NonSerialized on the event field keeps subscribers out of the serialized data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        protected NFFulltextIndexInfo()
         : base()
        {
            State = NFEntityState.Unchanged;
            FulltextIndexIdFirst = 0;
            FulltextIndexIdLast = 0;
        }
        #endregion

        #region Dispose
        bool _Disposed = false;
        /// <summary>
        /// SuppressFinalize keeps the finalizer from running after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }
        ~NFFulltextIndexInfo() //Destructor
        {
            Dispose(false);
        }
        #endregion

        #region Properties
        #region Serializable
        [DataMember]
        #endregion
        public Guid Id { get; set; }
        #region Serializable
        [DataMember]
        #endregion
        public Guid ProjectId { get; set; }
        #region Serializable
        [DataMember]
        #endregion
        public int FulltextIndexIdFirst { get; set; }
        #region Serializable
        [DataMember]
        #endregion
        public int FulltextIndexIdLast { get; set; }
        #region Serializable
        [DataMember]
        #endregion
        public NFEntityState State
        {
            get { return _State; }
            set
            {
                // Assigns only on change, and raises no PropertyChanged notification either way.
                if (value != _State)
                {
                    _State = value;
                }
            }
        }

        #region Serial
        /// <summary>
        /// These flags are true only while a serialize or deserialize pass on this object runs; the
        /// callbacks below set and clear them.
        /// </summary>
        protected bool _Serializing = false;
        protected bool _DeSerializing = false;

        [OnSerializing()]
        private void OnSerializing(StreamingContext Context)
        {
            _Serializing = true;
        }
        [OnSerialized()]
        private void OnSerialized(StreamingContext Context)
        {
            _Serializing = false;
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext Context)
        {
            _DeSerializing = true;
        }
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext Context)
        {
            _DeSerializing = false;
        }
        #endregion
        #endregion

        #region Functions
        /// <summary>
        /// Lists every public property as "name : value" between two lines that hold the type name,
        /// printing NULL for null values; a property whose getter throws is skipped.
        /// </summary>
        public override string ToString()
        {
            StringBuilder _Info = new StringBuilder();
            _Info.AppendLine();
            _Info.AppendLine("[" + this.GetType()?.ToString() + "]");
            foreach (var Property in this.GetType().GetProperties())
            {
                try
                {
                    _Info.AppendLine("    " + Property.Name + " : " + (Property.GetValue(this) == null ? "NULL" : Property.GetValue(this).ToString()));
                }
                catch (Exception)
                {
                }
            }
            _Info.AppendLine("[" + this.GetType()?.ToString() + "]");
            return _Info.ToString();
        }

        /// <summary>
        /// Based on Id, matching GetHashCode, so two records with the same Id are equal and hash
        /// alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            NFFulltextIndexInfo Other = obj as NFFulltextIndexInfo;
            if (Other == null) return false;
            return this.Id == Other.Id;
        }


        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion

        #region INotifyPropertyChanged Members
        private NFEntityState _State;

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region IEquatable<NFDocumentInfo> Members

        public bool Equals(NFFulltextIndexInfo other)
        {
            if (other == null) return false;
            return this.Id == other.Id;
        }
        #endregion
    }
    #endregion
}
