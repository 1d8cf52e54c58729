/*
 * Defines the custom window messages the add-in posts to itself and maps an incoming message
 * number back to its definition. Each static instance registers its string id with Windows when
 * the type initializes. FromNumber builds a number-to-instance map on first use by reflecting over
 * those static fields. Adding a message therefore needs a const id and a matching public static
 * field.
 */
using AddinExpress.MSO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace galvato.MicrosoftOfficeAddin
{
    [DebuggerDisplay("{Id} ({Number})")]
    internal sealed class OfficeAddinMessage
    {
        #region Constants

        /// <summary>
        /// The ids are constants so they can serve as switch case labels when a message is
        /// dispatched.
        /// </summary>
        public const string MessageIdClearClipboard = "galvato.ClearClipboard";
        public const string MessageIdDynamicToolbarExecuteAction = "galvato.DynamicToolbar.ExecuteAction";
        public const string MessageIdDynamicToolbarSystemEvent = "galvato.DynamicToolbar.SystemEvent";
        public const string MessageIdFocusContentArea = "galvato.FocusContentArea";
        public const string MessageIdHandleRestartRequired = "galvato.HandleRestartRequired";
        public const string MessageIdHandleRestartRequiredComplete = "galvato.HandleRestartRequiredComplete";
        public const string MessageIdHandleTaskException = "galvato.HandleTaskException";
        public const string MessageIdPowerPointUpdateProofingLanguage = "galvato.PowerPointUpdateProofingLanguage";
        public const string MessageIdRemoveTempDirectory = "galvato.RemoveTempDirectory";
        public const string MessageIdUpdateRibbonControl = "galvato.UpdateRibbonControl";
        public const string MessageIdUpdateState = "galvato.UpdateState";
        public const string MessageIdUpdateStateFull = "galvato.UpdateStateFull";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Built on the first lookup, by which point the static instance fields below are already
        /// initialized.
        /// </summary>
        private static Dictionary<int, OfficeAddinMessage> _messageMapper;

        #endregion Fields

        #region Constructors

        private OfficeAddinMessage(string messageId)
        {
            Id = messageId;
            // RegisterWindowMessage returns the same number for the same string to every caller in
            // the session. This lets the sender and this process agree on a number without sharing
            // a fixed value.
            Number = galvato.PInvoke.User32.RegisterWindowMessage(messageId);
        }

        #endregion Constructors

        #region Properties

        public string Id { get; private set; }
        public int Number { get; private set; }

        #endregion Properties

        #region Methods

        public static OfficeAddinMessage FromNumber(int message)
        {
            // Lookup is by registered number; an unknown number returns null rather than throwing.
            InitializeMessageMapper();

            if (_messageMapper.ContainsKey(message))
            {
                return _messageMapper[message];
            }
            return null;
        }

        private static void InitializeMessageMapper()
        {
            if (_messageMapper == null)
            {
                _messageMapper = new Dictionary<int, OfficeAddinMessage>();

                Type thisType = typeof(OfficeAddinMessage);
                // GetFields with no flags returns public fields, which covers the static readonly
                // instances below; the private map field is also excluded by its type.
                foreach (FieldInfo field in thisType.GetFields())
                {
                    if (field.FieldType == thisType)
                    {
                        OfficeAddinMessage message = field.GetValue(null) as OfficeAddinMessage;
                        if (message != null)
                        {
                            // Add throws if two instances share a number, which happens only if
                            // two fields use the same id.
                            _messageMapper.Add(message.Number, message);
                        }
                    }
                }
            }
        }

        #endregion Methods

        #region Instances

        /// <summary>
        /// Static initializers run in textual order before any static method can run, so every
        /// instance is registered before the map is built.
        /// </summary>
        public static readonly OfficeAddinMessage ClearClipboard =
            new OfficeAddinMessage(MessageIdClearClipboard);

        public static readonly OfficeAddinMessage DynamicToolbarExecuteAction =
            new OfficeAddinMessage(MessageIdDynamicToolbarExecuteAction);

        public static readonly OfficeAddinMessage DynamicToolbarSystemEvent =
            new OfficeAddinMessage(MessageIdDynamicToolbarSystemEvent);

        public static readonly OfficeAddinMessage FocusContentArea =
            new OfficeAddinMessage(MessageIdFocusContentArea);

        public static readonly OfficeAddinMessage HandleRestartRequired =
            new OfficeAddinMessage(MessageIdHandleRestartRequired);

        public static readonly OfficeAddinMessage HandleRestartRequiredComplete =
            new OfficeAddinMessage(MessageIdHandleRestartRequiredComplete);

        public static readonly OfficeAddinMessage HandleTaskException =
            new OfficeAddinMessage(MessageIdHandleTaskException);

        public static readonly OfficeAddinMessage PowerPointUpdateProofingLanguage =
            new OfficeAddinMessage(MessageIdPowerPointUpdateProofingLanguage);

        public static readonly OfficeAddinMessage RemoveTempDirectory =
            new OfficeAddinMessage(MessageIdRemoveTempDirectory);

        public static readonly OfficeAddinMessage UpdateRibbonControl =
            new OfficeAddinMessage(MessageIdUpdateRibbonControl);

        public static readonly OfficeAddinMessage UpdateState =
            new OfficeAddinMessage(MessageIdUpdateState);

        public static readonly OfficeAddinMessage UpdateStateFull =
            new OfficeAddinMessage(MessageIdUpdateStateFull);

        #endregion Instances
    }
}
