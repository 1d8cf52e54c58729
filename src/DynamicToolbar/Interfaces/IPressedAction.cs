namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    /// <summary>
    /// Settable PressedAction string; IDefaultPressedAction offers a read-only counterpart.
    /// </summary>
    public interface IPressedAction
    {
        string PressedAction { get; set; }
    }
}
