/*
 * Holds one annotation as a value object. Equality and hashing come from ValueObject's
 * field-by-field comparison, so two instances with the same values, including equal ContentBlob
 * bytes, compare equal. String properties turn null into an empty string on read, while the
 * backing fields can still hold null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
  [DataContract]
  public sealed class AnnotationData : ValueObject<AnnotationData>
  {
    private string contentBlobMimeFormat;
    private string contentText;
    private string contentTextMimeFormat;
    private string name;
    private string sourceMimeFormat;

    [SuppressMessage("ReSharper", "EmptyConstructor")]
    public AnnotationData()
    {
      // Gives the same type the full constructor uses by default, so both construction paths start
      // as NodeCommentRtf.
      Type = AnnotationType.NodeCommentRtf;
    }

    public AnnotationData(string name, string contentText, byte[] contentBlob, string contentTextMimeFormat,
      string contentBlobMimeFormat, string sourceMimeFormat, bool readOnly = false,
      AnnotationType type = AnnotationType.NodeCommentRtf)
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
    /// Reads through the getters, so a null string field in the source becomes an empty string
    /// here, and Equals then counts the two as different. ParentId and ParentEntityType are not
    /// copied and keep the base defaults.
    /// </summary>
    public AnnotationData(AnnotationData annotationData)
    {
      Type = annotationData.Type;
      Name = annotationData.Name;
      ContentText = annotationData.ContentText;
      // Only the array reference is copied, so changing its bytes changes both instances.
      ContentBlob = annotationData.ContentBlob;
      ContentTextMimeFormat = annotationData.ContentTextMimeFormat;
      ContentBlobMimeFormat = annotationData.ContentBlobMimeFormat;
      SourceMimeFormat = annotationData.SourceMimeFormat;
      ReadOnly = annotationData.ReadOnly;
    }

    [DataMember]
    public byte[] ContentBlob { get; set; }

    [DataMember]
    public string ContentBlobMimeFormat
    {
      get { return contentBlobMimeFormat ?? string.Empty; }
      set { contentBlobMimeFormat = value; }
    }

    [DataMember]
    public string ContentText
    {
      get { return contentText ?? string.Empty; }
      set { contentText = value; }
    }

    [DataMember]
    public string ContentTextMimeFormat
    {
      get { return contentTextMimeFormat ?? string.Empty; }
      set { contentTextMimeFormat = value; }
    }

    [DataMember]
    public string Name
    {
      get { return name ?? string.Empty; }
      set { name = value; }
    }

    [DataMember]
    public bool ReadOnly { get; set; }

    [DataMember]
    public string SourceMimeFormat
    {
      get { return sourceMimeFormat ?? string.Empty; }
      set { sourceMimeFormat = value; }
    }

    [DataMember]
    public AnnotationType Type { get; set; }

    /// <summary>
    /// Copies every field as it is, including the base parent fields; nulls stay null and the
    /// ContentBlob array is shared.
    /// </summary>
    public AnnotationData CreateClone()
    {
      return MemberwiseClone() as AnnotationData;
    }
  }
}
