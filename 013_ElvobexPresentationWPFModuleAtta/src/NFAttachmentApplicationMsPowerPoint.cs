/*
 * Registers a PowerPoint-labelled INFAttachmentApplication with MEF under the contract name
 * "NFAttachmentApplicationMsPowerPoint". It mirrors the Excel variant: its operations return fixed
 * values without reading their arguments. Nothing here depends on call order or shared state.
 */
namespace Elvobex.Presentation.WPF.Module.Attachment
{
   using System;
   using System.ComponentModel;
   using System.ComponentModel.Composition;
   using System.Windows;
   using System.Windows.Forms;
   using System.Windows.Interop;
   using System.Xaml;

   using Microsoft.Office.Interop.PowerPoint;
   using Microsoft.Practices.ServiceLocation;
   using ZetaLongPaths;

   using Elvobex.Presentation.WPF.Infrastructure;

   using Elvobex.Common;
   using Elvobex.Tools;



   /// <summary>
   /// Shared creation means every importer of this contract name gets the same object from the
   /// container.
   /// </summary>
   [Export("NFAttachmentApplicationMsPowerPoint", typeof(INFAttachmentApplication))]
   [PartCreationPolicy(CreationPolicy.Shared)]
   //============================================================================
   public class NFAttachmentApplicationMsPowerPoint : NFController, INFAttachmentApplication, IDisposable
   //============================================================================
   {
      /// <summary>
      /// Because the field is internal, other types in this assembly can read or assign it. It
      /// starts as null.
      /// </summary>
      internal static NFAttachmentApplicationMsPowerPoint sharedInstance = null;


      private bool DocsChanged = true;

      private Microsoft.Office.Interop.PowerPoint.Application myApplicatons;

      //#####################################################
      protected override void Dispose(bool disposing)
      //#####################################################
      {
      }

      //--------------------------------------
      private Boolean IsPowerPointRunning()
      //--------------------------------------
      {
            // Always answers true, so callers never take a not-running branch based on this check.
            return (true);
      }

      /// <summary>
      /// Has the BackgroundWorker.DoWork signature and sets neither e.Result nor e.Cancel.
      /// </summary>
      private void _backgroundWorker_Prepare(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
      }

        /// <summary>
        /// The name is kept as it stands; like the prepare handler, it leaves the event arguments
        /// untouched.
        /// </summary>
        private void _backgroundWorker_TernimateExcel(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
        }

      //============================================================================
      public override string ToString()
      //----------------------------------------------------------------------------
      {
         // WPF displays this label for the object when no data template is supplied.
         return ("Bearbeitung Texte (MS PowerPoint)");
      }

      //###########################################
      public void Initialize()
      //###########################################
      {
      }

      //########################################
      public bool StartAndShow()
      //########################################
      {
         // Reports a successful start without launching anything.
         return (true);
      }

      // ###################################################################################
      public bool OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
         // ###################################################################################
      {
         // Accepts any AttachmentInfo, including null, and always reports success.
         return (true);
      }
    
      // ###################################################################################
      public bool ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo)
      // ###################################################################################
      {
          // Returns true for every input; nothing is shown to the user.
          return (true);
      }

      #region "Interface Requirements"

      // ###################################################################################
      public NFAttachmentTargetType[] GetTargetTypes()
      // ==================================================================================
      {
         // A null result, not an empty array, so enumerating it without a null check throws
         // NullReferenceException.
         return (null);
      }

      // ###################################################################################
      public string GetTargetTypeName(NFAttachmentTargetType TargetType)
      // ==================================================================================
      {
            // Every TargetType maps to null.
            return (null);
      }

      // ###################################################################################
      public string GetTargetDescription(NFAttachmentTargetType TargetType, string Target)
      // ==================================================================================
      {
        // Ignores both arguments and yields null for any TargetType and Target combination.
        return (null);
      }


      #endregion

   }
}
