/*
 * Describes where an attachment points as a value object: a document id plus a target type with
 * two target values, page, sheet and a start and end range. Equality and hashing come from
 * ValueObject's field-by-field comparison. String properties return an empty string when their
 * backing field is null, and the field itself keeps the null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
  [DataContract]
  public sealed class AttachmentData : ValueObject<AttachmentData>
  {
    private string rangeEnd;
    private string rangeStart;
    private string targetValue1;
    private string targetValue2;
    private string uri;

    [SuppressMessage("ReSharper", "EmptyConstructor")]
    public AttachmentData()
    {
    }

    public AttachmentData(AttachmentType attachmentType, string uri, Guid documentId, AttachmentTargetType targetType,
      string targetValue1, string targetValue2, int page, int sheet, string rangeStart, string rangeEnd)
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
    /// Reads through the getters, so a null string in the source is stored here as an empty string
    /// and the copy no longer equals the source under Equals. The parent fields are not copied and
    /// stay at the base defaults.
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

    [DataMember]
    public AttachmentType AttachmentType { get; set; }

    [DataMember]
    public Guid DocumentId { get; set; }

    [DataMember]
    public int Page { get; set; }

    [DataMember]
    public string RangeEnd
    {
      get { return rangeEnd ?? string.Empty; }
      set { rangeEnd = value; }
    }

    [DataMember]
    public string RangeStart
    {
      get { return rangeStart ?? string.Empty; }
      set { rangeStart = value; }
    }

    [DataMember]
    public int Sheet { get; set; }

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

    [DataMember]
    public string Uri
    {
      get { return uri ?? string.Empty; }
      set { uri = value; }
    }

    /// <summary>
    /// Copies all fields as they are, including ParentId and ParentEntityType, and keeps null
    /// strings null, unlike the copy constructor.
    /// </summary>
    public AttachmentData CreateClone()
    {            
      return MemberwiseClone() as AttachmentData;
    }
  }
}
