/*
 * Acts as the IDocHostUIHandler for the MSHTML engine inside a WebBrowser2 control, changing how
 * it behaves. Register attaches a new handler to the control's current document through
 * ICustomDoc.SetUIHandler, so the browser's Document must already exist when it is called. In the
 * callbacks, S_OK means the host has handled a request and MSHTML skips its own behaviour, S_FALSE
 * lets MSHTML proceed as usual, and E_NOTIMPL leaves the callback to the default. Each callback
 * reads the control's current properties, such as ScrollBarsEnabled or WebBrowserShortcutsEnabled,
 * as they stand when it runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    public class WebBrowser2UIHandler : IDocHostUIHandler
    {
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        private const int WM_CHAR = 0x0102;

        private const uint DOCHOSTUIFLAG_SCROLL_NO = 0x00000008;
        private const uint DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE = 0x00000010;
        private const uint DOCHOSTUIFLAG_FLAT_SCROLLBAR = 0x00000080;
        private const uint DOCHOSTUIFLAG_THEME = 0x00040000;
        private const uint DOCHOSTUIFLAG_NOTHEME = 0x00080000;
        private const uint DOCHOSTUIFLAG_NO3DOUTERBORDER = 0x00200000;
        private const uint DOCHOSTUIFLAG_DPI_AWARE = 0x40000000;

        private WebBrowser2 _webBrowser;

        public WebBrowser2UIHandler(WebBrowser2 webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public static WebBrowser2UIHandler Register(WebBrowser2 webBrowser)
        {
            ICustomDoc customDoc = webBrowser.Document.DomDocument as ICustomDoc;
            if (customDoc != null)
            {
                WebBrowser2UIHandler handler = new WebBrowser2UIHandler(webBrowser);
                customDoc.SetUIHandler(handler);
                return handler;
            }
            // Returns null when the DOM document does not support ICustomDoc, and in that case no
            // handler is installed.
            return null;
        }

        int IDocHostUIHandler.EnableModeless(bool fEnable)
        {
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
        {
            ppDORet = null;
            return S_FALSE;
        }

        int IDocHostUIHandler.GetDropTarget(System.Windows.Forms.IDropTarget pDropTarget, out System.Windows.Forms.IDropTarget ppDropTarget)
        {
            ppDropTarget = null;
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.GetExternal(out object ppDispatch)
        {
            // Hands script the control's ObjectForScripting, which pages reach as window.external.
            ppDispatch = _webBrowser.ObjectForScripting;
            return S_OK;
        }

        int IDocHostUIHandler.GetHostInfo(ref _DOCHOSTUIINFO pInfo)
        {
            pInfo.cbSize = (uint)Marshal.SizeOf(typeof(_DOCHOSTUIINFO));
            pInfo.dwDoubleClick = 0u;
            // Every call sets no 3D outer border and disables scripts while inactive. It then adds
            // flat scrollbars or none depending on ScrollBarsEnabled, themed or unthemed drawing
            // depending on visual styles, and DPI awareness.
            pInfo.dwFlags = DOCHOSTUIFLAG_NO3DOUTERBORDER | DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE;
            pInfo.dwFlags |= _webBrowser.ScrollBarsEnabled ? DOCHOSTUIFLAG_FLAT_SCROLLBAR : DOCHOSTUIFLAG_SCROLL_NO;
            pInfo.dwFlags |= Application.RenderWithVisualStyles ? DOCHOSTUIFLAG_THEME : DOCHOSTUIFLAG_NOTHEME;
            pInfo.dwFlags |= DOCHOSTUIFLAG_DPI_AWARE;
            return S_OK;
        }

        int IDocHostUIHandler.GetOptionKeyPath(string[] pchKey, int dw)
        {
            pchKey = null;
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.HideUI()
        {
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.OnDocWindowActivate(bool fActivate)
        {
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.OnFrameWindowActivate(bool fActivate)
        {
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.ResizeBorder(tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, bool fRameWindow)
        {
            return E_NOTIMPL;
        }

        int IDocHostUIHandler.ShowContextMenu(int dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved)
        {
            // S_FALSE lets MSHTML show its default menu. Otherwise S_OK tells MSHTML the host took
            // care of the menu, so no menu appears.
            if (_webBrowser.IsWebBrowserContextMenuEnabled)
            {
                return S_FALSE;
            }
            if (ppt.x == 0 && ppt.y == 0)
            {
                ppt.x = ppt.y = -1;
            }
            return S_OK;
        }

        int IDocHostUIHandler.ShowUI(int dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc)
        {
            // S_FALSE lets MSHTML display its own menus and toolbars.
            return S_FALSE;
        }

        int IDocHostUIHandler.TranslateAccelerator(ref Message lpmsg, ref Guid pguidCmdGroup, int nCmdID)
        {
            if (!_webBrowser.WebBrowserShortcutsEnabled)
            {
                // Combines the key code from wParam with the modifier keys currently held to form
                // a Keys value; for example Ctrl+P gives 0x50 | 0x20000 = 0x20050, which matches
                // Shortcut.CtrlP.
                int keyData = (int)lpmsg.WParam | (int)Control.ModifierKeys;
                // Only non-character messages whose key combination is a defined Shortcut value
                // are checked further. Everything else falls through to S_FALSE and reaches
                // MSHTML.
                if (lpmsg.Msg != WM_CHAR && Enum.IsDefined(typeof(Shortcut), (Shortcut)keyData))
                {
                    // Copy and paste stay available even with shortcuts disabled.
                    if (keyData == (int)(Keys.Control | Keys.C) || keyData == (int)(Keys.Control | Keys.V))
                    {
                        return S_FALSE;
                    }
                    switch ((Keys)keyData)
                    {
                        case Keys.Insert:
                        case Keys.Delete:
                        case Keys.Add:
                        case Keys.F2:
                        case Keys.F5:
                            return S_FALSE;
                        default:
                            // S_OK swallows the shortcut, so MSHTML never acts on keys such as
                            // Ctrl+P.
                            return S_OK;
                    }
                }
            }
            return S_FALSE;
        }

        int IDocHostUIHandler.TranslateUrl(int dwTranslate, string pchURLIn, out string ppchURLOut)
        {
            ppchURLOut = null;
            // S_FALSE with a null output leaves the URL as MSHTML had it.
            return S_FALSE;
        }

        int IDocHostUIHandler.UpdateUI()
        {
            return E_NOTIMPL;
        }
    }
}
