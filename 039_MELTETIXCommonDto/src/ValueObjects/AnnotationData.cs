/*
 * Holds one annotation's name, its text content, optional binary content, the MIME format strings
 * that describe them, a read-only flag and a type. An instance can be built empty, from individual
 * values, or by copying another instance. CreateClone returns a shallow field copy.
 */
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class AnnotationData : ValueObject<AnnotationData>
    {
        /// <summary>
        /// These backing fields may hold null; the matching getters turn null into an empty string,
        /// so readers never see null for these strings.
        /// </summary>
        string contentText;
        string contentTextMimeFormat;
        string contentBlobMimeFormat;
        string sourceMimeFormat;
        string name;

        public AnnotationData()
        {
            // Only Type gets a non-default value here; every string property reads as empty and
            // ContentBlob stays null.
            Type = AnnotationType.Note;
        }

        public AnnotationData(string name, string contentText, byte[] contentBlob, string contentTextMimeFormat, 
            string contentBlobMimeFormat, string sourceMimeFormat, bool readOnly = false, AnnotationType type = AnnotationType.Note)
        {
            Type = type;
            Name = name;
            ContentText = contentText;
            ContentBlob = contentBlob;
            ContentTextMimeFormat = contentTextMimeFormat;
            ContentBlobMimeFormat = contentBlobMimeFormat;
            SourceMimeFormat = sourceMimeFormat;
            ReadOnly = readOnly;
        }

        /// <summary>
        /// Copies through the public getters, so a null string field in the source is stored as an
        /// empty string in the copy. ContentBlob copies only the array reference, so both objects
        /// share the same bytes.
        /// </summary>
        public AnnotationData(AnnotationData annotationData)
        {
            Type = annotationData.Type;
            Name = annotationData.Name;
            ContentText = annotationData.ContentText;
            ContentBlob = annotationData.ContentBlob;
            ContentTextMimeFormat = annotationData.ContentTextMimeFormat;
            ContentBlobMimeFormat = annotationData.ContentBlobMimeFormat;
            SourceMimeFormat = annotationData.SourceMimeFormat;
            ReadOnly = annotationData.ReadOnly;
        }

        #region props

        [DataMember]
        public AnnotationType Type { get; set; }

        [DataMember]
        public string Name
        {
            get { return name ?? string.Empty; }
            set { name = value; }
        }

        [DataMember]
        public string ContentText
        {
            get { return contentText ?? string.Empty; }
            set { contentText = value; }
        }

        /// <summary>
        /// Unlike the string properties, this has no null guard, so ContentBlob can be null.
        /// </summary>
        [DataMember]
        public byte[] ContentBlob { get; set; }

        [DataMember]
        public string ContentTextMimeFormat
        {
            get { return contentTextMimeFormat ?? string.Empty; }
            set { contentTextMimeFormat = value; }
        }

        [DataMember]
        public string ContentBlobMimeFormat
        {
            get { return contentBlobMimeFormat ?? string.Empty; }
            set { contentBlobMimeFormat = value; }
        }

        [DataMember]
        public string SourceMimeFormat
        {
            get { return sourceMimeFormat ?? string.Empty; }
            set { sourceMimeFormat = value; }
        }

        [DataMember]
        public bool ReadOnly { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the ContentBlob array with this object;
        /// strings are immutable and need no copy.
        /// </summary>
        public AnnotationData CreateClone()
        {
            return MemberwiseClone() as AnnotationData;
        }

        #endregion
    }
}
