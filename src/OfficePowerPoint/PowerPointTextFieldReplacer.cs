/*
 * Replaces field placeholders in PowerPoint text with values from the variables dictionary. A
 * presentation is walked through its handout and notes masters, each design's slide master and
 * that master's custom layouts, and then every slide, down to the text frames of their shapes.
 * Execute picks the entry point from the target's runtime type. The collections and items fetched
 * along the way are held in locals declared outside try, so finally blocks can release them once
 * processed, even if replacement throws.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Serilog;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint
{
    public class PowerPointTextFieldReplacer : TextFieldReplacer
    {
        #region Constructors

        public PowerPointTextFieldReplacer(IReadOnlyDictionary<string, string> variables)
			: base(variables)
		{
		}

        #endregion

        #region Methods

        #region Public

        /// <inheritdoc/>
        public override void Execute(object target)
        {
            // A target that is not a custom layout, presentation or slide passes through with no
            // effect.
            switch(target)
            {
                case CustomLayout customLayout:
				    ReplaceCustomLayout(customLayout);
				    break;

			    case Presentation presentation:
				    ReplacePresentation(presentation);
				    break;

			    case Slide slide:
				    ReplaceSlide(slide);
                    break;
            }            
        }

        /// <param name="customLayout">Custom layout</param>
		public void ReplaceCustomLayout(CustomLayout customLayout)
		{
			Shapes shapes = null;

			try
			{
				shapes = customLayout.Shapes;

				ReplaceShapes(shapes);
			}
			finally
			{
				shapes.TryReleaseComObject();
			}
		}

		/// <param name="customLayouts">Custom layouts</param>
		public void ReplaceCustomLayouts(CustomLayouts customLayouts)
		{
			CustomLayout customLayout = null;

			// These COM collections are 1-based, so the loop runs from 1 through Count inclusive.
			for (var i = 1; i <= customLayouts.Count; i++)
				try
				{
					customLayout = customLayouts[i];

					ReplaceCustomLayout(customLayout);
				}
				finally
				{
					// Each layout is released before the next one is fetched.
					customLayout.TryReleaseComObject();
				}
		}

		/// <param name="design">Design</param>
		public void ReplaceDesign(Design design)
		{
			Master master = null;

			try
			{
				master = design.SlideMaster;

				// Passing true makes the slide master also process its custom layouts; the handout
				// and notes masters pass false and skip them.
				ReplaceMaster(master, true);
			}
			finally
			{
				master.TryReleaseComObject();
			}
		}

		/// <param name="presentation">Presentation</param>
		public void ReplaceDesigns(Presentation presentation)
		{
			Design design = null;
			Designs designs = null;

			try
			{
				designs = presentation.Designs;

				for (var i = 1; i <= designs.Count; i++)
					try
					{
						design = designs[i];

						ReplaceDesign(design);
					}
					finally
					{
						design.TryReleaseComObject();
					}
			}
			finally
			{
				designs.TryReleaseComObject();
			}
		}

		/// <param name="presentation">Presentation</param>
		public void ReplaceHandoutMaster(Presentation presentation)
		{
			// A presentation without a handout master is skipped instead of reading HandoutMaster.
			if (presentation.HasHandoutMaster)
			{
				var master = presentation.HandoutMaster;

				try
				{
					ReplaceMaster(master, false);
				}
				finally
				{
					master.TryReleaseComObject();
				}
			}
		}

		/// <param name="presentation">Presentation</param>
		public void ReplaceNotesMaster(Presentation presentation)
		{
			if (presentation.HasNotesMaster)
			{
				var master = presentation.NotesMaster;

				try
				{
					ReplaceMaster(master, false);
				}
				finally
				{
					master.TryReleaseComObject();
				}
			}
		}

		/// <param name="presentation">Presentation</param>
		public void ReplacePresentation(Presentation presentation)
		{
			// Masters and their layouts are processed first, then the slides.
			ReplaceHandoutMaster(presentation);
			ReplaceNotesMaster(presentation);
			ReplaceDesigns(presentation);
			ReplaceSlides(presentation);
		}

		/// <param name="shapes">Shapes</param>
		public void ReplaceShapes(Shapes shapes)
		{
			TextRange2 oFndTexts = null;
			Shape pptShape = null;
			TextFrame2 pptTxtFrm = null;

			for (var i = 1; i <= shapes.Count; i++)
			{
				try
				{
					pptShape = shapes[i];

					// Only shapes with a text frame are searched; other shapes are released
					// unchanged.
					if (pptShape.HasTextFrame == MsoTriState.msoTrue)
					{
						pptTxtFrm = pptShape.TextFrame2;
						oFndTexts = pptTxtFrm.TextRange;
                        bool found;

                        // Each pass reads the text again, takes the first start token and the
                        // first end token, and replaces the field between them, until no further
                        // pair is found.
                        do
                        {
                            // For example, a start token of length 2 at index 5 and an end token
                            // at index 12 give Substring(7, 12 - 7), a five-character name.
                            var start = oFndTexts.Text.IndexOf(StartToken);
						    var end = oFndTexts.Text.IndexOf(EndToken);

						    // The loop stops when either token is missing, or when the first end
						    // token lies before the first start token; in that case the rest of
						    // the text is left as it is.
						    found = start != -1 && end != -1 && end > start;

                            if (found)
                            {
                                var name = oFndTexts.Text.Substring(start + StartToken.Length, end - (start + StartToken.Length));
                                // A name that is not in the dictionary is replaced with an empty
                                // string, so the placeholder is removed.
                                var value = _variables.ContainsKey(name) ? _variables[name] : string.Empty;

                                // Searches from position 0 for the formatted field, without
                                // matching case or whole words.
                                oFndTexts.Replace(FormatField(name), value, 0, MsoTriState.msoFalse, MsoTriState.msoFalse);
                            }
                        }
                        while (found);
                    }
				}
				finally
				{
					// Released innermost first: the text range, then the text frame, then the
					// shape.
					oFndTexts.TryReleaseComObject();
					pptTxtFrm.TryReleaseComObject();
					pptShape.TryReleaseComObject();
				}				
			}
		}

		/// <param name="slide">Slide</param>
		public void ReplaceSlide(Slide slide)
		{			
			Shapes shapes = null;

			try
			{
				shapes = slide.Shapes;

				ReplaceShapes(shapes);
			}
			finally
			{
				shapes.TryReleaseComObject();
			}
		}

		/// <param name="presentation">Presentation</param>
		public void ReplaceSlides(Presentation presentation)
		{
			Slide slide = null;
			Slides slides = null;

			try
			{
				slides = presentation.Slides;

				for (var i = 1; i <= slides.Count; i++)
					try
					{
						slide = slides[i];
						
						ReplaceSlide(slide);						
					}
					finally
					{
						slide.TryReleaseComObject();
					}
			}
			finally
			{
				slides.TryReleaseComObject();
			}
		}

		#endregion

		#region Private

		/// <param name="master">Master</param>
		private void ReplaceMaster(Master master, bool processCustomLayouts)
		{
			CustomLayouts customLayouts = null;
			Shapes shapes = null;

			try
			{
				shapes = master.Shapes;
				ReplaceShapes(shapes);

				// When this is false, customLayouts stays null in the finally block below.
				if (processCustomLayouts)
				{
					customLayouts = master.CustomLayouts;
					ReplaceCustomLayouts(customLayouts);
				}
			}
			finally
			{
				customLayouts.TryReleaseComObject();
				shapes.TryReleaseComObject();
			}
		}

        #endregion

        #endregion
    }
}
