/*
 * For a slide whose design name has a numeric prefix, finds the layout with the same matching name
 * in the unprefixed design of the parent presentation.
 */
#nullable enable

using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointSlidesExtensions
	{
		public static bool TryFindExistingMatchingCustomLayout(this Slide slide, out CustomLayout? existingLayout)
		{
			existingLayout = null;

			var cleanName = slide.Design.GetCleanName();

			// Only a prefixed name differs, e.g. 12345_Brand versus Brand. Any other name returns
			// false.
			if (slide.Design.Name != cleanName)
			{
				var presentation = slide.Parent as Presentation;

				// Attempt to recover using an existing design
				if (presentation != null && presentation.TryGetDesign(cleanName, out var design))
				{
					if (design!.TryGetCustomLayout(slide.CustomLayout.MatchingName, out existingLayout))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
