using System;
using System.Runtime.InteropServices;

namespace Elvobex.Presentation.WPF.Plugin.Office
{
    /// <summary>
    /// The _IFolderItemsEvents interface is the event interface for the FolderItems class.
    /// </summary>
    [ComImport, Guid("00063077-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFolderItemsEvents
    {
        /// <summary>
        /// These DispIds must match the Outlook event source exactly, because IDispatch events are
        /// delivered by id, not by name.
        /// </summary>
        [DispId(61441)]
        void ItemAdd(object Item);
        [DispId(61442)]
        void ItemChange(object Item);
        /// <summary>
        /// ItemRemove receives no argument, so the removed item cannot be identified from this
        /// event alone.
        /// </summary>
        [DispId(61443)]
        void ItemRemove();
    }
}
