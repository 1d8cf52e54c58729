/*
 * Exposes one file dialog filter's Extensions pattern string, read-only, as returned by
 * FileDialogFilters.Item and reached through FileDialog.Filters.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.Guid("000C0364-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImport]
    public interface FileDialogFilter : _IMsoDispObj
    {
        [System.Runtime.InteropServices.DispId(1610809345)]
        string Extensions
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809345)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

    }
}
