/*
 * Reports whether the active document has a style named by the "name" setting, which is true when
 * GetStyle returns a non-null style. Its result uses the Document cache level, unlike the Run
 * level of the bookmark and shape checks.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
public class WordHasStyleAction(string id) : ConfigurableHostAction(id)
{
  // Public Properties

  public string StyleName { get; set; }

  // ConfigurableHostAction Members

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Document;

  protected override bool DoExecute(bool pressed)
  {
    return OfficeAddin.WordDispatcher.GetStyle(StyleName) != null;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    StyleName = settings.GetStringSetting("name", null);
  }
}
