/*
 * Writes a document variable of the active document, named by the "name" setting, with a value
 * taken from a ValueSource. When the source yields no value, nothing is written, but execution
 * still reports success.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
[ExecuteOnly]
internal class WordSetDocumentVariableAction(string id) : ConfigurableHostAction(id)
{
  /// <summary>
  /// ValueSource.Empty is kept when no "value" setting is present, since LoadSettings passes the
  /// current value as the fallback.
  /// </summary>
  public ValueSource Value { get; set; } = ValueSource.Empty;

  public string Name { get; set; }

  protected override ActionCacheLevel
    DefaultCacheLevel => ActionCacheLevel.None;

  protected override bool DoExecute(bool pressed)
  {
    // SetVariableValue is called only when TryGetValue succeeds.
    if (Value.TryGetValue(out var value))
      OfficeAddin.WordDispatcher.SetVariableValue(Name, value);
    return true;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    Name = settings.GetStringSetting("name", null);
    Value = settings.GetValueSourceSetting("value", Value);
  }
}
