/*
 * Implements the attachment application contract, exported through MEF under the name
 * NFAttachmentApplicationJuris and shared as one instance per composition container. Its
 * operations return fixed results without reading the attachment info or target arguments, and
 * disposal logs before handing cleanup to the NFController base class.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;

using Microsoft.Practices.ServiceLocation;

using Elvobex.Common;
using Elvobex.Client.Core;
using Elvobex.Presentation.WPF.Infrastructure;
using NFFile = Elvobex.Common.NFFile;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
	/// <summary>
	/// Attachment Arbeitsablaufsteuerung
	/// </summary>
	[Export("NFAttachmentApplicationJuris", typeof(INFAttachmentApplication))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class NFAttachmentApplicationJuris : NFController, INFAttachmentApplication, IDisposable
	{
		private bool isInitialized;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			NFLog.Instance.WriteLog("Dispose NFAttachmentApplicationJuris");
			// Logging comes first so the entry is written before the base class releases its
			// resources.
			base.Dispose(disposing);
		}

		#region STANDARD FUNCTIONS

		public override string ToString()
		{
			// Returns the same string as the export contract name, so logged or displayed
			// instances read as the name they are imported under.
			return "NFAttachmentApplicationJuris";
		}

		public void Initialize()
		{
			// Only writes a log entry; no state is set up here.
			NFLog.Instance.WriteLog("Initialisierung der NFAttachmentApplicationJuris");
		}

		public bool StartAndShow()
		{
			return true;
		}

		public bool OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
		{
			
			return true;
		}

		public bool ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo)
		{
			return true;
		}

		public NFAttachmentTargetType[] GetTargetTypes()
		{
			// Callers get null rather than an empty array, so they must check for null before
			// iterating.
			return null;
		}

		public string GetTargetTypeName(NFAttachmentTargetType TargetType)
		{
			return null;
		}

		public string GetTargetDescription(NFAttachmentTargetType TargetType, string Target)
		{
			return null;
		}
		#endregion

	}
}
