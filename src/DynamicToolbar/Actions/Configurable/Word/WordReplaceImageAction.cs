/*
 * Replaces the picture in one or more Word shapes with an image the user picks from a file or that
 * is downloaded from a library. DoExecute first finds the target shapes and obtains a source file.
 * It can then resize that file to the first shape's size at a configured dpi. It inserts the image
 * into each shape, either as the shape's fill or as an inline picture inside the shape's text
 * frame, and each insertion forms one undo entry. A downloaded source and the processed copy are
 * deleted afterwards. A dynamic Visible action, built on the same shape lookup, reports whether
 * any target shape exists.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using AddinExpress.MSO;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
    using galvato.MicrosoftOfficeAddin.Services;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Word;
    using Shape = Microsoft.Office.Interop.Word.Shape;

    [ExecuteOnly]
    [SupportedHosts(Word = true)]
    public class WordReplaceImageAction : ConfigurableHostAction, IDynamicActions, IDefaultImage
    {
        /// <summary>
        /// When true, the image is processed to fit the first shape before insertion; when false,
        /// the source file is inserted as it is.
        /// </summary>
        public bool Crop { get; set; } = true;

        public string DefaultImage { get; set; } = "ReplaceImage";

        public WordReplaceImageImageSource ImageSource { get; set; } = WordReplaceImageImageSource.Library;

        public bool InlineOptimize { get; set; } = true;

        /// <summary>
        /// Evaluated while the action is constructed, so OfficeAddin.Instance and its
        /// DynamicToolbar must already exist at that point.
        /// </summary>
        public string LibraryAction { get; set; } = OfficeAddin.Instance.DynamicToolbar.ResolveSystemAction(SystemActionType.LibraryImages);

        /// <summary>
        /// Used only when Crop is true, since only PrepareImage passes it on. The same holds for
        /// CheckQuality, CompressionLevel, Dpi, Format and Upscale.
        /// </summary>
        public int MaxFileSize { get; set; } = -1;

        public WordReplaceImageNameSource NameSource { get; set; } = WordReplaceImageNameSource.Shape;

        public WordReplaceImageAction(string id) : base(id) { }

        /// <summary>
        /// Null in CheckQuality, CompressionLevel or Dpi means the toolbar-wide image selection
        /// option applies; see PrepareImage.
        /// </summary>
        public bool? CheckQuality { get; set; }

        public int? CompressionLevel { get; set; }

        public int? Dpi { get; set; }

        public ImageSelectionFormat Format { get; set; }

        public WordReplaceImageMode Mode { get; set; }

        public string Name { get; set; }

        public bool Upscale { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        public System.Collections.Generic.IEnumerable<IAction> CreateDynamicActions()
        {
            return new DynamicAction[]
            {
                new DynamicAction(Id, ActionType.Visible, ActionRequirement.ActiveDocument, ActionCacheLevel.Document, b => GetShapes().Any())
            };
        }

        protected override bool DoExecute(bool pressed)
        {
            var shapes = GetShapes();
            // With no target shape, a feature-unavailable event is raised, and nothing is
            // downloaded or changed.
            if (shapes.Length == 0)
            {
                OfficeAddinEventHelper.HandleEvent(OfficeAddinEventId.SystemWarningFeatureUnavailable);
                return false;
            }

            // Declared outside the try block so the finally block can delete it even when
            // processing fails partway.
            string preparedFileName = null;
            // A cancelled selection or a failed download returns here, before the try block, so no
            // file cleanup runs.
            if (!GetFileName(out var fileName, out var deleteSource))
            {
                return false;
            }

            try
            {
                if (Crop)
                {
                    // Only the first shape's size drives the processed image, and every shape then
                    // receives that same file.
                    if (!PrepareImage(shapes.First(), fileName, out preparedFileName))
                    {
                        return false;
                    }
                }

                foreach (var shape in shapes)
                {
                    InsertPicture(shape, Crop ? preparedFileName : fileName);
                }

                return true;
            }
            finally
            {
                // Only library downloads set deleteSource, so a file the user picked stays on
                // disk.
                if (deleteSource)
                {
                    File.Delete(fileName);
                }

                // Set only when Crop ran PrepareImage, which names the file before processing, so
                // a partly failed processing step is cleaned up too.
                if (!string.IsNullOrWhiteSpace(preparedFileName))
                {
                    File.Delete(preparedFileName);
                }
            }

        }

        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            CheckQuality = settings.GetBoolSetting("checkquality", CheckQuality);
            CompressionLevel = settings.GetIntSetting("compressionlevel", CompressionLevel);
            Crop = settings.GetBoolSetting("crop", Crop);
            Dpi = settings.GetIntSetting("dpi", Dpi);
            Format = settings.GetEnumSetting("format", Format);
            ImageSource = settings.GetEnumSetting("imagesource", ImageSource);
            InlineOptimize = settings.GetBoolSetting("inlineoptimize", InlineOptimize);
            LibraryAction = settings.GetStringSetting("libraryaction", LibraryAction);
            MaxFileSize = settings.GetIntSetting("maxfilesize", MaxFileSize);
            Mode = settings.GetEnumSetting("mode", Mode);
            Name = settings.GetStringSetting("name", null);
            NameSource = settings.GetEnumSetting("namesource", NameSource);
            Upscale = settings.GetBoolSetting("upscale", Upscale);
        }

        private bool GetFileName(out string fileName, out bool deleteSource)
        {
            fileName = null;
            deleteSource = false;
            // The File source opens a picture selection that starts in the user's My Pictures
            // folder. The Library source downloads the content for LibraryAction into a file that
            // the caller must delete. Any other ImageSource throws.
            switch (ImageSource)
            {
                case WordReplaceImageImageSource.File:
                    var imageSelectionService = this.OfficeAddin.GetService<ImageSelectionService>();
                    var initialFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    deleteSource = false;
                    return imageSelectionService.SelectImageFileName(initialFolder, ref fileName) == ServiceActionResult.OK;
                case WordReplaceImageImageSource.Library:
                    var libraryService = this.OfficeAddin.GetService<LibraryService>();
                    deleteSource = true;
                    return libraryService.DownloadContent(this.LibraryAction, ref fileName, out _) == ServiceActionResult.OK;
                default:
                    throw new InvalidOperationException();
            }
        }

        private string GetShapeName()
        {
            // With DocumentVariable and Variable, Name is the name of a variable whose value is
            // the shape name; with Shape, Name is used directly. Bookmark is handled earlier in
            // GetShapes, and any other value throws here.
            switch (this.NameSource)
            {
                case WordReplaceImageNameSource.DocumentVariable: return this.OfficeAddin.WordDispatcher.GetVariableValue(Name);
                case WordReplaceImageNameSource.Shape: return Name;
                case WordReplaceImageNameSource.Variable: return this.OfficeAddin.DynamicToolbar.HostStateInfo.GetVariable(Name);
                default: throw new InvalidOperationException();
            }
        }

        private Shape[] GetShapes()
        {
            // A bookmark yields at most one entry; if the dispatcher finds no shape, the array is
            // empty.
            if (NameSource == WordReplaceImageNameSource.Bookmark)
            {
                var bookmarkShape = this.OfficeAddin.WordDispatcher.GetShapeByBookmark(Name);
                return bookmarkShape == null ? Array.Empty<Shape>() : new[] { bookmarkShape };
            }
            var shapeName = GetShapeName();
            // The name lookup here is always exact, unlike the StartsWith default in
            // WordShapeAction.
            return this.OfficeAddin.WordDispatcher.GetShapesByName(shapeName, TextMatch.Exact);
        }

        private void InsertPicture(Shape shape, string fileName)
        {
            var mode = Mode;
            // Auto chooses Fill for rectangle autoshapes and Inline for every other shape type.
            if (mode == WordReplaceImageMode.Auto)
            {
                mode = shape.AutoShapeType == MsoAutoShapeType.msoShapeRectangle ? WordReplaceImageMode.Fill : WordReplaceImageMode.Inline;
            }

            // Groups every change of one insertion into a single undo entry, labelled with the
            // host's own caption for the PictureShapeGallery control. The finally block closes the
            // entry even if the insertion throws.
            this.OfficeAddin.WordApplication.UndoRecord.StartCustomRecord(this.OfficeAddin.WordApplication.CommandBars.GetLabelMso("PictureShapeGallery"));
            try
            {
                switch (mode)
                {
                    case WordReplaceImageMode.Fill:
                        shape.Fill.UserPicture(fileName);
                        break;
                    case WordReplaceImageMode.Inline:
                        // Saved before shape.Select moves the selection, so the user's selection
                        // can be restored at the end.
                        var selectionRange = this.OfficeAddin.WordApplication.Selection.Range;
                        if (InlineOptimize)
                        {
                            // A hidden outline gets zero weight and the text frame margins are
                            // cleared, so the inline picture is not inset inside the shape.
                            if (shape.Line.Visible == MsoTriState.msoFalse)
                            {
                                shape.Line.Weight = 0;
                            }

                            shape.TextFrame.MarginBottom = 0;
                            shape.TextFrame.MarginLeft = 0;
                            shape.TextFrame.MarginRight = 0;
                            shape.TextFrame.MarginTop = 0;
                        }

                        // Clears the frame's content, including any earlier inline picture, before
                        // the new one is added.
                        shape.TextFrame.TextRange.Text = string.Empty;
                        shape.Select();
                        // LinkToFile false and SaveWithDocument true embed the picture in the
                        // document instead of linking to the file, which may be deleted
                        // afterwards.
                        var target = shape.TextFrame.TextRange.InlineShapes.AddPicture(fileName, false, true);
                        // Both dimensions are set to the shape's size before the aspect ratio is
                        // locked, so the picture takes the shape's exact size.
                        target.Height = shape.Height;
                        target.Width = shape.Width;
                        target.LockAspectRatio = MsoTriState.msoTrue;
                        if (this.NameSource == WordReplaceImageNameSource.Bookmark)
                        {
                            // In bookmark mode, the bookmark is added again on the new picture, so
                            // a later lookup by bookmark still finds this shape.
                            target.Range.Bookmarks.Add(Name);
                        }

                        selectionRange.Select();
                        break;
                    // A mode other than Fill or Inline, after Auto has been resolved, throws, and
                    // the undo record is still closed.
                    default: throw new InvalidOperationException();
                }
            }
            finally
            {
                this.OfficeAddin.WordApplication.UndoRecord.EndCustomRecord();
            }
        }

        private bool PrepareImage(Shape shape, string fileName, out string preparedFileName)
        {
            var imageSelectionService = this.OfficeAddin.GetService<ImageSelectionService>();
            // The output name is derived from the source name and the target format; DoExecute
            // deletes this file in its finally block.
            preparedFileName = ImageSelection.GenerateTargetFileName(fileName, Format);
            var checkQuality = this.CheckQuality ?? this.OfficeAddin.DynamicToolbar.Options.ImageSelectionCheckQuality;
            var compressionLevel = this.CompressionLevel ?? this.OfficeAddin.DynamicToolbar.Options.ImageSelectionCompressionLevel;
            var dpi = this.Dpi ?? this.OfficeAddin.DynamicToolbar.Options.ImageSelectionDpi;
            // The target pixel size is the shape size in inches times dpi. For example, a 144 by
            // 72 point shape at 150 dpi is 2 by 1 inches, giving 300 by 150 pixels.
            var width = Convert.ToInt32(this.OfficeAddin.WordApplication.PointsToInches(shape.Width) * dpi);
            var height = Convert.ToInt32(this.OfficeAddin.WordApplication.PointsToInches(shape.Height) * dpi);
            // Any result other than OK makes DoExecute stop before inserting anything.
            return imageSelectionService.ProcessImage(fileName, preparedFileName, width, height, checkQuality, compressionLevel, this.MaxFileSize, this.Upscale, this.Format) == ServiceActionResult.OK;
        }
    }
}
