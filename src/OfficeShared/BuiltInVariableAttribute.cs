using System;
using System.Diagnostics.CodeAnalysis;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	/// <summary>
	/// Attribute for define an enumeration as Built-In Variable
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	internal class BuiltInVariableAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="galvato.MicrosoftOfficeAddin.OfficeShared.BuiltInVariableAttribute"/> class.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public BuiltInVariableAttribute(string id)
		{
			// Id is the identifier under which the marked enum field is exposed as a built-in
			// variable.
			this.Id = id;
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { get; private set; }
	}
}
