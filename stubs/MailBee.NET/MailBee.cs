// Stand-in for MailBee.NET's MsgConvert (Outlook .msg to mail message) and the mail message it gives: the
// message file is read by the MsgReader package; only the members the parts call.
using System;
using System.Collections.Generic;
using System.IO;
using MailBee.Mime;
using MsgStorage = MsgReader.Outlook.Storage;

namespace MailBee.Mime
{
    public class Attachment
    {
        private readonly byte[] _Data;

        internal Attachment(string filename, byte[] data) { Filename = filename; _Data = data; }

        public string Filename { get; }

        /// <summary>Writes the attachment to filename; returns false where the file is there and may not be overwritten.</summary>
        public bool Save(string filename, bool overwrite)
        {
            if (!overwrite && File.Exists(filename)) return false;
            File.WriteAllBytes(filename, _Data ?? new byte[0]);
            return true;
        }
    }

    public class AttachmentCollection : List<Attachment> { }

    public class MailMessage
    {
        public string Subject { get; internal set; }
        public DateTime DateSent { get; internal set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
    }
}

namespace MailBee.Outlook
{
    public class MsgConvert
    {
        /// <summary>Reads an Outlook .msg file: its subject, sent date and file attachments (a mail inside the mail comes as a .msg attachment).</summary>
        public MailMessage MsgToMailMessage(string msgFilename)
        {
            using (var Message = new MsgStorage.Message(msgFilename))
            {
                var Result = new MailMessage { Subject = Message.Subject, DateSent = Message.SentOn?.DateTime ?? DateTime.MinValue };
                foreach (object Item in Message.Attachments)
                {
                    if (Item is MsgStorage.Attachment FileAttachment)
                        Result.Attachments.Add(new Attachment(FileAttachment.FileName, FileAttachment.Data));
                    else if (Item is MsgStorage.Message Inner)
                        using (var Stream = new MemoryStream())
                        {
                            Inner.Save(Stream);
                            Result.Attachments.Add(new Attachment((Inner.Subject ?? "Message") + ".msg", Stream.ToArray()));
                        }
                }
                return Result;
            }
        }
    }
}
