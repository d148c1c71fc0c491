// Stand-in for Outlook's interop types: Application starts Outlook's COM server by its ProgID
// and hands each call on to it late-bound; the objects Outlook hands to the Office plug-in (003)
// are the interfaces in Items.cs; the enums carry Outlook's own numbers.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application : _Application
    {
        private readonly dynamic _Outlook;

        /// <summary>Throws when no Outlook is registered on this machine.</summary>
        public Application()
        {
            Type type = Type.GetTypeFromProgID("Outlook.Application");
            if (type == null)
            {
                throw new InvalidOperationException("Outlook.Application is not registered.");
            }
            _Outlook = Activator.CreateInstance(type);
        }

        public object CreateItem(OlItemType ItemType)
        {
            return _Outlook.CreateItem((int)ItemType);
        }

        public NameSpace GetNamespace(string Type)
        {
            return _Outlook.GetNamespace(Type);
        }

        public Inspector ActiveInspector()
        {
            return _Outlook.ActiveInspector();
        }

        public Explorer ActiveExplorer()
        {
            return _Outlook.ActiveExplorer();
        }
    }

    public enum OlItemType
    {
        olMailItem = 0
    }

    public enum OlAttachmentType
    {
        olByValue = 1
    }

    public enum OlImportance
    {
        olImportanceNormal = 1
    }

    public enum OlDefaultFolders
    {
        olFolderSentMail = 5
    }

    public enum OlSaveAsType
    {
        olMSG = 3,
        olVCard = 6,
        olVCal = 7
    }
}
