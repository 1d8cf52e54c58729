using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Implemented by the browser's DOM document; SetUIHandler makes the given handler answer for
    /// the document's host.
    /// </summary>
    [ComImport, Guid("3050F3F0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomDoc
    {
        void SetUIHandler(IDocHostUIHandler pUIHandler);
    }
}
