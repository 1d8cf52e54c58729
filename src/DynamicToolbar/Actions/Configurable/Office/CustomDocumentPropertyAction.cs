/*
 * Reuses the document-property check unchanged under its own action type, passing only the id to
 * the base.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    public class CustomDocumentPropertyAction : DocumentPropertyAction
    {
        public CustomDocumentPropertyAction(string id) : base(id) { }
    }
}
