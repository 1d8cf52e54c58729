/*
 * Binds an Office command bar control's COM interface so the add-in can trigger that control's
 * action through Execute.
 */
namespace Microsoft.Office.Core
{
    [System.Runtime.InteropServices.Guid("000C0308-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImport]
    public interface CommandBarControl : _IMsoOleAccDispObj
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610874892)]
        void Execute();
    }
}
