using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Timers;

namespace Elvobex.Presentation.WPF.Module.Attachment
{	
	/// <summary>
	/// Exported under its contract name as an INFAttachmentApplication. Shared creation means one
	/// instance per container, so ViewAttachment must keep no per-call state in fields.
	/// </summary>
	[Export("NFAttachmentApplicationEIP", typeof(INFAttachmentApplication))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class NFAttachmentApplicationEIP : NFController, INFAttachmentApplication, IDisposable
	{
		public NFAttachmentApplicationEIP()
			: base()
		{
		}

		#region Dispose
		#region Member
		private Boolean disposed = false;
		#endregion

		#region Methoden
		/// <summary>
		/// The flag makes repeated Dispose calls harmless here, but base.Dispose is still called
		/// every time.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposed == false)
			{
				if (disposing == true)
				{
					// free managed ressources
				}
				// free unmanaged ressources
				disposed = true;
			}

			// Basisklasse ebenfalls dispose
			base.Dispose(disposing);
		}
		#endregion
		#endregion

		#region Overrides
		/// <summary>
		/// Returns the full type name, so log or list output identifies this handler.
		/// </summary>
		public override String ToString()
		{
			// Überschreiben der ToString-Methode ========================
			return this.GetType().FullName;
		}
		#endregion

		#region INFAttachmentApplication Members

		public void Initialize()
			// Initialisierung der Anwendung -> Muss vor der Benutzung aufgerufen werden =
		{
		}

		/// <summary>
		/// Nothing to start here; viewing goes through the shared viewer, so this always reports
		/// success.
		/// </summary>
		public Boolean StartAndShow()
			// Startet die Anwendung und zeigt die Oberfläche an -> bei eingebetteter Anwendung wird nichts gemacht
		{
			return true;
		}

		/// <summary>
		/// Always returns true without opening anything; actual display happens only in
		/// ViewAttachment.
		/// </summary>
		public Boolean OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
			// Öffnet ein Attachment in der Anwendung mit dem eventuell erforderliche Schritte (z.B. Aktivieren der Anwendung)
		{
			return true;
		}

		public Boolean ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo)
			// Öffnet ein Attachment mit der Standardanwendung des Systems
		{
			// Attachment nach temp. kopieren
			using (NFAttachmentCopyManager AttachmentCopyManager = new NFAttachmentCopyManager())
			using (NFAttachmentInfoController AttachmentInfoController = new NFAttachmentInfoController(AttachmentInfo))
			using (NFTemporaryAttachment TemporaryAttachment = AttachmentInfoController.Model.CreateTemporaryAttachment())
			{
				 // The copy runs outside the exception handler, so a failing copy throws to the
				 // caller instead of returning false.
				 AttachmentCopyManager.CopyAttachment(TemporaryAttachment);

				// Attachment öffnen
				if (NFExceptionHandling.ExecuteFunctionWithExceptionHandling(
					"(NFAttachmentApplicationEIP) - ViewAttachment",
					NFMessageManagerOption.ShowNothing,
					delegate
					{
						// The viewer is resolved on every call. The temporary attachment is
						// disposed when the using block ends, so the viewer must take what it
						// needs during this call.
						var ViewAttachmentController = ServiceLocator.Current.GetInstance<NFViewAttachmentController>();
						ViewAttachmentController.ViewAttachment(TemporaryAttachment);
				 	},
					true))
				 {
				     return true;
				}
            }
			// Reached only when the exception handler reports failure; with ShowNothing no message
			// is shown, so the caller must react to false.
			return false;
		}

		public NFAttachmentTargetType[] GetTargetTypes()
			// Angabe der von der Anwendung unterstützten Typen
		{
			// Only proceedings are served by this handler.
			return new NFAttachmentTargetType[] { NFAttachmentTargetType.Vorgang };
		}

		public String GetTargetTypeName(NFAttachmentTargetType TargetType)
			// Liefert eine Bezeichnung für den TargetType
		{
			// Builds the label from the enum name, e.g. Vorgang gives "Vorgangsnachweis". Any
			// other type falls back to "Anhang".
			if (TargetType == NFAttachmentTargetType.Vorgang)
				return TargetType.ToString() + "snachweis";

			// Typ wird nicht unterstützt
			return "Anhang";
		}

		public String GetTargetDescription(NFAttachmentTargetType TargetType, String Target)
			// Liefert eine Beschreibung zum Target (z.B. zur Projektnummer den Projekttitel)
		{
			// No description is provided, so callers must handle null.
			return null;
		}
		#endregion
	}

}
