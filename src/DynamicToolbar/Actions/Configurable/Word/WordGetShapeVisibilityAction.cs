/*
 * Reports whether the first shape found by the WordShapeAction base is visible, and false when
 * none matched. The active document's Saved flag is captured before Visible is read and restored
 * in finally, so this check leaves that flag as it was.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;


namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
public class WordGetShapeVisibilityAction(string id) : WordShapeAction(id)
{
  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Run;

  protected override bool DoExecuteShapeAction(Shape[] shapes, bool pressed)
  {
    if (shapes.Length == 0)
      return false;

    var saved = OfficeAddin.WordDispatcher.ActiveDocument.Saved;
    try
    {
      return shapes[0].Visible == MsoTriState.msoTrue;
    }
    finally
    {
      OfficeAddin.WordDispatcher.ActiveDocument.Saved = saved;
    }
  }
}
