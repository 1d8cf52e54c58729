/*
 * COM-visible data holder describing one selected item by name, description and selection type.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	[ComVisible(true)]
	public class SelectionInfo
	{
		#region Properties

		public string Description { get; set; }

		public string Name { get; set; }

		public SelectionType Type { get; set; }

		#endregion
	}
}
