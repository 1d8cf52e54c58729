using System;

namespace galvato.MicrosoftOfficeAddin.Exceptions
{
	/// <summary>
	/// A call to a platform API failed; GetFormattedMessageText gives the text shown to the user.
	/// </summary>
	public class ApiException : Exception
	{
		public ApiException(string message)
			: base(message)
		{
		}

		public virtual string GetFormattedMessageText()
		{
			return this.Message;
		}
	}
}
