namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums
{
    /// <summary>
    /// The add-in's own jobs that system actions run through OfficeAddin.ExecuteBuiltInAction.
    /// </summary>
    public enum BuiltInActionType
    {
        CreateDocument,
        ExecuteDocumentBuilder,
        ExecuteOfflineTemplates,
        ModifyDocument,
        OutlookReplyMail,
        OutlookUpdateSettings,
        ViewData,
        WordUpdateContent
    }
}
