/*
 * Turns an OfficeAddinEventId into a message, a log entry and, if asked, a dialog. Every Handle*
 * method ends in the HandleEvent overload that takes owner and customMessageText. That overload
 * calls GetEventDetails to read the id's attribute, which gives severity and translation alias,
 * and to build the text. It then writes to the Windows event log and Serilog when the severity
 * reaches the configured level, and picks a dialog by severity. The server and client message ids
 * skip translation and take their text from the details argument. CheckEvents lets a missing
 * attribute or translation be found without raising any event.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using Exception = System.Exception;
using Application = System.Windows.Forms.Application;
using galvato.MicrosoftOfficeAddin.Exceptions;
using System.Diagnostics;
using Serilog;
using Serilog.Events;
using galvato.MicrosoftOfficeAddin.Logging;

namespace galvato.MicrosoftOfficeAddin
{
    internal static class OfficeAddinEventHelper
    {
        /// <summary>
        /// Walks every enum value and throws InvalidOperationException at the first one that lacks
        /// OfficeAddinEventIdAttribute or whose alias has no translation. It returns normally only
        /// when all values pass.
        /// </summary>
        public static void CheckEvents()
        {
            foreach (OfficeAddinEventId eventId in Enum.GetValues(typeof(OfficeAddinEventId)))
            {
                OfficeAddinEventIdAttribute eventIdAttribute = eventId.GetAttribute<OfficeAddinEventIdAttribute>();
                if (eventIdAttribute == null)
                {
                    throw new InvalidOperationException($"EventId '{eventId}' is missing the required attribute.");
                }
                if (!OfficeAddinTranslator.HasTranslation(eventIdAttribute.TranslationAlias))
                {
                    throw new InvalidOperationException($"EventId '{eventId}' could not be matched to translation '{eventIdAttribute.TranslationAlias}'.");
                }
            }
        }

        public static string GetEventMessageText(OfficeAddinEventId eventId, object[] args)
        {
            // Details start empty, and whatever GetEventDetails leaves in them is dropped.
            string details = string.Empty;
            return OfficeAddinEventHelper.GetEventMessageText(eventId, args, ref details);
        }

        /// <summary>
        /// Any exception from the lookup or formatting is swallowed and returned as null, so
        /// callers must handle a null result. This includes a missing attribute or a format string
        /// that does not fit its args. Details are passed by ref because GetEventDetails sets them
        /// to null for the server and client message ids.
        /// </summary>
        public static string GetEventMessageText(OfficeAddinEventId eventId, object[] args, ref string details)
        {
            try
            {
                string eventMessageText;
                OfficeAddinEventIdAttribute eventIdAttribute;
                GetEventDetails(eventId, args, ref details, out eventIdAttribute, out eventMessageText);
                return eventMessageText;
            }
            catch
            {
                return null;
            }
        }

        public static DialogResult HandleApiException(ApiException ex)
        {
            return OfficeAddinEventHelper.HandleApiException(ex, true);
        }

        public static DialogResult HandleApiException(ApiException ex, bool showMessageBox)
        {
            // The formatted exception text goes in as customMessageText, so it replaces the
            // translated text in the box and in the event log. SystemExceptionPlatformGeneric
            // still sets the severity and must still carry its attribute.
            string messageText = ex.GetFormattedMessageText();
            return OfficeAddinEventHelper.HandleEvent(null, OfficeAddinEventId.SystemExceptionPlatformGeneric, messageText, Array.Empty<object>(), null, showMessageBox, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResult HandleClientError(string messageText, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            // The client text goes in as details with no args, so GetEventDetails uses it verbatim
            // as the message and braces in it are never treated as format items. A box is always
            // requested.
            return OfficeAddinEventHelper.HandleEvent(null, OfficeAddinEventId.SystemErrorClientMessage, Array.Empty<object>(), messageText, true, buttons, defaultButton, null);
        }

        public static DialogResult HandleEvent(OfficeAddinEventId eventId, Exception exception, params object[] args)
        {
            // A null exception takes the plain event path. Otherwise HandleException formats the
            // exception into details.
            if (exception == null)
            {
                return HandleEvent(eventId, args);
            }
            return OfficeAddinEventHelper.HandleException(eventId, exception, args);
        }

        public static DialogResult HandleEvent(OfficeAddinEventId eventId, params object[] args)
        {
            return OfficeAddinEventHelper.HandleEvent(eventId, args, true);
        }

        public static DialogResult HandleEvent(OfficeAddinEventId eventId, object[] args, bool showMessageBox)
        {
            return OfficeAddinEventHelper.HandleEvent(eventId, args, null, showMessageBox, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult HandleEvent(OfficeAddinEventId eventId, bool userVisible)
        {
            // userVisible is passed through as showMessageBox, with no format args.
            return OfficeAddinEventHelper.HandleEvent(eventId, Array.Empty<object>(), userVisible);
        }

        public static DialogResult HandleEvent(OfficeAddinEventId eventId, object[] args, string details, bool showMessageBox, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return OfficeAddinEventHelper.HandleEvent(null, eventId, args, details, showMessageBox, buttons, defaultButton, null);
        }

        public static DialogResult HandleEvent(IWin32Window owner, OfficeAddinEventId eventId, object[] args, string details, bool showMessageBox, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1, Action detailsAction = null)
        {
            return OfficeAddinEventHelper.HandleEvent(owner, eventId, null, args, details, showMessageBox, buttons, defaultButton, detailsAction);
        }

        /// <summary>
        /// The attribute's severity drives both logging and the dialog. The result stays
        /// DialogResult.OK whenever no box appears: showMessageBox is false, the event is
        /// Information, or the severity matches no case of the switch.
        /// </summary>
        public static DialogResult HandleEvent(IWin32Window owner, OfficeAddinEventId eventId, string customMessageText, object[] args, string details, bool showMessageBox, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1, Action detailsAction = null)
        {
            OfficeAddinEventIdAttribute eventIdAttribute;
            string eventMessageText;
            // Throws before anything is logged or shown if the id has no attribute.
            GetEventDetails(eventId, args, ref details, out eventIdAttribute, out eventMessageText);

            DialogResult result = DialogResult.OK;
            string message = customMessageText ?? eventMessageText;

            // log the event if the event log level is the same or higher than the event log level for this event
            if ((int)eventIdAttribute.EventType >= (int)OfficeAddinSettings.SettingEventLogLevel)
            {
                // Details are appended after a blank line only when they hold non-whitespace text.
                // For example, "Save failed" with details "IOException: ..." becomes "Save
                // failed\n\nIOException: ...".
                string messageLog = message;
                if (!string.IsNullOrWhiteSpace(details))
                {
                    messageLog += string.Format("\n\n{0}", details);
                }
                EventLogEntryType eventLogEntryType = ConvertToEventLogEntryType(eventIdAttribute.EventType);
                // The numeric value of the event id is reused as the event log entry id.
                EventLogHelper.WriteEntry("galvato", messageLog, eventLogEntryType, (uint)eventId);
                OfficeAddinLogger.LogEvent(eventMessageText, details, eventId, eventLogEntryType);
            }

            // show the message box if requested to do so
            if (showMessageBox)
            {
                // show information or error dialog
                switch (eventIdAttribute.EventType)
                {
                    // Information events never open a box, even when showMessageBox is true; they
                    // can only be logged.
                    case OfficeAddinEventType.Information:
                        break;

                    case OfficeAddinEventType.Error:
                        // Without a detailsAction, a standard box is shown with the Hand icon and
                        // honours defaultButton. The DetailedMessageBox path, which adds a
                        // translated details button, does not receive defaultButton.
                        if (detailsAction == null)
                        {
                            result = MessageBox.Show(message, "galvato", buttons, MessageBoxIcon.Hand, defaultButton);
                        }
                        else
                        {
                            result = DetailedMessageBox.Show(message, "galvato", buttons, MessageBoxIcon.Hand, OfficeAddinTranslator.GetTranslation("System.ButtonDetails"), detailsAction);
                        }
                        break;

                    case OfficeAddinEventType.Exception:
                        // Exception events always use DetailedMessageBox with the details text
                        // itself, normally the formatted exception, behind a translated button.
                        // detailsAction and defaultButton are ignored here.
                        result = DetailedMessageBox.Show(message, "galvato", buttons, details, MessageBoxIcon.Hand, OfficeAddinTranslator.GetTranslation("System.ButtonException"));
                        break;

                    case OfficeAddinEventType.Warning:
                        // Same choice as Error, but with the Exclamation icon.
                        if (detailsAction == null)
                        {
                            result = MessageBox.Show(message, "galvato", buttons, MessageBoxIcon.Exclamation, defaultButton);
                        }
                        else
                        {
                            result = DetailedMessageBox.Show(message, "galvato", buttons, MessageBoxIcon.Exclamation, OfficeAddinTranslator.GetTranslation("System.ButtonDetails"), detailsAction);
                        }
                        break;
                }
            }

            return result;
        }

        public static DialogResult HandleException(OfficeAddinEventId eventId, Exception exc, params object[] parameters)
        {
            // The parameters become translation args, and a box is shown.
            return OfficeAddinEventHelper.HandleException(eventId, exc, parameters, true);
        }

        /// <summary>
        /// The event is logged either way; the box is shown only when it is to be reported and
        /// visible to the user.
        /// </summary>
        public static DialogResult HandleException(OfficeAddinEventId eventId, Exception ex, bool report = true, bool userVisible = true)
        {
            // A box needs both flags. For example, report true with userVisible false only logs,
            // and only if the log level allows it.
            return OfficeAddinEventHelper.HandleException(eventId, ex, Array.Empty<object>(), report && userVisible);
        }

        public static DialogResult HandleException(OfficeAddinEventId eventId, Exception ex, object[] args, bool showMessageBox)
        {
            // The formatted exception becomes details, so it follows the message in the log and
            // sits behind the exception button in the box.
            return OfficeAddinEventHelper.HandleEvent(eventId, args, OfficeAddinSystemInfo.FormatException(ex), showMessageBox, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult HandleServerError(string messageText, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // The server text becomes the message verbatim through GetEventDetails, and a box is
            // always requested.
            return OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemErrorServerMessage, Array.Empty<object>(), messageText, true, buttons, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult HandleServerWarning(string messageText, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Same route as HandleServerError, but the id's attribute decides the severity.
            return OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningServerMessage, Array.Empty<object>(), messageText, true, buttons, MessageBoxDefaultButton.Button1);
        }

        //
        // helper methods
        //

        private static EventLogEntryType ConvertToEventLogEntryType(OfficeAddinEventType eventType)
        {
            // Exception folds into Error for the event log. Information and any other value map to
            // Information.
            switch (eventType)
            {
                case OfficeAddinEventType.Warning:
                    return EventLogEntryType.Warning;
                case OfficeAddinEventType.Error:
                case OfficeAddinEventType.Exception:
                    return EventLogEntryType.Error;
                default:
                    return EventLogEntryType.Information;
            }
        }

        /// <summary>
        /// Shared by HandleEvent and GetEventMessageText. For ordinary ids, args go to the
        /// translator together with the alias, and details are left unchanged.
        /// </summary>
        private static void GetEventDetails(OfficeAddinEventId eventId, object[] args, ref string details, out OfficeAddinEventIdAttribute attribute, out string messageText)
        {
            attribute = eventId.GetAttribute<OfficeAddinEventIdAttribute>();
            if (attribute == null)
            {
                throw new InvalidOperationException("The specified EventId is missing the required attribute.");
            }

            // if it is an error message by server or client, use the supplied messages
            if (eventId == OfficeAddinEventId.SystemErrorServerMessage || eventId == OfficeAddinEventId.SystemWarningServerMessage || eventId == OfficeAddinEventId.SystemErrorClientMessage)
            {
                // For the server and client message events the details string is the message; when
                // args are supplied it is the format and args fill it.
                // Details are cleared so the text is not logged twice.
                messageText = (args == null || args.Length == 0) ? details : string.Format(details, args);
                details = null;
                return;
            }

            // build message text
            messageText = OfficeAddinTranslator.GetTranslation(attribute.TranslationAlias, args);
        }
    }

    //
    // attributes
    //

    internal class OfficeAddinEventIdAttribute : Attribute
    {
        private readonly OfficeAddinEventType _eventType;

        private readonly string _translationAlias;

        public OfficeAddinEventIdAttribute(string translationAlias, OfficeAddinEventType eventType)
        {
            // A null, empty or whitespace alias is rejected, so every constructed attribute
            // carries an alias that CheckEvents can look up.
            if (string.IsNullOrWhiteSpace(translationAlias))
            {
                throw new ArgumentNullException(nameof(translationAlias));
            }

            this._eventType = eventType;
            this._translationAlias = translationAlias;
        }

        public OfficeAddinEventType EventType => this._eventType;

        public string TranslationAlias => this._translationAlias;
    }

    public class OfficeAddinHostEventInfoAttribute : Attribute
    {
        /// <summary>
        /// Stored exactly as passed, without the validation that OfficeAddinEventIdAttribute
        /// applies.
        /// </summary>
        public string Id;

        public OfficeAddinHostEventInfoAttribute(string id)
        {
            this.Id = id;
        }
    }
}
