/*
 * Holds settings for a control that refers to a built-in command by number. It reads the commandid
 * and executeaction attributes from an XML element, on top of the base Id. Loading happens during
 * construction, through the base constructor's call to LoadXml.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal class BuiltInControlSettings : DynamicControlSettings, IExecuteAction
    {
        #region Constructors

        public BuiltInControlSettings() : this(element: null, culture: null)
        { }

        public BuiltInControlSettings(XmlElement element, CultureInfo culture) : base(element, culture)
        { }

        #endregion Constructors

        #region Properties

        public int CommandId { get; set; }
        public string ExecuteAction { get; set; }

        #endregion Properties

        #region Methods

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            // An absent or non-integer commandid gives 0. With no element at all, LoadXml never
            // runs and CommandId also stays 0.
            CommandId = reader.GetIntSetting(name: "commandid", defaultValue: 0);
            ExecuteAction = reader.GetActionSetting(name: "executeaction", ActionType.Execute, registerReference: true);
        } 
        #endregion Methods
    }
}
