using galvato.MicrosoftOfficeAddin.DynamicToolbar.Options;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    /// <summary>
    /// This class enables querying options in the dynamic toolbar.
    /// The class makes it easier to interact with options which are either explicitely part of the XML schema because of their access frequency or which are built upon the general XML structure.
    /// </summary>
    public class DynamicToolbarOptions
    {
        /// <summary>
        /// The properties below do not cache anything. Every read repeats the lookup against this
        /// list and the client.
        /// </summary>
        private readonly DynamicToolbarClient _dynamicToolbar;
        private readonly List<DynamicToolbarOptionData> _options = new List<DynamicToolbarOptionData>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="dynamicToolbar">The dynamic toolbar client to use as foundation for this option features.</param>
        public DynamicToolbarOptions(DynamicToolbarClient dynamicToolbar)
        {
            _dynamicToolbar = dynamicToolbar;
        }

        #region Properties
        
        /// <summary>
        /// Option ID: ImageSelection.CheckQuality
        /// </summary>
        public bool ImageSelectionCheckQuality => GetOptionValue("ImageSelection.CheckQuality", true);

        /// <summary>
        /// Option ID: ImageSelection.CompressionLevel
        /// </summary>
        public int ImageSelectionCompressionLevel => GetOptionValue("ImageSelection.CompressionLevel", 70);

        /// <summary>
        /// Option ID: ImageSelection.Dpi
        /// </summary>
        public int ImageSelectionDpi => GetOptionValue("ImageSelection.Dpi", 150);

        /// <summary>
        /// Option ID: PowerPoint.InsertPictureMethod
        /// </summary>
        public galvato.MicrosoftOfficeAddin.DynamicToolbar.Options.PowerPointInsertPictureMethod PowerPointInsertPictureMethod => GetOptionValue("PowerPoint.InsertPictureMethod", PowerPointInsertPictureMethod.Default);

        /// <summary>
        /// Option ID: PowerPoint.InsertPictureUpscaleForPlaceholders
        /// </summary>
        public bool PowerPointInsertPictureUpscaleForPlaceholders => GetOptionValue("PowerPoint.InsertPictureUpscaleForPlaceholders", true);

        /// <summary>
        /// Option ID: System.DarkModeSupport
        /// </summary>
        public bool SystemDarkModeSupport => GetOptionValue("System.DarkModeSupport", true);

        /// <summary>
        /// Option ID: Word.InsertPictureFillSelectedShape
        /// </summary>
        public bool WordInsertPictureFillSelectedShape => GetOptionValue("Word.InsertPictureFillSelectedShape", false);

        /// <summary>
        /// Option ID: Word.ZoomPercentage
        /// </summary>
        public int WordZoomPercentage => GetOptionValue("Word.ZoomPercentage", -1);

        #endregion

        #region Methods
        
        /// <summary>
        /// Adds a new dynamic toolbar option to the collection, which can be retrieved with one of the GetOptionValue methods.
        /// </summary>
        /// <param name="id">The option ID which will be referenced when the value is retrieved with GetOptionValue later.</param>
        /// <param name="value">The value of the option which will be returned when the value is retrieved with GetOptionValue later.</param>
        /// <param name="enabledAction">The enabled action: Only when the enabled action is positively confirmed (via the API function DynamicToolbarClient.ExecuteActionValue) the value will be returned by GetOptionValue later.</param>
        public void Add(string id, string value, string enabledAction)
        {
            // Duplicate IDs are not rejected. Adding the same ID twice keeps both entries, and the
            // earlier one takes precedence whenever its enabled action is met.
            _options.Add(new DynamicToolbarOptionData(id, value, enabledAction));
        }

        /// <summary>
        /// Gets the boolean value of an option by its ID.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="defaultValue">The default value to return when no valid value is provided by the Dynamic Toolbar client.</param>
        /// <returns>Returns the boolean value.</returns>
        public bool GetOptionValue(string id, bool defaultValue)
        {
            // Only "True" or "False" in any casing are accepted. Any other text, or null, falls
            // back to the default.
            if (TryGetOptionValue(id, out var value))
                if (bool.TryParse(value, out bool boolValue))
                    return boolValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the integer value of an option by its ID.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="defaultValue">The default value to return when no valid value is provided by the Dynamic Toolbar client.</param>
        /// <returns>Returns the integer value.</returns>
        public int GetOptionValue(string id, int defaultValue)
        {
            // A matched but non-numeric value returns the default. No later duplicate entries are
            // tried, because the string lookup has already stopped at the first match.
            if (TryGetOptionValue(id, out var value))
                if (int.TryParse(value, out int intValue))
                    return intValue;

            return defaultValue;
        }

        /// <summary>
        /// Gets the string value of an option by its ID.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="defaultValue">The default value to return when no valid value is provided by the Dynamic Toolbar client.</param>
        /// <returns>Returns the string value.</returns>
        public string GetOptionValue(string id, string defaultValue)
        {
            // The stored value is returned as is, so an option added with a null value yields null
            // here rather than the default.
            if (TryGetOptionValue(id, out var value))
                return value;

            return defaultValue;
        }

        /// <summary>
        /// Gets the enumeration value of an option by its ID.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="defaultValue">The default value to return when no valid value is provided by the Dynamic Toolbar client.</param>
        /// <returns>Returns the enumeration value.</returns>
        public T GetOptionValue<T>(string id, T defaultValue) where T : struct
        {
            // Used for enum options such as PowerPointInsertPictureMethod. An unparsable value
            // falls back to defaultValue rather than throwing.
            if (TryGetOptionValue<T>(id, out var value))
                return value;

            return defaultValue;
        }

        /// <summary>
        /// Tries to get the string value of an option by its ID.<br/>
        /// This function will return false when an enabled action has been provided for this option and is not fullfilled.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="value">The variable which will get the string value.</param>
        /// <returns>Returns true if successful or false if no matching option could be found or the enabled action is not met.</returns>
        public bool TryGetOptionValue(string id, out string value)
        {
            value = null;

            // A blank or whitespace-only ID throws too, not just null. An empty ID is treated as a
            // caller error rather than a missing option.
            if (string.IsNullOrWhiteSpace(id))
                throw new ArgumentNullException(nameof(id));

            // Options are matched by ID ignoring case and checked in the order they were added.
            // The first one whose enabled action is empty or confirmed wins, so a later duplicate
            // acts only as a fallback.
            foreach (DynamicToolbarOptionData option in _options.Where(o => o.Id.Equals(id, StringComparison.OrdinalIgnoreCase)))
            {
                // The enabled action is evaluated on every lookup, not cached. Each property read
                // can call the toolbar client again and may get a different answer.
                if (string.IsNullOrWhiteSpace(option.EnabledAction) || _dynamicToolbar.ExecuteActionValue(option.EnabledAction, true))
                {
                    value = option.Value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to get the enumeration value of an option by its ID.<br/>
        /// This function will return false when an enabled action has been provided for this option and is not fullfilled.
        /// </summary>
        /// <param name="id">The ID of the option.</param>
        /// <param name="value">The variable which will get the enumeration value.</param>
        /// <returns>Returns true if successful or false if no matching option could be found, the value could not be converted or the enabled action is not met.</returns>
        public bool TryGetOptionValue<T>(string id, out T value) where T : struct
        {
            // On any failure the out value stays default(T). Callers should rely on the return
            // value and not on value.
            value = default;

            // Enum.TryParse ignores case and also accepts numeric text, even for numbers that are
            // not defined members. T must be an enum type, or Enum.TryParse throws
            // ArgumentException.
            if (TryGetOptionValue(id, out var stringValue))
                return Enum.TryParse(stringValue, true, out value);

            return false;
        }
        #endregion
    }
}
