// Stand-in for Aspose.Email's MailMessage, MhtMessageFormatter and MHTML save options: a mail is read with MsgReader
// (Outlook .msg or MIME .eml), the formatter puts the localized header lines above its HTML body, and Save writes
// a single-part MHTML document.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Aspose.Email.Mail
{
    [Flags]
    public enum MhtFormatOptions
    {
        None = 0,
        WriteHeader = 1,
        HideExtraPrintHeader = 2
    }

    public abstract class SaveOptions
    {
    }

    public class MhtSaveOptions : SaveOptions
    {
        public MhtFormatOptions MhtFormatOptions { get; set; }
        public bool PreserveOriginalBoundaries { get; set; }
    }

    public class MailMessage
    {
        public string From { get; set; } = "";
        public string To { get; set; } = "";
        public string Subject { get; set; } = "";
        public DateTime Date { get; set; }
        public string Importance { get; set; } = "";
        public string[] Attachments { get; set; } = new string[0];
        public string HtmlBody { get; set; } = "";

        public static MailMessage Load(string fileName)
        {
            var message = new MailMessage();
            if (string.Equals(Path.GetExtension(fileName), ".msg", StringComparison.OrdinalIgnoreCase))
            {
                using (var msg = new MsgReader.Outlook.Storage.Message(fileName))
                {
                    message.From = msg.Sender?.Email ?? msg.Sender?.DisplayName ?? "";
                    message.To = msg.GetEmailRecipients(MsgReader.Outlook.RecipientType.To, false, false);
                    message.Subject = msg.Subject ?? "";
                    message.Date = msg.SentOn?.DateTime ?? DateTime.MinValue;
                    message.Importance = msg.ImportanceText ?? "";
                    message.HtmlBody = msg.BodyHtml ?? WebUtility.HtmlEncode(msg.BodyText ?? "");
                    message.Attachments = msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>().Select(a => a.FileName).ToArray();
                }
            }
            else
            {
                var eml = MsgReader.Mime.Message.Load(new FileInfo(fileName));
                message.From = eml.Headers.From?.ToString() ?? "";
                message.To = string.Join("; ", eml.Headers.To.Select(a => a.ToString()));
                message.Subject = eml.Headers.Subject ?? "";
                message.Date = eml.Headers.DateSent.LocalDateTime;
                message.Importance = eml.Headers.Importance.ToString();
                message.HtmlBody = eml.HtmlBody != null ? eml.HtmlBody.GetBodyAsText() : WebUtility.HtmlEncode(eml.TextBody?.GetBodyAsText() ?? "");
                message.Attachments = eml.Attachments.Select(a => a.FileName).ToArray();
            }
            return message;
        }

        /// <summary>
        /// options is ignored in this stub: MhtFormatOptions and PreserveOriginalBoundaries have no
        /// effect, and the output is a single text/html part without attachments. Aspose.Email
        /// writes them into its MHTML output.
        /// </summary>
        public void Save(Stream stream, SaveOptions options)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.Write("MIME-Version: 1.0\r\nSubject: " + Subject + "\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n");
            writer.Write(HtmlBody);
            writer.Flush();
            stream.Position = 0;
        }
    }

    public class MhtMessageFormatter
    {
        public string FromFormat { get; set; } = "From: {0}";
        public string SentFormat { get; set; } = "Sent: {0}";
        public string ToFormat { get; set; } = "To: {0}";
        public string SubjectFormat { get; set; } = "Subject: {0}";
        public string ImportanceFormat { get; set; } = "Importance: {0}";
        public string AttachmentFormat { get; set; } = "Attachments: {0}";

        public void Format(MailMessage message)
        {
            var header = new StringBuilder();
            Line(header, FromFormat, message.From);
            Line(header, SentFormat, message.Date.ToString("F"));
            Line(header, ToFormat, message.To);
            Line(header, SubjectFormat, message.Subject);
            if (!string.IsNullOrEmpty(message.Importance))
                Line(header, ImportanceFormat, message.Importance);
            if (message.Attachments.Length > 0)
                Line(header, AttachmentFormat, string.Join(", ", message.Attachments));
            message.HtmlBody = header + "<hr/>" + message.HtmlBody;
        }

        private static void Line(StringBuilder header, string format, string value)
        {
            header.Append("<div>").Append(WebUtility.HtmlEncode(format.Replace("{0}", value ?? ""))).Append("</div>");
        }
    }
}
