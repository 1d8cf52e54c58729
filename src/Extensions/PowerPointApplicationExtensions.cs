#nullable enable

using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace galvato.MicrosoftOfficeAddin.Extensions
{
	public static class PowerPointApplicationExtensions
	{
		/// <summary>
		/// Returns the insertion point for a new slide based on the current selection in PowerPoint.
		/// </summary>
		/// <param name="application"></param>
		/// <returns>Returns the insertion point for a new slide based on the current selection in PowerPoint.</returns>
		public static int GetSlideInsertIndex(this _Application application)
		{
			try
			{
				if (application.HasActiveWindow())
				{
					// Normalize the active pane by switching from Thumbnails to Slide view, if relevant
					if (application.ActiveWindow.ActivePane.ViewType == PpViewType.ppViewThumbnails)
					{
						// In the thumbnail pane, View.Slide may not give the current slide, so the
						// slide pane is activated first when there is one.
						var thumbnailPane = application
						                    .ActiveWindow
						                    .Panes
						                    .OfType<Pane>()
						                    .FirstOrDefault(p => p.ViewType == PpViewType.ppViewSlide);

						thumbnailPane?.Activate();
					}

					if (application.ActiveWindow.View.Slide is Slide slide)
					{
						// SlideIndex is 1-based, so 0 can only mean that no slide was found.
						return slide.SlideIndex;
					}
				}
			}
			catch
			{
				// ignore
			}

			return 0;
		}

		public static bool HasActivePresentation(this _Application application)
		{
			try
			{
				if (application.Presentations.Count > 0)
				{
					// Reading Name forces ActivePresentation to resolve. It throws when
					// presentations are open but none is active, for example during startup or in
					// protected view.
					_ = application.ActivePresentation.Name;

					return true;
				}
			}
			catch
			{
				// ignore
			}

			return false;
		}

		public static bool HasActiveSlide(this _Application application)
		{
			if (application.HasActiveWindow())
			{
				try
				{
					// Reading SlideIndex through late binding throws when the view has no current
					// slide, which makes this method return false.
					_ = (int)((dynamic)application.ActiveWindow.View.Slide).SlideIndex;

					return true;
				}
				catch
				{
					// ignore
				}
			}

			return false;
		}

		public static bool HasActiveWindow(this _Application? application)
		{
			try
			{
				// The null check comes first, so a null application returns false without any COM
				// call.
				return application != null && application.HasActivePresentation() && application.Windows.Count > 0;
			}
			catch
			{
				// ignore
			}

			return false;
		}

		public static bool TryGetViewType(this _Application application, out PpViewType viewType)
		{
			// Defaults to ppViewNormal whenever the method returns false.
			viewType = PpViewType.ppViewNormal;

			try
			{
				if (application.HasActiveWindow())
				{
					viewType = application.ActiveWindow.ActivePane.ViewType;

					return true;
				}
			}
			catch
			{
				// ignore
			}

			return false;
		}
	}
}
