using AddinExpress.MSO;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    // It is necessary to communicate back to the core office add-in instance using the sending of message(s).
    // Due to the limited ability to communicate directly back to the core office add-in instance,
    // it has been decided that the use of windows message passing (PostMessage and WndProc) is the
    // most reliable way to communicate a request(s) back to the core office add-in instance.

    internal class OfficeAddinMessageHandler
    {
        #region Methods

        /// <summary>
        /// Only messages that map to a known instance are logged and handled. Any other message
        /// number is ignored.
        /// </summary>
        public void HandleMessage(ADXSendMessageEventArgs e)
        {
            OfficeAddinMessage message = OfficeAddinMessage.FromNumber(e.Message);
            if (message != null)
            {
                OfficeAddinLogger.Logger.Information("HandleMessage: '{Message}'", message.Id);
                HandleMessage(message, e.WParam, e.LParam);
            }
        }

        public void HandleMessage(OfficeAddinMessage message, IntPtr wParam, IntPtr lParam)
        {
            switch (message.Id)
            {
                case OfficeAddinMessage.MessageIdClearClipboard:
                    ClipboardHelper.Clear();
                    break;

                case OfficeAddinMessage.MessageIdDynamicToolbarExecuteAction:
                    try
                    {
                        // NOTE: Interopt BSTR type requires the use of Marshal for translation and FreeBSTR
                        string actionValue = Marshal.PtrToStringBSTR(wParam);
                        // A non-zero lParam marks the action as an application observer
                        // notification.
                        bool isApplicationObserverNotification = lParam.ToInt32() != 0;
                        OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(actionValue, isApplicationObserverNotification);
                    }
                    finally
                    {
                        Marshal.FreeBSTR(wParam);
                    }
                    break;

                case OfficeAddinMessage.MessageIdDynamicToolbarSystemEvent:
                    DynamicToolbar.DynamicToolbarSystemEvent systemEvent = (DynamicToolbar.DynamicToolbarSystemEvent)wParam.ToInt32();
                    OfficeAddin.Instance.HandleSystemEvent(systemEvent, null);
                    break;

                case OfficeAddinMessage.MessageIdFocusContentArea:
                    OfficeDispatcher.FocusContentArea(wParam);
                    break;

                case OfficeAddinMessage.MessageIdHandleRestartRequired:
                    {
                        // We will receive 1x message per instance and during our handling we attempt to close
                        // all instances of the add-in. This is a deal breaker since we are too busy closing
                        // said instances of the add-in and thus we will fail to process the second message.
                        if (_hasReceivedHandleRestartRequired == false)
                        {
                            _hasReceivedHandleRestartRequired = true;
                            OfficeAddin.Instance.HandleRestartRequired();
                        }
                    }
                    break;

                case OfficeAddinMessage.MessageIdHandleRestartRequiredComplete:
                    {
                        _hasReceivedHandleRestartRequired = false;
                    }
                    break;

                case OfficeAddinMessage.MessageIdHandleTaskException:
                    ParamToObject<Exception>(wParam, (e) =>
                    {
                        OfficeAddinEventHelper.HandleException(OfficeAddinEventId.SystemExceptionUnknown, e);
                    });
                    break;

                case OfficeAddinMessage.MessageIdPowerPointUpdateProofingLanguage:
                    if (OfficeAddin.Instance.IsPowerPoint)
                    {
                        OfficeAddin.Instance.DynamicToolbar.UpdateState(true);
                        OfficeAddin.Instance.PowerPointDispatcher.UpdateDefaultLanguageId();
                    }
                    break;

                case OfficeAddinMessage.MessageIdRemoveTempDirectory:
                    // wParam holds the directory path as a string pointer. Directory.Delete
                    // without recursion throws if the directory is not empty.
                    Directory.Delete(Marshal.PtrToStringAuto(wParam));
                    break;

                case OfficeAddinMessage.MessageIdUpdateRibbonControl:
                    ParamToObject<ADXRibbonCustomControl>(wParam, (e) =>
                    {
                        e.Invalidate();
                    });
                    break;

                case OfficeAddinMessage.MessageIdUpdateState:
                    OfficeAddin.Instance.DynamicToolbar.UpdateState(false);
                    break;

                case OfficeAddinMessage.MessageIdUpdateStateFull:
                    OfficeAddin.Instance.DynamicToolbar.UpdateState(true);
                    break;
            }
        }

        /// <summary>
        /// wParam holds a GCHandle that the sender allocated. It is always freed here, even when
        /// the target is not a T, so each message must carry a fresh handle that is used only once.
        /// </summary>
        private void ParamToObject<T>(IntPtr param, Action<T> action)
            where T : class
        {
            GCHandle handle = (GCHandle)param;
            try
            {
                if (handle.Target is T @class)
                {
                    action(@class);
                }
            }
            finally
            {
                handle.Free();
            }
        }

        #endregion Methods

        #region Fields

        private bool _hasReceivedHandleRestartRequired;

        #endregion Fields
    }
}
