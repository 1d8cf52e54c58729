using System;
using System.IO;
using Microsoft.Win32;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	/// <summary>
	/// Based upon information from here: http://msdn.microsoft.com/en-us/library/cc302108.aspx
	/// </summary>
	public static class DisabledItemsManager
	{
		/// <summary>
		/// Clean the DisabledItems key for specific Office application
		/// </summary>
		/// <param name="officeApplication">Name of the application to clean</param>
		/// <param name="officeVersion">Office version to clean</param>
		public static void Clean(string officeApplication, int officeVersion)
		{
			// Nothing happens when the key does not exist.
			var keyPath = string.Format(@"Software\Microsoft\Office\{0}.0\{1}\Resiliency\DisabledItems", officeVersion, officeApplication);
			Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
		}

		/// <summary>
		/// Remove from the DisabledItems key any of the addins in a specific folder
		/// </summary>
		/// <param name="officeApplication">Name of the application to clean</param>
		/// <param name="officeVersion">Office version to clean</param>
		/// <param name="baseDirectory">Director to check for disabled items</param>
		/// <returns>Number of disabled items removed</returns>
		public static int Clean(string officeApplication, int officeVersion, string baseDirectory)
		{
			// Only files directly in the folder are compared, not subfolders.
			if (!Directory.Exists(baseDirectory)) {
				return 0;
			}

			return Clean(officeApplication, officeVersion, Directory.GetFiles(baseDirectory));
		}

		/// <summary>
		/// Remove from the DisabledItems keys any disabled items from the list of addins
		/// </summary>
		/// <param name="officeApplication">Name of the application to clean</param>
		/// <param name="officeVersion">Office version to clean</param>
		/// <param name="addins">List of DLL paths to check.</param>
		/// <returns>Number of disabled items removed</returns>
		public static int Clean(string officeApplication, int officeVersion, string[] addins)
		{
			if (addins == null || addins.Length == 0) {
				return 0;
			}
			// Key path for e.g. version 16 and "Word":
			// Software\Microsoft\Office\16.0\Word\Resiliency\DisabledItems.
			var subKey = string.Format(@"Software\Microsoft\Office\{0}.0\{1}\Resiliency\DisabledItems", officeVersion, officeApplication);

			//Open the DisabledItems key, if it doesn't exist it'll return null
			var key = Registry.CurrentUser.OpenSubKey(subKey, true);

			//Make sure we have something to do
			if (key == null) {
				return 0;
			}

			var result = 0;

			//Now go through all items
			foreach (var valueEntryName in key.GetValueNames()) {
				var remove = false;
				//This is the ridiculous part, this item is a binary representation of a completely useless structure from which we need to extract
				//the path to the addin file and then determine if it's an addin that we wanted to be removed
				var valueEntryStream = new BinaryReader(new MemoryStream((byte[])key.GetValue(valueEntryName)));
				try {
					//Skip the size fields around the length of the path
					valueEntryStream.ReadInt32();
					// The second Int32 is the path length in bytes, read as UTF-16 text.
					var longPathLen = valueEntryStream.ReadInt32();
					valueEntryStream.ReadInt32();

					var filePath = System.Text.Encoding.Unicode.GetString(valueEntryStream.ReadBytes(longPathLen));

					//The path is NULL-terminated, so trim the NULL characters at its end
					var fullName = filePath.TrimEnd(new char[] { '\0' });

					// Matching is a full path comparison ignoring case, so relative or differently
					// spelled paths will not match.
					remove = Array.Exists(addins, (i) => string.Compare(i, fullName, true) == 0);
				}
				finally {
					valueEntryStream.Close();
				}
				if (remove) { //Remove this item
					// Values are deleted while iterating over the array GetValueNames returned,
					// not the live key.
					key.DeleteValue(valueEntryName);
					result++;
				}
			}

			return result;
		}
	}
}
