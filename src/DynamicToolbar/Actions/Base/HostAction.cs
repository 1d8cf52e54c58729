/*
 * Base for actions that work against the Office host through the add-in's default dispatcher.
 * Execute wraps DoExecute in three steps. BeforeAction saves the dispatcher's current work
 * document, checks the declared requirements and then calls SetWorkDocument with no argument.
 * AfterAction restores the saved document in a finally block. If BeforeAction returns false,
 * neither DoExecute nor AfterAction runs and Execute returns false. Requirements are tested in a
 * fixed order, and only the first one that fails is logged.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base
{
  public abstract class HostAction : Action
  {
    /// <summary>
    /// The work document as it was before the action, restored by AfterAction.
    /// </summary>
    private object _workDocument;

    protected HostAction(string id)
      : base(id)
    {
      OfficeAddin = OfficeAddin.Instance;
    }

    public OfficeAddin OfficeAddin { get; }

    public override bool Execute(bool pressed)
    {
      // A false result here skips AfterAction, which is consistent because the work document was
      // only changed once all checks had passed.
      if (!BeforeAction())
        return false;

      try
      {
        return DoExecute(pressed);
      }
      finally
      {
        // Runs in finally, so the saved work document is restored even when DoExecute throws.
        AfterAction();
      }
    }

    protected abstract bool DoExecute(bool pressed);

    protected virtual void AfterAction()
    {
      OfficeAddin.DefaultDispatcher.SetWorkDocument(_workDocument);
    }

    protected virtual bool BeforeAction()
    {
      // Without a dispatcher every HostAction fails, even one whose requirements are None.
      if (OfficeAddin.DefaultDispatcher == null)
        return false;

      // Captured before the requirement checks, so it holds the document as it was before this
      // action made any change.
      _workDocument = OfficeAddin.DefaultDispatcher.GetWorkDocument();

      if (!CheckRequirements())
        return false;

      // Reached only after every requirement has passed.
      OfficeAddin.DefaultDispatcher.SetWorkDocument();

      return true;
    }

    protected virtual bool CheckRequirements()
    {
      var requirements = GetRequirements();
      // Records the first failing requirement; each later check runs only while this is still
      // None.
      var failedRequirements = ActionRequirement.None;

      if ((requirements & ActionRequirement.ActiveDocument) != 0 && !OfficeAddin.DynamicToolbar.HostStateInfo.HasActiveDocument)
      {
        failedRequirements = ActionRequirement.ActiveDocument;
      }

      // Example: requirements ActiveDocument|EditableSelection with no active document log only
      // ActiveDocument, and the IsEditableSelection action is never run.
      if (failedRequirements == ActionRequirement.None && (requirements & ActionRequirement.EditableSelection) != 0 && !OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableSelection))
      {
        failedRequirements = ActionRequirement.EditableSelection;
      }

      if (failedRequirements == ActionRequirement.None && (requirements & ActionRequirement.EditableSystemSelection) != 0 && !OfficeAddin.DynamicToolbar.ExecuteAction(SystemActionType.IsEditableSystemSelection))
      {
        failedRequirements = ActionRequirement.EditableSystemSelection;
      }

      // Needs an active task pane host from the dispatcher.
      if (failedRequirements == ActionRequirement.None && (requirements & ActionRequirement.TaskPaneHost) != 0 && OfficeAddin.DefaultDispatcher.GetActiveTaskPaneHost() == null)
      {
        failedRequirements = ActionRequirement.TaskPaneHost;
      }

      if (failedRequirements != ActionRequirement.None)
      {
        // Logged at Information level with the failing flag and the action id; the action then
        // reports false.
        OfficeAddinLogger.Logger.Information("Check requirement {Requirement} failed for {Action}", failedRequirements, Id);

        return false;
      }

      return true;
    }

    protected abstract ActionRequirement GetRequirements();
  }
}
