#nullable enable

using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointSelectionExtensions
	{
		/// <summary>
		/// Returns the first selected shape that matches, or null, also when no shape is selected.
		/// The caller owns the returned shape.
		/// </summary>
		public static Shape? GetFirstPlaceholderOfType(this Selection selection, bool requireEmpty, params PpPlaceholderType[] types)
		{
			// Selected text belongs to a selected shape, so both selection types have shapes.
			if (selection.Type != PpSelectionType.ppSelectionShapes && selection.Type != PpSelectionType.ppSelectionText)
			{
				return null;
			}

			foreach (Shape shape in selection.ShapeRange)
			{
				if (shape.IsPlaceholderOfType(requireEmpty, types))
				{
					return shape;
				}
			}

			return null;
		}
	}
}
