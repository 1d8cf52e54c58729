/*
 * Base for ribbon controls placed inside a parent container. It keeps the parent id, placement
 * hints and visibility, and builds the control id from the parent id and the subclass's control
 * type. Subclasses supply GetControlType and may override GetControlAction to change the scoping.
 * ContainerControlId is assigned only after base construction, and so after LoadXml has run.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System;
using System.Globalization;
using System.Xml;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Controls
{
    internal abstract class RibbonContainerSettings : RibbonControlSettings, IVisibleAction
    {
        #region Constructors

        public RibbonContainerSettings(string ribbonId, string containerControlId) : this(ribbonId, containerControlId, element: null, culture: null)
        { }

        public RibbonContainerSettings(string ribbonId, string containerControlId, XmlElement element, CultureInfo culture) : base(ribbonId, element, culture)
        {
            // Empty as well as null container ids throw, since the default id is built from this
            // value.
            if (string.IsNullOrEmpty(containerControlId))
                throw new ArgumentNullException(nameof(containerControlId));

            ContainerControlId = containerControlId;
        }

        #endregion Constructors

        #region Properties

        public string ContainerControlId { get; private set; }
        /// <summary>
        /// True only when the element carries a visible attribute. This lets callers tell an
        /// explicit value from Visible's default of true.
        /// </summary>
        public bool HasVisible { get; private set; }
        public string InsertAfter { get; set; }
        public string InsertBefore { get; set; }
        public bool Visible { get; set; }
        public string VisibleAction { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// By default the id is scoped to the parent. For example, container "galvato_tab1" and
        /// type "Group" give "galvato_tab1_Group", which repeats for every sibling of the same
        /// type.
        /// </summary>
        protected virtual string GetControlAction(out bool includeParent)
        {
            includeParent = true;
            return GetControlType();
        }

        /// <summary>
        /// Returns the fixed type word that each concrete container appends to the parent id.
        /// </summary>
        protected abstract string GetControlType();

        protected override string GetControlIdInternal()
        {
            // For example, a separator in "galvato_group1" gives "galvato_group1_Separator". A
            // button with ExecuteAction "Print" turns off includeParent and gives
            // "galvato_ButtonPrint".
            string action = GetControlAction(out bool includeParent);
            if (includeParent)
                return ContainerControlId + "_" + action;

            return $"galvato_{action}";
        }

        protected override void LoadXml(XmlSettingsReader reader)
        {
            base.LoadXml(reader);

            if (reader == null)
                return;

            HasVisible = reader.HasSetting("visible");
            InsertAfter = reader.GetStringSetting(name: "insertafter", defaultValue: null);
            InsertBefore = reader.GetStringSetting(name: "insertbefore", defaultValue: null);
            Visible = reader.GetBoolSetting(name: "visible", defaultValue: true);
            VisibleAction = reader.GetActionSetting(name: "visibleaction", ActionType.Visible, registerReference: true);
        }

        #endregion Methods
    }
}
