using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The receiver of data and view change notices that tagSTATDATA names. The add-in only passes it
    /// on and calls none of its members, so none are declared.
    /// </summary>
    [ComImport, Guid("0000010F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAdviseSink
    {
    }
}
