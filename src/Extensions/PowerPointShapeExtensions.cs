#nullable enable

#pragma warning disable S1168 // Empty arrays and collections should be returned instead of null

using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointShapeExtensions
	{
		/// <summary>
		/// Reads the shape's current position and size into one rectangle, in the same units as the
		/// Left, Top, Width and Height properties.
		/// </summary>
		public static RectangleF GetBounds(this Shape shape)
		{
			return new RectangleF(shape.Left, shape.Top, shape.Width, shape.Height);
		}

		/// <summary>
		/// True only when the shape has a text frame and that frame reports text; shapes without a
		/// text frame give false.
		/// </summary>
		public static bool HasTextContent(this Shape shape)
		{
#pragma warning disable IDE0018 // Inline variable declaration

			TextFrame2? textFrame = null;

#pragma warning restore IDE0018 // Inline variable declaration

			try
			{
				if (shape.HasTextFrame == MsoTriState.msoTrue)
				{
					// The frame is kept in a local so the finally block can release it whether the
					// HasText check returns or throws.
					textFrame = shape.TextFrame2;

					return textFrame.HasText == MsoTriState.msoTrue;
				}

				return false;
			}
			finally
			{
				textFrame.TryReleaseComObject();
			}
		}

		/// <summary>
		/// Locked is read through late binding, and any failure to read it counts as unlocked.
		/// </summary>
		public static bool IsLocked(this Shape shape)
		{
			try
			{
				// Use dynamic to access the Locked property, which may throw
				dynamic dynamicShape = shape;

				// Office tri-state true is -1, so only msoTrue counts as locked.
				return dynamicShape.Locked == -1;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// True when the shape is a placeholder whose type is in the list. With requireEmpty, the
		/// placeholder must also have no text and still hold an AutoShape, not inserted content. An
		/// empty types list never matches.
		/// </summary>
		public static bool IsPlaceholderOfType(this Shape shape, bool requireEmpty, params PpPlaceholderType[] types)
		{
#pragma warning disable IDE0018 // Inline variable declaration

			PlaceholderFormat? placeholderFormat = null;

#pragma warning restore IDE0018 // Inline variable declaration

			try
			{
				if (shape.Type == MsoShapeType.msoPlaceholder)
				{
					// Only placeholders expose PlaceholderFormat, so the shape type is checked
					// before this read.
					placeholderFormat = shape.PlaceholderFormat;

					if (types.Contains(placeholderFormat.Type))
					{
						if (requireEmpty)
						{
							return !HasTextContent(shape) && placeholderFormat.ContainedType == MsoShapeType.msoAutoShape;
						}

						return true;
					}
				}
			}
			finally
			{
				placeholderFormat.TryReleaseComObject();
			}

			return false;
		}

		/// <summary>
		/// Deletes the shape, determines the newly created shape by looking for a shape whose name didn't exist before the deletion
		/// (Office PowerPoint names shapes by the type e.g. Picture 2), and returns it.
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="slide"></param>
		/// <returns>Can return <see langword="null"/>, for example when the picture placeholder doesn't provide the expected behaviour or the shape name couldn't be determined.</returns>
		public static Shape? ResetPicturePlaceholder(this Shape shape, Slide slide)
		{
			// Deletes the shape and returns the shape that appears in its place, found by
			// comparing names before and after the deletion. Returns null when no new name shows
			// up.
			Shapes? shapes = null;

			try
			{
				shapes = slide.Shapes;
				Shape? newShape;

				// Snapshot current shape names before deletion.
				var existingNames = new System.Collections.Generic.List<string>();

				// Shape collections are 1-based, so the loop runs from 1 to Count inclusive.
				for (int index = 1; index <= shapes.Count; index++)
				{
					newShape = shapes[index];
					existingNames.Add(newShape.Name);
					newShape.TryReleaseComObject();
				}

				// The deleted shape must not be touched after this, so it is released at once.
				shape.Delete();
				shape.TryReleaseComObject();

				// Find the first shape whose name was not present before deletion.
				for (int index = 1; index <= shapes.Count; index++)
				{
					// A reset placeholder gets a fresh name, so the first name missing from the
					// snapshot identifies it. The caller owns the returned shape.
					newShape = shapes[index];

					if (!existingNames.Contains(newShape.Name))
					{
						return newShape;
					}

					newShape.TryReleaseComObject();
				}
			}
			finally
			{
				shapes.TryReleaseComObject();
			}

			return null;
		}

		/// <summary>
		/// Applies the rectangle's position and size to the shape. Left and Top are set before the
		/// size.
		/// </summary>
		public static void SetBounds(this Shape shape, RectangleF bounds)
		{
			shape.Left = bounds.Left;
			shape.Top = bounds.Top;
			shape.Width = bounds.Width;
			shape.Height = bounds.Height;
		}
	}
}

#pragma warning restore S1168 // Empty arrays and collections should be returned instead of null
