/*
 * Exposes, through MEF, one shared INFAttachmentApplication instance under the contract name
 * NFAttachmentApplicationE2A. Initialize sets an internal flag. The start, open and view calls
 * only trace their own method name and return true. The three target-type queries return null, so
 * callers must handle a null array or name.
 */
using System;
using System.Reflection;
using System.Windows;
using Elvobex.Common;
using System.ComponentModel.Composition; // MEF
using Elvobex.Client.Core;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
	/// <summary>
	/// CreationPolicy.Shared makes the MEF container give every importer of this contract the same
	/// instance.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export("NFAttachmentApplicationE2A", typeof(INFAttachmentApplication))]
    public class NFAttachmentApplicationE2A : NFController, INFAttachmentApplication, IDisposable
    {
		bool _initialized=false;

        protected override void Dispose(bool disposing)
        {
        }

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
    }   //END OF CLASS NFAttachmentApplicationE2A
}
