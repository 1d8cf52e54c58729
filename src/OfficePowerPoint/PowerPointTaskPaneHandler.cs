/*
 * Handles PowerPoint-side work for a content library task pane. It decides when library content
 * may be inserted or uploaded, and it uses the clipboard to move slides and layouts around. It
 * inserts slides from files and then tries to map each new slide onto a layout that already
 * exists, deleting a design that came in with the file. It inserts pictures either centred on the
 * slide or fitted into a chosen placeholder, where the image is first resampled to that
 * placeholder's size. Clipboard contents and placeholder locks are shared state, so each path
 * clears or resets them once it is done.
 */
using System;
using System.IO;
using System.Linq;
using galvato.MicrosoftOfficeAddin.DynamicToolbar;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.Services;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Convert = System.Convert;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint
{
    public class PowerPointTaskPaneHandler : OfficeTaskPaneHandler
    {
        /// <summary>
        /// Object placeholders accept any content and are tried only after the picture-only types
        /// in GetTargetShape.
        /// </summary>
        private readonly PpPlaceholderType[] ObjectPlaceholderTypes = new PpPlaceholderType[] { PpPlaceholderType.ppPlaceholderObject, PpPlaceholderType.ppPlaceholderVerticalObject };
        private readonly PpPlaceholderType[] PictureOnlyPlaceholderTypes = new PpPlaceholderType[] { PpPlaceholderType.ppPlaceholderBitmap, PpPlaceholderType.ppPlaceholderPicture };

        public PowerPointTaskPaneHandler(OfficeAddin officeAddin) : base(officeAddin)
        {
        }

        /// <summary>
        /// BeforeUploadContent may have copied the active slide to the clipboard, so a successful
        /// slides upload clears it. The method reports true whatever the outcome.
        /// </summary>
        public override bool AfterUploadContent(OMLibraryContentType contentType, bool success)
        {
            if (success && contentType == OMLibraryContentType.Slides)
            {
                ClipboardHelper.Clear();
            }
            return true;
        }

        /// <summary>
        /// Layouts and slides may be inserted in any view once a window is active. Every other
        /// content type also needs the window to be in slide view.
        /// </summary>
        public override bool BeforeInsertContent(OMLibraryContentType contentType)
        {
            if (base.BeforeInsertContent(contentType) && OfficeAddin.PowerPointDispatcher.HasActiveWindow())
            {
                if (contentType == OMLibraryContentType.Layouts || contentType == OMLibraryContentType.Slides)
                {
                    return true;
                }
                return PowerPointDispatcher.IsSlideView(OfficeAddin.PowerPointDispatcher.ActiveWindow.ViewType);
            }
            return false;
        }

        /// <summary>
        /// A slides upload reads from the clipboard. If slide package data is already there it is
        /// used as is; otherwise the active slide is copied in. With no active slide the upload is
        /// refused. Other content types pass once the base check allows them.
        /// </summary>
        public override bool BeforeUploadContent(OMLibraryContentType contentType)
        {
            if (!base.BeforeUploadContent(contentType))
            {
                return false;
            }
            if (contentType == OMLibraryContentType.Slides)
            {
                if (ClipboardHelper.ContainsData(new string[] { "PowerPoint 14.0 Slides Package" }))
                {
                    return true;
                }
                var activeSlide = OfficeAddin.PowerPointDispatcher.GetActiveSlide();
                if (activeSlide != null)
                {
                    activeSlide.Copy();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Design names are recorded before the insert so that designs brought in by the file can
        /// be recognised and deleted later. InsertFromFile takes only the first slide of the file
        /// and places it after the insert index, so an index of 3 puts the new slide at position 4.
        /// Text fields are replaced on both the slide and its layout before any layout matching.
        /// Always returns true.
        /// </summary>
        public bool InsertSlide(string fileName)
        {
            var presentation = this.OfficeAddin.PowerPointApplication.ActiveWindow.Presentation;
            var existingDesigns = presentation.Designs.OfType<Design>().Select(d => d.Name).ToArray();
            var originalSlideInsertIndex = this.OfficeAddin.PowerPointApplication.GetSlideInsertIndex();
            presentation.Slides.InsertFromFile(fileName, originalSlideInsertIndex, 1, 1);
            Slide slide = presentation.Slides[originalSlideInsertIndex + 1];
            slide.Select();
            TextFieldReplacer textFieldReplacer = this.OfficeAddin.PowerPointDispatcher.CreateTextFieldReplacer();
            textFieldReplacer.Execute(slide);
            textFieldReplacer.Execute(slide.CustomLayout);
            if (!MatchToExistingCustomLayout(slide, existingDesigns))
            {
                // If the imported design's name differs from its cleaned form, the slide's layout
                // is copied into the design that has the cleaned name, so that the next match
                // attempt can find it there.
                string cleanName = slide.Design.GetCleanName();
                if (slide.Design.Name != cleanName)
                {
                    slide.CustomLayout.Copy();
                    // The paste waits until the slide package format appears on the clipboard. If
                    // it never appears, the slide keeps its imported design.
                    if (ClipboardHelper.WaitForData(new string[] { "PowerPoint 14.0 Slides Package" }))
                    {
                        Presentation parent = slide.Parent as Presentation;
                        if (parent != null && parent.TryGetDesign(cleanName, out Design design))
                        {
                            design.SlideMaster.CustomLayouts.Paste();
                           
                            // This second attempt can now match the pasted layout. When it does,
                            // the imported design is deleted if it was not there before the
                            // insert.
                            this.MatchToExistingCustomLayout(slide, existingDesigns);
                            
                            ClipboardHelper.Clear();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Pastes through the source-formatting command, so the slide keeps the formatting it came
        /// with. Always returns true.
        /// </summary>
        public bool InsertSlideFromClipboard(string format)
        {
            this.OfficeAddin.DefaultDispatcher.ExecuteMso(MsoCommands.PasteSourceFormatting);
            return true;
        }

        /// <summary>
        /// Pastes into the active window's view. Returns false when no window is active.
        /// </summary>
        public override bool PasteData(string format)
        {
            if (this.OfficeAddin.PowerPointDispatcher.ActiveWindow != null)
            {
                this.OfficeAddin.PowerPointDispatcher.ActiveWindow.View.Paste();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A new undo entry lets the picture insertion be undone as one step. The option setting
        /// selects smart or simple insertion. The slide's COM reference is released in finally, on
        /// every return path.
        /// </summary>
        protected override bool InsertPicture(string fileName, float width, float height)
        {
            Slide activeSlide = this.OfficeAddin.PowerPointDispatcher.GetActiveSlide();
            if (activeSlide == null)
            {
                return false;
            }
            try
            {
                this.OfficeAddin.PowerPointApplication.StartNewUndoEntry();
                if (this.OfficeAddin.DynamicToolbar.Options.PowerPointInsertPictureMethod == galvato.MicrosoftOfficeAddin.DynamicToolbar.Options.PowerPointInsertPictureMethod.Smart)
                {
                    return InsertPictureSmart(activeSlide, fileName, width, height);
                }
                return InsertPictureSimple(activeSlide, fileName, width, height);
            }
            finally
            {
                activeSlide.TryReleaseComObject();
            }
        }

        private Microsoft.Office.Interop.PowerPoint.Shape GetFirstObjectPlaceholder(Slide slide, bool requireEmpty)
        {
            return slide.GetFirstPlaceholderOfType(requireEmpty, ObjectPlaceholderTypes);
        }
        private Microsoft.Office.Interop.PowerPoint.Shape GetFirstPictureOnlyPlaceholder(Slide slide, bool requireEmpty)
        {
            return slide.GetFirstPlaceholderOfType(requireEmpty, PictureOnlyPlaceholderTypes);
        }

        /// <summary>
        /// Tries targets from most to least specific. First come empty picture-only placeholders in
        /// the selection, then empty object placeholders in the selection. Next are filled
        /// placeholders in the selection, picture-only before object, each passed through
        /// ResetPicturePlaceholder. Last come empty placeholders anywhere on the slide, again
        /// picture-only first. Returns null when none match.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Shape GetTargetShape(Slide activeSlide, Selection selection)
        {
            Microsoft.Office.Interop.PowerPoint.Shape targetShape = selection.GetFirstPlaceholderOfType(requireEmpty: true, PictureOnlyPlaceholderTypes);
            if (targetShape == null)
            {
                targetShape = selection.GetFirstPlaceholderOfType(requireEmpty: true, ObjectPlaceholderTypes);
            }
            if (targetShape == null)
            {
                targetShape = selection.GetFirstPlaceholderOfType(requireEmpty: false, PictureOnlyPlaceholderTypes)?.ResetPicturePlaceholder(activeSlide);
            }
            if (targetShape == null)
            {
                targetShape = selection.GetFirstPlaceholderOfType(requireEmpty: false, ObjectPlaceholderTypes)?.ResetPicturePlaceholder(activeSlide);
            }
            if (targetShape == null)
            {
                targetShape = GetFirstPictureOnlyPlaceholder(activeSlide, requireEmpty: true);
            }
            if (targetShape == null)
            {
                targetShape = GetFirstObjectPlaceholder(activeSlide, requireEmpty: true);
            }
            return targetShape;
        }

        /// <summary>
        /// Width and height of -1 keep the picture's native size before SetShapeSize applies the
        /// requested one. A non-placeholder shape is then centred: on a 960-point-wide slide, a
        /// 400-point shape gets Left = 280.
        /// </summary>
        private bool InsertPictureSimple(Slide activeSlide, string fileName, float width, float height)
        {
            Microsoft.Office.Interop.PowerPoint.Shape shape = activeSlide.Shapes.AddPicture(fileName, MsoTriState.msoFalse, MsoTriState.msoTrue, 0f, 0f, -1f, -1f);
            this.OfficeAddin.PowerPointDispatcher.SetShapeSize(shape, width, height, true);
            if (shape.Type != MsoShapeType.msoPlaceholder)
            {
                shape.Left = (activeSlide.Parent.PageSetup.SlideWidth - shape.Width) / 2;
                shape.Top = (activeSlide.Parent.PageSetup.SlideHeight - shape.Height) / 2;
            }
            shape.Select(MsoTriState.msoTrue);
            return true;
        }

        /// <summary>
        /// With no target placeholder this falls back to simple insertion. Otherwise locks are set
        /// around the target, and the image is resampled to the target's size at the configured
        /// dpi. It is then added repeatedly until the placeholder named as the target no longer
        /// exists. Returns true only when a picture was inserted; a failed resample returns false.
        /// </summary>
        private bool InsertPictureSmart(Slide activeSlide, string fileName, float width, float height)
        {
            DocumentWindow activeWindow = null;
            Selection selection = null;
            Microsoft.Office.Interop.PowerPoint.Shape targetShape = null;
            Microsoft.Office.Interop.PowerPoint.Shapes shapes = null;
            Microsoft.Office.Interop.PowerPoint.Shape insertedShape = null;
            try
            {
                activeWindow = this.OfficeAddin.PowerPointApplication.ActiveWindow;
                selection = activeWindow.Selection;
                targetShape = GetTargetShape(activeSlide, selection);
                if (targetShape == null)
                {
                    return InsertPictureSimple(activeSlide, fileName, width, height);
                }
                string targetPlaceholderName = targetShape.Name;
                activeSlide.SetPlaceholderLocks(targetShape, lockState: true);
                ImageSelectionService service = this.OfficeAddin.GetService<ImageSelectionService>();
                string outputFile = ImageSelection.GenerateTargetFileName(fileName, ImageSelectionFormat.SameAsSource);
                bool checkQuality = this.OfficeAddin.DynamicToolbar.Options.ImageSelectionCheckQuality;
                int compressionLevel = this.OfficeAddin.DynamicToolbar.Options.ImageSelectionCompressionLevel;
                int dpi = this.OfficeAddin.DynamicToolbar.Options.ImageSelectionDpi;
                bool upscale = this.OfficeAddin.DynamicToolbar.Options.PowerPointInsertPictureUpscaleForPlaceholders;
                // Pixel size is points / 72 × dpi; for example, a 360-point-wide placeholder at
                // 150 dpi gives 5 × 150 = 750 pixels.
                int width2 = Convert.ToInt32(PointsToInches(targetShape.Width) * (float)dpi);
                int height2 = Convert.ToInt32(PointsToInches(targetShape.Height) * (float)dpi);
                // Only a result of 0 from ProcessImage leads on to inserting the picture.
                if (service.ProcessImage(fileName, outputFile, width2, height2, checkQuality, compressionLevel, -1, upscale, ImageSelectionFormat.SameAsSource) == 0)
                {
                    shapes = activeSlide.Shapes;
                    bool flag;
                    var potentialClones = new System.Collections.Generic.List<string>();
                    int attempts = 0;

                    do
                    {
                        // The loop continues while the target placeholder's name still exists, for
                        // at most 25 additions. Attempts only counts up when the name is found.
                        flag = shapes.Exists(targetPlaceholderName, System.StringComparison.OrdinalIgnoreCase) && 
                               attempts++ < 25;
                        if (flag)
                        {
                            var nameListBeforeAdd = shapes.GetShapeNames().ToArray();
                            insertedShape = shapes.AddPicture(outputFile, MsoTriState.msoFalse, MsoTriState.msoTrue, -1f, -1f, -1f, -1f);
                            var nameListAfterAdd = shapes.GetShapeNames().ToArray();

                            // If the placeholder is still present after an add, the picture did
                            // not fill it. The names that just appeared are recorded so those
                            // extra copies can be removed.
                            if (nameListAfterAdd.Contains(targetPlaceholderName))
                            {
                                var nameList = nameListAfterAdd.Except(nameListBeforeAdd);
                                potentialClones.AddRange(nameList);
                            }

                        }
                    } while (flag);

                    foreach (var clone in potentialClones)
                    {
                        // The most recently inserted shape is kept, and names that can no longer
                        // be found are skipped.
                        if ((insertedShape?.Name == clone || !shapes.TryGetShapeByName(clone, out var deleteShape))) 
                            continue;
                        
                        deleteShape.Delete();
                        deleteShape.TryReleaseComObject();
                    }

                    // The resampled file is only needed while pictures are being added, so it is
                    // deleted once the loop ends.
                    File.Delete(outputFile);
                    if (insertedShape != null)
                    {
                        insertedShape.Select(MsoTriState.msoTrue);
                        return true;
                    }
                }
            }
            finally
            {
                // Locks are cleared with a null target in finally, so an exception or early return
                // does not leave them set. The COM references are released afterwards, and any
                // that were never assigned stay null.
                activeSlide.SetPlaceholderLocks(null, lockState: false);
                insertedShape.TryReleaseComObject();
                shapes.TryReleaseComObject();
                targetShape.TryReleaseComObject();
                selection.TryReleaseComObject();
                activeWindow.TryReleaseComObject();
            }
            return false;
        }

        /// <summary>
        /// When an existing layout matches, it is assigned to the slide. The slide's previous
        /// design is deleted unless its name, compared without regard to case, was in the list
        /// taken before the insert. That design is read before the layout is reassigned, because
        /// afterwards the slide belongs to the design that owns the new layout.
        /// </summary>
        private bool MatchToExistingCustomLayout(Slide slide, string[] existingDesigns)
        {
            if (slide.TryFindExistingMatchingCustomLayout(out CustomLayout layout))
            {
                Design slideDesign = slide.Design;
                slide.CustomLayout = layout;
                if (!existingDesigns.Contains(slideDesign.Name, StringComparer.OrdinalIgnoreCase))
                {
                    slideDesign.Delete();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// There are 72 points to an inch, so 144 points becomes 2 inches.
        /// </summary>
        private float PointsToInches(float points)
        {
            return points / 72f;
        }
    }
}
