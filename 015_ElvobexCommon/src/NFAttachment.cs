/*
 * Holds the data of one attachment in a project: a link address, a target kind with two target
 * values, a page, sheet and cell range, display settings and two image byte arrays. Each setter
 * compares against the stored value and raises change notifications through the base domain object
 * only on a real change, and most raise a before-change notification first. Setting TargetValue1
 * while TargetType is the page kind also parses the text and copies a positive number into Page,
 * so TargetType has to be set before TargetValue1 for that to happen. The factory methods build
 * and initialize an instance and then set its project and document ids. GetParent resolves the
 * owner by trying the structure node, the list item and the document in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.XPath;


namespace Elvobex.Common
{
    /// <summary>
    /// Serialized both as a Serializable type and as a reference-preserving data contract, so an
    /// attachment reached twice in one object graph keeps a single identity instead of being
    /// written twice.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFAttachment : NFDomainObject,
        IEquatable<NFAttachment>,
        IValidatableObject
    {
        #region Members

        /// <summary>
        /// Becomes true on the first Dispose call and stays true afterwards.
        /// </summary>
        bool _Disposed = false;
        int _AttachmentType = 0;
        /// <summary>
        /// Holds an NFAttachmentTargetType value cast to int; the TargetValue1 setter compares it
        /// against Page to decide whether to derive a page number.
        /// </summary>
        int _TargetType = 0;
        /// <summary>
        /// Page number, set directly or derived from TargetValue1 when the target kind is Page; 0
        /// until either happens.
        /// </summary>
        int _Page = 0;
        int _Sheet = 0;
        bool _ShowUriDisplayValue = false;

        /// <summary>
        /// String backing fields start as empty strings, so getters and setter comparisons begin
        /// from a non-null value.
        /// </summary>
        string _Uri = "";
        string _TargetValue1 = "";
        string _TargetValue2 = "";
        string _RangeStart = "";
        string _RangeEnd = "";
        string _UriDisplayValue = "";

        /// <summary>
        /// Image bytes start null; their setters compare contents element by element, not by
        /// reference.
        /// </summary>
        byte[] _FileSourceImageSmall = null;
        byte[] _FileSourceImageLarge = null;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates an attachment that is not yet tied to a document. Initialize runs first and the
        /// ids are written after it, so these two values are the ones the instance keeps, with
        /// DocumentId left as Guid.Empty.
        /// </summary>
        public static NFAttachment GetInstance(Guid ProjectId)
        {
            // create
            NFAttachment attachment = new NFAttachment();

            // initialize
            attachment.Initialize();

            // initialize references
            attachment.MyProjectId = ProjectId;
            attachment.DocumentId = Guid.Empty;

            return attachment;
        }

        /// <summary>
        /// Same sequence as the one-argument overload, but links the new attachment to the given
        /// document id.
        /// </summary>
        public static NFAttachment GetInstance(Guid ProjectId, Guid DocumentId)
        {
            // create
            NFAttachment attachment = new NFAttachment();

            // initialize
            attachment.Initialize();

            // initialize references
            attachment.MyProjectId = ProjectId;
            attachment.DocumentId = DocumentId;

            return attachment;
        }

        #endregion

        #region Structors

        /// <summary>
        /// Tags the object with the Attachment domain type, so code holding it as an NFDomainObject
        /// can tell its kind; the document id stays empty until a factory or caller sets it.
        /// </summary>
        public NFAttachment()
        {
            this.DomainObjectType = (int)NFDomainObjectType.Attachment;
            this.DocumentId = Guid.Empty;
        }

        /// <summary>
        /// Marks the instance disposed and then always passes the call on to the base class,
        /// whatever the Disposing flag is.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;

            base.Dispose(Disposing);
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Assigning the code already stored raises nothing; a new code raises the before-change
        /// notification, stores the value, then raises the after-change one.
        /// </summary>
        [DataMember]
        public int AttachmentType
        {
            get { return _AttachmentType; }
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

        [DataMember]
        public string Uri
        {
            get
            {
                // Null and empty backing values both come back as string.Empty, so callers never
                // receive null.
                return !string.IsNullOrEmpty(_Uri) ? _Uri : string.Empty;
            }
            set
            {
                // A null backing field is turned into empty text before the comparison, so
                // replacing a null with empty text raises no notification; assigning null does
                // store null, which the getter then reports as empty.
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

        /// <summary>
        /// Must be set before TargetValue1 when the target is a page, because the TargetValue1
        /// setter reads it at the moment of assignment and does not look again later.
        /// </summary>
        [DataMember]
        public int TargetType
        {
            get { return _TargetType; }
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
                return _TargetValue1 ?? string.Empty;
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

                    // When the target kind is Page the new text is also read as a page number. For
                    // example "12" sets Page to 12, while "abc" fails to parse and leaves p at 0,
                    // and "0" or "-3" are not positive, so in those cases Page keeps its previous
                    // value.
                    if(TargetType == (int)NFAttachmentTargetType.Page)
                    {
                        int p = 0;
                        // Parse failures of any kind, including null, non-numeric or out-of-range
                        // text, are swallowed here and p stays 0.
                        try
                        {
                            p = Int32.Parse(_TargetValue1);
                        }
                        catch { /* nop */ }

                        if(p > 0)
                        {
                            // Goes through the Page setter, so the page change raises its own
                            // notifications after those for TargetValue1.
                            Page = p;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike TargetValue1, changing this value has no effect on any other property.
        /// </summary>
        [DataMember]
        public string TargetValue2
        {
            get
            {
                return _TargetValue2 ?? string.Empty;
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
        public int Page
        {
            get { return _Page; }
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

        /// <summary>
        /// Sheet index, set only directly; nothing in this type derives it from another value.
        /// </summary>
        [DataMember]
        public int Sheet
        {
            get { return _Sheet; }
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

        /// <summary>
        /// Raises only the after-change notification, whereas the attributes above also raise a
        /// before-change one.
        /// </summary>
        [DataMember]
        public string RangeStart
        {
            get
            {
                return _RangeStart ?? string.Empty;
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

        /// <summary>
        /// Stored as an independent string next to RangeStart; no format or ordering between the
        /// two is checked here.
        /// </summary>
        [DataMember]
        public string RangeEnd
        {
            get
            {
                return _RangeEnd ?? string.Empty;
            }
            set
            {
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

        #endregion

        #region Reference Attributes

        /// <summary>
        /// Plain auto-property: assignments raise no change notification, unlike the attributes
        /// above.
        /// </summary>
        [DataMember]
        public Guid DocumentId { get; set; } = Guid.Empty;

        /// <summary>
        /// Object reference kept alongside DocumentId; nothing in this type keeps the two in step.
        /// </summary>
        [DataMember]
        public NFDocument Document { get; set; }

        /// <summary>
        /// Nullable so an attachment can exist without a structure node; CreateClone clears it
        /// together with StructureNode.
        /// </summary>
        [DataMember]
        public Guid? StructureNodeId { get; set; } = null;

        [DataMember]
        public virtual NFStructureNode StructureNode { get; set; }

        [DataMember]
        public Guid? ListItemId { get; set; } = null;

        [DataMember]
        public virtual NFListItem ListItem { get; set; }

        /// <summary>
        /// Stored and notified independently of UriDisplayValue; the flag does not change what the
        /// Uri getter returns.
        /// </summary>
        [DataMember]
        public bool ShowUriDisplayValue 
        {
            get
            {
                return _ShowUriDisplayValue; 
            }
            set
            {
                if(value != _ShowUriDisplayValue)
                {
                    _ShowUriDisplayValue = value;
                    NotifyPropertyChanged("ShowUriDisplayValue");
                }
            }
        }

        [DataMember]
        public string UriDisplayValue
        {
            get
            {
                return _UriDisplayValue ?? string.Empty;
            }
            set
            {
                if(_UriDisplayValue == null)
                {
                    _UriDisplayValue = "";
                }
                if(value != _UriDisplayValue)
                {
                    _UriDisplayValue = value;
                    NotifyPropertyChanged("UriDisplayValue");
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
                // Replaces the array and notifies when nothing was stored yet or when the contents
                // differ. Two distinct arrays holding the same bytes count as equal and raise
                // nothing; a null new value against stored bytes counts as different and is
                // stored; assigning null while the field is already null still notifies, since the
                // null check comes first.
                if(_FileSourceImageSmall == null || (!((IStructuralEquatable)_FileSourceImageSmall).Equals(value, StructuralComparisons.StructuralEqualityComparer)))
                {
                    _FileSourceImageSmall = value;
                    NotifyPropertyChanged("FileSourceImageSmall");
                }
            }
        }

        [DataMember]
        public byte[] FileSourceImageLarge
        {
            get
            {
                return _FileSourceImageLarge;
            }
            set
            {
                // Follows the same replace-and-notify rule as FileSourceImageSmall.
                if (_FileSourceImageLarge == null || (!((IStructuralEquatable)_FileSourceImageLarge).Equals(value, StructuralComparisons.StructuralEqualityComparer)))
                {
                    _FileSourceImageLarge = value;
                    NotifyPropertyChanged("FileSourceImageLarge");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the image arrays, Document and other references
        /// are shared with the original rather than duplicated. The structure node and list item
        /// links are then cleared without notification, leaving DocumentId and Document in place,
        /// and Initialize runs on the clone with NewId, which defaults to true.
        /// </summary>
        public NFAttachment CreateClone(bool NewId = true)
        {
            NFAttachment result = this.MemberwiseClone() as NFAttachment;

            result.StructureNode = null;
            result.StructureNodeId = null;
            result.ListItem = null;
            result.ListItemId = null;

            result.Initialize(NewId);

            return result;
        }

        /// <summary>
        /// Copies the base fields first, then the attachment's own attributes through their setters
        /// so each real change notifies. TargetType is copied before TargetValue1, so a page target
        /// re-derives Page, and Page is then copied explicitly afterwards. The reference ids and
        /// links, the display settings and the image bytes are not among the attributes copied
        /// here.
        /// </summary>
        public void CopyFrom(NFAttachment Attachment)
        {
            base.CopyFrom(Attachment);

            this.AttachmentType = Attachment.AttachmentType;
            this.Uri = Attachment.Uri;
            this.TargetType = Attachment.TargetType;
            this.TargetValue1 = Attachment.TargetValue1;
            this.TargetValue2 = Attachment.TargetValue2;
            this.Page = Attachment.Page;
            this.Sheet = Attachment.Sheet;
            this.RangeStart = Attachment.RangeStart;
            this.RangeEnd = Attachment.RangeEnd;
        }

        /// <summary>
        /// Sets the same attributes as CopyFrom; the two differ only in which base copy method runs
        /// first.
        /// </summary>
        public void CopyAllFrom(NFAttachment Attachment)
        {
            base.CopyAllFrom(Attachment);

            this.AttachmentType = Attachment.AttachmentType;
            this.Uri = Attachment.Uri;
            this.TargetType = Attachment.TargetType;
            this.TargetValue1 = Attachment.TargetValue1;
            this.TargetValue2 = Attachment.TargetValue2;
            this.Page = Attachment.Page;
            this.Sheet = Attachment.Sheet;
            this.RangeStart = Attachment.RangeStart;
            this.RangeEnd = Attachment.RangeEnd;
        }

        /// <summary>
        /// Only forwards to the base initialization, passing NewId through unchanged.
        /// </summary>
        public override void Initialize(bool NewId = true)
        {
            base.Initialize(NewId);
        }

        /// <summary>
        /// Picks the owner by priority: a structure node wins over a list item, which wins over the
        /// document. An attachment with both ListItem and Document loaded returns the list item.
        /// Only the loaded objects are checked, not the id properties, so an attachment that holds
        /// ids but no loaded references returns null.
        /// </summary>
        public override NFDomainObject GetParent()
        {
            if (this.StructureNode != null)
            {
                return this.StructureNode;
            }
            else if(this.ListItem != null)
            {
                return this.ListItem;
            }
            else if (this.Document != null)
            {
                return this.Document;
            }

            return null;
        }

        /// <summary>
        /// Returns the base text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Identity is the Id alone: two separate instances with the same Id are equal whatever
        /// their other attributes, and a null argument is never equal.
        /// </summary>
        public bool Equals(NFAttachment other)
        {
            if (other == null)
            {
                return false;
            }
            return (this.Id == other.Id);
        }

        #endregion

        #region IValidatable

        /// <summary>
        /// Reports no validation errors for any attachment; the iterator ends at once.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }

        #endregion
    }
}
