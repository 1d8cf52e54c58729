/*
 * Wraps a delegate as a HostAction whose id, requirements and cache level are all fixed at
 * construction. The id is derived from a parent id and an action type, so one parent can own one
 * action per type. Execution goes through HostAction's work-document and requirement handling
 * before the delegate runs.
 */
using System;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions
{
  public class DynamicAction : HostAction
  {
    /// <summary>
    /// Names of the properties by which an action names its default enabled, pressed and visible
    /// actions (the IDefault*Action interfaces); constants, so reflection finds no such property
    /// on a DynamicAction itself.
    /// </summary>
    public const string DefaultEnabledAction = nameof(IDefaultEnabledAction.DefaultEnabledAction);
    public const string DefaultEnabledSystemAction = nameof(IDefaultEnabledSystemAction.DefaultEnabledSystemAction);
    public const string DefaultPressedAction = nameof(IDefaultPressedAction.DefaultPressedAction);
    public const string DefaultPressedSystemAction = nameof(IDefaultPressedSystemAction.DefaultPressedSystemAction);
    public const string DefaultVisibleAction = nameof(IDefaultVisibleAction.DefaultVisibleAction);
    public const string DefaultVisibleSystemAction = nameof(IDefaultVisibleSystemAction.DefaultVisibleSystemAction);

    /// <summary>
    /// Receives the pressed flag and returns the action's result.
    /// </summary>
    private readonly Func<bool, bool> _action;
    private readonly ActionRequirement _actionRequirement;
    private readonly ActionCacheLevel _cacheLevel;

    /// <summary>
    /// The formatted id always contains "$", so it passes the base non-blank check even when
    /// parentId is empty or null.
    /// </summary>
    public DynamicAction(string parentId, ActionType actionType, ActionRequirement actionRequirement, ActionCacheLevel cacheLevel, Func<bool, bool> action)
      : base(FormatActionId(parentId, actionType))
    {
      _action = action;
      _actionRequirement = actionRequirement;
      _cacheLevel = cacheLevel;
    }

    public override ActionCacheLevel CacheLevel => _cacheLevel;

    /// <summary>
    /// Joins the parent id and the enum member name with "$". For example, parent "Button1" gives
    /// "Button1$" followed by the type's name, so ids for different types of one parent never
    /// collide.
    /// </summary>
    public static string FormatActionId(string parentId, ActionType type)
    {
      return $"{parentId}${type}";
    }

    protected override bool DoExecute(bool pressed)
    {
      // Called only after BeforeAction succeeds; the delegate's result becomes Execute's result.
      return _action(pressed);
    }

    protected override ActionRequirement GetRequirements()
    {
      // The requirement given to the constructor, tested by HostAction.CheckRequirements before
      // the delegate runs.
      return _actionRequirement;
    }
  }
}
