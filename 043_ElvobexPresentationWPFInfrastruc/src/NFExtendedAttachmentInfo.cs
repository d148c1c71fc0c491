using System;
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Attachment info extended with the tree nodes it belongs to and a document id. Sealed and
	/// serializable.
	/// </summary>
	[Serializable]
	public sealed class NFExtendedAttachmentInfo : NFAttachmentInfo
	{
		#region Construction and Destruction

		/// <summary>
		/// Set once Dispose has run, so later calls skip the derived cleanup but still reach the
		/// base class.
		/// </summary>
		private bool _Disposed;

		public NFExtendedAttachmentInfo()
		{
			this.ParentTreeNodes = new List<NFTreeNodeViewModel>();
		}

		/// <summary>
		/// Starts with no parent tree nodes. DocumentId keeps its default of 0.
		/// </summary>
		public NFExtendedAttachmentInfo(NFAttachmentInfo AttachmentInfo)
			: base(AttachmentInfo)
		{
			this.ParentTreeNodes = new List<NFTreeNodeViewModel>();
		}

		/// <summary>
		/// Gets a new list holding the same parent nodes, so adding or removing nodes on the copy
		/// leaves the source list unchanged. DocumentId is copied as well; OutOfBand and Modified
		/// are not set here.
		/// </summary>
		public NFExtendedAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
			: base(AttachmentInfo)
		{
			this.ParentTreeNodes = new List<NFTreeNodeViewModel>(AttachmentInfo.ParentTreeNodes);
			this.DocumentId = AttachmentInfo.DocumentId;
		}

		public NFExtendedAttachmentInfo(NFAttachment Attachment)
			: base(Attachment)
		{
			this.ParentTreeNodes = new List<NFTreeNodeViewModel>();
		}

		public NFExtendedAttachmentInfo(NFDocument Document, NFAttachment Attachment)
			: base(Document, Attachment)
		{
			this.ParentTreeNodes = new List<NFTreeNodeViewModel>();
		}

		protected override void Dispose(bool Disposing)
		{
			if (!this._Disposed)
			{
			}
			this._Disposed = true;

			// give base class the change to dispose all it's members
			base.Dispose(Disposing);
		}

		#endregion

		#region Properties

		public IList<NFTreeNodeViewModel> ParentTreeNodes { get; set; }
		public int DocumentId { get; set; }
		/// <summary>
		/// Bestimmt ob es sich um ein Attachment handelt, welches außerhalb des regulären TreeNode-Zyklus hinzugefügt wurde.
		/// </summary>
		public bool OutOfBand { get; set; }
		/// <summary>
		/// Wenn true dann handelt es sich um ein Attachment welchem bereits zugeordnetes Attachment ersetzt.
		/// </summary>
		public bool Modified { get; set; }


		#endregion

		/// <summary>
		/// MemberwiseClone shares the ParentTreeNodes list with the source; the copy constructor
		/// does not. Initialize(true) then resets state kept in the base class.
		/// </summary>
		public NFExtendedAttachmentInfo CreateClone()
		{
			// do memberwise clone
			var tmpResult = this.MemberwiseClone() as NFExtendedAttachmentInfo;
			tmpResult.Initialize(true);
			return tmpResult;
		}

		/// <summary>
		/// Always null. An attachment info has no domain parent of its own, and its tree links are
		/// kept in ParentTreeNodes.
		/// </summary>
		public override NFDomainObject GetParent()
		{
			return null;
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
