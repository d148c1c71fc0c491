/*
 * ComImport declaration of the OLE advise-holder interface. It registers IAdviseSink listeners
 * under a connection cookie, removes and enumerates them, and sends rename, save and close
 * notices. Failing HRESULTs throw, since no member preserves its signature.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [Guid("00000111-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IOleAdviseHolder
    {

        void Advise(IAdviseSink pAdvise, out int pdwConnection);

        void Unadvise(int dwConnection);

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumSTATDATA EnumAdvise();

        void SendOnRename(IMoniker pmk);

        void SendOnSave();

        void SendOnClose();
    }
}
