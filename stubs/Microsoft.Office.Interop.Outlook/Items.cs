// Stand-in for Outlook's interop types: the objects that Outlook (the host) hands to the Office
// plug-in, as the interfaces the host implements; only the members the plug-in calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        Inspector ActiveInspector();
        Explorer ActiveExplorer();
    }

    public interface NameSpace
    {
        NameSpace Session { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface MAPIFolder
    {
        Items Items { get; }
    }

    /// <summary>A folder's items; the plug-in listens to their events through the host's connection point.</summary>
    public interface Items
    {
    }

    /// <summary>The items' event interface, found by its id (the one the plug-in's own sink declares).</summary>
    [Guid("00063077-0000-0000-C000-000000000046")]
    public interface ItemsEvents
    {
        void ItemAdd(object Item);
        void ItemChange(object Item);
        void ItemRemove();
    }

    public interface Inspector
    {
        object CurrentItem { get; }
    }

    public interface Explorer
    {
        Selection Selection { get; }
    }

    public interface Selection : IEnumerable
    {
    }

    public interface Recipients
    {
        int Count { get; }
    }

    public interface _MailItem
    {
        bool Sent { get; }
        bool Saved { get; }
        MAPIFolder SaveSentMessageFolder { get; }
        string SenderEmailAddress { get; }
        string Subject { get; }
        DateTime SentOn { get; }
        Recipients Recipients { get; }
        void Save();
        void Send();
        void SaveAs(string Path, object Type);
    }

    public interface MailItem : _MailItem
    {
    }

    public interface _ContactItem
    {
        string LastName { get; }
        string FirstName { get; }
        string CompanyName { get; }
        string Email1Address { get; }
        void SaveAs(string Path, object Type);
    }

    public interface ContactItem : _ContactItem
    {
    }

    public interface _AppointmentItem
    {
        DateTime StartInStartTimeZone { get; }
        string Subject { get; }
        void SaveAs(string Path, object Type);
    }

    public interface AppointmentItem : _AppointmentItem
    {
    }
}
