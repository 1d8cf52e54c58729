using System.Collections.Generic;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public abstract class TextFieldReplacer
	{
		#region Protected Fields

		protected readonly IReadOnlyDictionary<string, string> _variables;

		#endregion

		#region Constructors

		/// <summary>
		/// The dictionary is kept by reference, not copied, so later changes to it are seen by
		/// Execute.
		/// </summary>
		protected TextFieldReplacer(IReadOnlyDictionary<string, string> variables)
		{
			_variables = variables;
		}

		#endregion

		#region Constants

		/// <summary>
		/// Fields in the document are written as StartToken + name + EndToken, e.g. "Name" becomes
		/// "&lt;[Name]&gt;".
		/// </summary>
		public const string EndToken = "]>";
		public const string StartToken = "<[";

		#endregion

		#region Public Methods

		/// <summary>
		/// Replace fields in a WordprocessingML package based upon variables supplied.
		/// </summary>
		/// <param name="target">The WordDocument object</param>
		public abstract void Execute(object target);

		/// <summary>
		/// Formats a field name for replace operations.
		/// </summary>
		/// <param name="fieldName">Name of the field</param>
		/// <returns>The formatted field name</returns>
		public static string FormatField(string fieldName)
		{
			return StartToken + fieldName + EndToken;
		}

		#endregion
	}
}
