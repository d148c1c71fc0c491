/*
 * Carries the fields of an attach request that arrives as a Hashtable, one property per key of the
 * same name. FromMessage builds it, and the HTTP processor passes its values to the COM API's
 * AddNodeWithAttachment, casting the numeric ones to that API's enums.
 */
using Elvobex.Presentation.WPF.Shell.Code.Extentions;

namespace Elvobex.Presentation.WPF.Shell.Http;

#region namespace

using System.Collections;
using System.Collections.Generic;

#endregion

/// <summary>
///     Message to create or update an attachment
/// </summary>
public class AttachToProjectMessage
{
  /// <summary>
  /// Sent as plain numbers; the processor casts this and AttachAction to AttachmentTypeEnum and
  /// AttachActionEnum.
  /// </summary>
  public int AttachmentType { get; set; }
  public int AttachAction { get; set; }
  public string SourceUri { get; set; }
  /// <summary>
  /// The true initializer holds only for objects built directly; FromMessage always overwrites it
  /// with the value read for its key.
  /// </summary>
  public bool PostDeleteSource { get; set; } = true;
  /// <summary>
  /// Kept as text and passed on without parsing.
  /// </summary>
  public string ReferenceDateTime { get; set; }
  public string TitleText { get; set; }

  // Target identification
  public int AttachmentTargetType { get; set; }
  /// <summary>
  /// What these two carry depends on AttachmentTargetType; both are passed on unchanged.
  /// </summary>
  public string TargetValue1 { get; set; }
  public string TargetValue2 { get; set; }

  // Page / Cell targeting
  public int Page { get; set; }
  public string RelationColumnName { get; set; }

  public int RelationColumnIndex { get; set; }

  // Optional: Exzerpt-Payload (e.g. JSON for Text-Exzerpts)
  public string ExcerptPayload { get; set; }
  public bool ExcerptIsReadOnly { get; set; }
  public string ExcerptMimeType { get; set; }

  // Parent TreeNode IDs and Select
  public string ParentTreeNodeIds { get; set; }
  /// <summary>
  /// Like PostDeleteSource, this default is replaced whenever the object comes from FromMessage.
  /// </summary>
  public bool SelectNewNode { get; set; } = true;

  /// <summary>
  ///     Create object from a message object
  /// </summary>
  /// <param name="argsMessageObject"></param>
  /// <returns></returns>
  public static AttachToProjectMessage FromMessage(object argsMessageObject)
  {
    // Each property is read through the GetValueOrDefault extension, using the type it is declared
    // with.
    if (argsMessageObject is Hashtable messageArgs)
    {
      var opm = new AttachToProjectMessage
      {
        AttachmentType = messageArgs.GetValueOrDefault<int>("AttachmentType"),
        AttachAction = messageArgs.GetValueOrDefault<int>("AttachAction"),
        SourceUri = messageArgs.GetValueOrDefault<string>("SourceUri"),
        PostDeleteSource = messageArgs.GetValueOrDefault<bool>("PostDeleteSource"),
        ReferenceDateTime = messageArgs.GetValueOrDefault<string>("ReferenceDateTime"),
        TitleText = messageArgs.GetValueOrDefault<string>("TitleText"),
        AttachmentTargetType = messageArgs.GetValueOrDefault<int>("AttachmentTargetType"),
        TargetValue1 = messageArgs.GetValueOrDefault<string>("TargetValue1"),
        TargetValue2 = messageArgs.GetValueOrDefault<string>("TargetValue2"),
        Page = messageArgs.GetValueOrDefault<int>("Page"),
        ExcerptPayload = messageArgs.GetValueOrDefault<string>("ExcerptPayload"),
        ExcerptIsReadOnly = messageArgs.GetValueOrDefault<bool>("ExcerptIsReadOnly"),
        ExcerptMimeType = messageArgs.GetValueOrDefault<string>("ExcerptMimeType"),
        RelationColumnName = messageArgs.GetValueOrDefault<string>("RelationColumnName"),
        RelationColumnIndex = messageArgs.GetValueOrDefault<int>("RelationColumnIndex"),
        ParentTreeNodeIds = messageArgs.GetValueOrDefault<string>("ParentTreeNodeIds"),
        SelectNewNode = messageArgs.GetValueOrDefault<bool>("SelectNewNode")
      };
      return opm;
    }

    // Any input other than a Hashtable yields null, and the processor's pattern match then writes
    // no reply.
    return null;
  }
}
