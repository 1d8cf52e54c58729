/*
 * Flips the visibility of every shape matched by the WordShapeAction base. Through
 * CreateDynamicActions it also supplies two companion actions under ids derived from its own: a
 * WordHasShapeAction for the enabled state and a WordGetShapeVisibilityAction for the pressed
 * state. Both copy Name and TextMatch, so all three actions find the same shapes.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using IAction = galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces.IAction;


namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;

[SupportedHosts(Word = true)]
[ExecuteOnly]
public class WordToggleShapeVisibilityAction(string id) : WordShapeAction(id), IDynamicActions
{
  protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

  public IEnumerable<IAction> CreateDynamicActions()
  {
    return new IAction[]
    {
      new WordHasShapeAction(DynamicAction.FormatActionId(Id, ActionType.Enabled))
      {
        // Name and TextMatch are copied when the dynamic actions are created, so changes made to
        // this action afterwards do not reach them.
        Name      = Name,
        TextMatch = TextMatch
      },
      new WordGetShapeVisibilityAction(DynamicAction.FormatActionId(Id, ActionType.Pressed))
      {
        Name      = Name,
        TextMatch = TextMatch
      }
    };
  }

  protected override bool DoExecuteShapeAction(Shape[] shapes, bool pressed)
  {
    if (shapes.Length == 0)
      return false;

    // The new state is the inverse of the first shape's, and every shape gets it; for example, if
    // the first is hidden and the second visible, both become visible.
    var visibility = OfficeAddin.Instance.WordDispatcher.ToggleOfficeBool(shapes[0].Visible);
    foreach (var shape in shapes)
      shape.Visible = visibility;

    return true;
  }

  protected override ActionRequirement GetRequirements()
  {
    return ActionRequirement.ActiveDocument;
  }
}
