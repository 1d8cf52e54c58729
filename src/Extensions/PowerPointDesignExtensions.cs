#nullable enable

using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointDesignExtensions
	{
		/// <summary>
		/// Removes the prepended numeric prefix from an instance-specific design name (e.g. 12345_CompanyName).
		/// </summary>
		/// <param name="design"></param>
		/// <returns>Returns the design's clean name.</returns>
		public static string GetCleanName(this Design design)
		{
			// Only a leading run of digits followed by one underscore is removed. "12345_Corp"
			// becomes "Corp", while "Corp_1" is unchanged.
			const string pattern = @"^([0-9]+_)";

			return Regex.IsMatch(design.Name, pattern)
				       ? Regex.Replace(design.Name, pattern, string.Empty)
				       : design.Name;
		}

		/// <summary>
		/// Looks up an existing custom layout based on its matching name among the custom layouts of the design's slide master and
		/// returns it if found.
		/// </summary>
		/// <param name="design"></param>
		/// <param name="name"></param>
		/// <param name="customLayout"></param>
		/// <returns>Returns <see langword="true"/> if an existing layout has been found, otherwise <see langword="false"/>.</returns>
		public static bool TryGetCustomLayout(this Design design, string name, out CustomLayout? customLayout)
		{
			// MatchingName is compared case-insensitively, and the first match in collection order
			// wins. An empty layout collection gives null and false.
			customLayout = design.SlideMaster
			                     .CustomLayouts
			                     .OfType<CustomLayout>()
			                     .Where(c => string.Compare(c.MatchingName, name, true) == 0)
			                     .FirstOrDefault();

			return customLayout != null;
		}
	}
}
