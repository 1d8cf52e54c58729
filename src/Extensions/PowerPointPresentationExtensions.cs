#nullable enable

using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointPresentationExtensions
	{
		/// <summary>
		/// Gets the value of a tag or <see langword="null"/> if it doesn't exist.
		/// </summary>
		/// <param name="presentation"></param>
		/// <param name="name"></param>
		/// <returns>The value of a tag or <see langword="null"/> when it doesn't exist.</returns>
		public static string? GetTag(this Presentation presentation, string name)
		{
			// A missing tag causes an exception
			try
			{
				// Tags[name] throws instead of returning null when the tag is absent, so absence
				// is detected through the COMException error code.
				return presentation.Tags[name];
			}
			catch (COMException ex)
			{
				// Error: ... Name: The tag specified could not be found in the tag collection.
				// Code: -2147188160, Source: PowerPoint, Snippet: at Microsoft.Office.Interop.PowerPoint.Tags.get_Item(_Tag Index)
				if (ex.ErrorCode == -2147188160)
				{
					return null;
				}

				throw;
			}
		}

		/// <summary>
		/// Attempts to retrieve an existing <see cref="Design">design</see> within a presentation.
		/// </summary>
		/// <param name="presentation"></param>
		/// <param name="name"></param>
		/// <param name="design"></param>
		/// <returns>Returns <see langword="true"/> when the design exists in the presentation, otherwise <see langword="false"/>.</returns>
		public static bool TryGetDesign(this Presentation presentation, string name, out Design? design)
		{
			if (presentation == null)
			{
				throw new ArgumentNullException(nameof(presentation));
			}

			// Design names are compared case-insensitively, and the first match in collection
			// order wins.
			design = presentation.Designs
			                     .OfType<Design>()
			                     .Where(d => string.Compare(d.Name, name, true) == 0)
			                     .FirstOrDefault();

			return design != null;
		}

		/// <summary>
		/// Attempts to retrieve a <see cref="Shape"/> on a given slide index within a presentation.
		/// </summary>
		/// <param name="presentation"></param>
		/// <param name="slideIndex"></param>
		/// <param name="name"></param>
		/// <param name="shape"></param>
		/// <returns>Returns <see langword="true"/> when the shape with the given name exist on the slide with the given slide index, otherwise <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool TryGetShapeByName(this Presentation presentation, int slideIndex, string name, out Shape? shape)
		{
			// The out value is set before the argument check, so it is null on every false return.
			shape = null;

			if (presentation == null)
			{
				throw new ArgumentNullException(nameof(presentation));
			}

			// Short-circuits, so the slide's shapes are read only after the slide index has been
			// validated.
			return presentation.TryGetSlide(slideIndex, out var slide) &&
			       slide!.Shapes.TryGetShapeByName(name, out shape);
		}

		/// <summary>
		/// Attempts to retrieve a <see cref="Slide"/> in a presentation by slide index.
		/// </summary>
		/// <param name="presentation"></param>
		/// <param name="slideIndex"></param>
		/// <param name="slide"></param>
		/// <returns>Returns <see langword="true"/> when the slide with the given slide index exist in the presentation, otherwise <see langword="false"/>.</returns>
		public static bool TryGetSlide(this Presentation presentation, int slideIndex, out Slide? slide)
		{
			slide = null;

			// Slide indexes are 1-based. Values of 0 or less, or above Count, return false without
			// touching the collection.
			if (slideIndex > 0 && slideIndex <= presentation.Slides.Count)
			{
				slide = presentation.Slides[slideIndex];
			}

			return slide != null;
		}
	}
}
