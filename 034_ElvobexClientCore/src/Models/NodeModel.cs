/*
 * Abstract base model for nodes that sit in a parent chain and carry a description, temporal data,
 * annotations, attachments, custom entities and tags. Most setters call
 * NotifyBeforePropertyChanged and then NotifyPropertyChanged, and skip both when the value has not
 * changed. Several serialized properties have no field of their own. The external-id and hyperlink
 * properties read and write entries of the inherited ExternalReferences list, keyed by a type
 * string, and Title and Remarks forward to Description. FillTagProperties copies tags with
 * reserved names into ten flat class/value/sort-index slots, so it must be rerun after Tags
 * changes for the slots to match. Lookup helpers search the child collections or walk up the
 * parent chain.
 */
using Nito.AsyncEx;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// IsReference = true makes the data contract serializer preserve object identity, so an
    /// instance reachable along several paths is written once and restored as a single shared
    /// object.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class NodeModel : DomainObjectModel, IComparable<NodeModel>
    {
        /// <summary>
        /// Backing fields for the ten flat tag slots start empty. DataContractSerializer runs no
        /// field initializers, so after deserialization these can still be null, which is why the
        /// TagValue getters fall back to an empty string.
        /// </summary>
        private string _TagValue1 = "";
        private string _TagValue2 = "";
        private string _TagValue3 = "";
        private string _TagValue4 = "";
        private string _TagValue5 = "";
        private string _TagValue6 = "";
        private string _TagValue7 = "";
        private string _TagValue8 = "";
        private string _TagValue9 = "";
        private string _TagValue10 = "";

        /// <summary>
        /// Created by the constructor; Title and Remarks read and write through this object.
        /// </summary>
        private DescriptionModel _Description;
        
        private bool _Disposed;

        #region Properties

        //Diese Eigenschaft wird beim Serialisieren nicht berücksichtigt,
        //muss also auch im Konstruktor nach dem Laden instanziert werden !
        [IgnoreDataMember]
        public AsyncAutoResetEvent AddAnnotationWaitHandleAsync { get; }

        /// <summary>
        /// Owned collection searched by FindDomainObject and returned as-is by GetAnnotations;
        /// assigning a new collection raises no change notification.
        /// </summary>
        [DataMember]
        public ObservableCollection<AnnotationModel> Annotations
        {
            get;
            set;
        }

        /// <summary>
        /// HasAttachments, GetAttachmentCount, GetAttachmentAtIndex and GetAttachments all read
        /// this same instance, so replacing it changes what every one of them reports.
        /// </summary>
        [DataMember]
        public ObservableCollection<AttachmentModel> Attachments
        {
            get;
            set;
        }

        /// <summary>
        /// Only an actual change raises PropertyChanged, and unlike ChildrenSortedBy no
        /// before-change notification is sent.
        /// </summary>
        [DataMember]
        public bool ChildrenSortedAscending
        {
            get
            {
                return _ChildrenSortedAscending;
            }
            set
            {
                if (value != _ChildrenSortedAscending)
                {
                    _ChildrenSortedAscending = value;
                    NotifyPropertyChanged("ChildrenSortedAscending");
                }
            }
        }

        [DataMember]
        public string ChildrenSortedBy
        {
            get
            {
                // A null backing field, possible after deserialization or after assigning null,
                // reads as an empty string.
                return _ChildrenSortedBy ?? string.Empty;
            }
            set
            {
                // The null field is normalized before the comparison, so assigning "" to a freshly
                // deserialized object counts as no change and sends nothing. Assigning null when
                // the field is "" does count as a change: it stores null, both notifications fire,
                // and the getter still reports "".
                if (_ChildrenSortedBy == null)
                    _ChildrenSortedBy = "";

                if (value != _ChildrenSortedBy)
                {
                    NotifyBeforePropertyChanged("ChildrenSortedBy");
                    _ChildrenSortedBy = value;
                    NotifyPropertyChanged("ChildrenSortedBy");
                }
            }
        }
        /// <summary>
        /// These defaults apply only to objects built through the constructor; under
        /// DataContractSerializer a deserialized object takes whatever the data carries.
        /// </summary>
        private bool _ChildrenSortedAscending = true;
        private string _ChildrenSortedBy = "";

        /// <summary>
        /// Searched by FindDomainObject under EntityType.NONE or NFCustomEntity; RemoveCustomData
        /// removes from it.
        /// </summary>
        [DataMember]
        public ObservableCollection<CustomEntityModel> CustomEntities
        {
            get;
            set;
        }

        [DataMember]
        public DescriptionModel Description
        {
            get
            {
                return _Description;
            }
            set
            {
                // An unchanged value does nothing. Only a non-null new description flags the node
                // for a full-text index update; clearing it to null still sends both notifications
                // but sets no flag.
                if (value != _Description)
                {
                    if (value != null)
                        SetNeedsFulltextIndexUpdate(true);
                    NotifyBeforePropertyChanged("Description");
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Simulates an external reference property
        /// </summary>
        [DataMember]
        public string ExternalId1
        {
            get
            {
                // Takes the first external reference whose Type is NFEXTID1, ignoring case; a
                // missing entry and a blank Value both read as an empty string.
                ExternalReferenceModel refModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID1", StringComparison.OrdinalIgnoreCase));
                if (string.IsNullOrWhiteSpace(refModel?.Value))
                    return string.Empty;
                return refModel.Value;
            }
            set
            {
                ExternalReferenceModel externalReferenceModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID1", StringComparison.OrdinalIgnoreCase));
                // An existing entry is updated in place and restamped with this node's current Id
                // and EntityType before the new value is written.
                if (externalReferenceModel != null)
                {
                    // The comparison ignores case, so changing "abc" to "ABC" leaves the stored
                    // value untouched and sends no notification. Clearing to "" on an existing
                    // entry stores the empty string and keeps the entry.
                    if (!value.Equals(externalReferenceModel.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        NotifyBeforePropertyChanged("ExternalId1");
                        externalReferenceModel.ParentId = Id;
                        externalReferenceModel.ParentEntityType = EntityType;
                        externalReferenceModel.Value = value;
                        NotifyPropertyChanged("ExternalId1");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    NotifyBeforePropertyChanged("ExternalId1");
                    // The new entry carries the key the getter searches for. The same record is
                    // shared with ExternalId1Type, which uses its Name instead of its Value.
                    ExternalReferenceModel extIDOne = new ExternalReferenceModel()
                    {
                        ParentId = this.Id,
                        ParentEntityType = this.EntityType,
                        Type = "NFEXTID1",
                        Value = value
                    };
                    this.ExternalReferences.Add(extIDOne);
                    NotifyPropertyChanged("ExternalId1");
                }
            }
        }

        /// <summary>
        /// Simulates an external reference property
        /// </summary>
        [DataMember]
        public string ExternalId1Type
        {
            get
            {
                // Reads the Name of the NFEXTID1 entry that ExternalId1 keeps its Value in; blank
                // or missing reads as "".
                ExternalReferenceModel refModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID1", StringComparison.OrdinalIgnoreCase));
                if (string.IsNullOrWhiteSpace(refModel?.Name))
                    return string.Empty;
                return refModel.Name;
            }
            set
            {
                ExternalReferenceModel externalReferenceModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID1", StringComparison.OrdinalIgnoreCase));
                if (externalReferenceModel != null)
                {
                    // Setting the type on a node with no NFEXTID1 entry creates one with only Name
                    // set. ExternalId1 then finds that entry and fills its Value rather than
                    // adding a second entry.
                    if (!value.Equals(externalReferenceModel.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        NotifyBeforePropertyChanged("ExternalId1Type");
                        externalReferenceModel.ParentId = Id;
                        externalReferenceModel.ParentEntityType = EntityType;
                        externalReferenceModel.Name = value;
                        NotifyPropertyChanged("ExternalId1Type");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    NotifyBeforePropertyChanged("ExternalId1Type");
                    ExternalReferenceModel extIDOne = new ExternalReferenceModel()
                    {
                        ParentId = this.Id,
                        ParentEntityType = this.EntityType,
                        Type = "NFEXTID1",
                        Name = value
                    };
                    this.ExternalReferences.Add(extIDOne);
                    NotifyPropertyChanged("ExternalId1Type");
                }
            }
        }

        /// <summary>
        /// Simulates an external reference property
        /// </summary>
        [DataMember]
        public string ExternalId2
        {
            get
            {
                // Same scheme as ExternalId1, keyed on NFEXTID2.
                ExternalReferenceModel refModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID2", StringComparison.OrdinalIgnoreCase));
                if (string.IsNullOrWhiteSpace(refModel?.Value))
                    return string.Empty;
                return refModel.Value;
            }
            set
            {
                ExternalReferenceModel externalReferenceModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID2", StringComparison.OrdinalIgnoreCase));
                if (externalReferenceModel != null)
                {
                    if (!value.Equals(externalReferenceModel.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        NotifyBeforePropertyChanged("ExternalId2");
                        externalReferenceModel.ParentId = Id;
                        externalReferenceModel.ParentEntityType = EntityType;
                        externalReferenceModel.Value = value;
                        NotifyPropertyChanged("ExternalId2");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    NotifyBeforePropertyChanged("ExternalId2");
                    ExternalReferenceModel extIDTwo = new ExternalReferenceModel()
                    {
                        ParentId = this.Id,
                        ParentEntityType = this.EntityType,
                        Type = "NFEXTID2",
                        Value = value
                    };
                    this.ExternalReferences.Add(extIDTwo);
                    NotifyPropertyChanged("ExternalId2");
                }
            }
        }

        /// <summary>
        /// Simulates an external reference property
        /// </summary>
        [DataMember]
        public string ExternalId2Type
        {
            get
            {
                // Name side of the NFEXTID2 entry whose Value ExternalId2 exposes.
                ExternalReferenceModel refModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID2", StringComparison.OrdinalIgnoreCase));
                if (string.IsNullOrWhiteSpace(refModel?.Name))
                    return string.Empty;
                return refModel.Name;
            }
            set
            {
                ExternalReferenceModel externalReferenceModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFEXTID2", StringComparison.OrdinalIgnoreCase));
                if (externalReferenceModel != null)
                {
                    if (!value.Equals(externalReferenceModel.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        NotifyBeforePropertyChanged("ExternalId2Type");
                        externalReferenceModel.ParentId = Id;
                        externalReferenceModel.ParentEntityType = EntityType;
                        externalReferenceModel.Name = value;
                        NotifyPropertyChanged("ExternalId2Type");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    NotifyBeforePropertyChanged("ExternalId2Type");
                    // Created with only Name set; a later ExternalId2 assignment fills Value on
                    // this same entry.
                    ExternalReferenceModel extIDOne = new ExternalReferenceModel()
                    {
                        ParentId = this.Id,
                        ParentEntityType = this.EntityType,
                        Type = "NFEXTID2",
                        Name = value
                    };
                    this.ExternalReferences.Add(extIDOne);
                    NotifyPropertyChanged("ExternalId2Type");
                }
            }
        }

        [IgnoreDataMember]
        public bool HasAttachments
        {
            get
            {
                // Derived from Attachments on each read and not serialized; this class raises no
                // notification for it.
                return Attachments.Any();
            }
        }

        /// <summary>
        /// Simulates an external reference property
        /// </summary>
        [DataMember]
        public string Hyperlink
        {
            get
            {
                // Hyperlink text lives in the Value of the NFHL external reference, matched
                // ignoring case; blank or missing reads as "".
                ExternalReferenceModel refModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFHL", StringComparison.OrdinalIgnoreCase));
                if (string.IsNullOrWhiteSpace(refModel?.Value))
                    return string.Empty;
                return refModel.Value;
            }
            set
            {
                ExternalReferenceModel externalReferenceModel = ExternalReferences.FirstOrDefault(n => n.Type.Equals("NFHL", StringComparison.OrdinalIgnoreCase));
                if (externalReferenceModel != null)
                {
                    if (!value.Equals(externalReferenceModel.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        NotifyBeforePropertyChanged("Hyperlink");
                        externalReferenceModel.ParentId = Id;
                        externalReferenceModel.ParentEntityType = EntityType;
                        externalReferenceModel.Value = value;
                        NotifyPropertyChanged("Hyperlink");
                        // IsHyperlink is derived from Hyperlink, so it is announced after each
                        // stored change to keep anything bound to it current.
                        NotifyPropertyChanged("IsHyperlink");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(value))
                {
                    NotifyBeforePropertyChanged("Hyperlink");
                    ExternalReferenceModel extLink = new ExternalReferenceModel()
                    {
                        ParentId = this.Id,
                        ParentEntityType = this.EntityType,
                        Type = "NFHL",
                        Value = value
                    };
                    this.ExternalReferences.Add(extLink);
                    NotifyPropertyChanged("Hyperlink");
                    NotifyPropertyChanged("IsHyperlink");
                }
            }
        }

        [IgnoreDataMember]
        public bool IsHyperlink
        {
            get
            {
                // True only for a non-blank hyperlink; "   " counts as none.
                return !string.IsNullOrWhiteSpace(Hyperlink);
            }
        }

        [DataMember]
        public bool IsVisible
        {
            // Setting true on a new object is a no-op, because the field already starts true.
            get { return _IsVisible; }
            set
            {
                if (value != _IsVisible)
                {
                    _IsVisible = value;
                    NotifyPropertyChanged("IsVisible");
                }
            }
        }

        private bool _IsVisible = true;

        [IgnoreDataMember]
        public DateTime? ReferencedOn
        {
            get
            {
                // Pass-through to Temporal that raises no notification of its own.
                return Temporal.ReferencedOn;
            }
            set
            {
                Temporal.ReferencedOn = value;
            }
        }

        [IgnoreDataMember]
        public DateTime? ReferencedOnDateOnly
        {
            // Yields only the date part; null when Temporal or its ReferencedOn is null.
            get { return _Temporal?.ReferencedOn?.Date; }
            set
            {
                // When both the new and the stored value exist, only their dates are compared:
                // moving 10:00 to 15:00 on the same day is ignored, while a different day stores
                // the full new value, time included.
                if (value.HasValue && Temporal.ReferencedOn.HasValue)
                {
                    if (value.Value.Date != Temporal.ReferencedOn.Value.Date)
                    {

                        NotifyBeforePropertyChanged("ReferencedOnDateOnly");
                        _Temporal.ReferencedOn = new DateTime?(value.Value);
                        NotifyPropertyChanged("ReferencedOnDateOnly");
                    }
                }
                else
                {
                    // If either side is null, the value is stored and both notifications fire even
                    // when nothing changes, e.g. assigning null over null.
                    NotifyBeforePropertyChanged("ReferencedOnDateOnly");
                    _Temporal.ReferencedOn = value;
                    NotifyPropertyChanged("ReferencedOnDateOnly");
                }
            }
        }

        [IgnoreDataMember]
        public string Remarks
        {
            get
            {
                // Forwards to Description, so the text lives in the DescriptionModel and is
                // excluded from this node's own contract.
                return Description.Remarks;
            }
            set
            {
                Description.Remarks = value;
            }
        }

        /// <summary>
        /// TagClass slots are plain auto-properties without notification. The constructor sets them
        /// to "", and FillTagProperties fills each one from the Title of the matching tag.
        /// </summary>
        [DataMember]
        public string TagClass1
        {
            get;
            set;
        }

        [DataMember]
        public string TagClass10
        {
            get;
            set;
        }

        [DataMember]
        public string TagClass2
        {
            get;
            set;
        }

        [DataMember]
        public string TagClass3
        {
            get;
            set;
        }

 
        [DataMember]
        public string TagClass4
        {
            get;
            set;
        }

 
        [DataMember]
        public string TagClass5
        {
            get;
            set;
        }
 
        [DataMember]
        public string TagClass6
        {
            get;
            set;
        }

        [DataMember]
        public string TagClass7
        {
            get;
            set;
        }
 
        [DataMember]
        public string TagClass8
        {
            get;
            set;
        }

        [DataMember]
        public string TagClass9
        {
            get;
            set;
        }

        /// <summary>
        /// Source for the ten flat slots. FillTagProperties, GetTag and GetTagIndex read it, and
        /// FindDomainObject searches it.
        /// </summary>
        [DataMember]
        public ObservableCollection<TagModel> Tags
        {
            get;
            set;
        }

        [DataMember]
        public string TagValue1
        {
            get
            {
                // The null fallback covers a backing field left null by deserialization or by
                // assigning null.
                return _TagValue1 ?? string.Empty;
            }
            set
            {
                // Same null normalization as ChildrenSortedBy: the field becomes "" before the
                // comparison, so assigning "" over a null field counts as no change.
                if (_TagValue1 == null)
                    _TagValue1 = "";

                if (value != _TagValue1)
                {
                    NotifyBeforePropertyChanged("TagValue1");
                    _TagValue1 = value;
                    NotifyPropertyChanged("TagValue1");
                }
            }
        }

        [DataMember]
        public string TagValue10
        {
            get
            {
                return _TagValue10 ?? string.Empty;
            }
            set
            {
                if (_TagValue10 == null)
                    _TagValue10 = "";

                if (value != _TagValue10)
                {
                    NotifyBeforePropertyChanged("TagValue10");
                    _TagValue10 = value;
                    NotifyPropertyChanged("TagValue10");
                }
            }
        }

        [DataMember]
        public string TagValue2
        {
            get
            {
                return _TagValue2 ?? string.Empty;
            }
            set
            {
                if (_TagValue2 == null)
                    _TagValue2 = "";

                if (value != _TagValue2)
                {
                    NotifyBeforePropertyChanged("TagValue2");
                    _TagValue2 = value;
                    NotifyPropertyChanged("TagValue2");
                }
            }
        }

        [DataMember]
        public string TagValue3
        {
            get
            {
                return _TagValue3 ?? string.Empty;
            }
            set
            {
                if (_TagValue3 == null)
                    _TagValue3 = "";

                if (value != _TagValue3)
                {
                    NotifyBeforePropertyChanged("TagValue3");
                    _TagValue3 = value;
                    NotifyPropertyChanged("TagValue3");
                }
            }
        }

        [DataMember]
        public string TagValue4
        {
            get
            {
                return _TagValue4 ?? string.Empty;
            }
            set
            {
                if (_TagValue4 == null)
                    _TagValue4 = "";

                if (value != _TagValue4)
                {
                    NotifyBeforePropertyChanged("TagValue4");
                    _TagValue4 = value;
                    NotifyPropertyChanged("TagValue4");
                }
            }
        }

        [DataMember]
        public string TagValue5
        {
            get
            {
                return _TagValue5 ?? string.Empty;
            }
            set
            {
                if (_TagValue5 == null)
                    _TagValue5 = "";

                if (value != _TagValue5)
                {
                    NotifyBeforePropertyChanged("TagValue5");
                    _TagValue5 = value;
                    NotifyPropertyChanged("TagValue5");
                }
            }
        }

        [DataMember]
        public string TagValue6
        {
            get
            {
                return _TagValue6 ?? string.Empty;
            }
            set
            {
                if (_TagValue6 == null)
                    _TagValue6 = "";

                if (value != _TagValue6)
                {
                    NotifyBeforePropertyChanged("TagValue6");
                    _TagValue6 = value;
                    NotifyPropertyChanged("TagValue6");
                }
            }
        }

        [DataMember]
        public string TagValue7
        {
            get
            {
                return _TagValue7 ?? string.Empty;
            }
            set
            {
                if (_TagValue7 == null)
                    _TagValue7 = "";

                if (value != _TagValue7)
                {
                    NotifyBeforePropertyChanged("TagValue7");
                    _TagValue7 = value;
                    NotifyPropertyChanged("TagValue7");
                }
            }
        }

        [DataMember]
        public string TagValue8
        {
            get
            {
                return _TagValue8 ?? string.Empty;
            }
            set
            {
                if (_TagValue8 == null)
                    _TagValue8 = "";

                if (value != _TagValue8)
                {
                    NotifyBeforePropertyChanged("TagValue8");
                    _TagValue8 = value;
                    NotifyPropertyChanged("TagValue8");
                }
            }
        }

        [DataMember]
        public string TagValue9
        {
            get
            {
                return _TagValue9 ?? string.Empty;
            }
            set
            {
                if (_TagValue9 == null)
                    _TagValue9 = "";

                if (value != _TagValue9)
                {
                    NotifyBeforePropertyChanged("TagValue9");
                    _TagValue9 = value;
                    NotifyPropertyChanged("TagValue9");
                }
            }
        }

        /// <summary>
        /// Sort indexes raise no notification. They stay 0 from construction until
        /// FillTagProperties sets each one to -1 for an empty slot or to the matching tag's
        /// SortIndex.
        /// </summary>
        [DataMember]
        public int TagValueSortIndex1
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex10
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex2
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex3
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex4
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex5
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex6
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex7
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex8
        {
            get;
            set;
        }

        [DataMember]
        public int TagValueSortIndex9
        {
            get;
            set;
        }

        [DataMember]
        public TemporalModel Temporal
        {
            get
            {
                return _Temporal;
            }
            set
            {
                // Replacing Temporal swaps the whole object, so ReferencedOn and
                // ReferencedOnDateOnly read the new instance afterwards.
                if (value != _Temporal)
                {
                    NotifyBeforePropertyChanged("Temporal");
                    _Temporal = value;
                    NotifyPropertyChanged("Temporal");
                }
            }
        }

        [IgnoreDataMember]
        public string Title
        {
            get
            {
                // Forwards to Description like Remarks; the title also feeds ToString.
                return Description.Title;
            }
            set
            {
                Description.Title = value;
            }
        }

        private TemporalModel _Temporal;

        #endregion

        #region Construction and Destruction

        protected NodeModel()
        {
            // Constructed in the signaled state, so the first waiter passes immediately and the
            // event resets; later waiters block until Set is called.
            AddAnnotationWaitHandleAsync = new AsyncAutoResetEvent(true);
            // IsVisible and the TagValue assignments match the initial field values, so they raise
            // no notifications. The TagClass auto-properties would otherwise start as null.
            IsVisible = true;

            TagClass1 = "";
            TagClass2 = "";
            TagClass3 = "";
            TagClass4 = "";
            TagClass5 = "";
            TagClass6 = "";
            TagClass7 = "";
            TagClass8 = "";
            TagClass9 = "";
            TagClass10 = "";

            TagValue1 = "";
            TagValue2 = "";
            TagValue3 = "";
            TagValue4 = "";
            TagValue5 = "";
            TagValue6 = "";
            TagValue7 = "";
            TagValue8 = "";
            TagValue9 = "";
            TagValue10 = "";

            // Description and Temporal are assigned through their backing fields, bypassing the
            // setters, so construction neither notifies nor flags a full-text index update. Each
            // part receives this node and its property name.
            _Description = new DescriptionModel(this, "Description");
            _Temporal = new TemporalModel(this, "Temporal");
            Annotations = new ObservableCollection<AnnotationModel>();
            Attachments = new ObservableCollection<AttachmentModel>();
            CustomEntities = new ObservableCollection<CustomEntityModel>();
            Tags = new ObservableCollection<TagModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base implementations ignore their argument and return 0; derived node types override
        /// them.
        /// </summary>
        public virtual int AddAnnotation(AnnotationModel annotation)
        {
            return 0;
        }

        public virtual int AddAttachment(AttachmentModel attachment)
        {
            return 0;
        }

        public virtual int AddCustomEntity(CustomEntityModel customEntity)
        {
            return 0;
        }

        public virtual int AddTag(TagModel tag)
        {
            return 0;
        }

        public int CompareTo(NodeModel other)
        {
            if (Id == other.Id)
                return 0;
            return 1; // nicht gleich
        }

        /// <summary>
        /// Does the same as CopyFrom except that it starts with base.CopyAllFrom instead of
        /// base.CopyFrom; a null source leaves this node unchanged.
        /// </summary>
        public void CopyAllFrom(NodeModel node)
        {
            if (node != null)
            {
                base.CopyAllFrom(node);
                // SyncGroup is copied first, so the check below tests the source's group:
                // SortIndex is taken over only when that group is Guid.Empty.
                SyncGroup = node.SyncGroup;
                LinkedToId = node.LinkedToId;
                // This goes through the Hyperlink setter. An empty source sets an existing NFHL
                // entry's Value to "", but it creates no entry when none exists.
                Hyperlink = node.Hyperlink;
                // Description and Temporal are copied into this node's existing instances rather
                // than replaced.
                Description.CopyFrom(node.Description);
                Temporal.CopyFrom(node.Temporal);
                IsVisible = node.IsVisible;
                if (SyncGroup == Guid.Empty)
                    SortIndex = node.SortIndex;
            }
        }

        public void CopyFrom(NodeModel node)
        {
            if (node != null)
            {
                // Mirrors CopyAllFrom step for step; keep the two bodies matching when adding
                // fields.
                base.CopyFrom(node);
                SyncGroup = node.SyncGroup;
                LinkedToId = node.LinkedToId;
                Hyperlink = node.Hyperlink;
                Description.CopyFrom(node.Description);
                Temporal.CopyFrom(node.Temporal);
                IsVisible = node.IsVisible;
                if (SyncGroup == Guid.Empty)
                    SortIndex = node.SortIndex;
            }
        }

        /// <summary>
        /// The base version ignores every option and returns null; a clone comes only from types
        /// that override it.
        /// </summary>
        public virtual NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
        {
            return null;
        }

        /// <summary>
        /// All ten slots are reset before the loop, so a slot without a matching tag reads as
        /// empty. A tag name appearing twice means the last tag wins. Names are
        /// compared case-sensitively here, unlike in GetTag.
        /// </summary>
        public void FillTagProperties()
        {
            // Resetting the TagValue slots through their setters sends before and after
            // notifications for every slot that was non-empty, even when the loop then restores
            // the same value.
            TagClass1 = string.Empty;
            TagValue1 = string.Empty;
            TagValueSortIndex1 = -1;
            TagClass2 = string.Empty;
            TagValue2 = string.Empty;
            TagValueSortIndex2 = -1;
            TagClass3 = string.Empty;
            TagValue3 = string.Empty;
            TagValueSortIndex3 = -1;
            TagClass4 = string.Empty;
            TagValue4 = string.Empty;
            TagValueSortIndex4 = -1;
            TagClass5 = string.Empty;
            TagValue5 = string.Empty;
            TagValueSortIndex5 = -1;
            TagClass6 = string.Empty;
            TagValue6 = string.Empty;
            TagValueSortIndex6 = -1;
            TagClass7 = string.Empty;
            TagValue7 = string.Empty;
            TagValueSortIndex7 = -1;
            TagClass8 = string.Empty;
            TagValue8 = string.Empty;
            TagValueSortIndex8 = -1;
            TagClass9 = string.Empty;
            TagValue9 = string.Empty;
            TagValueSortIndex9 = -1;
            TagClass10 = string.Empty;
            TagValue10 = string.Empty;
            TagValueSortIndex10 = -1;
            // Each tag with a reserved name overwrites its slot's class, value and sort index. For
            // example, a tag named $NF_Property3 with Title "Color", ValueString "Red" and
            // SortIndex 2 sets TagClass3, TagValue3 and TagValueSortIndex3 to those values, while
            // other names reach default and are ignored.
            foreach (TagModel tagLoop in Tags)
            {
                switch (tagLoop.Data.Name)
                {
                    case "$NF_Property1":
                        TagClass1 = tagLoop.Data.Title;
                        TagValue1 = tagLoop.Data.ValueString;
                        TagValueSortIndex1 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property2":
                        TagClass2 = tagLoop.Data.Title;
                        TagValue2 = tagLoop.Data.ValueString;
                        TagValueSortIndex2 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property3":
                        TagClass3 = tagLoop.Data.Title;
                        TagValue3 = tagLoop.Data.ValueString;
                        TagValueSortIndex3 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property4":
                        TagClass4 = tagLoop.Data.Title;
                        TagValue4 = tagLoop.Data.ValueString;
                        TagValueSortIndex4 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property5":
                        TagClass5 = tagLoop.Data.Title;
                        TagValue5 = tagLoop.Data.ValueString;
                        TagValueSortIndex5 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property6":
                        TagClass6 = tagLoop.Data.Title;
                        TagValue6 = tagLoop.Data.ValueString;
                        TagValueSortIndex6 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property7":
                        TagClass7 = tagLoop.Data.Title;
                        TagValue7 = tagLoop.Data.ValueString;
                        TagValueSortIndex7 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property8":
                        TagClass8 = tagLoop.Data.Title;
                        TagValue8 = tagLoop.Data.ValueString;
                        TagValueSortIndex8 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property9":
                        TagClass9 = tagLoop.Data.Title;
                        TagValue9 = tagLoop.Data.ValueString;
                        TagValueSortIndex9 = tagLoop.Data.SortIndex;
                        break;
                    case "$NF_Property10":
                        TagClass10 = tagLoop.Data.Title;
                        TagValue10 = tagLoop.Data.ValueString;
                        TagValueSortIndex10 = tagLoop.Data.SortIndex;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Searches this node first, then its annotations, attachments, custom entities and tags,
        /// and returns the first hit. EntityType.NONE searches every branch. Any other type skips
        /// the branches that cannot hold it: NFTag checks only Tags, plus this node itself if its
        /// own EntityType is NFTag.
        /// </summary>
        public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
        {
            if (entityType == EntityType.NONE || entityType == EntityType)
                if (base.FindDomainObject(objectGuid, entityType, out foundObject))
                    return true;

            // The same entityType filter is passed to each child's own search.
            if (entityType == EntityType.NONE || entityType == EntityType.NFAnnotation)
                foreach (AnnotationModel annotation in Annotations)
                    if (annotation.FindDomainObject(objectGuid, entityType, out foundObject))
                        return true;

            if (entityType == EntityType.NONE || entityType == EntityType.NFAttachment)
                foreach (AttachmentModel attach in Attachments)
                    if (attach.FindDomainObject(objectGuid, entityType, out foundObject))
                        return true;

            if (entityType == EntityType.NONE || entityType == EntityType.NFCustomEntity)
                foreach (CustomEntityModel customEntity in CustomEntities)
                    if (customEntity.FindDomainObject(objectGuid, entityType, out foundObject))
                        return true;

            if (entityType == EntityType.NONE || entityType == EntityType.NFTag)
                foreach (TagModel tag in Tags)
                    if (tag.FindDomainObject(objectGuid, entityType, out foundObject))
                        return true;

            // The out parameter must be assigned on the failure path; null together with false
            // means not found.
            foundObject = null;
            return false;
        }

        public virtual IEnumerable<AnnotationModel> GetAnnotations()
        {
            // Returns the live collection itself, so callers see later changes and can modify it.
            return Annotations;
        }

        public virtual AttachmentModel GetAttachmentAtIndex(int index)
        {
            // An index at or beyond Count yields null instead of throwing; with two attachments,
            // index 2 returns null.
            if (Attachments.Count > index)
                return Attachments[index];
            else
                return null;
        }

        public virtual int GetAttachmentCount()
        {
            return Attachments.Count;
        }

        public virtual IEnumerable<AttachmentModel> GetAttachments()
        {
            return Attachments;
        }

        public string GetFullCategoryName()
        {
            // Returns Category unchanged, or "" when it is null.
            if (Category != null)
                return Category;
            else return "";
        }

        public ProjectModel GetProject()
        {
            // A project node returns itself.
            ProjectModel project = this as ProjectModel;
            if (project != null)
                return project;

            DomainObjectModel currentItem = GetParent();
            // Climbs parents until one reports EntityType.NFProject or the chain ends. If no such
            // item exists above, or the item found is not a ProjectModel, the result is null.
            while ((currentItem != null) && (currentItem.EntityType != EntityType.NFProject))
            {
                currentItem = currentItem.GetParent();
            }

            project = currentItem as ProjectModel;
            if (project != null)
                return project;

            return null;
        }

        public virtual TagModel GetTag(string name)
        {
            for (int index = 0; index < Tags.Count; index++)
            {
                // Ignores case and returns the first match. FillTagProperties matches exact case
                // instead, so "$nf_property1" is found here but fills no slot there.
                if (Tags[index].Data.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return Tags[index];
            }

            return null;
        }

        public virtual int GetTagIndex(string name)
        {
            for (int index = 0; index < Tags.Count; index++)
            {
                // Same matching as GetTag; -1 means no tag of that name.
                if (Tags[index].Data.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return index;
            }

            return -1;
        }

        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);
        }

        public virtual void RemoveAnnotation(AnnotationModel annotation)
        {
            // An item not in the collection is ignored.
            if (Annotations.Contains(annotation))
                Annotations.Remove(annotation);
        }

        public virtual void RemoveAttachment(AttachmentModel attachment)
        {
            if (Attachments.Contains(attachment))
                Attachments.Remove(attachment);
        }

        public virtual void RemoveCustomData(CustomEntityModel customEntity)
        {
            if (CustomEntities.Contains(customEntity))
                CustomEntities.Remove(customEntity);
        }

        public virtual void RemoveTag(TagModel tag)
        {
            if (Tags.Contains(tag))
                Tags.Remove(tag);
        }

        public override string ToString()
        {
            string strOut;
            // The placeholders run out of argument order: Title ({4}) prints on the second line,
            // right after Type, and each field ends with a space before its line break.
            strOut = string.Format(
                "Type: {0} \nTitle: {4} \nGUID: {1} \nState: {2} \nSortIndex: {3}",
                            this.GetType(),
                            this.Id,
                            this.State,
                            this.SortIndex,
                            this.Description.Title
                            );
            return strOut;
        }

        protected override void Dispose(bool disposing)
        {
            if (_Disposed == false)
            {
                if (disposing)
                {
                }
            }

            _Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }

        #endregion
    }
}
