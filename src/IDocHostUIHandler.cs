/*
 * Declares the handler that ICustomDoc.SetUIHandler registers with the browser document; the
 * browser then calls its members through the native table, and the empty COM interfaces in the
 * signatures only carry pointers that pass through.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Lets the host answer the browser's UI questions (context menu, host flags, keys,
    /// window.external). The order of the members is the order of the native table, and each
    /// returns its HRESULT as is.
    /// </summary>
    [ComImport, Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDocHostUIHandler
    {
        [PreserveSig]
        int ShowContextMenu(int dwID, ref tagPOINT ppt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);

        /// <summary>
        /// The info structure is passed by reference, so the handler can fill in host flags that
        /// the browser reads back.
        /// </summary>
        [PreserveSig]
        int GetHostInfo(ref _DOCHOSTUIINFO pInfo);

        [PreserveSig]
        int ShowUI(int dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc);

        [PreserveSig]
        int HideUI();

        [PreserveSig]
        int UpdateUI();

        [PreserveSig]
        int EnableModeless(bool fEnable);

        [PreserveSig]
        int OnDocWindowActivate(bool fActivate);

        [PreserveSig]
        int OnFrameWindowActivate(bool fActivate);

        [PreserveSig]
        int ResizeBorder(tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, bool fRameWindow);

        /// <summary>
        /// The message is passed by reference because the native call takes a pointer to it.
        /// </summary>
        [PreserveSig]
        int TranslateAccelerator(ref Message lpmsg, ref Guid pguidCmdGroup, int nCmdID);

        [PreserveSig]
        int GetOptionKeyPath([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] pchKey, int dw);

        [PreserveSig]
        int GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget);

        /// <summary>
        /// The object handed out is marshaled as IDispatch, which lets the page's scripts call it
        /// as window.external.
        /// </summary>
        [PreserveSig]
        int GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);

        /// <summary>
        /// The out string is marshaled as a wide string, and the browser receives it as the
        /// translated URL.
        /// </summary>
        [PreserveSig]
        int TranslateUrl(int dwTranslate, [MarshalAs(UnmanagedType.LPWStr)] string pchURLIn, [MarshalAs(UnmanagedType.LPWStr)] out string ppchURLOut);

        [PreserveSig]
        int FilterDataObject(IDataObject pDO, out IDataObject ppDORet);
    }
}
