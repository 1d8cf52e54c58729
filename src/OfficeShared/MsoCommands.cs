namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	/// <summary>
	/// Constants for CommandBars based on docs from here:
	/// http://msdn.microsoft.com/en-us/library/office/ff865775(v=office.14).aspx
	/// </summary>
	public static class MsoCommands
	{
		/// <summary>
		/// These are mutable static fields, so they can be reassigned at runtime.
		/// </summary>
		public static string Copy = "Copy";
		public static string Paste = "Paste";
		public static string PasteSourceFormatting = "PasteSourceFormatting";
	}
}
