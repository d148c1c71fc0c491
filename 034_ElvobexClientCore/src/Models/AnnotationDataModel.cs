/*
 * Holds the data of one annotation as a serializable value object tied through the base class to
 * an annotation model: its type, name, text or binary content with their MIME formats, a source
 * format and a read-only flag. Each setter compares the new value with the stored one. Only on a
 * change does it raise NotifyBeforePropertyChanged, store the value, then raise
 * NotifyPropertyChanged, so listeners see the old value first and the new one after. CopyFrom
 * duplicates an instance through the setters and so notifies, while CreateClone copies fields
 * shallowly without any notification. Dispose only records that the instance was disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.Models
{
	/// <summary>
	/// IsReference = true makes the data contract serializer keep object identity, so an instance
	/// referenced twice in one graph is written once and shared again after deserialization.
	/// </summary>
	[DataContract(IsReference = true)]
	public class AnnotationDataModel : ValueObjectModel, IDisposable
	{
        /// <summary>
        /// Compared by reference in the setter, not by byte content.
        /// </summary>
        private byte[] _ContentBlob;

        private bool _Disposed;

        private bool _ReadOnly;

        private AnnotationType _Type;

        /// <summary>
        /// String fields start empty, but data contract deserialization skips field initializers
        /// and most setters can store null, so every string getter coalesces to an empty string.
        /// </summary>
        private string _ContentBlobMimeFormat = "";

        private string _ContentText = "";

        private string _ContentTextMimeFormat = "";

        private string _Name = "";

        private string _SourceMimeFormat = "";

        [DataMember]
        public byte[] ContentBlob
        {
            get
            {
                return _ContentBlob;
            }
            set
            {
                // Arrays compare by reference, so a new array holding the same bytes still raises
                // both notifications. While the field is null, every assignment raises them, even
                // assigning null again.
                if (!(_ContentBlob != null && _ContentBlob.Equals(value)))
                {
                    NotifyBeforePropertyChanged("ContentBlob");
                    _ContentBlob = value;
                    NotifyPropertyChanged("ContentBlob");
                }
            }
        }

        [DataMember]
        public string ContentBlobMimeFormat
        {
            get
            {
                return this._ContentBlobMimeFormat ?? string.Empty;
            }
            set
            {
                // Field null and value "": the field becomes "", the compare finds them equal, and
                // nothing is raised. Field null and value null: the field becomes "", null differs
                // from "", so both events fire and null is stored, though the getter still returns
                // "".
                if (_ContentBlobMimeFormat == null)
                {
                    _ContentBlobMimeFormat = "";
                }
                if (value != _ContentBlobMimeFormat)
                {
                    NotifyBeforePropertyChanged("ContentBlobMimeFormat");
                    _ContentBlobMimeFormat = value;
                    NotifyPropertyChanged("ContentBlobMimeFormat");
                }
            }
        }

        [DataMember]
        public string ContentText
        {
            get
            {
                return this._ContentText ?? string.Empty;
            }
            set
            {
                // ContentText never stores null. With an empty field, null becomes "" silently.
                // With "abc" stored, null fires both events and stores "".
                if (string.IsNullOrEmpty(_ContentText) && value == null)
                {
                    _ContentText = "";
                }
                else
                {
                    if (value != _ContentText)
                    {
                        NotifyBeforePropertyChanged("ContentText");
                        _ContentText = (value ?? "");
                        NotifyPropertyChanged("ContentText");
                    }
                }
            }
        }

        [IgnoreDataMember]
        public bool ContentTextIsNfFormat
        {
            get
            {
                // True for either of the two RTF MIME strings in any letter case. The property is
                // computed from ContentTextMimeFormat and is not serialized itself.
                return this.ContentTextMimeFormat.Equals("application/rtf", StringComparison.OrdinalIgnoreCase) || this.ContentTextMimeFormat.Equals("application/nfrtf", StringComparison.OrdinalIgnoreCase);
            }
            set
            {
                // Only true has an effect, routed through the ContentTextMimeFormat setter and its
                // notifications. Assigning false leaves the format as it is, so the getter can
                // still return true afterwards.
                if (value)
                {
                    this.ContentTextMimeFormat = "application/nfrtf";
                }
            }
        }

        [DataMember]
        public string ContentTextMimeFormat
        {
            get
            {
                return this._ContentTextMimeFormat ?? string.Empty;
            }
            set
            {
                if (_ContentTextMimeFormat == null)
                {
                    _ContentTextMimeFormat = "";
                }
                if (value != _ContentTextMimeFormat)
                {
                    NotifyBeforePropertyChanged("ContentTextMimeFormat");
                    _ContentTextMimeFormat = value;
                    NotifyPropertyChanged("ContentTextMimeFormat");
                }
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this._Name ?? string.Empty;
            }
            set
            {
                if (_Name == null)
                {
                    _Name = "";
                }
                if (value != _Name)
                {
                    NotifyBeforePropertyChanged("Name");
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Stored and notified like the other properties; no setter in this class consults it.
        /// </summary>
        [DataMember]
        public bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }
            set
            {
                if (value != _ReadOnly)
                {
                    NotifyBeforePropertyChanged("ReadOnly");
                    _ReadOnly = value;
                    NotifyPropertyChanged("ReadOnly");
                }
            }
        }

        [DataMember]
        public string SourceMimeFormat
        {
            get
            {
                return this._SourceMimeFormat ?? string.Empty;
            }
            set
            {
                if (_SourceMimeFormat == null)
                {
                    _SourceMimeFormat = "";
                }
                if (value != _SourceMimeFormat)
                {
                    NotifyBeforePropertyChanged("SourceMimeFormat");
                    _SourceMimeFormat = value;
                    NotifyPropertyChanged("SourceMimeFormat");
                }
            }
        }

        [DataMember]
        public AnnotationType Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                if (value != _Type)
                {
                    NotifyBeforePropertyChanged("Type");
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Unlike the other constructor, it gives the base class no annotation model, only null and
        /// an empty property name.
        /// </summary>
        public AnnotationDataModel() : base(null, string.Empty)
		{
		}

		public AnnotationDataModel(AnnotationModel annotationModel, string propertyName) : base(annotationModel, propertyName)
		{
		}

		public override void CopyFrom(ValueObjectModel other)
		{
            // The base part is copied first. The annotation fields follow only when the source is
            // also an AnnotationDataModel; any other type copies just the base part.
            base.CopyFrom(other);
			AnnotationDataModel annotationDataModel = other as AnnotationDataModel;
			if (annotationDataModel != null)
			{
				this.Type = annotationDataModel.Type;
				this.Name = annotationDataModel.Name;
				this.ContentText = annotationDataModel.ContentText;
				// Assigns the same array reference, so both instances share one byte array
				// afterwards.
				this.ContentBlob = annotationDataModel.ContentBlob;
				this.ContentTextMimeFormat = annotationDataModel.ContentTextMimeFormat;
				this.ContentBlobMimeFormat = annotationDataModel.ContentBlobMimeFormat;
				this.SourceMimeFormat = annotationDataModel.SourceMimeFormat;
				this.ReadOnly = annotationDataModel.ReadOnly;
			}
		}

		public AnnotationDataModel CreateClone()
		{
			// MemberwiseClone is a shallow copy of every instance field, base fields included. The
			// clone shares the ContentBlob array and the _Disposed state, and no notifications are
			// raised.
			return base.MemberwiseClone() as AnnotationDataModel;
		}

		public void Dispose()
		{
			Dispose(true);
            // Prevents the finalizer from running Dispose(false) again once explicit disposal has
            // happened.
            GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Both the explicit and the finalizer path end here with _Disposed set to true; no other
		/// resource is touched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			bool flag = !this._Disposed;
			if (!flag)
			{
			}
			this._Disposed = true;
		}

		/// <summary>
		/// Runs only if Dispose was never called, since that call suppresses finalization.
		/// </summary>
		~AnnotationDataModel()
		{
			Dispose(false);
		}
	}
}
