/*
 * Shows or hides each Word shape whose name matches the configured name and match mode. With
 * UsePressed, the toggle's pressed state decides visibility; otherwise the fixed Visible setting
 * does.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using Shape = Microsoft.Office.Interop.Word.Shape;

    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordSetShapeVisibilityAction : WordShapeAction
    {
        public WordSetShapeVisibilityAction(string id) : base(id) { }

        public bool UsePressed { get; set; }

        public bool Visible { get; set; } = true;

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        protected override bool DoExecuteShapeAction(Shape[] shapes, bool pressed)
        {
            foreach (var shape in shapes)
            {
                // The dispatcher converts the bool to Office's tri-state value. When no shape
                // matches, the loop does nothing and the action still returns true.
                shape.Visible = this.OfficeAddin.WordDispatcher.BoolToOfficeBool(UsePressed ? pressed : Visible);
            }

            return true;
        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // The base call reads "name" and "textmatch" first.
            base.LoadSettings(settings);
            this.UsePressed = settings.GetBoolSetting("usepressed", UsePressed);
            this.Visible = settings.GetBoolSetting("visible", Visible);
        }
    }
}
