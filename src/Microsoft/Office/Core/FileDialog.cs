/*
 * Describes Office's file dialog COM interface. In use, a caller chooses among Filters through
 * FilterIndex, sets InitialFileName, calls Show, then reads the chosen paths through
 * SelectedItems. Each member repeats its dispatch id on the property and its accessors, so
 * interface and late-bound calls reach the same host member.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.Guid("000C0362-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Item")]
    public interface FileDialog : _IMsoDispObj
    {
        /// <summary>
        /// Filters is read-only here; entries are changed through the returned collection rather
        /// than by replacing it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809345)]
        FileDialogFilters Filters
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809345)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// FilterIndex is an int that selects within Filters, and it is read and written without
        /// bounds checking on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610809346)]
        int FilterIndex
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809346)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809346)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(1610809356)]
        string InitialFileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809356)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809356)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        [System.Runtime.InteropServices.DispId(1610809358)]
        FileDialogSelectedItems SelectedItems
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1610809358)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        [System.Runtime.InteropServices.DispId(0)]
        string Item
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Show displays the dialog and returns an int status that callers check before they read
        /// SelectedItems.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809361)]
        int Show();
    }
}
