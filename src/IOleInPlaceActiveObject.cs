using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The browser's active in-place object, handed to IDocHostUIHandler.ShowUI. The add-in only passes
    /// it on and calls none of its members, so none are declared.
    /// </summary>
    [ComImport, Guid("00000117-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceActiveObject
    {
    }
}
