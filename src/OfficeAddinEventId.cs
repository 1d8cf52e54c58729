using System;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Document Studio Office Add-in Event ID enum
    /// </summary>
    /// <remarks>
    /// When showing the event ID to the user for reference to its meaning, simply show the numeric value instead
    /// of multiple translations containing the underlying meaning. The meaning can be described in a settings tooltip.
    /// Apply the <see cref="OfficeAddinEventIdAttribute"/> with the known and definitive path/name for each numeric
    /// ID so we can say what it means for the benefit of detailed event ID reporting and support.
    /// </remarks>
    public enum OfficeAddinEventId
    {
        /// <summary>
        /// Generic debug information.
        /// </summary>
        [OfficeAddinEventId("Debug.InformationGeneric", OfficeAddinEventType.Information)]
        DebugInformationGeneric = 19000,

        /// <summary>
        /// An exception occurred while logging in (certify).
        /// </summary>
        [OfficeAddinEventId("Debug.ExceptionLogonCertify", OfficeAddinEventType.Exception)]
        DebugExceptionLogonCertify = 19300,

        /// <summary>
        /// An exception occurred while logging in (single sign-on).
        /// </summary>
        [OfficeAddinEventId("Debug.ExceptionLogonSingleSignOn", OfficeAddinEventType.Exception)]
        DebugExceptionLogonSingleSignOn = 19301,

        /// <summary>
        /// An exception occurred while logging in (token).
        /// </summary>
        [OfficeAddinEventId("Debug.ExceptionLogonToken", OfficeAddinEventType.Exception)]
        DebugExceptionLogonToken = 19302,

        /// <summary>
        /// A custom action is defined multiple times.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorDuplicateAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorDuplicateAction = 11200,

        /// <summary>
        /// Action=RunMacro does not contain the required parameters.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorRunMacroMissingParameters", OfficeAddinEventType.Error)]
        DynamicToolbarErrorRunMacroMissingParameters = 11201,

        /// <summary>
        /// An action is referred to that is not known.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorUnknownAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorUnknownAction = 11202,

        /// <summary>
        /// One or more actions are referred to that are not known.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorUnknownActions", OfficeAddinEventType.Error)]
        DynamicToolbarErrorUnknownActions = 11203,

        /// <summary>
        /// One or more event names were not recognised.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorUnknownEvent", OfficeAddinEventType.Error)]
        DynamicToolbarErrorUnknownEvent = 11204,

        /// <summary>
        /// A system action was assigned within the toolbar configuration that does not exist.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorUnknownSystemAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorUnknownSystemAction = 11205,

        /// <summary>
        /// One or more variables are referred to that are not known.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorUnknownVariables", OfficeAddinEventType.Error)]
        DynamicToolbarErrorUnknownVariables = 11206,

        /// <summary>
        /// A system action is defined multiple times.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorDuplicateSystemAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorDuplicateSystemAction = 11207,

        /// <summary>
        /// The provided control action is not valid.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorInvalidControlAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorInvalidControlAction = 11208,

        /// <summary>
        /// The provided string-shorthand action is not valid.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorInvalidShorthandAction", OfficeAddinEventType.Error)]
        DynamicToolbarErrorInvalidShorthandAction = 11209,

        /// <summary>
        /// The macro specified by Action=RunMacro can't be found.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorRunMacroNotFound", OfficeAddinEventType.Error)]
        DynamicToolbarErrorRunMacroNotFound = 11210,

        /// <summary>
        /// A parameter specified for an action is not valid.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ErrorInvalidParameter", OfficeAddinEventType.Error)]
        DynamicToolbarErrorInvalidParameter = 11211,

        /// <summary>
        /// An unhandled exception occurred while processing the request to execute an action.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionExecuteActionUnhandled", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionExecuteActionUnhandled = 11300,

        /// <summary>
        /// An exception occurred while loading the toolbar configuration.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionLoadConfig", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionLoadConfig = 11301,

        /// <summary>
        /// The call for RunMacro failed and threw an exception.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionRunMacro", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionRunMacro = 11302,

        /// <summary>
        /// The forced toolbar update failed.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionForceUpdate", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionForceUpdate = 11303,

        /// <summary>
        /// An exception occurred while creating a system action.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionCreatingSystemAction", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionCreatingSystemAction = 11304,

        /// <summary>
        /// An exception occurred while executing an action on a toolbar item.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionExecuteAction", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionExecuteAction = 11305,

        /// <summary>
        /// An unhandled exception occurred while executing an action and then again while updating the controls.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.ExceptionExecuteActionUnhandledUpdateControls", OfficeAddinEventType.Exception)]
        DynamicToolbarExceptionExecuteActionUnhandledUpdateControls = 11306,

        /// <summary>
        /// The toolbar definition was updated.
        /// </summary>
        [OfficeAddinEventId("DynamicToolbar.InformationDefinitionUpdated", OfficeAddinEventType.Information)]
        DynamicToolbarInformationDefinitionUpdated = 11000,

        /// <summary>
        /// A low quality warning was raised for an image selection.
        /// </summary>
        [OfficeAddinEventId("ImageSelection.WarningLowQualityWarning", OfficeAddinEventType.Warning)]
        ClientFeatureWarningImageSelectionLowQualityWarning = 14100,

        /// <summary>
        /// A remote dialog exceeded the file size.
        /// </summary>
        [OfficeAddinEventId("RemoteDialog.WarningFileSizeExceeded", OfficeAddinEventType.Warning)]
        RemoteDialogWarningFileSizeExceeded = 13100,

        /// <summary>
        /// An exception while running a macro was resolved by reloading the add-ins.
        /// </summary>
        [OfficeAddinEventId("Office.Word.WarningRunMacroExceptionResolvedByReloadAddins", OfficeAddinEventType.Warning)]
        OfficeWordWarningRunMacroExceptionResolvedByReloadAddins = 12100,

        /// <summary>
        /// Outlook is in offline mode.
        /// </summary>
        [OfficeAddinEventId("Office.Outlook.WarningOfflineMode", OfficeAddinEventType.Warning)]
        OfficeOutlookWarningOfflineMode = 12101,

        /// <summary>
        /// An exception occurred while setting the document options for modifying the document.
        /// </summary>
        [OfficeAddinEventId("Office.Word.ExceptionSetDocumentOptionsModifyDocument", OfficeAddinEventType.Exception)]
        OfficeWordExceptionSetDocumentOptionsModifyDocument = 12300,

        /// <summary>
        /// An exception occurred while setting the document options for printing.
        /// </summary>
        [OfficeAddinEventId("Office.Word.ExceptionSetDocumentOptionsPrint", OfficeAddinEventType.Exception)]
        OfficeWordExceptionSetDocumentOptionsPrint = 12301,

        /// <summary>
        /// The presentation cannot be modified.
        /// </summary>
        [OfficeAddinEventId("Office.PowerPoint.ExceptionPresentationCannotBeModified", OfficeAddinEventType.Exception)]
        OfficePowerPointExceptionPresentationCannotBeModified = 12302,

        /// <summary>
        /// An exception occurred while getting the SMTP address.
        /// </summary>
        [OfficeAddinEventId("Office.Outlook.ExceptionGetSmtpAddress", OfficeAddinEventType.Exception)]
        OfficeOutlookExceptionGetSmtpAddress = 12303,

        /// <summary>
        /// A new document has been started.
        /// </summary>
        [OfficeAddinEventId("System.InformationNewDocument", OfficeAddinEventType.Information)]
        SystemInformationNewDocument = 10000,

        /// <summary>
        /// A document has been inserted.
        /// </summary>
        [OfficeAddinEventId("System.InformationInsertDocument", OfficeAddinEventType.Information)]
        SystemInformationInsertDocument = 10001,

        /// <summary>
        /// A connection exception occurred sending a request to the platform server.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionConnection", OfficeAddinEventType.Exception)]
        SystemExceptionConnection = 10300,

        /// <summary>
        /// An exception occurred while executing a command.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionExecutingCommand", OfficeAddinEventType.Exception)]
        SystemExceptionExecutingCommand = 10301,

        /// <summary>
        /// An unknown exception occurred.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionUnknown", OfficeAddinEventType.Exception)]
        SystemExceptionUnknown = 10302,

        /// <summary>
        /// An exception occurred while saving a file.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionSavingFile", OfficeAddinEventType.Exception)]
        SystemExceptionSavingFile = 10303,

        /// <summary>
        /// An exception occurred while loading the repository.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionLoadingRepository", OfficeAddinEventType.Exception)]
        SystemExceptionLoadingRepository = 10304,

        /// <summary>
        /// A timeout occurred.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionTimeout", OfficeAddinEventType.Exception)]
        SystemExceptionTimeout = 10305,

        /// <summary>
        /// A generic platform exception occurred.
        /// </summary>
        [OfficeAddinEventId("System.ExceptionPlatformGeneric", OfficeAddinEventType.Exception)]
        SystemExceptionPlatformGeneric = 10306,

        /// <summary>
        /// The server returned an error message.
        /// </summary>
        [OfficeAddinEventId("System.ErrorServerMessage", OfficeAddinEventType.Error)]
        SystemErrorServerMessage = 10200,

        /// <summary>
        /// The certificate is not valid.
        /// </summary>
        [OfficeAddinEventId("System.ErrorInvalidCertificate", OfficeAddinEventType.Error)]
        SystemErrorInvalidCertificate = 10201,

        /// <summary>
        /// The hash of the received file bytes does not match.
        /// </summary>
        [OfficeAddinEventId("System.ErrorReceivedFileByteArrayHashMismatch", OfficeAddinEventType.Error)]
        SystemErrorReceivedFileByteArrayHashMismatch = 10202,

        /// <summary>
        /// The hash of the received file on disk does not match.
        /// </summary>
        [OfficeAddinEventId("System.ErrorReceivedFileDiskHashMismatch", OfficeAddinEventType.Error)]
        SystemErrorReceivedFileDiskHashMismatch = 10203,

        /// <summary>
        /// The saved repository is zeroed out.
        /// </summary>
        [OfficeAddinEventId("System.ErrorSavedRepositoryIsZeroedOut", OfficeAddinEventType.Error)]
        SystemErrorSavedRepositoryIsZeroedOut = 10204,

        /// <summary>
        /// The client reported an error message.
        /// </summary>
        [OfficeAddinEventId("System.ErrorClientMessage", OfficeAddinEventType.Error)]
        SystemErrorClientMessage = 10205,

        /// <summary>
        /// A feature is unavailable.
        /// </summary>
        [OfficeAddinEventId("System.WarningFeatureUnavailable", OfficeAddinEventType.Warning)]
        SystemWarningFeatureUnavailable = 10100,

        /// <summary>
        /// A restart is required.
        /// </summary>
        [OfficeAddinEventId("System.WarningRestartRequired", OfficeAddinEventType.Warning)]
        SystemWarningRestartRequired = 10101,

        /// <summary>
        /// Could not connect to the server on first run.
        /// </summary>
        [OfficeAddinEventId("FirstRun.WarningConnection", OfficeAddinEventType.Warning)]
        SystemWarningFirstRunConnection = 10102,

        /// <summary>
        /// The server returned a warning message.
        /// </summary>
        [OfficeAddinEventId("System.WarningServerMessage", OfficeAddinEventType.Warning)]
        SystemWarningServerMessage = 10103,

        /// <summary>
        /// The received file byte array is empty.
        /// </summary>
        [OfficeAddinEventId("System.WarningReceivedFileByteArrayEmpty", OfficeAddinEventType.Warning)]
        SystemWarningReceivedFileByteArrayEmpty = 10104,

        /// <summary>
        /// The received file byte array is zeroed out.
        /// </summary>
        [OfficeAddinEventId("System.WarningReceivedFileByteArrayZeroedOut", OfficeAddinEventType.Warning)]
        SystemWarningReceivedFileByteArrayZeroedOut = 10105,
    }
}
