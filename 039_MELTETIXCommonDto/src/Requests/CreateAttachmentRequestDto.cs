/*
 * Carries one create-attachment request as a data contract: where the attachment goes, where it
 * came from, its parent node path, and settings for each kind of attachment (structure node, sync
 * group, file, link, temporal, annotation). Each group of properties is independent, and nothing
 * in this class checks that the groups match the chosen Type. The constructor only prepares the
 * three parent-node lists. Every other reference-type property starts null, and every Guid starts
 * as Guid.Empty until a caller sets it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Requests
{
    /// <summary>
    /// DataContractSerializer writes only members marked DataMember, so a new property without that
    /// attribute would be silently left out of the message.
    /// </summary>
    [DataContract]
    public class CreateAttachmentRequestDto : OperationRequestDto
    {
        #region Constructors

        /// <summary>
        /// Runs the OperationRequestDto constructor first, then creates empty parent lists so
        /// callers can Add without a null check. DataContractSerializer does not run constructors
        /// when it deserializes, so on the receiving side these lists can still be null if the
        /// sender omitted them.
        /// </summary>
        public CreateAttachmentRequestDto() : base()
        {
            this.ParentNodeGuids = new List<System.Guid>();
            this.ParentNodeEntityTypes = new List<EntityType>();
            this.ParentNodeLogicalTypes = new List<int>();
        }

        #endregion // Constructors

        #region Properties

        #region Repository and project
        /// <summary>
        /// The target repository and project; an unset value stays Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public Guid RepositoryGuid
        {
            get;
            set;
        }

        [DataMember]
        public Guid ProjectGuid
        {
            get;
            set;
        }
        #endregion // Repository and project

        #region Source repository and project

        /// <summary>
        /// Kept apart from the target pair so a request can name a different origin; both default
        /// to Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid SourceRepositoryGuid
        {
            get;
            set;
        }

        [DataMember]
        public Guid SourceProjectGuid
        {
            get;
            set;
        }

        #endregion // Source repository and project

        #region Parent nodes

        /// <summary>
        /// Defaults to 0 when the caller does not set it.
        /// </summary>
        [DataMember]
        public int SortIndex
        {
            get;
            set;
        }

        /// <summary>
        /// The three parent lists are separate; nothing here keeps their lengths equal or pairs
        /// entries by index.
        /// </summary>
        [DataMember]
        public IList<Guid> ParentNodeGuids
        {
            get;
            set;
        }

        [DataMember]
        public IList<EntityType> ParentNodeEntityTypes
        {
            get;
            set;
        }

        [DataMember]
        public IList<int> ParentNodeLogicalTypes
        {
            get;
            set;
        }

        #endregion // Parent nodes

        #region Attachment type

        [DataMember]
        public AttachmentType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless the caller supplies a node.
        /// </summary>
        [DataMember]
        public NodeDto AttachToNode
        {
            get;
            set;
        }

        #endregion // Attachment type

        #region Structure node

        [DataMember]
        public bool AttachAsStructureNode
        {
            get;
            set;
        }

        #endregion // Structure node

        #region Sync group node

        /// <summary>
        /// A plain flag beside AttachAsStructureNode; nothing in this class stops both from being
        /// true.
        /// </summary>
        [DataMember]
        public bool AttachAsSyncGroup
        {
            get;
            set;
        }

        [DataMember]
        public Guid SyncGroupGuid
        {
            get;
            set;
        }

        #endregion // Sync group node

        #region New node (for Structure or Sync groups)
        /// <summary>
        /// Used together with NewNodeLogicalType; both stay at Guid.Empty and 0 if unset.
        /// </summary>
        [DataMember]
        public Guid NewNodeGuid
        {
            get;
            set;
        }

        [DataMember]
        public int NewNodeLogicalType
        {
            get;
            set;
        }
        #endregion // New node (for Structure or Sync groups)

        #region File node

        [DataMember]
        public Guid DocumentGuid
        {
            get;
            set;
        }

        [DataMember]
        public Guid FileGuid
        {
            get;
            set;
        }

        [DataMember]
        public bool FileReadOnly
        {
            get;
            set;
        }

        [DataMember]
        public bool ForceUpload
        {
            get;
            set;
        }

        /// <summary>
        /// SourceUri and SourceType are free strings with no format check here; both start null.
        /// </summary>
        [DataMember]
        public string SourceUri
        {
            get;
            set;
        }

        [DataMember]
        public string SourceType
        {
            get;
            set;
        }

        [DataMember]
        public bool DeleteSourceAfterAttach
        {
            get;
            set;
        }

        [DataMember]
        public bool CreateNewFilenameIfExists
        {
            get;
            set;
        }

        #endregion // File node

        #region Link node
        [DataMember]
        public AttachmentTargetType TargetType
        {
            get;
            set;
        }

        [DataMember]
        public string TargetValue1
        {
            get;
            set;
        }

        [DataMember]
        public string TargetValue2
        {
            get;
            set;
        }

        [DataMember]
        public int Page
        {
            get;
            set;
        }

        [DataMember]
        public int Sheet
        {
            get;
            set;
        }

        [DataMember]
        public string RangeStart
        {
            get;
            set;
        }

        [DataMember]
        public string RangeEnd
        {
            get;
            set;
        }

        [DataMember]
        public bool ToTable
        {
            get;
            set;
        }

        /// <summary>
        /// Keyed by a (Guid, string) value tuple, which uses value equality, so two keys with the
        /// same Guid and the same string are the same key. Each value is a list of pairs of such
        /// tuples. This property starts null, unlike the parent lists.
        /// </summary>
        [DataMember]
        public Dictionary<(Guid, string), List<((Guid, string), (Guid, string))>> TableAttachmentInfo
        {
            get;
            set;
        }

        [DataMember]
        public bool CreateTableItemsOnDemmand
        {
            get;
            set;
        }

        #endregion // Link node

        #region Temporal
        [DataMember]
        public bool UseCurrentDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so "not given" is distinct from any date. UseCurrentDateTime is a separate
        /// flag, and this class does not decide which of the two wins.
        /// </summary>
        [DataMember]
        public DateTimeOffset? ReferenceDate
        {
            get;
            set;
        }
        #endregion // Temporal

        #region Annotation node

        [DataMember]
        public string Title
        {
            get;
            set;
        }

        [DataMember]
        public bool DocumentInfoAsTitle
        {
            get;
            set;
        }

        [DataMember]
        public string Remarks
        {
            get;
            set;
        }


        [DataMember]
        public string AnnotationText
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the array reference it is given, so later changes to that array by the caller show
        /// through this property.
        /// </summary>
        [DataMember]
        public byte[] AnnotationBlob
        {
            get;
            set;
        }

        [DataMember]
        public string AnnotationSourceMimeType
        {
            get;
            set;
        }

        [DataMember]
        public bool AnnotationIsReadOnly
        {
            get;
            set;
        }

        [DataMember]
        public bool OutOfBandMode
        {
            get;
            set;
        }

        [DataMember]
        public bool OutOfBandFreeAnnotationsArePrivate
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless set; serialized like the other annotation fields.
        /// </summary>
        [DataMember]
        public string UserName
        {
            get;
            set;
        }

        #endregion // Annotation node
        #endregion // Properties
    }
}
