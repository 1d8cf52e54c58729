/*
 * Inserts one character at the Word selection, taking its code from the Value setting. FontName,
 * Unicode and Bias are passed as InsertSymbol's optional arguments.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Interop.Word;
using System;
using System.Globalization;


namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

/// <summary>
/// Inserts a symbol.
/// </summary>
[SupportedHosts(Word = true)]
[ExecuteOnly]
public class WordInsertSymbolAction(string id) : ConfigurableHostAction(id)
{
  // Public Properties

  public WdFontBias Bias { get; set; }

  /// <summary>
  /// When true, Value is read as hexadecimal, so "2013" gives 0x2013, which is 8211; when false,
  /// the same text gives 2013.
  /// </summary>
  public bool Hex { get; set; } = true;

  public string FontName { get; set; }

  public bool Unicode { get; set; } = true;

  public string Value { get; set; }

  // ConfigurableHostAction Members

  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

  protected override bool DoExecute(bool pressed)
  {
    // Type.Missing leaves the font argument out of the interop call when no font name is
    // configured.
    object fontName = string.IsNullOrWhiteSpace(FontName) ? Type.Missing : FontName;
    object unicode = OfficeAddin.Instance.WordDispatcher.BoolToOfficeBool(Unicode);
    object bias = Bias;
    // int.Parse throws when Value is null, empty or not valid for the chosen style, and HexNumber
    // does not accept a "0x" prefix, so execution fails before anything is inserted.
    var symbol = int.Parse(Value, Hex ? NumberStyles.HexNumber : NumberStyles.Integer);

    OfficeAddin.Instance.WordApplication.Selection.InsertSymbol(symbol, ref fontName, ref unicode, ref bias);

    return true;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }

  protected override void LoadSettings(XmlSettingsReader settings)
  {
    // Bias defaults to wdFontBiasDefault when the setting is absent.
    Bias     = settings.GetEnumSetting("bias", WdFontBias.wdFontBiasDefault);
    FontName = settings.GetStringSetting("fontname", null);
    Hex      = settings.GetBoolSetting("hex", Hex);
    Unicode  = settings.GetBoolSetting("unicode", Unicode);
    Value    = settings.GetStringSetting("value", null);
  }
}
