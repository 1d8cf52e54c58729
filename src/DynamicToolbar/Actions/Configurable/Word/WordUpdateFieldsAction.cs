/*
 * Updates fields of the active document by field type, and can also update indexes. On the first
 * execution the field types to update are worked out once from IncludedFieldTypes and
 * ExcludedFieldTypes, then cached. During the field pass, the fields returned by LockIndexes are
 * handed to UnlockFields in finally, so they are unlocked even if the update throws. Indexes are
 * updated afterwards in a separate step when UpdateIndexes is set.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.OfficeWord;
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
[ExecuteOnly]
public class WordUpdateFieldsAction(string id) : ConfigurableHostAction(id)
{
  /// <summary>
  /// Set after the first InitializeFieldTypes call; later changes to the type settings no longer
  /// change _fieldTypes.
  /// </summary>
  private bool _isInitialized;
  /// <summary>
  /// The cached result of InitializeFieldTypes, cleared and refilled only once.
  /// </summary>
  private readonly List<WdFieldType> _fieldTypes = [];
  private readonly WordFields _wordFields = new();

  // Public Properties

  public string ExcludedFieldTypes { get; set; }

  public string IncludedFieldTypes { get; set; }

  public bool UpdateFields { get; set; } = true;

  public bool UpdateIndexes { get; set; } = true;

  // ConfigurableHostAction Members

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

  protected override bool DoExecute(bool pressed)
  {
    InitializeFieldTypes();
    var document = OfficeAddin.WordDispatcher.Document;
    // With UpdateFields false, no locking or field update takes place, and only the index step can
    // run.
    if (UpdateFields)
    {
      var indexedFields = _wordFields.LockIndexes(document);
      try
      {
        _wordFields.UpdateFields(document, _fieldTypes);
      }
      finally
      {
        _wordFields.UnlockFields(indexedFields);
      }
    }

    // Runs after the locked fields have been unlocked.
    if (UpdateIndexes)
      _wordFields.UpdateIndexes(document);

    return true;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    ExcludedFieldTypes = settings.GetStringSetting("excludedfieldtypes", ExcludedFieldTypes);
    IncludedFieldTypes = settings.GetStringSetting("includedfieldtypes", IncludedFieldTypes);
    UpdateIndexes      = settings.GetBoolSetting("updateindexes", UpdateIndexes);
    UpdateFields       = settings.GetBoolSetting("updatefields", UpdateFields);
  }

  private void InitializeFieldTypes()
  {
    if (_isInitialized)
      return;

    var updateFieldTypes =
      _wordFields.ParseFieldTypes(IncludedFieldTypes);
    // When the included list parses to nothing, for example because the setting is absent, the
    // default updatable types are used.
    if (!updateFieldTypes.Any())
      updateFieldTypes = _wordFields.GetDefaultUpdatableFieldTypes();

    var excludeFieldTypes =
      _wordFields.ParseFieldTypes(ExcludedFieldTypes);
    // Except drops every excluded type and also removes duplicates, because LINQ Except returns a
    // distinct set.
    updateFieldTypes = updateFieldTypes.Except(excludeFieldTypes);

    _fieldTypes.Clear();
    // The list is filled here so that the lazy query built above is evaluated only once.
    _fieldTypes.AddRange(updateFieldTypes);

    _isInitialized = true;
  }
}
