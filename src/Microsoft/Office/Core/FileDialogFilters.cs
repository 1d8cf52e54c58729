/*
 * Describes a file dialog's filter collection. Count gives its size, Item fetches one filter by
 * int position, and the IEnumerable base lets callers use foreach instead.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.Guid("000C0365-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Item")]
    public interface FileDialogFilters : _IMsoDispObj, System.Collections.IEnumerable
    {
        [System.Runtime.InteropServices.DispId(1610809346)]
        int Count
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809346)]
            get;
        }

        /// <summary>
        /// Item has dispatch id 0 and is the DefaultMember, so late-bound indexing on the
        /// collection calls it; loops by position should stay within Count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        FileDialogFilter Item([System.Runtime.InteropServices.In] int Index);
    }
}
