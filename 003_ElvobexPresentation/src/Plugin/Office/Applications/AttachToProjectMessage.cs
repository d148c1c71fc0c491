/*
 * Holds one attachment request: ElvobexHttpProxy.AddNodeWithAttachment copies its arguments into
 * these settable properties and posts the object as JSON to the /attach endpoint. No property is
 * validated or defaulted here, so callers decide every value.
 */
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
  public class AttachToProjectMessage
  {
    public AttachmentType AttachmentType
    {
      get;
      set;
    }

    public AttachAction AttachAction
    {
      get;
      set;
    }

    public string SourceUri
    {
      get;
      set;
    }

    public bool PostDeleteSource
    {
      get;
      set;
    }

    public string ReferenceDateTime
    {
      get;
      set;
    }

    public string TitleText
    {
      get;
      set;
    }

    public AttachmentTargetType AttachmentTargetType
    {
      get;
      set;
    }

    /// <summary>
    /// PowerPointPlugin.Attach fills this with the slide ID or slide index as text, or leaves it
    /// empty when the whole document is the target.
    /// </summary>
    public string TargetValue1
    {
      get;
      set;
    }

    public string TargetValue2
    {
      get;
      set;
    }

		public int Page
    {
			get;
			set;
    }

		public string RelationColumnName
    {
			get;
			set;
    }

		public int RelationColumnIndex
    {
			get;
			set;
    }

		public string ExcerptPayload
    {
			get;
			set;
    }

		public bool ExcerptIsReadOnly
    {
			get;
			set;
    }

		public string ExcerptMimeType
    {
			get;
			set;
    }

		public string ParentTreeNodeIds
		{
			get;
			set;
		}

		public bool SelectNewNode
		{
			get;
			set;
		}
	}
}
