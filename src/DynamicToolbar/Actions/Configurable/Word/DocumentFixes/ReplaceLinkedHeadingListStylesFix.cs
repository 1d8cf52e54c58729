/*
 * List-style fix whose nine levels default to the built-in Heading 1 to Heading 9 styles, each of
 * which a levelN setting can still override.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    public class ReplaceLinkedHeadingListStylesFix : ReplaceLinkedListStylesFix
    {
        protected override void InitializeLevels()
        {
            // Sets the list back to nine null entries first, so the indexes assigned below exist.
            base.InitializeLevels();
            for (var i = 0; i < 9; i++)
            {
                _levels[i] = $"@Heading{i + 1}";
            }
        }
    }
}
