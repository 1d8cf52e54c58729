/*
 * Abstract base for host-specific insertion of a named text field, reporting success.
 */
namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public abstract class TextFieldHandler
	{
		#region Public Methods

		public abstract bool InsertField(string fieldName);

		#endregion
	}
}
