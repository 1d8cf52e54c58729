/*
 * Reports whether the active document has a bookmark named by the "name" setting, using the Run
 * cache level.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
public class WordHasBookmarkAction(string id) : ConfigurableHostAction(id)
{
  // Public Properties

  public string BookmarkName { get; set; }

  // ConfigurableHostAction Members

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

  protected override bool DoExecute(bool pressed)
  {
    return OfficeAddin.WordDispatcher.BookmarkExists(BookmarkName);
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    // Without a "name" setting BookmarkName is null, and BookmarkExists receives null.
    BookmarkName = settings.GetStringSetting("name", null);
  }
}
