/*
 * Builds a Simple MAPI message in unmanaged memory and passes it to MAPISendMail, which opens the
 * mail program's compose window. Callers queue file paths with AddAttachment and then call
 * SendMailPopup, which reads the whole list; the list is not cleared afterwards. The recipient and
 * file descriptors are marshalled into HGlobal blocks, and the finally block destroys and frees
 * them after the call returns, whatever its result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Elvobex.Tools
{
    /// <summary>
    /// Opens a new mail in the default mail program through Simple MAPI, addressed to the given
    /// recipient (if any), with the added files attached. Used by NFEMailManager where Outlook is
    /// not installed.
    /// </summary>
    public class NFSendMailViaMapi
    {
        /// <summary>
        /// Combined at the call, these flags let MAPI ask for a logon and show the compose dialog
        /// instead of sending at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        /// <summary>
        /// Recipient class for a To recipient.
        /// </summary>
        private const int MAPI_TO = 1;

        private readonly List<string> _Attachments = new List<string>();

        public void AddAttachment(string Filename)
        {
            _Attachments.Add(Filename);
        }

        /// <summary>
        /// Returns the MAPI result code: 0 on success.
        /// </summary>
        public int SendMailPopup(string RecipientTo, string Subject, string Body)
        {
            var Message = new MapiMessage { subject = Subject, noteText = Body };
            if (!string.IsNullOrEmpty(RecipientTo))
            {
                // A recipient descriptor is allocated only when a recipient is given. Otherwise
                // recipCount stays 0, which tells the cleanup to skip it.
                Message.recips = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                Marshal.StructureToPtr(new MapiRecipDesc { recipClass = MAPI_TO, name = RecipientTo }, Message.recips, false);
                Message.recipCount = 1;
            }
            int Size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr Files = IntPtr.Zero;
            if (_Attachments.Count > 0)
            {
                // Descriptors lie back to back, Size bytes each, so with three files the third
                // starts at Files + 2 * Size.
                Files = Marshal.AllocHGlobal(Size * _Attachments.Count);
                for (int I = 0; I < _Attachments.Count; I++)
                {
                    // Position -1 keeps the attachment out of the body text. The name drops the
                    // folder part of the path.
                    var File = new MapiFileDesc { position = -1, path = _Attachments[I], name = Path.GetFileName(_Attachments[I]) };
                    Marshal.StructureToPtr(File, Files + I * Size, false);
                }
                Message.fileCount = _Attachments.Count;
                Message.files = Files;
            }

            try
            {
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, Message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                // DestroyStructure frees the ANSI strings that StructureToPtr allocated, and it
                // must run before the block is freed. With no attachments fileCount is 0, so the
                // loop is skipped.
                for (int I = 0; I < Message.fileCount; I++)
                {
                    Marshal.DestroyStructure(Files + I * Size, typeof(MapiFileDesc));
                }
                if (Files != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(Files);
                }
                if (Message.recipCount > 0)
                {
                    Marshal.DestroyStructure(Message.recips, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(Message.recips);
                }
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr Session, IntPtr Hwnd, MapiMessage Message, int Flags, int Reserved);

        /// <summary>
        /// As classes with sequential layout, these are passed to MAPI as pointers. Their field
        /// order must match the native structures.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
