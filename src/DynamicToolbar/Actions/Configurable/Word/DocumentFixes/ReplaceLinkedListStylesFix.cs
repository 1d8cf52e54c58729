/*
 * Relinks the nine levels of a Word list style to paragraph styles. LoadSettings fills one entry
 * per level from the settings "level1" to "level9". Apply, when the named style is a list style,
 * sets each level's linked style to the resolved style name.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Word;

    public class ReplaceLinkedListStylesFix : DocumentFix
    {
        /// <summary>
        /// Holds exactly nine entries after InitializeLevels; index 0 stands for list level 1.
        /// </summary>
        protected readonly List<string> _levels = new List<string>();

        public string StyleName { get; set; }

        public override void Apply(OfficeAddin officeAddin)
        {
            var style = officeAddin.WordDispatcher.GetStyle(StyleName);
            if (style == null)
            {
                return;
            }

            // A style of any other type is left untouched.
            if (style.Type == WdStyleType.wdStyleTypeList)
            {
                for (var i = 0; i < 9; i++)
                {
                    // An entry of "#" leaves that level's current link as it is.
                    if (!string.Equals(_levels[i], "#"))
                    {
                        var linkedStyleName = officeAddin.WordDispatcher.ResolveStyleName(_levels[i]);
                        // Word list levels are numbered from 1, hence i + 1.
                        style.ListTemplate.ListLevels[(i + 1)].LinkedStyle = linkedStyleName;
                    }
                }
            }
        }

        protected virtual void InitializeLevels()
        {
            _levels.Clear();
            for (var i = 0; i < 9; i++)
            {
                _levels.Add(null);
            }
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Must run before the loop, which reads and overwrites existing indexes. A subclass
            // override supplies the defaults that absent settings keep.
            InitializeLevels();
            StyleName = settings.GetStringSetting("stylename", null);
            for (var i = 0; i < 9; i++)
            {
                _levels[i] = settings.GetStringSetting($"level{i + 1}", _levels[i]);
            }
        }
    }
}
