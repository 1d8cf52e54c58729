using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The browser's command target, handed to IDocHostUIHandler.ShowUI. The add-in only passes it on
    /// and calls none of its members, so none are declared.
    /// </summary>
    [ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
    }
}
