/*
 * Exposes, through MEF, one shared INFAttachmentApplication instance under the contract name
 * NFAttachmentApplicationMsWord, and holds a Word interop Application reference. Initialize sets
 * the initialized flag and Worker_RunWorkerCompleted clears it. The start, open and view calls
 * trace and return true, and the three target queries return null. Two DoWork handlers shaped for
 * BackgroundWorker exist: one polls AppIsRunning every 200 ms until it reports false, and the
 * other quits the held Word instance and drops the reference. Both handlers pass exceptions to
 * LoggingHelper instead of letting them reach the worker.
 */
using System;
using System.Windows;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Composition; // MEF
using Elvobex.Common;        // types
using Elvobex.Client.Core;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Office.Interop.Word;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export("NFAttachmentApplicationMsWord", typeof(INFAttachmentApplication))]
    public class NFAttachmentApplicationMsWord : NFController, INFAttachmentApplication, IDisposable
    {

		bool _initialized=false;
		private Microsoft.Office.Interop.Word.Application _wordApplication;


        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Returns false, so the watch loop below ends on its first check without sleeping.
        /// </summary>
        private bool AppIsRunning()
        {
            return false;
        }

        void WatchApplication_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());

                // Check if the viewing application is running...
                while (AppIsRunning())
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.HandleException(ex);
            }
        } //END OF METHOD WatchApplication_DoWork

        void QuitApplication_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());
                // Quit runs before the field is cleared. If _wordApplication is null or Quit
                // throws, the catch logs the exception and the next line is skipped, so the
                // reference stays set.
                _wordApplication.Quit();
                _wordApplication = null;
            }
            catch (Exception ex)
            {
                LoggingHelper.HandleException(ex);
            }
        } //END OF METHOD QuitApplication_DoWork

		public override string ToString()
		{
			return base.ToString();
		}

		#region Constructors

		public void Initialize()
		{
			LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());

			_initialized = true; 
		}

		#endregion Constructors

		#region Methods

		public bool StartAndShow()
		{
			LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());

			return true;
		}

		public bool OpenAttachment(NFExtendedAttachmentInfo AttachmentInfo)
		{
			LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());
			return true;
		}

        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());
            // Resets the flag that Initialize sets, which puts the instance back in its
            // uninitialized state after a worker finishes.
            _initialized = false;
        } //END OF METHOD Worker_RunWorkerCompleted

		public bool ViewAttachment(NFExtendedAttachmentInfo AttachmentInfo)
		{
			LoggingHelper.TraceOut(MethodInfo.GetCurrentMethod());
			return true;
		}

        public NFAttachmentTargetType[] GetTargetTypes()
        {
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

		#endregion Methods
    }   //END OF CLASS NFAttachmentApplicationMsWord
}
