/*
 * Describes one Office document property as a COM interface. It can read or rename the property,
 * get or set its value and kind, control its link settings and delete it. Instances come from the
 * DocumentProperties indexer, Add or enumeration. Each call goes to the host, so HRESULT failures
 * become exceptions at the call site.
 */
namespace Microsoft.Office.Core
{
    /// <summary>
    /// DefaultMember names Value, matching its dispatch id 0, so late-bound code that uses the
    /// property object as a value reads Value.
    /// </summary>
    [System.Runtime.InteropServices.Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Value")]
    public interface DocumentProperty
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Delete();

        [System.Runtime.InteropServices.DispId(3)]
        string Name
        {
            // LCIDConversion(0) on these accessors has the runtime pass the locale id as the first
            // unmanaged argument, ahead of any value.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Value is marshaled as a VARIANT, so its managed type varies with the stored data and
        /// callers must check or cast it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        object Value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Type reads and writes the property's kind as an MsoDocProperties value, which is the
        /// same role the Type argument of DocumentProperties.Add plays.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        MsoDocProperties Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.LCIDConversion(0)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// LinkToContent and LinkSource match the Add parameters of the same names, so the values
        /// given at creation can be read back and changed here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        bool LinkToContent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In]
            set;
        }

        [System.Runtime.InteropServices.DispId(7)]
        string LinkSource
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

    }
}
