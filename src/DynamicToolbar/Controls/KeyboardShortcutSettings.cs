/*
 * Reads a keyboard shortcut's settings: an enabled flag, enabled and execute actions, and a
 * shortcut text that can be localized per culture. Action attributes go through the reader's
 * action processing with registerReference true; absent ones stay null.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class KeyboardShortcutSettings : DynamicControlSettings, IEnabledAction, IExecuteAction
    {
        #region Constructors

        public KeyboardShortcutSettings() : this(element: null, culture: null)
        { }

        public KeyboardShortcutSettings(XmlElement element, CultureInfo culture) : base(element, culture)
        { }

        #endregion Constructors

        #region Properties

        public bool Enabled { get; set; }
        public string EnabledAction { get; set; }
        public string ExecuteAction { get; set; }
        public string ShortcutText { get; set; }

        #endregion Properties

        #region Methods

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // Defaults to true when the attribute is absent, but a shortcut built without an
            // element keeps false because LoadXml never runs.
            Enabled = reader.GetBoolSetting(name: "enabled", defaultValue: true);
            EnabledAction = reader.GetActionSetting(name: "enabledaction", ActionType.Enabled, registerReference: true);
            ExecuteAction = reader.GetActionSetting(name: "executeaction", ActionType.Execute, registerReference: true);
            // A child shortcuttext element matching the culture chain wins over the attribute of
            // the same name.
            ShortcutText = reader.GetLocalizedSetting(name: "shortcuttext", defaultValue: null);
        }

        #endregion Methods
    }
}
