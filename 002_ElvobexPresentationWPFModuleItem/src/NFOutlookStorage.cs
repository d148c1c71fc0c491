using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// An Outlook message (.msg) dropped on the items table, read and written through the MsgReader
    /// package: its sender, subject, bodies and recipients, the messages embedded in it, and the
    /// message saved again with or without its attachments.
    /// </summary>
    public static class NFOutlookStorage
    {
        public class Recipient
        {
            public string DisplayName { get; set; }
            public string Email { get; set; }
        }

        public class Message : IDisposable
        {
            private readonly MsgReader.Outlook.Storage.Message _Message;

            /// <summary>
            /// A stream that holds no message gives a message whose fields are all empty.
            /// </summary>
            public Message(Stream MessageStream)
            {
                try
                {
                    _Message = new MsgReader.Outlook.Storage.Message(MessageStream, FileAccess.ReadWrite, false);
                }
                catch (Exception)
                {
                    _Message = null;
                }
            }

            private Message(MsgReader.Outlook.Storage.Message InnerMessage)
            {
                _Message = InnerMessage;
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
                    return String.IsNullOrWhiteSpace(_Message.Sender.Email) ? _Message.Sender.DisplayName : _Message.Sender.Email;
                }
            }

            public List<Recipient> Recipients
            {
                get
                {
                    if (_Message == null)
                        return new List<Recipient>();
                    return _Message.Recipients.Select(r => new Recipient { DisplayName = r.DisplayName, Email = r.Email }).ToList();
                }
            }

            /// <summary>
            /// The messages attached to this one.
            /// </summary>
            public List<Message> Messages
            {
                get
                {
                    if (_Message == null)
                        return new List<Message>();
                    return _Message.Attachments.OfType<MsgReader.Outlook.Storage.Message>().Select(m => new Message(m)).ToList();
                }
            }

            public void Save(string FileName)
            {
                _Message.Save(FileName);
            }

            /// <summary>
            /// Removes the attachments and attached messages, so a following Save writes the mail
            /// alone.
            /// </summary>
            public void ClearSubMessagesAndAttachments()
            {
                foreach (object Attachment in _Message.Attachments.ToList())
                    _Message.DeleteAttachment(Attachment);
            }

            public void Dispose()
            {
                if (_Message != null)
                    _Message.Dispose();
            }
        }
    }
}
