/*
 * Holds one attachment's data as a serializable value object tied through the base class to an
 * attachment model. It stores an attachment kind, a URI with display text, a target made of a
 * type, two values, a page, a sheet and a range start and end, two preview images and a document
 * id. Setters store only on change. Most raise NotifyBeforePropertyChanged before storing and
 * NotifyPropertyChanged after, but the image, range, display-value and ShowUriDisplayValue
 * properties raise only the after-change event, and DocumentId raises none. Setting TargetValue1
 * while TargetType marks a page target also updates Page from the parsed number. CopyFrom copies
 * through the setters in an order where the source's Page wins over that derived value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Elvobex.Client.Core.Models
{
	[DataContract(IsReference = true)]
	public class AttachmentDataModel : ValueObjectModel, IDisposable
	{
        /// <summary>
        /// Kept as a plain int and compared numerically; no enum check limits which values are
        /// accepted.
        /// </summary>
        private int _AttachmentType;

        private bool _Disposed;

        private byte[] _FileSourceImageLarge;

        private byte[] _FileSourceImageSmall;

        private int _Page;

        private int _Sheet;

        private bool _ShowUriDisplayValue;

        /// <summary>
        /// Read by the TargetValue1 setter and compared against AttachmentTargetType.Page cast to
        /// int, to decide whether Page is derived.
        /// </summary>
        private int _TargetType;

        private string _RangeEnd = "";

        private string _RangeStart = "";

        private string _TargetValue1 = "";

        private string _TargetValue2 = "";

        private string _Uri = "";

        private string _UriDisplayValue = "";

        [DataMember]
        public int AttachmentType
        {
            get
            {
                return this._AttachmentType;
            }
            set
            {
                if (value != _AttachmentType)
                {
                    NotifyBeforePropertyChanged("AttachmentType");
                    _AttachmentType = value;
                    NotifyPropertyChanged("AttachmentType");
                }
            }
        }

        /// <summary>
        /// Auto-property with no change check or notification. CopyFrom does not copy it, so only
        /// CreateClone or deserialization carries it over.
        /// </summary>
        [DataMember]
        public Guid DocumentId { get; set; }

        [DataMember]
        public byte[] FileSourceImageLarge
        {
            get
            {
                return _FileSourceImageLarge;
            }
            set
            {
                // Reference comparison as for any array. Only the after-change event is raised, so
                // before-change listeners never see image updates.
                if (!(_FileSourceImageLarge != null && _FileSourceImageLarge.Equals(value)))
                {
                    _FileSourceImageLarge = value;
                    NotifyPropertyChanged("FileSourceImageLarge");
                }
            }
        }

        [DataMember]
        public byte[] FileSourceImageSmall
        {
            get
            {
                return _FileSourceImageSmall;
            }
            set
            {
                if (!(_FileSourceImageSmall != null && _FileSourceImageSmall.Equals(value)))
                {
                    _FileSourceImageSmall = value;
                    NotifyPropertyChanged("FileSourceImageSmall");
                }
            }
        }

        [DataMember]
        public int Page
        {
            get
            {
                return this._Page;
            }
            set
            {
                if (value != _Page)
                {
                    NotifyBeforePropertyChanged("Page");
                    _Page = value;
                    NotifyPropertyChanged("Page");
                }
            }
        }

        [DataMember]
        public string RangeEnd
        {
            get
            {
                return this._RangeEnd ?? string.Empty;
            }
            set
            {
                // A null field is first normalised to "", then the value is compared and stored,
                // possibly as null; the getter still returns "". Like RangeStart, it raises only
                // PropertyChanged.
                if (_RangeEnd == null)
                {
                    _RangeEnd = "";
                }
                if (value != _RangeEnd)
                {
                    _RangeEnd = value;
                    NotifyPropertyChanged("RangeEnd");
                }
            }
        }

        [DataMember]
        public string RangeStart
        {
            get
            {
                return this._RangeStart ?? string.Empty;
            }
            set
            {
                if (_RangeStart == null)
                {
                    _RangeStart = "";
                }
                if (value != _RangeStart)
                {
                    _RangeStart = value;
                    NotifyPropertyChanged("RangeStart");
                }
            }
        }

        [DataMember]
        public int Sheet
        {
            get
            {
                return this._Sheet;
            }
            set
            {
                if (value != _Sheet)
                {
                    NotifyBeforePropertyChanged("Sheet");
                    _Sheet = value;
                    NotifyPropertyChanged("Sheet");
                }
            }
        }

        [DataMember]
        public bool ShowUriDisplayValue
        {
            get
            {
                return this._ShowUriDisplayValue;
            }
            set
            {
                // Raises only the after-change event, with no NotifyBeforePropertyChanged.
                if (value != _ShowUriDisplayValue)
                {
                    _ShowUriDisplayValue = value;
                    NotifyPropertyChanged("ShowUriDisplayValue");
                }
            }
        }

        [DataMember]
        public int TargetType
        {
            get
            {
                return this._TargetType;
            }
            set
            {
                if (value != _TargetType)
                {
                    NotifyBeforePropertyChanged("TargetType");
                    _TargetType = value;
                    NotifyPropertyChanged("TargetType");
                }
            }
        }

        [DataMember]
        public string TargetValue1
        {
            get
            {
                return this._TargetValue1 ?? string.Empty;
            }
            set
            {
                if (_TargetValue1 == null)
                {
                    _TargetValue1 = "";
                }
                if (value != _TargetValue1)
                {
                    NotifyBeforePropertyChanged("TargetValue1");
                    _TargetValue1 = value;
                    NotifyPropertyChanged("TargetValue1");
                    // Page derivation happens only when TargetValue1 actually changes and
                    // TargetType equals the page target value. Example: TargetType is Page and
                    // TargetValue1 is set to "12", so Page becomes 12 and raises its own events
                    // after the TargetValue1 events.
                    if (this.TargetType == (int)MELTETIX.Common.Infrastructure.AttachmentTargetType.Page)
                    {
                        int pageNumber;
                        // A failed parse leaves pageNumber at 0. So "abc", "0" or "-3" all leave
                        // Page unchanged.
                        int.TryParse(this._TargetValue1, out pageNumber);
                        if (pageNumber > 0)
                        {
                            // Goes through the Page setter, so Page's before and after
                            // notifications fire, unless Page already holds that number.
                            this.Page = pageNumber;
                        }
                    }
                }
            }
        }

        [DataMember]
        public string TargetValue2
        {
            get
            {
                return this._TargetValue2 ?? string.Empty;
            }
            set
            {
                if (_TargetValue2 == null)
                {
                    _TargetValue2 = "";
                }
                if (value != _TargetValue2)
                {
                    NotifyBeforePropertyChanged("TargetValue2");
                    _TargetValue2 = value;
                    NotifyPropertyChanged("TargetValue2");
                }
            }
        }

        [DataMember]
        public string Uri
        {
            get
            {
                return this._Uri ?? string.Empty;
            }
            set
            {
                if (_Uri == null)
                {
                    _Uri = "";
                }
                if (value != _Uri)
                {
                    NotifyBeforePropertyChanged("Uri");
                    _Uri = value;
                    NotifyPropertyChanged("Uri");
                }
            }
        }

        [DataMember]
        public string UriDisplayValue
        {
            get
            {
                return this._UriDisplayValue ?? string.Empty;
            }
            set
            {
                if (_UriDisplayValue == null)
                {
                    _UriDisplayValue = "";
                }
                // Raises only the after-change event, like RangeStart, RangeEnd and the image
                // properties.
                if (value != _UriDisplayValue)
                {
                    _UriDisplayValue = value;
                    NotifyPropertyChanged("UriDisplayValue");
                }
            }
        }

        /// <summary>
        /// Unlike the other constructor, it gives the base class no attachment model, only null and
        /// an empty property name.
        /// </summary>
        public AttachmentDataModel() : base(null, string.Empty)
		{
		}

		public AttachmentDataModel(AttachmentModel attachmentModel, string propertyName) : base(attachmentModel, propertyName)
		{
		}

		public override void CopyFrom(ValueObjectModel other)
		{
            base.CopyFrom(other);
			AttachmentDataModel attachmentDataModel = other as AttachmentDataModel;
			if (attachmentDataModel != null)
			{
				this.AttachmentType = attachmentDataModel.AttachmentType;
				this.Uri = attachmentDataModel.Uri;
				// TargetType must be set before TargetValue1, so the page derivation in the
				// TargetValue1 setter sees the source's target type and not the old one.
				this.TargetType = attachmentDataModel.TargetType;
				this.TargetValue1 = attachmentDataModel.TargetValue1;
				this.TargetValue2 = attachmentDataModel.TargetValue2;
				// Assigned after TargetValue1, so the source's own Page overrides any derived
				// value. Example: the source has a page target, TargetValue1 "5" and Page 3, so
				// Page briefly becomes 5 and then 3.
				this.Page = attachmentDataModel.Page;
				this.Sheet = attachmentDataModel.Sheet;
				this.RangeStart = attachmentDataModel.RangeStart;
				this.RangeEnd = attachmentDataModel.RangeEnd;
				this.ShowUriDisplayValue = attachmentDataModel.ShowUriDisplayValue;
				this.UriDisplayValue = attachmentDataModel.UriDisplayValue;
				// Both image properties take the source's array references, so the two instances
				// share the same arrays.
				this.FileSourceImageSmall = attachmentDataModel.FileSourceImageSmall;
				this.FileSourceImageLarge = attachmentDataModel.FileSourceImageLarge;
			}
		}

		public AttachmentDataModel CreateClone()
		{
			// Shallow copy with no notifications. Unlike CopyFrom it carries DocumentId and all
			// base fields, and it shares the image arrays with the original.
			return base.MemberwiseClone() as AttachmentDataModel;
		}

		public void Dispose()
		{
			Dispose(true);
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
		~AttachmentDataModel()
		{
			Dispose(false);
		}
	}
}
