/*
 * Drives PowerPoint through its COM object model for the add-in. It finds, creates, opens, saves
 * and exports presentations, inserts, deletes and navigates slides, and edits shapes,
 * placeholders, headers and footers, tags and proofing language. It also loads and unloads
 * add-ins. Many operations act on WorkPresentation, a settable target kept apart from the
 * presentation PowerPoint shows as active. SetWorkDocument, New, NewDocument and OpenDocument
 * assign it, and ActivateDocumentByProperty swaps it for a while and then restores it. Location
 * flags and optional design or layout names become shape collections through GetShapeCollections,
 * which the shape-editing methods then filter by name or regular expression.
 */
using galvato.DocumentBuilder.Presentation;
using galvato.DocumentBuilder.Server.GeneratorShared;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using DocumentPropertyInfo = galvato.MicrosoftOfficeAddin.DocumentPropertyInfo;

namespace galvato.MicrosoftOfficeAddin.OfficePowerPoint {
    /// <summary>
    /// Implements the PowerPoint side of the shared dispatcher contract. The overrides map generic
    /// document operations onto presentations, slides, shapes and tags.
    /// </summary>
    public class PowerPointDispatcher : OfficeDispatcher, IDocumentBasedDispatcher {
        #region Constructor

        /// <summary>
        /// PowerPoint application object taken from the add-in when the dispatcher is built. All
        /// presentation, window and add-in lookups go through it.
        /// </summary>
        private readonly _Application _application;

        public PowerPointDispatcher(OfficeAddin officeAddin)
            : base(officeAddin) {
            _application = officeAddin.PowerPointApplication;
        }

        #endregion

        #region Properties

        /// <summary>
        /// PowerPoint throws rather than returning null when it has no active presentation. The
        /// catch turns that, or any other failure, into null so callers can test for it.
        /// </summary>
        public Presentation ActivePresentation {
            get {
                try {
                    return Application.ActivePresentation;
                } catch {
                    return null;
                }
            }
        }

        public DocumentWindow ActiveWindow {
            // Resolves the window through GetWindow. It is therefore null when there is no active
            // presentation, when that presentation has no window, or when a lookup fails.
            get { return galvato.MicrosoftOfficeAddin.OfficePowerPoint.PowerPointDispatcher.GetWindow(ActivePresentation); }
        }

        public _Application Application {
            get { return _application; }
        }

        public override object ApplicationAsDynamic {
            get { return Application; }
        }

        /// <summary>
        /// Normal view counts as a slide view as well as plain slide view. Any other view, such as
        /// slide sorter or outline, returns false.
        /// </summary>
        public static bool IsSlideView(PpViewType activeViewType) {
            return activeViewType == PpViewType.ppViewSlide || activeViewType == PpViewType.ppViewNormal;
        }

        /// <summary>
        /// The presentation most editing, saving and tagging methods target, independent of which
        /// one is active. While it is null, those methods return early or return empty values
        /// instead of acting.
        /// </summary>
        public Presentation WorkPresentation { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Visits every open presentation and makes each one the work document in turn, so the
        /// custom property lookup reads that presentation. The first case-insensitive match
        /// activates its first window.
        /// </summary>
        public override bool ActivateDocumentByProperty(string name, string value) {
            var currentDocument = GetWorkDocument();

            try {
                foreach (Presentation presentation in Application.Presentations) {
                    SetWorkDocument(presentation);

                    // A missing property reads as an empty string, so an empty value matches every
                    // presentation that lacks the property.
                    var propValue = (string)GetCustomDocumentProperty(name) ?? string.Empty;
                    if (string.Compare(propValue, value, true) == 0) {
                        presentation.Windows[1].Activate();
                        return true;
                    }
                }
            } finally {
                // Runs on every exit path, including the early return on a match, so the caller's
                // work document is restored whichever presentation was activated.
                SetWorkDocument(currentDocument);
            }

            return false;
        }

        public override void BeginWork() {
            base.BeginWork();
        }

        /// <summary>
        /// The requested flags are tested one at a time in a fixed order, and the method returns
        /// false at the first check that fails. With no flags set it returns true.
        /// </summary>
        public bool CheckEnvironment(PowerPointEnvironmentCheck checks) {
            if ((checks & PowerPointEnvironmentCheck.ActiveWindow) == PowerPointEnvironmentCheck.ActiveWindow) {
                if (ActiveWindow == null) {
                    return false;
                }
            }

            if ((checks & PowerPointEnvironmentCheck.ActivePresentation) == PowerPointEnvironmentCheck.ActivePresentation) {
                if (ActivePresentation == null) {
                    return false;
                }
            }

            if ((checks & PowerPointEnvironmentCheck.HasSlide) == PowerPointEnvironmentCheck.HasSlide) {
                // GetSlideCount reads WorkPresentation, not the active presentation, so this check
                // can fail while the window shows slides.
                if (GetSlideCount() == 0) {
                    return false;
                }
            }

            if ((checks & PowerPointEnvironmentCheck.NoSlideShow) == PowerPointEnvironmentCheck.NoSlideShow) {
                // Any running slide show, in any presentation, fails this check.
                if (Application.SlideShowWindows.Count > 0) {
                    return false;
                }
            }

            if ((checks & PowerPointEnvironmentCheck.SlideView) == PowerPointEnvironmentCheck.SlideView) {
                if (!IsSlideView(ActiveWindow.ViewType)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// First asks the presentation layer to run its default-presentation command and then
        /// adopts whatever presentation became active. Any exception along that path falls back to
        /// a blank presentation from NewDocument.
        /// </summary>
        public override void CreateDefaultDocument() {
            try {
                _officeAddin.ExecuteFunc(() => {
                    return _officeAddin.PresentationLayer.Execute("\\DefaultPresentation", null, null, true);
                });
                SetWorkDocument();
            } catch {
                NewDocument();
            }
        }

        /// <summary>
        /// Acts on the application's active window, not the work presentation's window, and fits
        /// the zoom to that window after switching to normal view.
        /// </summary>
        public override void DefaultView() {
            Application.ActiveWindow.ViewType = PpViewType.ppViewNormal;
            Application.ActiveWindow.View.ZoomToFit = MsoTriState.msoTrue;
        }

        /// <summary>
        /// Deletes every shape GetShapes returns. The pattern is a case-insensitive regular
        /// expression matched against shape names in the chosen locations.
        /// </summary>
        public void DeleteShape(string pattern, ObjectLocation objectLocation, string[] objectNames) {
            foreach (var shape in GetShapes(pattern, objectLocation, objectNames)) {
                shape.Delete();
            }
        }

        /// <summary>
        /// Slide indexes are 1-based. An index above the slide count is pulled back to the last
        /// slide, so with 4 slides an index of 9 deletes slide 4, and a negative index deletes the
        /// first slide.
        /// </summary>
        public void DeleteSlide(int index) {
            if (WorkPresentation == null || WorkPresentation.Slides.Count == 0) {
                return;
            }

            if (index < 0) {
                index = 1;
            }

            if (index > WorkPresentation.Slides.Count) {
                index = WorkPresentation.Slides.Count;
            }

            WorkPresentation.Slides[index].Delete();
        }

        /// <summary>
        /// Slides are matched by custom layout name through GetSlidesByLayout. Nothing happens when
        /// no work presentation is set, the layout is unknown, or no slide uses it.
        /// </summary>
        public void DeleteSlideByLayout(string name, DeleteSlideByLayoutMode mode) {
            if (WorkPresentation == null) {
                return;
            }

            var slides = GetSlidesByLayout(name);
            if (slides.Length == 0) {
                return;
            }

            switch (mode) {
                case DeleteSlideByLayoutMode.All:
                    foreach (var slide in slides) {
                        slide.Delete();
                    }
                    break;

                case DeleteSlideByLayoutMode.First:
                    slides.First().Delete();
                    break;

                case DeleteSlideByLayoutMode.Last:
                    slides.Last().Delete();
                    break;
            }
        }

        public override void EndWork() {
            base.EndWork();
        }

        /// <summary>
        /// Returns the first shape whose name equals the given name ignoring case, or null. An
        /// empty name or a null collection throws instead.
        /// </summary>
        public Shape FindShape(string name, Shapes shapes) {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException("name");
            }

            if (shapes == null) {
                throw new ArgumentNullException("shapes");
            }

            foreach (Shape shape in shapes) {
                if (string.Compare(shape.Name, name, true) == 0) {
                    return shape;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the slide's predefined layout value and returns the first slide, in slide
        /// order, that uses the requested layout.
        /// </summary>
        public virtual Slide FindSlideByLayout(PpSlideLayout slideLayout) {
            if (WorkPresentation == null) {
                return null;
            }

            foreach (Slide slide in WorkPresentation.Slides) {
                if (slide.Layout == slideLayout) {
                    return slide;
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers the first slide with the title layout. Only when none exists and the version
        /// check passes does it fall back to slide 1, if there is one.
        /// </summary>
        public virtual Slide FindTitleSlide() {
            var titleSlide = FindSlideByLayout(PpSlideLayout.ppLayoutTitle);
            if (titleSlide == null) {
                if (IsOfficeVersion(OfficeVersion.Office2007, true)) {
                    // In case of Office 2007 add-in, we try to give the first slide.

                    if (WorkPresentation.Slides.Count >= 1) {
                        titleSlide = WorkPresentation.Slides[1];
                    }
                }
            }

            return titleSlide;
        }

        public override DocumentProperties GetActiveCustomDocumentProperties() {
            if (ActivePresentation == null) {
                return null;
            }

            return ActivePresentation.CustomDocumentProperties as DocumentProperties;
        }

        /// <summary>
        /// Writes the active presentation to a randomly named temp file in the requested format and
        /// returns its bytes as Base64. The finally block releases the COM reference and deletes
        /// the temp file whether or not the export succeeded.
        /// </summary>
        public string GetActiveDocumentAsBase64(ExportFormat exportFormat) {
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Presentation presentation = null;

            try {
                presentation = Application.ActivePresentation;
                switch (exportFormat) {
                    case ExportFormat.Docx:
                        // The Docx case saves a copy in PowerPoint's default save format. The
                        // original presentation keeps its own name and saved state.
                        presentation.SaveCopyAs(fileName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                        break;

                    case ExportFormat.Pdf:
                    case ExportFormat.PdfA:
                        // The only difference between the PDF and PDF/A cases is the last export
                        // argument.
                        var pdfA = exportFormat == ExportFormat.PdfA;

                        presentation.ExportAsFixedFormat(
                            fileName,
                            PpFixedFormatType.ppFixedFormatTypePDF,
                            PpFixedFormatIntent.ppFixedFormatIntentScreen,
                            MsoTriState.msoFalse,
                            PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
                            PpPrintOutputType.ppPrintOutputSlides,
                            MsoTriState.msoFalse,
                            null,
                            PpPrintRangeType.ppPrintAll,
                            string.Empty,
                            false,
                            true,
                            true,
                            true,
                            pdfA
                        );
                        break;
                }
                // Any format not listed above leaves the temp file unwritten, so reading it here
                // throws and no string is returned.
                return Convert.ToBase64String(File.ReadAllBytes(fileName));
            } finally {
                presentation.TryReleaseComObject();
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Reads the name from the active presentation, not the work presentation, and releases the
        /// COM reference in the finally block.
        /// </summary>
        public string GetActiveDocumentFileName() {
            Presentation presentation = null;

            try {
                presentation = Application.ActivePresentation;
                return presentation.Name;
            } finally {
                presentation.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Same pattern as GetActiveDocumentFileName, but returns the full path.
        /// </summary>
        public string GetActiveDocumentFilePath() {
            Presentation presentation = null;

            try {
                presentation = Application.ActivePresentation;
                return presentation.FullName;
            } finally {
                presentation.TryReleaseComObject();
            }
        }

        public override object GetActiveTaskPaneHost() {
            return ActiveWindow;
        }

        public override DocumentProperties GetBuiltInDocumentProperties() {
            if (WorkPresentation == null) {
                return null;
            }

            return WorkPresentation.BuiltInDocumentProperties as DocumentProperties;
        }

        public override CommandBars GetCommandBars() {
            return Application.CommandBars;
        }

        public override MetaProperties GetContentTypeProperties() {
            return WorkPresentation?.ContentTypeProperties;
        }

        public override DocumentProperties GetCustomDocumentProperties() {
            if (WorkPresentation == null) {
                return null;
            }

            return WorkPresentation.CustomDocumentProperties as DocumentProperties;
        }

        /// <summary>
        /// Returns the full path, not just the name, despite the method name. Returns null when no
        /// work presentation is set.
        /// </summary>
        public override string GetDocumentFileName() {
            if (WorkPresentation != null) {
                return WorkPresentation.FullName;
            }

            return null;
        }

        /// <summary>
        /// Unlike GetDocumentFileName, this returns an empty string rather than null when there is
        /// no work presentation.
        /// </summary>
        public override string GetDocumentName() {
            if (WorkPresentation != null) {
                return WorkPresentation.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects the cleaned names of add-ins whose folder equals the dynamic toolbar folder,
        /// ignoring case, and joins them one per line. Any failure while enumerating yields an
        /// empty string.
        /// </summary>
        public override string GetDynamicToolbarLoadedAddins() {
            try {
                var allAddins = new List<string>();
                foreach (AddIn addin in Application.AddIns) {
                    if (string.Compare(addin.Path, OfficeAddinSettings.FolderDynamicToolbar, true) == 0) {
                        allAddins.Add(_officeAddin.DynamicToolbar.GetCleanAddinName(addin.Name));
                    }
                }

                return string.Join(Environment.NewLine, allAddins.ToArray());
            } catch {
                return string.Empty;
            }
        }

        public FileDialog GetFileDialog(MsoFileDialogType dialogType) {
            return Application.FileDialog[dialogType];
        }

        /// <summary>
        /// PowerPoint selections are not exported, so this always returns an empty array.
        /// </summary>
        public override byte[] GetSelection() {
            return new byte[0];
        }

        public int GetSlideCount() {
            if (WorkPresentation != null) {
                return WorkPresentation.Slides.Count;
            }

            return 0;
        }

        public string GetTag(string name) {
            if (WorkPresentation == null) {
                return null;
            }

            // Returns the raw tag value. Use HasTag to tell a missing tag apart from an empty one.
            return WorkPresentation.Tags[name];
        }

        /// <summary>
        /// Returns the title placeholder text, or null when the slide has no title shape or that
        /// shape has no text frame.
        /// </summary>
        public string GetTitle(Slide slide) {
            if (slide == null) {
                throw new ArgumentNullException("slide");
            }

            if (slide.Shapes.HasTitle == MsoTriState.msoTrue) {
                if (slide.Shapes.Title.HasTextFrame == MsoTriState.msoTrue) {
                    return slide.Shapes.Title.TextFrame.TextRange.Text;
                }
            }

            return null;
        }

        /// <summary>
        /// Works on the active window's presentation, not WorkPresentation. A requested index is
        /// clamped into 1 to the slide count, so 0 goes to slide 1 and 12 goes to slide 5 in a
        /// five-slide deck.
        /// </summary>
        public void GotoSlide(int slideIndex) {
            var window = ActiveWindow;
            if (window == null) {
                return;
            }

            if (slideIndex <= 0) {
                slideIndex = 1;
            }

            if (slideIndex > window.Presentation.Slides.Count) {
                slideIndex = window.Presentation.Slides.Count;
            }

            window.View.GotoSlide(slideIndex);
        }

        /// <summary>
        /// Finds the slides that use the named custom layout and goes to the first, the last, or a
        /// 1-based position among them.
        /// </summary>
        public void GotoSlideByLayout(string name, GotoSlideLayoutMode mode) {
            if (WorkPresentation == null) {
                return;
            }

            var slides = GetSlidesByLayout(name);
            if (slides.Length == 0) {
                return;
            }

            switch (mode) {
                case GotoSlideLayoutMode.First:
                    GotoSlide(slides.First().SlideIndex);
                    break;

                case GotoSlideLayoutMode.Last:
                    GotoSlide(slides.Last().SlideIndex);
                    break;

                default:
                    // Every other mode value is used as a 1-based position and clamped into the
                    // matching slides. For example, a value of 3 selects the third matching slide,
                    // or the last one when only two slides match.
                    var index = (int)mode - 1;
                    if (index < 0) {
                        index = 0;
                    }

                    if (index >= slides.Length) {
                        index = slides.Length - 1;
                    }
                    GotoSlide(slides[index].SlideIndex);
                    break;
            }
        }

        public override bool HasActiveDocument() {
            return ActivePresentation != null;
        }

        public override bool HasActiveWindow() {
            return ActiveWindow != null;
        }

        public override bool HasMetaInformation(string name) {
            return HasTag(name);
        }

        /// <summary>
        /// Walks the 1-based tag collection and compares names ignoring case. A COM error with the
        /// code below means the collection is empty and is treated as not found; any other COM
        /// error propagates.
        /// </summary>
        public bool HasTag(string name) {
            if (WorkPresentation == null) {
                return false;
            }

            try {
                for (var i = 1; i <= WorkPresentation.Tags.Count; i++) {
                    if (string.Compare(WorkPresentation.Tags.Name(i), name, true) == 0) {
                        return true;
                    }
                }
            } catch (COMException exc) {
                // "The Tag cannot be found because the collection object is empty"
                if (exc.ErrorCode == -2147188160) {
                    return false;
                }

                throw exc;
            }

            return false;
        }

        /// <summary>
        /// Stages the image bytes in a temp file because PowerPoint inserts pictures from a path.
        /// The file is deleted even if insertion fails, and an empty byte array does nothing.
        /// </summary>
        public void InsertShape(byte[] imageData, string name, double left, double top, double width, double height, bool lockAspectRatio,
            ObjectLocation objectLocation, string[] objectNames) {
            if (WorkPresentation == null) {
                return;
            }

            if (imageData.Length == 0) {
                return;
            }

            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try {
                File.WriteAllBytes(fileName, imageData);
                InsertShape(fileName, name, (float)left, (float)top, (float)width, (float)height, lockAspectRatio, objectLocation, objectNames);
            } finally {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Inserts after the current slide and goes to it. The -1 custom index is not used in that
        /// mode.
        /// </summary>
        public Slide InsertSlide(PpSlideLayout slideLayout) {
            return InsertSlide(slideLayout, InsertSlideMode.AfterCurrentSlide, -1, true);
        }

        public Slide InsertSlide(PpSlideLayout slideLayout, InsertSlideMode insertSlideMode, bool gotoSlide) {
            return InsertSlide(slideLayout, insertSlideMode, 0, gotoSlide);
        }

        /// <summary>
        /// Works out the insertion index from the mode, adds a slide with the predefined layout,
        /// and can go to it. The finally block puts back the view type read before insertion, so a
        /// temporary view change does not leak to the user.
        /// </summary>
        public Slide InsertSlide(PpSlideLayout slideLayout, InsertSlideMode insertSlideMode, int customSlideIndex, bool gotoSlide) {
            if (WorkPresentation == null) {
                return null;
            }

            // It's important to store original view type. In case an unexisting slide index is
            // given, we have to restore view type before slide insertion, because for instance 
            // if the view type is slide sorter view, insertion will fail.

            var hasWindow = ActiveWindow != null;
            // Default used only when there is no window, in which case the finally block does not
            // touch the view.
            var originalViewType = PpViewType.ppViewSlide;
            if (hasWindow) {
                originalViewType = ActiveWindow.ViewType;
            }

            try {
                var index = GetSlideIndex(insertSlideMode, customSlideIndex, hasWindow);
                var slide = WorkPresentation.Slides.Add(index, slideLayout);

                if (gotoSlide) {
                    GotoSlide(index);
                }

                return slide;
            } finally {
                if (hasWindow) {
                    ActiveWindow.ViewType = originalViewType;
                }
            }
        }

        /// <summary>
        /// Maps the generic layout through ConvertSlideLayout. Any layout other than Title becomes
        /// a text slide.
        /// </summary>
        public void InsertSlide(SlideLayout slideLayout, InsertSlideMode insertSlideMode, int customSlideIndex, bool gotoSlide) {
            InsertSlide(ConvertSlideLayout(slideLayout), insertSlideMode, customSlideIndex, gotoSlide);
        }

        /// <summary>
        /// Inserts a slide based on a named custom layout. When addIfExists is false and a slide
        /// already uses that layout, the first such slide is reused instead of adding a new one.
        /// </summary>
        public Slide InsertSlide2(string name, InsertSlideMode insertSlideMode, bool addIfExists, int customSlideIndex, bool gotoSlide) {
            if (WorkPresentation == null) {
                return null;
            }

            if (!addIfExists) {
                var slides = GetSlidesByLayout(name);
                if (slides.Any()) {
                    var slide = slides.First();

                    if (gotoSlide) {
                        GotoSlide(slide.SlideIndex);
                    }

                    return slide;
                }
            }

            // It's important to store original view type. In case an unexisting slide index is
            // given, we have to restore view type before slide insertion, because for instance 
            // if the view type is slide sorter view, insertion will fail.

            var hasWindow = ActiveWindow != null;
            var originalViewType = PpViewType.ppViewSlide;
            if (hasWindow) {
                originalViewType = ActiveWindow.ViewType;
            }

            try {
                var index = GetSlideIndex(insertSlideMode, customSlideIndex, hasWindow);
                // The name is resolved by TryGetCustomLayout, which accepts either a plain layout
                // name or a Design.Layout name. An unknown layout inserts nothing, and the method
                // returns null after the view is restored.
                if (TryGetCustomLayout(name, out var customLayout)) {
                    var slide = WorkPresentation.Slides.AddSlide(index, customLayout);

                    if (gotoSlide) {
                        GotoSlide(index);
                    }

                    return slide;
                }
            } finally {
                if (hasWindow) {
                    ActiveWindow.ViewType = originalViewType;
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether the active presentation, not the work presentation, has no unsaved
        /// changes.
        /// </summary>
        public bool IsActiveDocumentSaved() {
            Presentation presentation = null;

            try {
                presentation = Application.ActivePresentation;
                return presentation.Saved == MsoTriState.msoTrue;
            } finally {
                presentation.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Matches on file name without extension, ignoring case and folder, so a path ending in
        /// Tool.ppam matches an add-in named Tool from any folder. Add-ins that are registered but
        /// not loaded do not count.
        /// </summary>
        public bool IsAddinLoaded(string path, out AddIn foundAddin) {
            foreach (AddIn addin in Application.AddIns) {
                if (string.Compare(Path.GetFileNameWithoutExtension(Path.Combine(addin.Path, addin.Name)), Path.GetFileNameWithoutExtension(path), true) == 0) {
                    if (addin.Loaded == MsoTriState.msoTrue) {
                        foundAddin = addin;
                        return true;
                    }
                }
            }

            foundAddin = null;
            return false;
        }

        /// <summary>
        /// Reading InMergeMode is used as a probe: if the property read throws, the presentation is
        /// reported as protected. The checkSelection argument is not used.
        /// </summary>
        public override bool IsProtectedDocument(bool checkSelection) {
            if (WorkPresentation == null) {
                return false;
            }

            try {
                var i = WorkPresentation.InMergeMode;
            } catch {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any failure while reading the flag is reported as not read-only.
        /// </summary>
        public override bool IsReadOnlyDocument() {
            if (WorkPresentation == null) {
                return false;
            }

            try {
                return WorkPresentation.ReadOnly == MsoTriState.msoTrue;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Registers and loads each add-in that IsAddinLoaded does not report as loaded. It returns
        /// the file names of the paths whose add or load threw, and an empty array means every path
        /// succeeded.
        /// </summary>
        public override string[] LoadAddins(string[] addins) {
            var failedAddins = new List<string>();

            foreach (var path in addins) {
                try {
                    AddIn foundAddin;
                    if (!IsAddinLoaded(path, out foundAddin)) {
                        var loadedAddin = Application.AddIns.Add(path);
                        loadedAddin.Loaded = MsoTriState.msoTrue;
                    }
                } catch {
                    failedAddins.Add(Path.GetFileName(path));
                }
            }

            return failedAddins.ToArray();
        }

        /// <summary>
        /// Opens the file read-write as an untitled presentation with a window, so the result is a
        /// new document rather than the file itself. The opened presentation becomes the work
        /// presentation.
        /// </summary>
        public override void New(string fileName) {
            if (string.IsNullOrEmpty(fileName)) {
                throw new ArgumentNullException("fileName");
            }

            WorkPresentation = Application.Presentations.Open(
                fileName,
                MsoTriState.msoFalse,
                MsoTriState.msoTrue,
                MsoTriState.msoTrue
            );
        }

        public override void New() {
        }

        public override void New(FileInformation file) {
        }

        public void NewDocument() {
            NewDocument(null);
        }

        /// <summary>
        /// With no file, creates a blank presentation with a window. Otherwise opens the cached
        /// copy of the template as an untitled presentation.
        /// </summary>
        public void NewDocument(FileInformation file) {
            FixActivePresentation();

            if (file == null) {
                WorkPresentation = Application.Presentations.Add(MsoTriState.msoTrue);
                return;
            }

            var cachedTemplate = OfficeAddinSettings.GetCachedTemplate(file);

            WorkPresentation = Application.Presentations.Open(
                cachedTemplate,
                MsoTriState.msoFalse,
                MsoTriState.msoTrue,
                MsoTriState.msoTrue
                );

            // On this path, document properties are stripped from the new presentation.
            // Sensitivity label properties are captured first and written back afterwards so the
            // removal does not lose them.
            if (IsOfficeVersion(OfficeVersion.Office2007, true)) {
                // In case of Office 2007, because the template we opened when creating a new document
                // can contain sensible meta information that we don't need, we remove them from the
                // document.

                var defaultProperties = GetCustomDocumentProperties();

                // Collect our sensitivity label custom document properties as the first step.

                var sensitivityLabelCustomDocumentProperties = GetSensitivityLabelCustomDocumentProperties(defaultProperties);

                // Remove and add.

                WorkPresentation.RemoveDocumentInformation(PpRemoveDocInfoType.ppRDIDocumentProperties);
                WorkPresentation.RemovePersonalInformation = MsoTriState.msoFalse;

                // Set the sensitivity label back.

                SetSensitivityLabelCustomDocumentProperties(defaultProperties, sensitivityLabelCustomDocumentProperties);

                defaultProperties.TryReleaseComObject();
            }
        }

        /// <summary>
        /// Unlike NewDocument, the cached file is opened with Untitled off, so the presentation
        /// keeps the file's own name and saving writes back to it.
        /// </summary>
        public override void OpenDocument(FileInformation file) {
            if (file == null) {
                return;
            }

            var cachedTemplate = OfficeAddinSettings.GetCachedTemplate(file);

            FixActivePresentation();

            WorkPresentation = Application.Presentations.Open(
                cachedTemplate,
                MsoTriState.msoFalse,
                MsoTriState.msoFalse,
                MsoTriState.msoTrue
                );
        }

        public override void Quit() {
            Application.Quit();
        }

        public override string ReadMetaInformation(string name) {
            return GetTag(name);
        }

        /// <summary>
        /// Assigning the slide's custom layout to itself re-applies the layout. Does nothing when
        /// GetActiveSlide finds no slide.
        /// </summary>
        public void ResetActiveSlide() {
            var slide = GetActiveSlide();
            if (slide != null) {
                slide.CustomLayout = slide.CustomLayout;
            }
        }

        /// <summary>
        /// The base check must succeed before PowerPoint is asked to run the macro. Only the
        /// arguments before the first Type.Missing are passed on, so the arguments 1, Missing, 2
        /// become just 1.
        /// </summary>
        public override object RunMacro(string macroName, params object[] args) {
            if (!(bool)base.RunMacro(macroName, args)) {
                return false;
            }

            var macroArgs = args.TakeWhile(i => i != Type.Missing).ToArray();
            return Application.Run(macroName, ref macroArgs);
        }

        /// <summary>
        /// Swallows any exception from the macro or the base check and returns null in that case.
        /// </summary>
        public object SafeRunMacro(string macroName, params object[] args) {
            try {
                return RunMacro(macroName, args);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when there is no work presentation or the save fails.
        /// </summary>
        public override bool Save() {
            if (WorkPresentation == null) {
                return false;
            }

            try {
                WorkPresentation.Save();
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// The format string is converted to a PowerPoint file type by ToPowerPointFormat. A
        /// failure is handed to the event helper with the file name and message instead of
        /// propagating from here.
        /// </summary>
        public void SaveAs(string fileName, string format, bool embedTrueTypeFonts) {
            if (WorkPresentation == null) {
                return;
            }

            try {
                WorkPresentation.SaveAs(fileName, format.ToPowerPointFormat(), BoolToOfficeBool(embedTrueTypeFonts));
            } catch (Exception e) {
                OfficeAddinEventHelper.HandleException(
                    eventId: OfficeAddinEventId.SystemExceptionSavingFile,
                    exc: e,
                    parameters: new object[] { fileName, e.Message }
                );
            }
        }

        /// <summary>
        /// Only the EmbedTrueTypeFonts flag of the options is read. Errors go to the same event
        /// helper as SaveAs.
        /// </summary>
        public void SaveAs2(string filePath, string format, SaveAs2Options saveAsOptions) {
            if (WorkPresentation == null) {
                return;
            }

            try {
                var useEmbeddedFonts = BoolToOfficeBool(saveAsOptions.HasFlag(SaveAs2Options.EmbedTrueTypeFonts));
                var officeFormat = format.ToPowerPointFormat();

                WorkPresentation.SaveAs(filePath, officeFormat, useEmbeddedFonts);
            } catch (Exception e) {
                OfficeAddinEventHelper.HandleException(
                    eventId: OfficeAddinEventId.SystemExceptionSavingFile,
                    exc: e,
                    parameters: new object[] { filePath, e.Message }
                );
            }
        }

        /// <summary>
        /// Saves a copy; the work presentation keeps its current path and name afterwards.
        /// </summary>
        public void SaveCopyAs(string fileName, string format, bool embedTrueTypeFonts) {
            if (WorkPresentation == null) {
                return;
            }

            try {
                WorkPresentation.SaveCopyAs(fileName, format.ToPowerPointFormat(), BoolToOfficeBool(embedTrueTypeFonts));
            } catch (Exception e) {
                OfficeAddinEventHelper.HandleException(
                    eventId: OfficeAddinEventId.SystemExceptionSavingFile,
                    exc: e,
                    parameters: new object[] { fileName, e.Message }
                );
            }
        }

        public void SaveDocumentInformation(Guid documentId, string documentInfo) {
        }

        public void SetActiveSlideSubtitle(string text) {
            SetSubtitle(GetActiveSlide(), text);
        }

        public void SetActiveSlideTitle(string text) {
            SetTitle(GetActiveSlide(), text);
        }

        /// <summary>
        /// Applies the culture's LCID as the language of every text frame in masters, layouts,
        /// slides, the handout master and the notes master. It then sets it as the presentation
        /// default.
        /// </summary>
        public void SetCulture(CultureInfo culture) {
            if (WorkPresentation == null) {
                return;
            }

            // Each design carries its own title master, slide master and layouts, so all designs
            // are visited and not just the first.
            foreach (Design design in WorkPresentation.Designs) {
                if (design.HasTitleMaster == MsoTriState.msoTrue && IsOfficeVersion(OfficeVersion.Office2010, true)) {
                    // Title master is available since Microsoft Office 2010.

                    SetCulture(design.TitleMaster.Shapes, culture);
                }

                SetCulture(design.SlideMaster.Shapes, culture);

                if (IsOfficeVersion(OfficeVersion.Office2007, true)) {
                    // Because custom layouts doesn't have language property, this part applies to Office 2007 only.

                    dynamic slideMaster = design.SlideMaster;
                    for (var i = 1; i <= slideMaster.CustomLayouts.Count; i++) {
                        SetCulture(slideMaster.CustomLayouts[i].Shapes, culture);
                    }
                }
            }

            foreach (Slide slide in WorkPresentation.Slides) {
                SetCulture(slide.Shapes, culture);
            }

            SetCulture(WorkPresentation.HandoutMaster.Shapes, culture);
            SetCulture(WorkPresentation.NotesMaster.Shapes, culture);

            // This is most important part. It basically tells PowerPoint how to set new texts typed,
            // also it is used for spell-checking.
            //
            // It turns out that the setting we may access by PowerPoint UI is a subset of LCID, thus,
            // editing it is trivial.

            WorkPresentation.DefaultLanguageID = (MsoLanguageID)culture.LCID;
        }

        /// <summary>
        /// Locked shapes and shapes without a text frame are skipped. Throws on a null culture or a
        /// null shape collection.
        /// </summary>
        public void SetCulture(Shapes shapes, CultureInfo culture) {
            if (culture == null) {
                throw new ArgumentNullException("culture");
            }

            if (shapes == null) {
                throw new ArgumentNullException("shapes");
            }

            foreach (Shape shape in shapes) {
                if (!shape.IsLocked()) {
                    if (shape.HasTextFrame == MsoTriState.msoTrue) {
                        // In case textRange is empty, we have to put something there, set the language of textRange,
                        // finally return back original value.

                        var empty = string.IsNullOrEmpty(shape.TextFrame.TextRange.Text);
                        // Bounds are captured before the temporary text is added so that any move
                        // or resize it causes can be undone afterwards.
                        var bounds = shape.GetBounds();

                        if (empty) {
                            shape.TextFrame.TextRange.Text = " ";
                        }

                        shape.TextFrame.TextRange.LanguageID = (MsoLanguageID)culture.LCID;

                        if (empty) {
                            shape.TextFrame.TextRange.Text = string.Empty;
                            shape.SetBounds(bounds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null header or footer object, which GetHeaderFooterObject returns when the lookup
        /// fails, is skipped. The object is made visible before editing, and its final visibility
        /// comes from the visible argument.
        /// </summary>
        public void SetHeaderFooterObject(string value, HeaderFooter headerFooter, HeaderFooterObject headerFooterObject, bool visible) {
            if (headerFooter == null) {
                return;
            }

            headerFooter.Visible = MsoTriState.msoTrue;
            // Slide numbers carry no text, so only their visibility changes. A date or time gets a
            // fixed text with automatic formatting turned off.
            if (headerFooterObject != HeaderFooterObject.SlideNumber) {
                if (headerFooterObject == HeaderFooterObject.DateAndTime) {
                    headerFooter.UseFormat = MsoTriState.msoFalse;
                }

                headerFooter.Text = value;
            }
            headerFooter.Visible = BoolToOfficeBool(visible);
        }

        public void SetHeadersFooters(string value, Slide slide, HeaderFooterObject headerFooterObject, bool visible) {
            if (slide == null) {
                throw new ArgumentNullException("slide");
            }

            SetHeadersFooters(value, slide.HeadersFooters, headerFooterObject, visible);
        }

        /// <summary>
        /// Applies one header or footer setting to every location named in the flags. The Header
        /// object is applied only to masters and design layouts, never to individual slides.
        /// </summary>
        public void SetHeadersFooters(string value, HeaderFooterObject headerFooterObject, ObjectLocation objectLocation, bool visible) {
            if (WorkPresentation == null) {
                return;
            }

            if (headerFooterObject != HeaderFooterObject.Header) {
                if (objectLocation.HasFlag(ObjectLocation.CurrentSlide)) {
                    var activeSlide = GetActiveSlide();
                    if (activeSlide != null) {
                        SetHeadersFooters(value, activeSlide.HeadersFooters, headerFooterObject, visible);
                    }
                }

                if (objectLocation.HasFlag(ObjectLocation.TitleSlide)) {
                    var titleSlide = FindTitleSlide();
                    if (titleSlide != null) {
                        SetHeadersFooters(value, titleSlide.HeadersFooters, headerFooterObject, visible);
                    }
                }

                if (objectLocation.HasFlag(ObjectLocation.Slides)) {
                    if (WorkPresentation.Slides.Count > 0) {
                        // Range() with no arguments covers all slides. The count test keeps it
                        // from being called on an empty slide collection.
                        foreach (Slide slide in WorkPresentation.Slides.Range()) {
                            SetHeadersFooters(value, slide.HeadersFooters, headerFooterObject, visible);
                        }
                    }
                }
            }

            if (objectLocation.HasFlag(ObjectLocation.SlideMaster)) {
                SetHeadersFooters(value, WorkPresentation.SlideMaster.HeadersFooters, headerFooterObject, visible);
            }

            if (objectLocation.HasFlag(ObjectLocation.HandoutMaster)) {
                SetHeadersFooters(value, WorkPresentation.HandoutMaster.HeadersFooters, headerFooterObject, visible);
            }

            if (objectLocation.HasFlag(ObjectLocation.NotesMaster)) {
                SetHeadersFooters(value, WorkPresentation.NotesMaster.HeadersFooters, headerFooterObject, visible);
            }

            // For the Designs flag, each design's slide master is included only when the
            // SlideMaster flag is also set. Every custom layout of each design is always included.
            if (objectLocation.HasFlag(ObjectLocation.Designs)) {
                foreach (Design design in WorkPresentation.Designs) {
                    if (objectLocation.HasFlag(ObjectLocation.SlideMaster)) {
                        SetHeadersFooters(value, design.SlideMaster.HeadersFooters, headerFooterObject, visible);
                    }

                    foreach (var headersFooters in GetCustomLayoutHeadersFooters(design)) {
                        SetHeadersFooters(value, headersFooters, headerFooterObject, visible);
                    }
                }
            }
        }

        /// <summary>
        /// The string must be a culture name that CultureInfo accepts; otherwise the constructor
        /// throws before anything changes.
        /// </summary>
        public override void SetOutputLanguage(string culture) {
            SetCulture(new CultureInfo(culture));
        }

        /// <summary>
        /// The generic placeholder type is cast straight to PowerPoint's placeholder enum, so the
        /// two must share numeric values. Every matching placeholder in every selected collection
        /// receives the text.
        /// </summary>
        public void SetPlaceholderText(PlaceholderType placeHolderType, string text, ObjectLocation objectLocation, string[] objectNames) {
            if (WorkPresentation == null) {
                return;
            }

            foreach (var shapes in GetShapeCollections(objectLocation, objectNames)) {
                SetPlaceholderText((PpPlaceholderType)placeHolderType, text, shapes);
            }
        }

        /// <summary>
        /// Resizes first and moves afterwards. A left or top of exactly -1 keeps that coordinate,
        /// while width and height follow SetShapeSize's rules for zero and negative values.
        /// </summary>
        public void SetShapeBounds(string name, double left, double top, double width, double height, bool lockAspectRatio,
            ObjectLocation objectLocation, string[] objectNames) {
            foreach (var shape in GetShapes(name, objectLocation, objectNames)) {
                SetShapeSize(shape, (float)width, (float)height, lockAspectRatio);

                if (left != -1) {
                    shape.Left = (float)left;
                }

                if (top != -1) {
                    shape.Top = (float)top;
                }
            }
        }

        /// <summary>
        /// Stages the image in a temp file, fills every shape matching the pattern with it, and
        /// deletes the file afterwards. An empty byte array does nothing.
        /// </summary>
        public void SetShapeImageFill(byte[] imageData, string name, ObjectLocation objectLocation, string[] objectNames) {
            if (WorkPresentation == null) {
                return;
            }

            if (imageData.Length == 0) {
                return;
            }

            var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try {
                File.WriteAllBytes(fileName, imageData);
                SetShapeImageFill(fileName, name, objectLocation, objectNames);
            } finally {
                File.Delete(fileName);
            }
        }

        public void SetShapeText(string name, string value, ShapeLocation shapeLocation) {
            if (WorkPresentation == null) {
                return;
            }

            // The current slide is handled only when the location equals CurrentSlide exactly. The
            // master locations below are tested as flags and can be combined.
            if (shapeLocation == ShapeLocation.CurrentSlide) {
                var slide = GetActiveSlide();
                if (slide != null) {
                    SetShapeText(name, value, slide.Shapes);
                }
            }

            if (shapeLocation.HasFlag(ShapeLocation.SlideMaster)) {
                SetShapeText(name, value, WorkPresentation.SlideMaster.Shapes);
            }

            if (shapeLocation.HasFlag(ShapeLocation.TitleMaster)) {
                // A title master exists only in some presentations, so it is written only when
                // PowerPoint reports one.
                if (WorkPresentation.HasTitleMaster == MsoTriState.msoTrue) {
                    SetShapeText(name, value, WorkPresentation.TitleMaster.Shapes);
                }
            }

            if (shapeLocation.HasFlag(ShapeLocation.HandoutMaster)) {
                SetShapeText(name, value, WorkPresentation.HandoutMaster.Shapes);
            }

            if (shapeLocation.HasFlag(ShapeLocation.NotesMaster)) {
                SetShapeText(name, value, WorkPresentation.NotesMaster.Shapes);
            }
        }

        /// <summary>
        /// In each selected collection, only the first shape whose name matches exactly, ignoring
        /// case, is written.
        /// </summary>
        public void SetShapeText2(string name, string value, ObjectLocation objectLocation, string[] objectNames) {
            foreach (var shapes in GetShapeCollections(objectLocation, objectNames)) {
                SetShapeText(name, value, shapes);
            }
        }

        public void SetShapeVisibility(bool visible, string pattern, ObjectLocation objectLocation, string[] objectNames) {
            foreach (var shape in GetShapes(pattern, objectLocation, objectNames)) {
                shape.Visible = BoolToOfficeBool(visible);
            }
        }

        public void SetSubtitle(string text) {
            if (WorkPresentation == null) {
                return;
            }

            var titleSlide = FindTitleSlide();
            if (titleSlide != null) {
                SetSubtitle(titleSlide, text);
            }
        }

        /// <summary>
        /// Sets the text of the first subtitle placeholder only, and only when it has a text frame.
        /// The slide must not be null.
        /// </summary>
        public void SetSubtitle(Slide slide, string text) {
            if (FindFirstPlaceholder(PpPlaceholderType.ppPlaceholderSubtitle, slide.Shapes, out var subtitleShape)) {
                if (subtitleShape.HasTextFrame == MsoTriState.msoTrue) {
                    subtitleShape.TextFrame.TextRange.Text = text;
                }
            }
        }

        public void SetTag(string name, string value) {
            // Needs a work presentation; unlike GetTag and HasTag there is no null check here.
            WorkPresentation.Tags.Add(name, value);
        }

        public void SetTitle(string text) {
            if (WorkPresentation == null) {
                return;
            }

            var titleSlide = FindTitleSlide();
            if (titleSlide != null) {
                SetTitle(titleSlide, text);
            }
        }

        /// <summary>
        /// Writes into the title placeholder only when the slide has one with a text frame.
        /// Otherwise it silently does nothing.
        /// </summary>
        public void SetTitle(Slide slide, string text) {
            if (slide == null) {
                throw new ArgumentNullException("slide");
            }

            if (slide.Shapes.HasTitle == MsoTriState.msoTrue) {
                if (slide.Shapes.Title.HasTextFrame == MsoTriState.msoTrue) {
                    slide.Shapes.Title.TextFrame.TextRange.Text = text;
                }
            }
        }

        public override void SetWorkDocument() {
            WorkPresentation = ActivePresentation;
        }

        /// <summary>
        /// First looks for a layout with the given matching name in the primary slide master,
        /// ignoring case. Failing that, the name is split at its first dot into a design name and a
        /// layout name. For example, Corporate.Title Only looks for layout Title Only in design
        /// Corporate.
        /// </summary>
        public bool TryGetCustomLayout(string name, out CustomLayout customLayout) {
            customLayout = null;

            if (WorkPresentation == null) {
                return false;
            }

            customLayout = WorkPresentation.SlideMaster.CustomLayouts.Cast<CustomLayout>()
                .FirstOrDefault(f => string.Compare(f.MatchingName, name, true) == 0);
            if (customLayout != null) {
                return true;
            }

            var splittedName = name.Split(new char[] { '.' }, 2);

            var design = WorkPresentation.Designs.OfType<Design>().FirstOrDefault(d => string.Compare(d.Name, splittedName[0], true) == 0);
            if (design == null) {
                return false;
            }

            customLayout = design.SlideMaster.CustomLayouts.OfType<CustomLayout>()
                .FirstOrDefault(c => string.Compare(c.MatchingName, splittedName[1], true) == 0);
            return customLayout != null;
        }

        /// <summary>
        /// Unloads each listed add-in that IsAddinLoaded reports as loaded, without removing it
        /// from the add-in list. It returns the file names of the paths that failed.
        /// </summary>
        public override string[] UnloadAddins(string[] addins) {
            var failedAddins = new List<string>();

            foreach (var path in addins) {
                try {
                    AddIn loadedAddin;
                    if (IsAddinLoaded(path, out loadedAddin)) {
                        loadedAddin.Loaded = MsoTriState.msoFalse;
                    }
                } catch {
                    failedAddins.Add(Path.GetFileName(path));
                }
            }

            return failedAddins.ToArray();
        }

        /// <summary>
        /// Only for documents the toolbar reports as its own. The parsed document culture becomes
        /// the active presentation's default language, and any failure, such as an unknown culture
        /// name, leaves it unchanged.
        /// </summary>
        public void UpdateDefaultLanguageId() {
            if (_officeAddin.DynamicToolbar.HostStateInfo.IsEdbsDocument) {
                try {
                    var culture = _officeAddin.DynamicToolbar.HostStateInfo.ParsedDocumentInfo.Culture;
                    ActivePresentation.DefaultLanguageID = (MsoLanguageID)new CultureInfo(culture).LCID;
                } catch {
                }
            }
        }

        /// <summary>
        /// Stores the value as a presentation tag before the base class handles it.
        /// </summary>
        public override void WriteMetaInformation(string name, string value) {
            SetTag(name, value);

            base.WriteMetaInformation(name, value);
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Returns null for a missing presentation, one without windows, or any COM failure. A
        /// presentation with several windows resolves to the application's active window.
        /// </summary>
        internal static DocumentWindow GetWindow(Presentation presentation) {
            try {
                if (presentation == null) {
                    return null;
                }

                if (presentation.Windows.Count == 0) {
                    return null;
                }

                if (presentation.Windows.Count == 1) {
                    return presentation.Windows[1];
                }


                // If there are more than one window, return the window, which's hosting our Add-in.
                // https://docs.microsoft.com/en-us/visualstudio/vsto/migrating-from-ole-to-ribbon?view=vs-2022&tabs=csharp%2Cvisual-basic

                return OfficeAddin.Instance.PowerPointApplication.ActiveWindow;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero when GetWindow finds no window.
        /// </summary>
        internal static IntPtr GetWindowHandle(Presentation presentation) {
            // An active document belongs to an active window, so hWnd corresponds to that window.
            //
            // In addition,
            // 1. e.Document.ActiveWindow.Caption contains document name and owner application identifier.
            // 2. In case of editor, window caption is suffixed by " - <product name>".
            // 3. If we try to request ActiveWindow.Parent.hWnd, we receive the  <Application.hWnd> value.

            var window = GetWindow(presentation);
            if (window != null) {
                // The handle is read through dynamic late binding on the window object.
                return (IntPtr)((dynamic)window).hWnd;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// The overloads below all funnel into the array form of FindNextPlaceholder. A null start
        /// shape means the search begins at the first shape.
        /// </summary>
        internal Shape FindFirstPlaceholder(PpPlaceholderType placeholderType, Shapes shapes) {
            Shape foundShape;
            if (FindFirstPlaceholder(placeholderType, shapes, out foundShape)) {
                return foundShape;
            }

            return null;
        }

        internal bool FindFirstPlaceholder(PpPlaceholderType placeholderType, Shapes shapes, out Shape foundShape) {
            return FindNextPlaceholder(null, placeholderType, shapes, out foundShape);
        }

        internal Shape FindFirstPlaceholder(PpPlaceholderType[] placeholderTypes, Shapes shapes) {
            Shape foundShape;
            if (FindFirstPlaceholder(placeholderTypes, shapes, out foundShape)) {
                return foundShape;
            }

            return null;
        }

        internal bool FindFirstPlaceholder(PpPlaceholderType[] placeholderTypes, Shapes shapes, out Shape foundShape) {
            return FindNextPlaceholder(null, placeholderTypes, shapes, out foundShape);
        }

        internal Shape FindNextPlaceholder(Shape startShape, PpPlaceholderType placeholderType, Shapes shapes) {
            Shape foundShape;
            if (FindNextPlaceholder(startShape, placeholderType, shapes, out foundShape)) {
                return foundShape;
            }

            return null;
        }

        internal bool FindNextPlaceholder(Shape startShape, PpPlaceholderType placeholderType, Shapes shapes, out Shape foundShape) {
            return FindNextPlaceholder(startShape, new[] { placeholderType }, shapes, out foundShape);
        }

        internal Shape FindNextPlaceholder(Shape startShape, PpPlaceholderType[] placeholderTypes, Shapes shapes) {
            Shape foundShape;
            if (FindNextPlaceholder(startShape, placeholderTypes, shapes, out foundShape)) {
                return foundShape;
            }

            return null;
        }

        /// <summary>
        /// Scans shapes in collection order and considers only placeholders whose type is in the
        /// given list. Once the start shape has been passed, or immediately when there is no start
        /// shape, the next matching placeholder is returned.
        /// </summary>
        internal bool FindNextPlaceholder(Shape startShape, PpPlaceholderType[] placeholderTypes, Shapes shapes, out Shape foundShape) {
            if (shapes == null) {
                throw new ArgumentNullException("shapes");
            }

            var current = startShape == null;
            foreach (Shape shape in shapes) {
                if (shape.Type == MsoShapeType.msoPlaceholder) {
                    var isFound = false;

                    foreach (var placeholderType in placeholderTypes) {
                        if (shape.PlaceholderFormat.Type == placeholderType) {
                            isFound = true;
                            break;
                        }
                    }

                    if (isFound) {
                        // The start shape itself is skipped, and only matches after it are
                        // returned. This lets callers step through every matching placeholder one
                        // by one.
                        if (!current && shape == startShape) {
                            current = true;
                        } else if (current) {
                            foundShape = shape;
                            return true;
                        }
                    }
                }
            }

            foundShape = null;
            return false;
        }

        internal override object GetActiveDocument() {
            return ActivePresentation;
        }

        /// <summary>
        /// Returns null unless there is an active window, the work presentation has slides, and no
        /// slide show is running. Views that show no single slide are switched to slide view while
        /// the slide is read and restored afterwards.
        /// </summary>
        internal Slide GetActiveSlide() {
            if (!CheckEnvironment(PowerPointEnvironmentCheck.ActiveWindow | PowerPointEnvironmentCheck.HasSlide | PowerPointEnvironmentCheck.NoSlideShow)) {
                return null;
            }

            var originalViewType = ActiveWindow.ViewType;
            var originalIsSlideView = IsSlideView(originalViewType);

            if (!originalIsSlideView) {
                ActiveWindow.ViewType = PpViewType.ppViewSlide;
            }

            try {
                return ActiveWindow.View.Slide as Slide;
            } catch {
                return null;
            } finally {
                if (!originalIsSlideView) {
                    ActiveWindow.ViewType = originalViewType;
                }
            }
        }

        /// <summary>
        /// Reads each custom layout's header and footer collection through reflection-based late
        /// binding. Items are fetched with 1-based indexes, and missing layouts or collections are
        /// skipped.
        /// </summary>
        internal HeadersFooters[] GetCustomLayoutHeadersFooters(Design design) {
            var headersFooters = new List<HeadersFooters>();

            var customLayouts = design.SlideMaster.GetType().InvokeMember("CustomLayouts", BindingFlags.GetProperty, null, design.SlideMaster, null);
            if (customLayouts != null) {
                var customLayoutCount = (int)customLayouts.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, customLayouts, null);
                for (int i = 1; i <= customLayoutCount; i++) {
                    var customLayout = customLayouts.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, customLayouts, new object[] { i });
                    if (customLayout != null) {
                        var customLayoutHeadersFooters = customLayout.GetType().InvokeMember("HeadersFooters", BindingFlags.GetProperty, null, customLayout, null);
                        if (customLayoutHeadersFooters != null) {
                            headersFooters.Add((HeadersFooters)customLayoutHeadersFooters);
                        }
                    }
                }
            }

            return headersFooters.ToArray();
        }

        internal override LanguageSettings GetHostLanguageSettings() {
            return Application.LanguageSettings;
        }

        /// <summary>
        /// Turns location flags into shape collections. Several flags can contribute, and
        /// overlapping flags, such as Slides together with CurrentSlide or TitleSlide, can add the
        /// same slide's shapes more than once.
        /// </summary>
        internal Shapes[] GetShapeCollections(ObjectLocation objectLocation, string[] objectNames) {
            if (WorkPresentation == null) {
                return new Shapes[0];
            }

            var allShapes = new List<Shapes>();

            if (objectLocation.HasFlag(ObjectLocation.CurrentSlide)) {
                if (GetSlideCount() > 0) {
                    // When there are slides but GetActiveSlide returns null, for example with no
                    // window or during a slide show, reading Shapes on that null throws.
                    allShapes.Add(GetActiveSlide().Shapes);
                }
            }

            if (objectLocation.HasFlag(ObjectLocation.Designs)) {
                foreach (dynamic design in WorkPresentation.Designs) {
                    // An empty name list selects every design master and every custom layout. A
                    // design's master is included when its name is listed.
                    if (objectNames.Length == 0 || objectNames.Contains((string)design.Name, StringComparer.InvariantCultureIgnoreCase)) {
                        allShapes.Add(design.SlideMaster.Shapes);
                    }

                    foreach (dynamic customLayout in design.SlideMaster.CustomLayouts) {
                        // A layout is kept when the list holds Design.*, Design.Layout, or the
                        // bare layout matching name, all compared ignoring case.
                        if (objectNames.Length != 0) {
                            if (!objectNames.Contains($"{design.Name}.*", StringComparer.InvariantCultureIgnoreCase)) {
                                if (!objectNames.Contains($"{design.Name}.{customLayout.MatchingName}", StringComparer.InvariantCultureIgnoreCase)) {
                                    if (!objectNames.Contains((string)customLayout.MatchingName, StringComparer.InvariantCultureIgnoreCase)) {
                                        continue;
                                    }
                                }
                            }
                        }

                        allShapes.Add(customLayout.Shapes);
                    }
                }
            }

            if (objectLocation.HasFlag(ObjectLocation.HandoutMaster)) {
                allShapes.Add(WorkPresentation.HandoutMaster.Shapes);
            }

            if (objectLocation.HasFlag(ObjectLocation.NotesMaster)) {
                allShapes.Add(WorkPresentation.NotesMaster.Shapes);
            }

            if (objectLocation.HasFlag(ObjectLocation.SlideMaster)) {
                allShapes.Add(WorkPresentation.SlideMaster.Shapes);
            }

            if (objectLocation.HasFlag(ObjectLocation.Slides)) {
                foreach (Slide slide in WorkPresentation.Slides) {
                    allShapes.Add(slide.Shapes);
                }
            }

            if (objectLocation.HasFlag(ObjectLocation.TitleSlide)) {
                var titleSlide = FindTitleSlide();
                if (titleSlide != null) {
                    allShapes.Add(titleSlide.Shapes);
                }
            }

            return allShapes.ToArray();
        }

        /// <summary>
        /// Filters the selected collections by a case-insensitive regular expression on shape
        /// names. With the SlidePlaceholders flag, it also adds slide placeholders whose
        /// counterpart on the slide's layout has a matching name.
        /// </summary>
        internal Shape[] GetShapes(string pattern, ObjectLocation objectLocation, string[] objectNames) {
            var allShapes = new List<Shape>();

            var regex = new Regex(pattern, RegexOptions.IgnoreCase);

            foreach (var shapes in GetShapeCollections(objectLocation, objectNames)) {
                foreach (Shape shape in shapes) {
                    if (regex.IsMatch(shape.Name)) {
                        allShapes.Add(shape);
                    }
                }
            }

            if (objectLocation.HasFlag(ObjectLocation.SlidePlaceholders)) {
                foreach (_Slide slide in WorkPresentation.Slides) {
                    foreach (Shape shape in slide.Shapes) {
                        Shape masterShape;
                        // The slide placeholder's own name is not tested here; the match is made
                        // on the name of the layout placeholder found by TryGetMasterShape.
                        if (shape.Type == MsoShapeType.msoPlaceholder && TryGetMasterShape(slide.CustomLayout, shape, out masterShape)) {
                            if (regex.IsMatch(masterShape.Name)) {
                                allShapes.Add(shape);
                            }
                        }
                    }
                }
            }

            return allShapes.ToArray();
        }

        internal override dynamic GetTheme() {
            if (WorkPresentation == null) {
                return null;
            }

            return WorkPresentation.SlideMaster.Theme;
        }

        internal override object GetWorkDocument() {
            return WorkPresentation;
        }

        /// <summary>
        /// In each selected collection, all shapes already carrying the name are removed, then the
        /// picture is added at its native size and resized. The new shape is given the name, so
        /// repeated calls replace the picture rather than stack copies.
        /// </summary>
        internal void InsertShape(string fileName, string name, float left, float top, float width, float height, bool lockAspectRatio,
            ObjectLocation objectLocation, string[] objectNames) {
            if (!File.Exists(fileName)) {
                return;
            }

            var shapeCollections = GetShapeCollections(objectLocation, objectNames);
            foreach (var shapes in shapeCollections) {
                DeleteShape(name, shapes);

                // Under Microsoft Office 2007, we should avoid when LinkToFile is False and SaveWithDocument is False, otherwise either 
                // we won't be able to save the document or the database will crash.

                var shape = shapes.AddPicture(
                    fileName,
                    MsoTriState.msoFalse,
                    MsoTriState.msoTrue,
                    left,
                    top,
                    -1,
                    -1
                );

                SetShapeSize(shape, width, height, lockAspectRatio);
                shape.Name = name;
            }
        }

        /// <summary>
        /// Uses FindFirstPlaceholder and then FindNextPlaceholder from each found shape, so every
        /// placeholder of the type in the collection receives the text.
        /// </summary>
        internal void SetPlaceholderText(PpPlaceholderType placeHolderType, string text, Shapes shapes) {
            for (Shape shape = FindFirstPlaceholder(placeHolderType, shapes); shape != null; shape = FindNextPlaceholder(shape, placeHolderType, shapes)) {
                SetShapeText(shape, text);
            }
        }

        internal void SetShapeImageFill(string fileName, string pattern, ObjectLocation objectLocation, string[] objectNames) {
            if (!File.Exists(fileName)) {
                return;
            }

            // Every shape matching the pattern in the chosen locations gets the same picture fill.
            foreach (var shape in GetShapes(pattern, objectLocation, objectNames)) {
                shape.Fill.UserPicture(fileName);
            }
        }

        /// <summary>
        /// A width or height of zero or less means keep that dimension. With aspect locking and
        /// exactly one dimension given, the other is scaled from the current size: a 200 by 100
        /// shape given width 50 gets height 50 / 200 × 100 = 25.
        /// </summary>
        internal void SetShapeSize(Shape shape, float width, float height, bool lockAspectRatio) {
            shape.LockAspectRatio = BoolToOfficeBool(lockAspectRatio);

            if (width <= 0) {
                width = -1;
            }

            if (height <= 0) {
                height = -1;
            }

            // The exclusive or makes sure exactly one dimension is missing. When both or neither
            // are given, nothing is derived.
            if (lockAspectRatio && (height == -1 ^ width == -1)) {
                if (height == -1) {
                    height = (width / shape.Width) * shape.Height;
                } else {
                    width = (height / shape.Height) * shape.Width;
                }
            }

            if (height > -1) {
                shape.Height = height;
            }


            if (width > -1) {
                shape.Width = width;
            }
        }

        /// <summary>
        /// Clears the text frame and rebuilds it piece by piece. The slide count tag is replaced
        /// with the work presentation's slide count, and each slide number tag becomes a live slide
        /// number field.
        /// </summary>
        internal void SetShapeText(Shape shape, string value) {
            if (shape != null) {
                if (shape.HasTextFrame == MsoTriState.msoTrue) {
                    shape.TextFrame.TextRange.Text = string.Empty;

                    // Example: with 12 slides, Page <slidenumber/> of <slidecount/> becomes Page
                    // <slidenumber/> of 12 before the split.
                    value = Regex.Replace(value, Regex.Escape("<slidecount/>"), GetSlideCount().ToString(), RegexOptions.IgnoreCase);

                    // The capturing group keeps the self-closing tags as separate pieces. Tags
                    // other than the slide number tag are inserted as literal text, and pieces
                    // that are only whitespace, such as a lone space between two tags, are not
                    // inserted.
                    foreach (string text in Regex.Split(value, "(<[^/]*/>)", RegexOptions.IgnoreCase)) {
                        if (text.ToLowerInvariant() == "<slidenumber/>") {
                            shape.TextFrame.TextRange.InsertSlideNumber();
                        } else if (!string.IsNullOrWhiteSpace(text)) {
                            shape.TextFrame.TextRange.InsertAfter(text);
                        }
                    }
                }
            }
        }

        internal void SetShapeText(string name, string value, Shapes shapes) {
            SetShapeText(FindShape(name, shapes), value);
        }

        /// <summary>
        /// A null argument selects the active presentation. An object that is not a presentation
        /// sets the work presentation to null, and any exception leaves the previous value in
        /// place.
        /// </summary>
        internal override void SetWorkDocument(object document) {
            try {
                WorkPresentation = (document == null ? ActivePresentation : document as Presentation);
            } catch {
            }
        }

        /// <summary>
        /// A layout placeholder counts as the slide placeholder's master when it has the same
        /// placeholder type and a rectangle approximately equal to the slide shape's. The helper is
        /// given a tolerance of 1. The first such layout shape wins.
        /// </summary>
        internal bool TryGetMasterShape(CustomLayout layoutSlide, Shape slideShape, out Shape masterShape) {
            masterShape = null;

            if (slideShape.Type != MsoShapeType.msoPlaceholder) {
                return false;
            }

            foreach (Shape layoutShape in layoutSlide.Shapes) {
                if (layoutShape.Type != MsoShapeType.msoPlaceholder) {
                    continue;
                }

                if (layoutShape.PlaceholderFormat.Type == slideShape.PlaceholderFormat.Type) {
                    if (GeneratorHelpers.IsApproximately(
                            new RectangleF(layoutShape.Left, layoutShape.Top, layoutShape.Width, layoutShape.Height),
                            new RectangleF(slideShape.Left, slideShape.Top, slideShape.Width, slideShape.Height),
                            1f)) {
                        masterShape = layoutShape;
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion
        #region Protected Methods

        protected override TextFieldHandler CreateTextFieldHandler() {
            return new PowerPointTextFieldHandler();
        }

        protected override TextFieldReplacer CreateTextFieldReplacer(IReadOnlyDictionary<string, string> variables) {
            return new PowerPointTextFieldReplacer(variables);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Only the Title layout has its own mapping; every other value becomes a text layout.
        /// </summary>
        private PpSlideLayout ConvertSlideLayout(SlideLayout slideLayout) {
            switch (slideLayout) {
                case SlideLayout.Title:
                    return PpSlideLayout.ppLayoutTitle;

                default:
                    return PpSlideLayout.ppLayoutText;
            }
        }

        /// <summary>
        /// FindShape returns only the first match, so the loop repeats until no shape with the name
        /// is left. This removes duplicates too.
        /// </summary>
        private void DeleteShape(string name, Shapes shapes) {
            Shape shape;
            do {
                shape = FindShape(name, shapes);
                if (shape != null) {
                    shape.Delete();
                }
            } while (shape != null);
        }

        private void FixActivePresentation() {
            if (ActivePresentation != null) {
                // Taken from Microsoft.Office.Tools.Word.Document.cs , FixDocument method

                var saved = ActivePresentation.Saved;
            }
        }

        /// <summary>
        /// Returns the requested header or footer object, or null when any access fails. Slide
        /// numbers are returned at once. The other objects are briefly made visible while their
        /// text is read, and their visibility is restored in the finally block.
        /// </summary>
        private HeaderFooter GetHeaderFooterObject(HeadersFooters headersFooters, HeaderFooterObject headerFooterObject) {
            try {
                HeaderFooter headerFooter;
                switch (headerFooterObject) {
                    case HeaderFooterObject.DateAndTime:
                        headerFooter = headersFooters.DateAndTime;
                        break;

                    case HeaderFooterObject.Header:
                        headerFooter = headersFooters.Header;
                        break;

                    case HeaderFooterObject.SlideNumber:
                        return headersFooters.SlideNumber;

                    default:
                        headerFooter = headersFooters.Footer;
                        break;
                }

                // Retrieve Visible property because if we attempt to retrieve Text property and it's
                // hidden, PowerPoint will return empty string instead of displayed text.

                var hidden = headerFooter.Visible;
                try {
                    headerFooter.Visible = MsoTriState.msoTrue;
                    var textExists = !string.IsNullOrEmpty(headerFooter.Text);

                    return headerFooter;
                } finally {
                    headerFooter.Visible = hidden;
                }
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Maps the insert mode to a 1-based position for Slides.Add. With 5 slides, Last gives 6.
        /// With slide 3 active, AfterCurrentSlide gives 4 and BeforeCurrentSlide gives 3.
        /// </summary>
        private int GetSlideIndex(InsertSlideMode insertSlideMode, int customSlideIndex, bool hasWindow) {
            int index = -1;

            switch (insertSlideMode) {
                case InsertSlideMode.First:
                    index = 1;
                    break;

                case InsertSlideMode.Last:
                    index = WorkPresentation.Slides.Count + 1;
                    break;

                case InsertSlideMode.AfterCurrentSlide:
                case InsertSlideMode.BeforeCurrentSlide:
                    // Without a window, the current-slide modes leave the index at -1.
                    if (hasWindow) {
                        // In case we have no slide, active slide may be NULL. In such case we return index 1 instead.

                        if (WorkPresentation.Slides.Count == 0) {
                            index = 1;
                        } else {
                            index = GetActiveSlide().SlideIndex + (insertSlideMode == InsertSlideMode.AfterCurrentSlide ? 1 : 0);
                        }
                    }
                    break;

                case InsertSlideMode.Custom:
                    index = customSlideIndex;
                    break;
            }

            return index;
        }

        /// <summary>
        /// Returns the slides whose custom layout is the one TryGetCustomLayout resolves for the
        /// name, in slide order. The result is empty when there is no work presentation or the
        /// layout is unknown.
        /// </summary>
        private Slide[] GetSlidesByLayout(string name) {
            if (WorkPresentation != null) {
                CustomLayout customLayout;
                if (TryGetCustomLayout(name, out customLayout)) {
                    return WorkPresentation.Slides.OfType<Slide>().Where(s => s.CustomLayout == customLayout).ToArray();
                }
            }

            return new Slide[0];
        }

        /// <summary>
        /// Looks up the header or footer object and then edits it. A failed lookup yields null,
        /// which SetHeaderFooterObject ignores.
        /// </summary>
        private void SetHeadersFooters(string value, HeadersFooters headersFooters, HeaderFooterObject headerFooterObject, bool visible) {
            SetHeaderFooterObject(value, GetHeaderFooterObject(headersFooters, headerFooterObject), headerFooterObject, visible);
        }

        #endregion
    }
}
