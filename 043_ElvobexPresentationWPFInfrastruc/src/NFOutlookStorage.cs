// The Outlook .msg reader that 043 (NFTreeNodeViewModel), 002 (NFItemsViewModel) and
// 032 (NFInfrastructureClientService) call as Elvobex.Tools.NFOutlookStorage. It hands the
// compound file on to the MsgReader package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvobex.Tools
{
    public class NFOutlookStorage
    {
        public class Recipient
        {
            public string DisplayName { get; set; }
            public string Email { get; set; }
        }

        /// <summary>
        /// An Outlook mail read from a .msg file or stream. Content that is no mail gives an empty message
        /// (no bodies, sender, subject or recipients), which the callers take as "not a mail".
        /// </summary>
        public class Message : IDisposable
        {
            private readonly MsgReader.Outlook.Storage.Message _Message;

            public Message(string FileName)
            {
                try { _Message = new MsgReader.Outlook.Storage.Message(FileName, FileAccess.ReadWrite); }
                catch (Exception) { _Message = null; }
            }

            public Message(Stream Stream)
            {
                try { _Message = new MsgReader.Outlook.Storage.Message(Stream, FileAccess.ReadWrite, false); }
                catch (Exception) { _Message = null; }
            }

            private Message(MsgReader.Outlook.Storage.Message Message)
            {
                _Message = Message;
            }

            public string BodyRTF { get { return _Message == null ? null : _Message.BodyRtf; } }

            public string BodyText { get { return _Message == null ? null : _Message.BodyText; } }

            public string Subject { get { return _Message == null ? null : _Message.Subject; } }

            public string From
            {
                get
                {
                    if (_Message == null || _Message.Sender == null)
                        return null;
                    return string.IsNullOrWhiteSpace(_Message.Sender.Email) ? _Message.Sender.DisplayName : _Message.Sender.Email;
                }
            }

            /// <summary>Throws when the mail carries neither a received nor a sent time.</summary>
            public DateTime ReceivedOrSentTime
            {
                get
                {
                    var Time = _Message == null ? null : (_Message.ReceivedOn ?? _Message.SentOn);
                    if (Time == null)
                        throw new InvalidOperationException("The mail has no received or sent time.");
                    return Time.Value.LocalDateTime;
                }
            }

            public List<Recipient> Recipients
            {
                get
                {
                    if (_Message == null)
                        return new List<Recipient>();
                    return _Message.Recipients.Select(n => new Recipient { DisplayName = n.DisplayName, Email = n.Email }).ToList();
                }
            }

            /// <summary>The mails attached to this one (forwarded mails).</summary>
            public List<Message> Messages
            {
                get
                {
                    if (_Message == null)
                        return new List<Message>();
                    return _Message.Attachments.OfType<MsgReader.Outlook.Storage.Message>().Select(n => new Message(n)).ToList();
                }
            }

            public void ClearSubMessagesAndAttachments()
            {
                if (_Message == null)
                    return;
                foreach (var Attachment in _Message.Attachments.ToList())
                    _Message.DeleteAttachment(Attachment);
            }

            public void Save(string FileName)
            {
                _Message.Save(FileName);
            }

            public void Dispose()
            {
                if (_Message != null)
                    _Message.Dispose();
            }
        }
    }
}
