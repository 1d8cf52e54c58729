using System;

namespace galvato.MicrosoftOfficeAddin.Exceptions
{
	/// <summary>
	/// Base of the add-in's own exceptions.
	/// </summary>
	public class OfficeAddinException : Exception
	{
		public OfficeAddinException()
		{
		}

		public OfficeAddinException(string message)
			: base(message)
		{
		}

		public OfficeAddinException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
