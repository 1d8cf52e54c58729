/*
 * Base for Word actions that act on the shapes whose names match a configured name. DoExecute
 * looks the shapes up through the Word dispatcher and hands the resulting array, together with the
 * pressed flag, to the subclass.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using Shape = Microsoft.Office.Interop.Word.Shape;

    public abstract class WordShapeAction : ConfigurableHostAction
    {
        protected WordShapeAction(string id) : base(id) { }

        public string Name { get; set; }

        /// <summary>
        /// Defaults to a prefix match, so a name of "Logo" also finds "Logo 2"; the "textmatch"
        /// setting can choose another mode.
        /// </summary>
        public TextMatch TextMatch { get; set; } = TextMatch.StartsWith;

        protected abstract bool DoExecuteShapeAction(Shape[] shapes, bool pressed);

        protected override bool DoExecute(bool pressed)
        {
            var shapes = this.OfficeAddin.WordDispatcher.GetShapesByName(this.Name, this.TextMatch);
            return DoExecuteShapeAction(shapes, pressed);
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        /// <summary>
        /// Subclasses that override LoadSettings must call this method to get Name and TextMatch.
        /// </summary>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name", null);
            this.TextMatch = settings.GetEnumSetting("textmatch", this.TextMatch);
        }
    }
}
