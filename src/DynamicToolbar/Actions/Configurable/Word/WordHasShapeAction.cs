/*
 * Reports whether the WordShapeAction base matched at least one shape;
 * WordToggleShapeVisibilityAction creates one of these as its enabled check.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
public class WordHasShapeAction(string id) : WordShapeAction(id)
{
  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

  protected override bool DoExecuteShapeAction(Shape[] shapes, bool pressed)
  {
    return shapes.Length != 0;
  }
}
