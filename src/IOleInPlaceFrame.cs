using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The frame window of the browser's host, handed to IDocHostUIHandler.ShowUI. The add-in only
    /// passes it on and calls none of its members, so none are declared.
    /// </summary>
    [ComImport, Guid("00000116-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceFrame
    {
    }
}
