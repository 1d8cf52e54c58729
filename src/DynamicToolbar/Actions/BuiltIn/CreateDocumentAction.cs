/*
 * System action that asks the add-in to run its built-in CreateDocument action, with "galvato" as
 * its default image name. It derives from Action rather than HostAction, so it does no dispatcher,
 * work-document or requirement handling, and its cache level is None.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn
{
  [ExecuteOnly]
  public class CreateDocumentAction : Action, ISystemAction, IDefaultImage
  {
    public CreateDocumentAction()
      : base("System.CreateDocument")
    {
    }

    public SystemActionType ActionType => SystemActionType.CreateDocument;

    public override ActionCacheLevel CacheLevel => ActionCacheLevel.None;

    public string DefaultImage => "galvato";

    public override bool Execute(bool pressed)
    {
      return OfficeAddin.Instance.ExecuteBuiltInAction(BuiltInActionType.CreateDocument);
    }
  }
}
