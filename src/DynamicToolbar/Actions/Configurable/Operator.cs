/*
 * Two ways of joining conditions: And is 0 and Or is 1, numbered implicitly.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    public enum Operator
    {
        And,
        Or
    }
}
