/*
 * Applies a configured list of document fixes to the active Word document. LoadSettings turns each
 * child XML element of the action's settings element into a fix through DocumentFixFactory, and
 * DoExecute later walks that list in load order. A fix runs when its EnabledAction is empty, or
 * when that action evaluates true through the toolbar at the moment of execution. Execution always
 * reports success, even when no fix runs.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
[ExecuteOnly]
public class WordApplyDocumentFixesAction(string id) : ConfigurableHostAction(id)
{
  /// <summary>
  /// Filled only by LoadSettings, in the order the elements appear; elements for which the factory
  /// returns null are left out.
  /// </summary>
  private readonly System.Collections.Generic.List<IDocumentFix> _fixes = [];

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

  protected override bool DoExecute(bool pressed)
  {
    foreach (var documentFix in _fixes)
      if (string.IsNullOrEmpty(documentFix.EnabledAction) || OfficeAddin.DynamicToolbar.ExecuteActionValue(documentFix.EnabledAction))
        documentFix.Apply(OfficeAddin);

    return true;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.EditableSelection;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    // With no child nodes the list stays empty, and DoExecute then applies nothing but still
    // returns true.
    if (!settings.SettingsElement.HasChildNodes)
      return;

    // OfType keeps only element nodes, so comments and text between the fix elements are ignored.
    var settingsElements = settings.SettingsElement.ChildNodes.OfType<System.Xml.XmlElement>();
    foreach (var settingsElement in settingsElements)
    {
      var documentFix = DocumentFixFactory.Create(settingsElement);
      if (documentFix != null)
        _fixes.Add(documentFix);
    }
  }
}
