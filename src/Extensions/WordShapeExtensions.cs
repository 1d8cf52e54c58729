/*
 * Sets the Decorative flag on Word floating and inline shapes through one shared dynamic setter.
 */
#pragma warning disable IDE0011 // Add braces

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	internal static class WordShapeExtensions
	{
		public static void SetDecorative(this Microsoft.Office.Interop.Word.Shape shape,
		                                 bool enabled)
		{
			SetDecorativeInternal(shape, enabled);
		}

		public static void SetDecorative(this Microsoft.Office.Interop.Word.InlineShape shape,
		                                 bool enabled)
		{
			SetDecorativeInternal(shape, enabled);
		}

		/// <summary>
		/// Dynamic binding lets both shape types share this code. Any failure is swallowed,
		/// including a property the object lacks at runtime.
		/// </summary>
		private static void SetDecorativeInternal(dynamic shape,
		                                          bool enabled)
		{
			try
			{
				shape.Decorative = enabled ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
			}
			catch
			{
				// ignore
			}
		}
	}
}

#pragma warning restore IDE0011 // Add braces
