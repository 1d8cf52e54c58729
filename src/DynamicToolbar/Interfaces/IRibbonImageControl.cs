namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    /// <summary>
    /// Settable Image string; IDefaultImage offers a read-only counterpart.
    /// </summary>
    public interface IRibbonImageControl
    {
        string Image { get; set; }
    }
}
