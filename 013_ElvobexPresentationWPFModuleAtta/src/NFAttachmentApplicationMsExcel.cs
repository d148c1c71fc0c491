/*
 * Registers an implementation of INFAttachmentApplication labelled for MS Excel with MEF, under
 * the contract name "NFAttachmentApplicationMsExcel". Importers that ask for that name and
 * interface receive it. Each operation either returns a fixed value or does nothing, and none of
 * them reads its arguments. No method calls another or depends on field state, so callers may
 * invoke them in any order.
 */
namespace Elvobex.Presentation.WPF.Module.Attachment
{
   using System;
   using System.Diagnostics.Eventing.Reader;
   using System.Windows.Forms;
   using System.Windows;
   using System.Windows.Interop;
   using System.Xaml;
   using System.ComponentModel;

   using ZetaLongPaths;

   using Elvobex.Common;
   using Elvobex.Tools;

   using Elvobex.Presentation.WPF.Infrastructure;
   using System.ComponentModel.Composition;
   using Microsoft.Practices.ServiceLocation;
   using Microsoft.Office.Interop.Excel;

   /// <summary>
   /// With CreationPolicy.Shared, the MEF container builds one instance and hands that same object
   /// to every import of this contract.
   /// </summary>
   [Export("NFAttachmentApplicationMsExcel", typeof(INFAttachmentApplication))]
   [PartCreationPolicy(CreationPolicy.Shared)]
   //============================================================================
   public class NFAttachmentApplicationMsExcel : NFController, INFAttachmentApplication, IDisposable
   //============================================================================
   {
      //***************************
      private static NFAttachmentApplicationMsExcel instance = null;

      private bool DocsChanged = true;

      private Microsoft.Office.Interop.Excel.Application myApplicatons;

      //#####################################################
      protected override void Dispose(bool disposing)
      //#####################################################
      {
      }

      //--------------------------------------
      private Boolean IsExcelRunning()
      //--------------------------------------
      {
         // Reports true without looking at any process, so a caller that branches on this result
         // always takes the running path.
         return (true);
      }

      /// <summary>
      /// Matches the BackgroundWorker.DoWork handler signature. The body leaves e.Result unset, so
      /// a RunWorkerCompleted handler would see a null Result.
      /// </summary>
      private void _backgroundWorker_Prepare(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
      }

      /// <summary>
      /// Uses the same DoWork signature as the prepare handler and likewise leaves e.Result unset
      /// and e.Cancel false.
      /// </summary>
      private void _backgroundWorker_TernimateExcel(object sender, System.ComponentModel.DoWorkEventArgs e)
      {
      }

      //-------------------------------------------------------------
      private void OpenAttachmentInWord( NFExtendedAttachmentInfo AttachmentInfo)
      //-------------------------------------------------------------
      {
      }

      //-------------------------------------------------------------
      private void ViewAttachmentInWord( NFExtendedAttachmentInfo AttachmentInfo)
      //-------------------------------------------------------------
      {
      }

      //-------------------------------------------------------------
      private bool TestAttachment(NFExtendedAttachmentInfo AttachmentInfo)
      //-------------------------------------------------------------
      {
         // Accepts any attachment, null included, because the argument is never inspected.
         return (true);
      }
    
      //============================================================================
      public override string ToString()
      //----------------------------------------------------------------------------
      {
         // WPF lists and combo boxes show this text when they display the object without a data
         // template, because they fall back to ToString.
         return ("Bearbeitung Texte (MS Excel)");
      }

      //###########################################
      public void Initialize()
      //###########################################
      {
      }

      //########################################
      public bool StartAndShow()
      //----------------------------------------
      {
         // Returns true without starting anything, so callers treat the start as successful.
         return (true);
      }

      // ###################################################################################
      public bool OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
         // ###################################################################################
      {
         // Reports success for every AttachmentInfo, null included, and opens no file.
         return (true);
      }
    
      // ###################################################################################
      public bool ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo)
      // ###################################################################################
      {
          // Like OpenAttachment, this reports success for any input and displays nothing.
          return (true);
      }

 

      #region "Interface Implementations"

      // ###################################################################################
      public NFAttachmentTargetType[] GetTargetTypes()
      // ==================================================================================
      {
         // Returns null rather than an empty array, so a caller that enumerates the result must
         // test for null first or it gets a NullReferenceException.
         return (null);
      }

      // ###################################################################################
      public string GetTargetTypeName(NFAttachmentTargetType TargetType)
      // ==================================================================================
      {
            // Returns null for every TargetType. In C# string concatenation a null counts as an
            // empty string, while calling a method on the result throws.
            return (null);
      }

      // ###################################################################################
      public string GetTargetDescription(NFAttachmentTargetType TargetType, string Target)
      // ==================================================================================
      {
            // Neither TargetType nor Target affects the outcome, so every pair maps to null.
            return (null);
      }



      #endregion

   }
}
