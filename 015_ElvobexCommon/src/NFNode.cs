/*
 * Provides the shared data of a node in a tree of domain objects: title, remarks, a reference
 * date, two external ids with their types, six tag class, value and sort-index triples, child
 * sorting settings, and link, hyperlink and sync-group markers. Setters compare against the stored
 * value and raise change notifications only on a real change, and a non-null change to Title or
 * Remarks also flags the object for a fulltext index update. CopyFrom and CopyAllFrom move
 * attribute values between nodes through these setters and leave SortIndex alone for nodes in a
 * sync group. The virtual collection methods return empty or neutral results at this level, so a
 * plain NFNode reports no annotations, tags, records or attachments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.XPath;

namespace Elvobex.Common
{
    /// <summary>
    /// Serialized as a reference-preserving data contract, so a node reached through several
    /// parents in one graph is written once.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFNode : NFDomainObject, IComparable<NFNode>
    {
        /// <summary>
        /// Becomes true on the first Dispose call and stays true afterwards.
        /// </summary>
        bool _Disposed = false;
        int _SortIndex = 0;
        DateTime? _ReferencedOn = null;
        bool _HasAttachments = false;
        /// <summary>
        /// Guid.Empty means the node belongs to no sync group; IsSyncGroupMember tests exactly
        /// this.
        /// </summary>
        Guid _SyncGroup = Guid.Empty;
        /// <summary>
        /// Guid.Empty means the node is not a link; IsLink tests exactly this.
        /// </summary>
        Guid _LinkedToId = Guid.Empty;

        /// <summary>
        /// Starts empty, so IsHyperlink is false until a non-blank address is set.
        /// </summary>
        string _Hyperlink = "";

        /// <summary>
        /// Child sorting settings, stored as text plus a direction flag that starts as ascending;
        /// nothing in this type applies them.
        /// </summary>
        string _ChildrenSortedBy = "";
        bool _ChildrenSortedAscending = true;

        string _Title = "";
        string _Remarks = "";

        string _ExternalId1 = "";
        string _ExternalId1Type = "";
        string _ExternalId2 = "";
        string _ExternalId2Type = "";

        /// <summary>
        /// Nodes start visible.
        /// </summary>
        bool _IsVisible = true;

        /// <summary>
        /// Tag value backing fields start empty; the constructor also assigns empty strings to all
        /// six through their setters.
        /// </summary>
        string _TagValue1 = "";
        string _TagValue2 = "";
        string _TagValue3 = "";
        string _TagValue4 = "";
        string _TagValue5 = "";
        string _TagValue6 = "";

        #region Structor/Disposer

        /// <summary>
        /// Sets every TagClass and TagValue to empty text. The TagClass properties are
        /// auto-properties without an initializer, so these assignments keep them from starting as
        /// null; the TagValue assignments match the field values already stored and therefore raise
        /// no notification.
        /// </summary>
        public NFNode()
        {
            TagClass1 = "";
            TagClass2 = "";
            TagClass3 = "";
            TagClass4 = "";
            TagClass5 = "";
            TagClass6 = "";
            TagValue1 = "";
            TagValue2 = "";
            TagValue3 = "";
            TagValue4 = "";
            TagValue5 = "";
            TagValue6 = "";
        }

        /// <summary>
        /// Marks the node disposed and always forwards to the base Dispose.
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
        /// Derived from SyncGroup and not serialized; it changes whenever SyncGroup does, but only
        /// SyncGroup itself is notified.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSyncGroupMember
        {
            get { return _SyncGroup != Guid.Empty; }
        }

        /// <summary>
        /// Also decides whether CopyFrom and CopyAllFrom copy SortIndex: while the node holds a
        /// non-empty group, SortIndex is left as it is.
        /// </summary>
        [DataMember]
        public Guid SyncGroup
        {
            get
            {
                return _SyncGroup;
            }
            set
            {
                if (value != _SyncGroup)
                {
                    _SyncGroup = value;
                    NotifyPropertyChanged("SyncGroup");
                }
            }
        }

        [IgnoreDataMember]
        public bool IsLink { get { return _LinkedToId != Guid.Empty; } }

        [DataMember]
        public Guid LinkedToId
        {
            get { return _LinkedToId; }
            set
            {
                // A change also notifies IsLink, since that flag is derived from the same field
                // and can flip with it.
                if (value != _LinkedToId)
                {
                    _LinkedToId = value;

                    NotifyPropertyChanged("LinkedToId");
                    NotifyPropertyChanged("IsLink");
                }
            }
        }

        /// <summary>
        /// Whitespace-only text such as "  " counts as no hyperlink, as does empty or null text.
        /// </summary>
        [IgnoreDataMember]
        public bool IsHyperlink { get { return !string.IsNullOrWhiteSpace(_Hyperlink); } }

        [DataMember]
        public string Hyperlink
        {
            get
            {
                // Unlike Title, the getter returns the stored value as is, so it yields null after
                // null has been assigned.
                return _Hyperlink;
            }
            set
            {
                if (_Hyperlink == null)
                {
                    _Hyperlink = "";
                }
                if (value != _Hyperlink)
                {
                    NotifyBeforePropertyChanged("Hyperlink");

                    _Hyperlink = value;

                    // IsHyperlink is notified together with Hyperlink because it is derived from
                    // the same field.
                    NotifyPropertyChanged("Hyperlink");
                    NotifyPropertyChanged("IsHyperlink");
                }
            }
        }

        /// <summary>
        /// Position among siblings, used by NFNodeSortIndexComparer; a change raises before- and
        /// after-change notifications.
        /// </summary>
        [DataMember]
        public int SortIndex
        {
            get
            {
                return _SortIndex;
            }
            set
            {
                if (value != _SortIndex)
                {
                    NotifyBeforePropertyChanged("SortIndex");
                    _SortIndex = value;

                    NotifyPropertyChanged("SortIndex");
                }
            }
        }

        [DataMember]
        public string ChildrenSortedBy
        {
            get
            {
                return _ChildrenSortedBy;
            }
            set
            {
                // Null is normalized to empty before the comparison, so replacing a stored null
                // with empty text raises nothing.
                if (_ChildrenSortedBy == null)
                {
                    _ChildrenSortedBy = "";
                }
                if (value != _ChildrenSortedBy)
                {
                    NotifyBeforePropertyChanged("ChildrenSortedBy");

                    _ChildrenSortedBy = value;

                    NotifyPropertyChanged("ChildrenSortedBy");
                }
            }
        }

        [DataMember]
        public bool ChildrenSortedAscending
        {
            // A plain flag; flipping it raises only the after-change notification.
            get { return _ChildrenSortedAscending; }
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
        public string Title
        {
            // A null backing value is reported as empty text.
            get { return _Title != null ? _Title : string.Empty; }
            set
            {
                if (_Title == null)
                {
                    _Title = "";
                }
                if (value != _Title)
                {
                    // Any non-null change, including a change to empty text, flags the object for
                    // a fulltext index update before the notifications go out; assigning null
                    // changes the title without setting that flag.
                    if(value != null)
                    {
                        this.SetNeedsFulltextIndexUpdate(true);
                    }
                    NotifyBeforePropertyChanged("Title");
                    _Title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Full date and time; ReferencedOnDateOnly presents the same value with the time cut off.
        /// </summary>
        [DataMember]
        public DateTime? ReferencedOn
        {
            get
            {
                return _ReferencedOn;
            }
            set
            {
                if (value != _ReferencedOn)
                {
                    NotifyBeforePropertyChanged("ReferencedOn");

                    _ReferencedOn = value;

                    NotifyPropertyChanged("ReferencedOn");
                }
            }
        }

        [IgnoreDataMember]
        public DateTime? ReferencedOnDateOnly
        {
            // Returns midnight of the stored day, or null when no date is set.
            get { return ReferencedOn?.Date; }
            set
            {
                // Writes only when the day differs, so setting 14:00 on a node that already holds
                // 09:00 of the same day changes nothing. When the day differs the whole new value,
                // time included, goes to ReferencedOn, which raises its own notifications between
                // those for ReferencedOnDateOnly.
                if (value.HasValue && (!ReferencedOn.HasValue || value.Value.Date != ReferencedOn.Value.Date))
                {
                    NotifyBeforePropertyChanged("ReferencedOnDateOnly");
                    ReferencedOn = value.Value;
                    NotifyPropertyChanged("ReferencedOnDateOnly");
                }
                else if(value == null)
                {
                    NotifyBeforePropertyChanged("ReferencedOnDateOnly");
                    ReferencedOn = value;
                    NotifyPropertyChanged("ReferencedOnDateOnly");
                }
            }
        }

        [DataMember]
        public string Remarks
        {
            get { return _Remarks != null ? _Remarks : string.Empty; }
            set
            {
                if (_Remarks == null)
                {
                    _Remarks = "";
                }
                if (value != _Remarks)
                {
                    // Same fulltext rule as Title: any non-null change sets the index flag, while
                    // assigning null does not.
                    if (value != null)
                    {
                        this.SetNeedsFulltextIndexUpdate(true);
                    }
                    NotifyBeforePropertyChanged("Remarks");
                    _Remarks = value;
                    NotifyPropertyChanged("Remarks");
                }
            }
        }

        /// <summary>
        /// The two external ids and their two type strings are four independent values; nothing
        /// here pairs an id with its type or checks either.
        /// </summary>
        [DataMember]
        public string ExternalId1
        {
            get
            {
                return _ExternalId1 != null ? _ExternalId1 : string.Empty;
            }
            set
            {
                if (_ExternalId1 == null)
                {
                    _ExternalId1 = "";
                }
                if (value != _ExternalId1)
                {
                    NotifyBeforePropertyChanged("ExternalId1");
                    _ExternalId1 = value;
                    NotifyPropertyChanged("ExternalId1");
                }
            }
        }

        [DataMember]
        public string ExternalId1Type
        {
            // A null backing value reads as empty text, like the id it describes.
            get { return _ExternalId1Type != null ? _ExternalId1Type : string.Empty; }
            set
            {
                if (_ExternalId1Type == null)
                {
                    _ExternalId1Type = "";
                }
                if (value != _ExternalId1Type)
                {
                    NotifyBeforePropertyChanged("ExternalId1Type");
                    _ExternalId1Type = value;
                    NotifyPropertyChanged("ExternalId1Type");
                }
            }
        }

        [DataMember]
        public string ExternalId2
        {
            // Same null handling and notification order as ExternalId1.
            get { return _ExternalId2 != null ? _ExternalId2 : string.Empty; }
            set
            {
                if (_ExternalId2 == null)
                {
                    _ExternalId2 = "";
                }
                if (value != _ExternalId2)
                {
                    NotifyBeforePropertyChanged("ExternalId2");
                    _ExternalId2 = value;
                    NotifyPropertyChanged("ExternalId2");
                }
            }
        }

        [DataMember]
        public string ExternalId2Type
        {
            get { return _ExternalId2Type != null ? _ExternalId2Type : string.Empty; }
            set
            {
                if (_ExternalId2Type == null)
                {
                    _ExternalId2Type = "";
                }
                if (value != _ExternalId2Type)
                {
                    NotifyBeforePropertyChanged("ExternalId2Type");
                    _ExternalId2Type = value;
                    NotifyPropertyChanged("ExternalId2Type");
                }
            }
        }

        /// <summary>
        /// A stored flag, not computed from GetAttachmentCount; CopyAllFrom copies it, CopyFrom
        /// does not.
        /// </summary>
        [DataMember]
        public bool HasAttachments
        {
            get { return _HasAttachments; }
            set
            {
                if (value != _HasAttachments)
                {
                    _HasAttachments = value;
                    NotifyPropertyChanged("HasAttachments");
                }
            }
        }

        [DataMember]
        public bool IsVisible
        {
            // Raises only the after-change notification, without a before-change one.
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

        /// <summary>
        /// Plain auto-property: changes raise no notification and null can be stored; the
        /// constructor starts it as empty text.
        /// </summary>
        [DataMember]
        public string TagClass1 { get; set; }

        [DataMember]
        public string TagValue1
        {
            // Null-tolerant like Title: reads return empty text when the field holds null.
            get { return _TagValue1 != null ? _TagValue1 : string.Empty; }
            set
            {
                if (_TagValue1 == null)
                {
                    _TagValue1 = "";
                }
                if (value != _TagValue1)
                {
                    NotifyBeforePropertyChanged("TagValue1");
                    _TagValue1 = value;
                    NotifyPropertyChanged("TagValue1");
                }
            }
        }

        /// <summary>
        /// Integer sort position for the first tag value; a plain auto-property that raises no
        /// notification and starting at 0.
        /// </summary>
        [DataMember]
        public int TagValueSortIndex1 { get; set; }

        /// <summary>
        /// Second tag triple, built the same way as the first: auto-property class name, notifying
        /// value and plain sort index.
        /// </summary>
        [DataMember]
        public string TagClass2 { get; set; }

        [DataMember]
        public string TagValue2
        {
            get { return _TagValue2 != null ? _TagValue2 : string.Empty; }
            set
            {
                if (_TagValue2 == null)
                {
                    _TagValue2 = "";
                }
                if (value != _TagValue2)
                {
                    NotifyBeforePropertyChanged("TagValue2");
                    _TagValue2 = value;
                    NotifyPropertyChanged("TagValue2");
                }
            }
        }

        [DataMember]
        public int TagValueSortIndex2 { get; set; }

        /// <summary>
        /// Third tag triple, same pattern as the first.
        /// </summary>
        [DataMember]
        public string TagClass3 { get; set; }

        [DataMember]
        public string TagValue3
        {
            get { return _TagValue3 != null ? _TagValue3 : string.Empty; }
            set
            {
                if (_TagValue3 == null)
                {
                    _TagValue3 = "";
                }
                if (value != _TagValue3)
                {
                    NotifyBeforePropertyChanged("TagValue3");
                    _TagValue3 = value;
                    NotifyPropertyChanged("TagValue3");
                }
            }
        }

        [DataMember]
        public int TagValueSortIndex3 { get; set; }

        /// <summary>
        /// Fourth tag triple, same pattern as the first.
        /// </summary>
        [DataMember]
        public string TagClass4 { get; set; }

        [DataMember]
        public string TagValue4
        {
            get { return _TagValue4 != null ? _TagValue4 : string.Empty; }
            set
            {
                if (_TagValue4 == null)
                {
                    _TagValue4 = "";
                }
                if (value != _TagValue4)
                {
                    NotifyBeforePropertyChanged("TagValue4");
                    _TagValue4 = value;
                    NotifyPropertyChanged("TagValue4");
                }
            }
        }

        [DataMember]
        public int TagValueSortIndex4 { get; set; }

        /// <summary>
        /// Fifth tag triple, same pattern as the first.
        /// </summary>
        [DataMember]
        public string TagClass5 { get; set; }

        [DataMember]
        public string TagValue5
        {
            get { return _TagValue5 != null ? _TagValue5 : string.Empty; }
            set
            {
                if (_TagValue5 == null)
                {
                    _TagValue5 = "";
                }
                if (value != _TagValue5)
                {
                    NotifyBeforePropertyChanged("TagValue5");
                    _TagValue5 = value;
                    NotifyPropertyChanged("TagValue5");
                }
            }
        }

        [DataMember]
        public int TagValueSortIndex5 { get; set; }


        /// <summary>
        /// Sixth and last tag triple; none of the six triples is copied by CopyFrom or CopyAllFrom.
        /// </summary>
        [DataMember]
        public string TagClass6 { get; set; }

        [DataMember]
        public string TagValue6
        {
            get { return _TagValue6 != null ? _TagValue6 : string.Empty; }
            set
            {
                if (_TagValue6 == null)
                {
                    _TagValue6 = "";
                }
                if (value != _TagValue6)
                {
                    NotifyBeforePropertyChanged("TagValue6");
                    _TagValue6 = value;
                    NotifyPropertyChanged("TagValue6");
                }
            }
        }

        [DataMember]
        public int TagValueSortIndex6 { get; set; }

        #endregion

        #region Methods

        public virtual NFNode CreateClone(
            bool DeepClone = false,
            bool WithDependencies = true, 
            bool Initialize = true, 
            bool NewIds = true)
        {
            return null;
        }

        /// <summary>
        /// Returns the base Category text, or empty text when it is null.
        /// </summary>
        public string GetFullCategoryName(bool link = false)
        {
            if (this.Category != null)
            {
                return Category;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Does nothing for a null source. Values go through the setters, so only real changes
        /// notify, and Title or Remarks changes also set the fulltext flag. SyncGroup is copied
        /// before the SortIndex check, so the check sees the source's group: copying from a grouped
        /// node leaves this node's SortIndex as it was, while copying from an ungrouped node takes
        /// its SortIndex. HasAttachments, the child sort settings and the tag triples are not
        /// copied here.
        /// </summary>
        public void CopyFrom(NFNode Node)
        {
            if (Node != null)
            {
                base.CopyFrom(Node);

                this.SyncGroup = Node.SyncGroup;
                this.LinkedToId = Node.LinkedToId;

                this.Hyperlink = Node.Hyperlink;
                this.Hyperlink = Node.Hyperlink;

                this.Title = Node.Title;
                this.ReferencedOn = Node.ReferencedOn;
                this.Remarks = Node.Remarks;

                this.ExternalId1 = Node.ExternalId1;
                this.ExternalId1Type = Node.ExternalId1Type;
                this.ExternalId2 = Node.ExternalId2;
                this.ExternalId2Type = Node.ExternalId2Type;

                this.IsVisible = Node.IsVisible;

                if (this.SyncGroup == Guid.Empty)
                {
                    this.SortIndex = Node.SortIndex;
                }
            }
        }

        /// <summary>
        /// Same steps as CopyFrom but on top of the base CopyAllFrom, and it additionally copies
        /// HasAttachments.
        /// </summary>
        public void CopyAllFrom(NFNode Node)
        {
            if (Node != null)
            {
                base.CopyAllFrom(Node);

                this.SyncGroup = Node.SyncGroup;
                this.LinkedToId = Node.LinkedToId;

                this.Hyperlink = Node.Hyperlink;

                this.Title = Node.Title;
                this.ReferencedOn = Node.ReferencedOn;
                this.Remarks = Node.Remarks;

                this.ExternalId1 = Node.ExternalId1;
                this.ExternalId1Type = Node.ExternalId1Type;
                this.ExternalId2 = Node.ExternalId2;
                this.ExternalId2Type = Node.ExternalId2Type;

                this.HasAttachments = Node.HasAttachments;

                this.IsVisible = Node.IsVisible;

                if (this.SyncGroup == Guid.Empty)
                {
                    this.SortIndex = Node.SortIndex;
                }
            }
        }

        /// <summary>
        /// The base node holds no annotations: each call returns a new empty list, so a caller may
        /// change it without affecting the node.
        /// </summary>
        public virtual IEnumerable<NFAnnotation> GetAnnotations()
        {
            return new List<NFAnnotation>();
        }

        /// <summary>
        /// Returns 0 and keeps nothing at this level; being virtual, a derived type can replace it.
        /// </summary>
        public virtual int AddAnnotation(NFAnnotation Annotation)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 and keeps nothing at this level.
        /// </summary>
        public virtual int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            return 0;
        }

        /// <summary>
        /// Has no effect at this level, for any annotation including null.
        /// </summary>
        public virtual void RemoveAnnotation(NFAnnotation Annotation)
        {
        }
        
        public virtual void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
        }

        /// <summary>
        /// Returns 0 and keeps nothing at this level.
        /// </summary>
        public virtual int AddTag(NFTag Tag)
        {
            return 0;
        }

        public virtual void RemoveTag(NFTag Tag)
        {
        }

        /// <summary>
        /// Returns -1, meaning no tag with that name is held, for every name.
        /// </summary>
        public virtual int GetTagIndex(string Name)
        {
            return -1;
        }

        /// <summary>
        /// Returns null for any name at this level.
        /// </summary>
        public virtual NFTag GetTag(string Name)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 and keeps nothing at this level.
        /// </summary>
        public virtual int AddRecord(NFRecord Record)
        {
            return 0;
        }

        public virtual void RemoveRecord(NFRecord Record)
        {
        }

        /// <summary>
        /// Each call returns a new empty list, consistent with GetAttachmentCount returning 0.
        /// </summary>
        public virtual IEnumerable<NFAttachment> GetAttachments()
        {
            return new List<NFAttachment>();
        }

        public virtual int GetAttachmentCount()
        {
            return 0;
        }

        /// <summary>
        /// Returns null for any index, including negative or out-of-range ones, rather than
        /// throwing.
        /// </summary>
        public virtual NFAttachment GetAttachmentAtIndex(int Index)
        {
            return null;
        }

        /// <summary>
        /// Forwards NewId to the base initialization unchanged.
        /// </summary>
        public override void Initialize(bool NewId = true)
        {
            base.Initialize(NewId);
        }

        public override string ToString()
        {
            // Builds five lines separated by newline characters, for example a node with SortIndex
            // 3 and Title "Report" ends with "SortIndex: 3" and "Title: Report".
            return string.Format(
                "Type: {0}\nGUID: {1}\nState: {2}\nSortIndex: {3}\nTitle: {4}",
                this.GetType(),
                this.Id,
                this.State,
                this.SortIndex,
                this.Title);
        }

        public int CompareTo(NFNode other)
        {
            if (this.Id != other.Id)
            {
                return 1;
            }
            return 0;
        }
        #endregion

    }
}
