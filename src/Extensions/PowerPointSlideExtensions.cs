/*
 * Placeholder helpers for one slide that walk its Shapes by index and release each COM object they
 * do not return. When locking, SetPlaceholderLocks fills empty text placeholders with a fixed
 * filler string. When unlocking, it removes exactly that filler, so the two calls work as a pair.
 */
#nullable enable

#pragma warning disable S1168 // Empty arrays and collections should be returned instead of null

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointSlideExtensions
	{
		public static Shape? GetFirstPlaceholderOfType(this Slide slide, bool requireEmpty, params PpPlaceholderType[] types)
		{
			var shapes = slide.Shapes;

			try
			{
				for (int count = 1; count <= shapes.Count; count++)
				{
					var shape = shapes[count];

					if (shape.IsPlaceholderOfType(requireEmpty, types))
					{
						// The matching shape is returned unreleased, so the caller owns it.
						return shape;
					}

					shape.TryReleaseComObject();
				}
			}
			finally
			{
				shapes.TryReleaseComObject();
			}

			return null;
		}

		public static void SetPlaceholderLocks(this Slide slide, Shape? selectedShape, bool lockState)
		{
			Shapes? shapes = null;

			try
			{
				shapes = slide.Shapes;

				for (int count = 1; count <= shapes.Count; count++)
				{
					var shape = shapes[count];
					TextFrame? textFrame = null;
					TextRange? textRange = null;

					try
					{
						// The selected shape is skipped only when locking. Unlocking also visits
						// it, so its filler can be removed.
						if (shape == selectedShape && lockState)
						{
							continue;
						}

						if (shape.Type == MsoShapeType.msoPlaceholder && shape.HasTextFrame == MsoTriState.msoTrue)
						{
							textFrame = shape.TextFrame;
							textRange = textFrame.TextRange;

							if (lockState)
							{
								if (textFrame.HasText == MsoTriState.msoFalse)
								{
									textRange.Text = "\u00A0 \u00A0 \u00A0 ";
								}
							}
							else
							{
								// Only text equal to the filler is deleted, so text typed into a
								// placeholder after locking stays.
								if (textRange.Text == "\u00A0 \u00A0 \u00A0 ")
								{
									textRange.Delete();
								}
							}
						}
					}
					finally
					{
						textRange.TryReleaseComObject();
						textFrame.TryReleaseComObject();
						shape.TryReleaseComObject();
					}
				}
			}
			finally
			{
				shapes.TryReleaseComObject();
			}
		}
	}
}

#pragma warning restore S1168 // Empty arrays and collections should be returned instead of null
