namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    /// <summary>
    /// Id of the action that decides whether the control is visible.
    /// </summary>
    public interface IVisibleAction
    {
        string VisibleAction { get; }
    }
}
