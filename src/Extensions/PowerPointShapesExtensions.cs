/*
 * Name-based queries over a PowerPoint Shapes collection, which is walked by 1-based index.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointShapesExtensions
	{
		public static bool Exists(this Shapes shapes, string name, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase)
		{
			return shapes.GetShapeNames().Any(n => n.Equals(name, comparisonType));
		}

		public static IEnumerable<string> GetShapeNames(this Shapes shapes)
		{
			return shapes.GetShapeNames(null);
		}

		/// <summary>
		/// Names are yielded lazily. Each Shape is released in finally after its name is read, and
		/// this also runs when a caller such as Exists stops at the first match and disposes the
		/// enumerator.
		/// </summary>
		public static IEnumerable<string> GetShapeNames(this Shapes shapes, Func<Shape, bool>? predicate)
		{
			for (int index = 1; index <= shapes.Count; index++)
			{
				var shape = shapes[index];

				try
				{
					if (predicate?.Invoke(shape) ?? true)
					{
						yield return shape.Name;
					}
				}
				finally
				{
					shape.TryReleaseComObject();
				}
			}
		}

		/// <summary>
		/// Matches names ignoring case and returns the first hit. The found Shape is left
		/// unreleased for the caller.
		/// </summary>
		public static bool TryGetShapeByName(this Shapes shapes, string name, out Shape? shape)
		{
			shape = shapes.OfType<Shape>()
			              .FirstOrDefault(s => string.Compare(s.Name, name, true) == 0);

			return shape != null;
		}
	}
}
