/*
 * Describes where an attachment points: its kind, a URI, a document id, a target type with two
 * target values, a page, a sheet, and a range start and end. An instance can be built empty, from
 * values, or by copying another instance. CreateClone returns a shallow field copy.
 */
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class AttachmentData : ValueObject<AttachmentData>
    {
        /// <summary>
        /// These fields may be null; each getter returns an empty string in that case.
        /// </summary>
        string uri;
        string targetValue1;
        string targetValue2;
        string rangeStart;
        string rangeEnd;

        /// <summary>
        /// Leaves DocumentId as Guid.Empty and Page and Sheet as 0, and every string property reads
        /// as an empty string.
        /// </summary>
        public AttachmentData()
        {
        }

        public AttachmentData(AttachmentType attachmentType, string uri, Guid documentId, AttachmentTargetType targetType, string targetValue1,
            string targetValue2, int page, int sheet, string rangeStart, string rangeEnd)
        {
            AttachmentType = attachmentType;
            Uri = uri;
            DocumentId = documentId;
            TargetType = targetType;
            TargetValue1 = targetValue1;
            TargetValue2 = targetValue2;
            Page = page;
            Sheet = sheet;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
        }

        /// <summary>
        /// Reads through the getters, so a source whose uri field is null yields a copy whose uri
        /// field holds an empty string. Both still report Uri as empty.
        /// </summary>
        public AttachmentData(AttachmentData attachmentData)
        {
            AttachmentType = attachmentData.AttachmentType;
            Uri = attachmentData.Uri;
            DocumentId = attachmentData.DocumentId;
            TargetType = attachmentData.TargetType;
            TargetValue1 = attachmentData.TargetValue1;
            TargetValue2 = attachmentData.TargetValue2;
            Page = attachmentData.Page;
            Sheet = attachmentData.Sheet;
            RangeStart = attachmentData.RangeStart;
            RangeEnd = attachmentData.RangeEnd;
        }

        #region props

        [DataMember]
        public AttachmentType AttachmentType { get; set; }

        [DataMember]
        public string Uri
        {
            get { return uri ?? string.Empty; }
            set { uri = value; }
        }

        [DataMember]
        public Guid DocumentId { get; set; }

        [DataMember]
        public AttachmentTargetType TargetType { get; set; }

        [DataMember]
        public string TargetValue1
        {
            get { return targetValue1 ?? string.Empty; }
            set { targetValue1 = value; }
        }

        [DataMember]
        public string TargetValue2
        {
            get { return targetValue2 ?? string.Empty; }
            set { targetValue2 = value; }
        }

        /// <summary>
        /// Page and Sheet have no range check; any int, including zero or a negative value, is
        /// stored as given.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int Sheet { get; set; }

        [DataMember]
        public string RangeStart
        {
            get { return rangeStart ?? string.Empty; }
            set { rangeStart = value; }
        }


        [DataMember]
        public string RangeEnd
        {
            get { return rangeEnd ?? string.Empty; }
            set { rangeEnd = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// MemberwiseClone copies each field as it is, so null string fields stay null in the
        /// clone, unlike in the copy constructor. The getters still show them as empty.
        /// </summary>
        public AttachmentData CreateClone()
        {
            return MemberwiseClone() as AttachmentData;
        }

        #endregion
    }
}
