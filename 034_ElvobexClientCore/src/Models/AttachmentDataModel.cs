using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Elvobex.Client.Core.Models
{
	/// <summary>
	/// Link or file attachment with its target position inside the linked document; change
	/// reporting follows the same rules as the annotation model.
	/// </summary>
	[DataContract(IsReference = true)]
	public class AttachmentDataModel : ValueObjectModel, IDisposable
	{
        private int _AttachmentType;

        private bool _Disposed;

        private byte[] _FileSourceImageLarge;

        private byte[] _FileSourceImageSmall;

        private int _Page;

        private int _Sheet;

        private bool _ShowUriDisplayValue;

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
                bool flag = value != _AttachmentType;
                if (flag)
                {
                    NotifyBeforePropertyChanged("AttachmentType");
                    _AttachmentType = value;
                    NotifyPropertyChanged("AttachmentType");
                }
            }
        }

        /// <summary>
        /// Auto-property without change notifications, so edits to it go unreported.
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
                // Reference comparison as for ContentBlob; image changes raise only
                // PropertyChanged, with no before-notification.
                bool flag = _FileSourceImageLarge != null && ((object)_FileSourceImageLarge).Equals(value);
                if (!flag)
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
                bool flag = _FileSourceImageSmall != null && ((object)_FileSourceImageSmall).Equals(value);
                if (!flag)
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
                bool flag = value != _Page;
                if (flag)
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
                bool flag = _RangeEnd == null;
                if (flag)
                {
                    _RangeEnd = "";
                }
                // RangeStart, RangeEnd, ShowUriDisplayValue and UriDisplayValue also skip the
                // before-notification, so listeners relying on it miss these edits.
                bool flag2 = value != _RangeEnd;
                if (flag2)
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
                bool flag = _RangeStart == null;
                if (flag)
                {
                    _RangeStart = "";
                }
                bool flag2 = value != _RangeStart;
                if (flag2)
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
                bool flag = value != _Sheet;
                if (flag)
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
                bool flag = value != _ShowUriDisplayValue;
                if (flag)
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
                bool flag = value != _TargetType;
                if (flag)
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
                bool flag = _TargetValue1 == null;
                if (flag)
                {
                    _TargetValue1 = "";
                }
                bool flag2 = value != _TargetValue1;
                if (flag2)
                {
                    NotifyBeforePropertyChanged("TargetValue1");
                    _TargetValue1 = value;
                    NotifyPropertyChanged("TargetValue1");
                    // With TargetType 1 a positive integer text also sets Page, e.g. "12" gives
                    // Page 12; text that fails to parse yields 0 and leaves Page unchanged.
                    // TargetType must be set before this value for the sync to happen.
                    bool flag3 = this.TargetType == 1;
                    if (flag3)
                    {
                        int num;
                        int.TryParse(this._TargetValue1, out num);
                        bool flag4 = num > 0;
                        if (flag4)
                        {
                            this.Page = num;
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
                bool flag = _TargetValue2 == null;
                if (flag)
                {
                    _TargetValue2 = "";
                }
                bool flag2 = value != _TargetValue2;
                if (flag2)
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
                bool flag = _Uri == null;
                if (flag)
                {
                    _Uri = "";
                }
                bool flag2 = value != _Uri;
                if (flag2)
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
                bool flag = _UriDisplayValue == null;
                if (flag)
                {
                    _UriDisplayValue = "";
                }
                bool flag2 = value != _UriDisplayValue;
                if (flag2)
                {
                    _UriDisplayValue = value;
                    NotifyPropertyChanged("UriDisplayValue");
                }
            }
        }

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
			bool flag = attachmentDataModel != null;
			if (flag)
			{
				this.AttachmentType = attachmentDataModel.AttachmentType;
				this.Uri = attachmentDataModel.Uri;
				// Order matters: TargetType is copied before TargetValue1 so the page sync above
				// uses the new type, and Page is copied after so the source's Page wins over the
				// parsed value.
				this.TargetType = attachmentDataModel.TargetType;
				this.TargetValue1 = attachmentDataModel.TargetValue1;
				this.TargetValue2 = attachmentDataModel.TargetValue2;
				this.Page = attachmentDataModel.Page;
				this.Sheet = attachmentDataModel.Sheet;
				this.RangeStart = attachmentDataModel.RangeStart;
				this.RangeEnd = attachmentDataModel.RangeEnd;
				this.ShowUriDisplayValue = attachmentDataModel.ShowUriDisplayValue;
				this.UriDisplayValue = attachmentDataModel.UriDisplayValue;
				// Image arrays are shared with the source rather than copied.
				this.FileSourceImageSmall = attachmentDataModel.FileSourceImageSmall;
				this.FileSourceImageLarge = attachmentDataModel.FileSourceImageLarge;
			}
		}

		public AttachmentDataModel CreateClone()
		{
			// Shallow copy; the image arrays are shared with the clone.
			return base.MemberwiseClone() as AttachmentDataModel;
		}

		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			bool flag = !this._Disposed;
			if (!flag)
			{
			}
			this._Disposed = true;
		}

		~AttachmentDataModel()
		{
			Dispose(false);
		}
	}
}
