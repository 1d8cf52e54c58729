using galvato.MicrosoftOfficeAddin.OfficeShared;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Outlook
{
    /// <summary>
    /// Mail item values a signature action can pass as built-in variables, by the attribute's name.
    /// </summary>
    public enum OutlookBuiltInVariable
    {
        [BuiltInVariable("Account")]
        Account,

        [BuiltInVariable("Action")]
        Action,

        [BuiltInVariable("BCC")]
        BCC,

        [BuiltInVariable("CC")]
        CC,

        [BuiltInVariable("From")]
        From,

        [BuiltInVariable("Identity")]
        Identity,

        [BuiltInVariable("Sender")]
        Sender,

        [BuiltInVariable("SentOnBehalf")]
        SentOnBehalf,

        [BuiltInVariable("Subject")]
        Subject,

        [BuiltInVariable("To")]
        To
    }
}
