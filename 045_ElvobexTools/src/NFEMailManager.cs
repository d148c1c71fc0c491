using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.Office.Interop.Outlook;

namespace Elvobex.Tools
{
    /// <summary>
    /// Email utility class
    /// </summary>
    public class NFEMailManager : IDisposable
    {
        #region Interfaces

        /// <summary>
        /// Create new default MAPI postbox popup
        /// </summary>
        public void CreateNewMail(string RecipientTo, string Subject, string Body, IEnumerable<string> Attachments)
        {
            // check is outlook is installed
            if (Type.GetTypeFromProgID("Outlook.Application") != null)
            {
                // init outlook on demand
                if (_OutlookApplication == null)
                {
                    _OutlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }

                // create new email
                dynamic MailItem = _OutlookApplication.CreateItem(OlItemType.olMailItem);

                // set properties
                MailItem.Subject = Subject;
                MailItem.To = RecipientTo;
                MailItem.Body = Body;

                // add attachments
                foreach (var Attachment in Attachments)
                {
                    MailItem.Attachments.Add(Attachment, OlAttachmentType.olByValue, 1, null);
                }

                MailItem.Importance = OlImportance.olImportanceNormal;
                MailItem.Display(false);
            }

            // do it via mapi
            else
            {
                // create new instance
                var Mapi = new NFSendMailViaMapi();

                // add attachments
                foreach (var Attachment in Attachments)
                {
                    Mapi.AddAttachment(Attachment);
                }

                // finally popup the mail via native MAPI
                Mapi.SendMailPopup(RecipientTo, Subject, Body);
            }
        }

        #endregion

        /// <summary>
        /// MAPI mail instance
        /// </summary>
        private NFSendMailViaMapi _MailViaMapi;

        /// <summary>
        /// Actual outlook instance
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application _OutlookApplication;

        #region IDisposable Support

        private bool _Disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }
            this._Disposed = true;
        }

        ~NFEMailManager()
        {
            Dispose(false);
        }
        #endregion
    }
}
