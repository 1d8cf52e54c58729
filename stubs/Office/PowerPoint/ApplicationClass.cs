// Stand-in for Microsoft PowerPoint's interop library (Microsoft.Office.Interop.PowerPoint): the application, its presentations, windows, views and selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// PowerPoint as the add-in sees it. Macros, dialogs and the built-in commands run are
    /// recorded in Recorded; nothing waits for a user.
    /// </summary>
    [ProgId("PowerPoint.Application")]
    public class ApplicationClass : Application
    {
        private readonly List<PresentationClass> _presentations = new List<PresentationClass>();
        private readonly CommandBarsClass _commandBars;
        private DocumentWindowClass _activeWindow;
        private int _untitledCount;
        private int _lastWindowHandle = 0x10000;

        public ApplicationClass()
        {
            Presentations = new PresentationsClass(this, _presentations);
            Windows = new DocumentWindowsClass(() => _presentations.SelectMany(p => p.WindowList).ToList());
            FileDialog = new FileDialogsClass(Recorded);
            _commandBars = new CommandBarsClass(Recorded);
            _commandBars.Register("Copy", Copy, () => _activeWindow != null && _activeWindow.Selection.Type != PpSelectionType.ppSelectionNone);
            _commandBars.Register("Paste", () => _activeWindow.View.Paste(), () => _activeWindow != null && CanPaste);
            _commandBars.Register("PasteSourceFormatting", () => PasteSlides(_activeWindow, true), () => _activeWindow != null && Clipboard.ContainsData(PresentationFile.SlidesFormat));
        }

        /// <summary>
        /// What was asked of the application that needs a user or another program: macros run,
        /// dialogs shown, built-in commands executed, quitting.
        /// </summary>
        public List<string> Recorded { get; } = new List<string>();

        #region Events

        public event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        public event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        public event EApplication_ColorSchemeChangedEventHandler ColorSchemeChanged;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_PresentationPrintEventHandler PresentationPrint;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationSyncEventHandler PresentationSync;
        public event EApplication_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
        public event EApplication_ProtectedViewWindowBeforeCloseEventHandler ProtectedViewWindowBeforeClose;
        public event EApplication_ProtectedViewWindowBeforeEditEventHandler ProtectedViewWindowBeforeEdit;
        public event EApplication_ProtectedViewWindowDeactivateEventHandler ProtectedViewWindowDeactivate;
        public event EApplication_ProtectedViewWindowOpenEventHandler ProtectedViewWindowOpen;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;
        public event EApplication_SlideShowNextBuildEventHandler SlideShowNextBuild;
        public event EApplication_SlideShowNextClickEventHandler SlideShowNextClick;
        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        public event EApplication_SlideShowOnNextEventHandler SlideShowOnNext;
        public event EApplication_SlideShowOnPreviousEventHandler SlideShowOnPrevious;
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        public event EApplication_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;

        #endregion

        #region Properties

        public Presentation ActivePresentation => _activeWindow?.PresentationModel ?? throw new COMException("No presentation is active.");
        public DocumentWindow ActiveWindow => _activeWindow ?? throw new COMException("No window is active.");
        public AddIns AddIns { get; } = new AddInsClass();
        public string Caption { get; set; } = "PowerPoint";
        public CommandBars CommandBars => _commandBars;
        public PpAlertLevel DisplayAlerts { get; set; } = PpAlertLevel.ppAlertsAll;
        public FileDialogs FileDialog { get; }
        public LanguageSettings LanguageSettings { get; } = new LanguageSettingsClass();
        public Presentations Presentations { get; }
        public SlideShowWindows SlideShowWindows { get; } = new SlideShowWindowsClass();
        public DocumentWindows Windows { get; }

        private bool CanPaste => Clipboard.ContainsData(PresentationFile.SlidesFormat) || Clipboard.ContainsData(PresentationFile.ShapesFormat)
            || Clipboard.ContainsImage() || Clipboard.ContainsText();

        #endregion

        #region Methods

        /// <summary>
        /// PowerPoint's Quit ends the application, but here it only records "Quit" and then closes
        /// each open presentation through Close, whose PresentationBeforeClose handlers can still
        /// cancel. The object stays usable afterwards, and a presentation whose close was cancelled
        /// stays open.
        /// </summary>
        public void Quit()
        {
            Recorded.Add("Quit");
            foreach (var presentation in _presentations.ToList())
            {
                Close(presentation);
            }
        }

        /// <summary>
        /// The stand-in runs no macros: the call is recorded and nothing is returned.
        /// </summary>
        public object Run(string MacroName, ref object[] safeArrayOfParams)
        {
            Recorded.Add("Run " + MacroName + "(" + string.Join(", ", safeArrayOfParams ?? new object[0]) + ")");
            return null;
        }

        /// <summary>
        /// The stand-in keeps no undo history.
        /// </summary>
        public void StartNewUndoEntry()
        {
        }

        internal PresentationClass Create(string fileName, bool readOnly, bool untitled, bool withWindow)
        {
            var name = "Presentation" + ++_untitledCount;
            var presentation = fileName == null ? PresentationFile.CreateDefault(this, name) : PresentationFile.Read(this, fileName, name);
            if (fileName != null)
            {
                presentation.SetFile(fileName, untitled);
                presentation.ReadOnly = readOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            }
            _presentations.Add(presentation);
            if (fileName == null)
            {
                NewPresentation?.Invoke(presentation);
            }
            else
            {
                PresentationOpen?.Invoke(presentation);
            }
            if (withWindow)
            {
                var window = new DocumentWindowClass(presentation, ++_lastWindowHandle);
                presentation.WindowList.Add(window);
                Activate(window);
            }
            if (fileName == null)
            {
                AfterNewPresentation?.Invoke(presentation);
            }
            else
            {
                AfterPresentationOpen?.Invoke(presentation);
            }
            OnUpdate();
            return presentation;
        }

        internal void Close(PresentationClass presentation)
        {
            var cancel = false;
            PresentationBeforeClose?.Invoke(presentation, ref cancel);
            if (cancel)
            {
                return;
            }
            PresentationClose?.Invoke(presentation);
            _presentations.Remove(presentation);
            if (presentation.WindowList.Contains(_activeWindow))
            {
                var window = _activeWindow;
                _activeWindow = null;
                WindowDeactivate?.Invoke(presentation, window);
                var next = _presentations.SelectMany(p => p.WindowList).LastOrDefault();
                if (next != null)
                {
                    Activate(next);
                }
            }
            presentation.WindowList.Clear();
            PresentationCloseFinal?.Invoke(presentation);
            OnUpdate();
        }

        internal void Activate(DocumentWindowClass window)
        {
            if (_activeWindow == window)
            {
                return;
            }
            var previous = _activeWindow;
            _activeWindow = window;
            if (previous != null)
            {
                WindowDeactivate?.Invoke(previous.PresentationModel, previous);
            }
            WindowActivate?.Invoke(window.PresentationModel, window);
            OnUpdate();
        }

        internal void OnPresentationBeforeSave(PresentationClass presentation, ref bool cancel)
        {
            PresentationBeforeSave?.Invoke(presentation, ref cancel);
        }

        internal void OnPresentationSave(PresentationClass presentation)
        {
            PresentationSave?.Invoke(presentation);
        }

        internal void OnPresentationNewSlide(SlideClass slide)
        {
            PresentationNewSlide?.Invoke(slide);
        }

        internal void OnSelectionChange(DocumentWindowClass window, bool slideChanged)
        {
            if (slideChanged)
            {
                SlideSelectionChanged?.Invoke(new SlideRangeClass(window.CurrentSlide != null ? new PageClass[] { window.CurrentSlide } : new PageClass[0]));
            }
            WindowSelectionChange?.Invoke(window.Selection);
            OnUpdate();
        }

        internal void OnUpdate()
        {
            _commandBars.RaiseUpdate();
        }

        internal void CopySlides(PresentationClass presentation, IList<SlideClass> slides)
        {
            PresentationFile.ToClipboard(PresentationFile.SlidesFormat, presentation, slides, l => slides.Any(s => s.DesignModel == l.Design));
        }

        /// <summary>
        /// Copy: the selected text, the selected shapes (as a page of their own) or the slide shown.
        /// </summary>
        private void Copy()
        {
            var selection = (SelectionClass)_activeWindow.Selection;
            switch (selection.Type)
            {
                case PpSelectionType.ppSelectionText:
                    Clipboard.SetText(selection.TextRange.Text);
                    break;
                case PpSelectionType.ppSelectionShapes:
                    PresentationFile.ShapesToClipboard(_activeWindow.CurrentSlide, _activeWindow.SelectedShapes);
                    break;
                default:
                    CopySlides(_activeWindow.PresentationModel, new[] { _activeWindow.CurrentSlide });
                    break;
            }
        }

        /// <summary>
        /// Inserts the slides on the clipboard after the slide shown and shows the last of them.
        /// </summary>
        internal void PasteSlides(DocumentWindowClass window, bool keepSourceFormatting)
        {
            var source = PresentationFile.FromClipboard(this, PresentationFile.SlidesFormat);
            var index = window.CurrentSlide?.SlideIndex + 1 ?? 1;
            var slides = window.PresentationModel.Import(source, source.SlideList, index, keepSourceFormatting);
            if (slides.Count > 0)
            {
                window.ShowSlide(slides.Last());
            }
        }

        #endregion
    }

    public class PresentationsClass : CollectionClass<PresentationClass>, Presentations
    {
        private readonly ApplicationClass _application;

        internal PresentationsClass(ApplicationClass application, List<PresentationClass> presentations)
            : base(() => presentations)
        {
            _application = application;
        }

        /// <summary>
        /// A new presentation with the default design and no slides.
        /// </summary>
        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            return _application.Create(null, false, true, WithWindow != MsoTriState.msoFalse);
        }

        /// <summary>
        /// Reads a presentation file (see PresentationFile); Untitled keeps it from being saved back to that file.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            return _application.Create(FileName, ReadOnly == MsoTriState.msoTrue, Untitled == MsoTriState.msoTrue, WithWindow != MsoTriState.msoFalse);
        }
    }

    public class AddInsClass : CollectionClass<AddInClass>, AddIns
    {
        private readonly List<AddInClass> _addIns;

        public AddInsClass()
            : this(new List<AddInClass>())
        {
        }

        private AddInsClass(List<AddInClass> addIns)
            : base(() => addIns)
        {
            _addIns = addIns;
        }

        public AddIn Add(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new COMException("The add-in " + FileName + " was not found.");
            }
            var addIn = new AddInClass(Path.GetFullPath(FileName));
            _addIns.Add(addIn);
            return addIn;
        }
    }

    /// <summary>
    /// An add-in file; the stand-in runs no add-in code, so Loaded is only remembered.
    /// </summary>
    public class AddInClass : AddIn
    {
        internal AddInClass(string fullName)
        {
            Name = System.IO.Path.GetFileName(fullName);
            Path = System.IO.Path.GetDirectoryName(fullName);
        }

        public MsoTriState Loaded { get; set; } = MsoTriState.msoFalse;
        public string Name { get; }
        public string Path { get; }
    }

    /// <summary>
    /// The stand-in runs no slide shows.
    /// </summary>
    public class SlideShowWindowsClass : CollectionClass<SlideShowWindow>, SlideShowWindows
    {
        public SlideShowWindowsClass()
            : base(() => new SlideShowWindow[0])
        {
        }
    }

    #region Windows

    public class DocumentWindowsClass : CollectionClass<DocumentWindowClass>, DocumentWindows
    {
        internal DocumentWindowsClass(Func<IList<DocumentWindowClass>> windows)
            : base(windows)
        {
        }

        public DocumentWindow this[int Index] => ItemAt(Index);
    }

    /// <summary>
    /// A presentation's window: the view type with its panes, the slide shown and what is selected on it.
    /// </summary>
    public class DocumentWindowClass : DocumentWindow
    {
        private PpViewType _viewType = PpViewType.ppViewNormal;
        private List<PaneClass> _panes;

        internal DocumentWindowClass(PresentationClass presentation, int handle)
        {
            PresentationModel = presentation;
            HWND = handle;
            CurrentSlide = presentation.SlideList.FirstOrDefault();
            View = new ViewClass(this);
            Selection = new SelectionClass(this);
            ViewType = PpViewType.ppViewNormal;
        }

        internal PresentationClass PresentationModel { get; }
        internal SlideClass CurrentSlide { get; set; }
        internal List<ShapeClass> SelectedShapes { get; } = new List<ShapeClass>();
        internal TextRangeClass SelectedText { get; set; }
        internal PaneClass ActivePaneModel { get; set; }

        public Pane ActivePane => ActivePaneModel;

        /// <summary>
        /// A number of its own per window; the host stand-in may set the handle of the form showing it.
        /// </summary>
        public int HWND { get; set; }

        /// <summary>
        /// HWND under the name late-bound callers use.
        /// </summary>
        public int hWnd => HWND;

        public Panes Panes => new PanesClass(_panes);
        public Presentation Presentation => PresentationModel;
        public Selection Selection { get; }
        public View View { get; }

        /// <summary>
        /// The normal view has a thumbnail pane and a slide pane (active); other views one pane.
        /// </summary>
        public PpViewType ViewType
        {
            get { return _viewType; }
            set
            {
                _viewType = value;
                _panes = value == PpViewType.ppViewNormal
                    ? new List<PaneClass> { new PaneClass(this, PpViewType.ppViewThumbnails), new PaneClass(this, PpViewType.ppViewSlide) }
                    : new List<PaneClass> { new PaneClass(this, value) };
                ActivePaneModel = _panes.Last();
            }
        }

        public void Activate()
        {
            PresentationModel.Application.Activate(this);
        }

        internal void ShowSlide(SlideClass slide)
        {
            CurrentSlide = slide;
            SelectedShapes.Clear();
            SelectedText = null;
            PresentationModel.Application.OnSelectionChange(this, true);
        }

        internal void SelectShape(ShapeClass shape, bool replace)
        {
            var slideChanged = shape.Page is SlideClass slide && slide != CurrentSlide;
            if (slideChanged)
            {
                CurrentSlide = (SlideClass)shape.Page;
            }
            if (replace || slideChanged)
            {
                SelectedShapes.Clear();
            }
            if (!SelectedShapes.Contains(shape))
            {
                SelectedShapes.Add(shape);
            }
            SelectedText = null;
            PresentationModel.Application.OnSelectionChange(this, slideChanged);
        }

        internal void SelectText(TextRangeClass range)
        {
            var slide = range.Frame.Shape.Page as SlideClass;
            var slideChanged = slide != null && slide != CurrentSlide;
            if (slideChanged)
            {
                CurrentSlide = slide;
            }
            SelectedShapes.Clear();
            SelectedText = range;
            PresentationModel.Application.OnSelectionChange(this, slideChanged);
        }

        internal void Forget(object item)
        {
            SelectedShapes.RemoveAll(s => s == item || s.Page == item);
            if (SelectedText != null && (SelectedText.Frame.Shape == item || SelectedText.Frame.Shape.Page == item))
            {
                SelectedText = null;
            }
        }
    }

    public class PanesClass : CollectionClass<PaneClass>, Panes
    {
        internal PanesClass(List<PaneClass> panes)
            : base(() => panes)
        {
        }
    }

    public class PaneClass : Pane
    {
        private readonly DocumentWindowClass _window;

        internal PaneClass(DocumentWindowClass window, PpViewType viewType)
        {
            _window = window;
            ViewType = viewType;
        }

        public PpViewType ViewType { get; }

        public void Activate()
        {
            _window.ActivePaneModel = this;
        }
    }

    public class ViewClass : View
    {
        private readonly DocumentWindowClass _window;

        internal ViewClass(DocumentWindowClass window)
        {
            _window = window;
        }

        public object Slide => _window.CurrentSlide ?? throw new COMException("The view shows no slide.");

        public MsoTriState ZoomToFit { get; set; } = MsoTriState.msoTrue;

        public void GotoSlide(int Index)
        {
            var slides = _window.PresentationModel.SlideList;
            if (Index < 1 || Index > slides.Count)
            {
                throw new COMException("Slide " + Index + " is out of range.");
            }
            _window.ShowSlide(slides[Index - 1]);
        }

        /// <summary>
        /// Pastes the clipboard into the view: slides (in this presentation's design) after the
        /// slide shown; shapes, a picture or text onto the slide shown.
        /// </summary>
        public void Paste()
        {
            var application = _window.PresentationModel.Application;
            if (Clipboard.ContainsData(PresentationFile.SlidesFormat))
            {
                application.PasteSlides(_window, false);
                return;
            }
            var slide = _window.CurrentSlide ?? throw new COMException("There is no slide to paste on.");
            if (Clipboard.ContainsData(PresentationFile.ShapesFormat))
            {
                PresentationFile.ShapesFromClipboard(slide);
            }
            else if (Clipboard.ContainsImage())
            {
                var fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                try
                {
                    Clipboard.GetImage().Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                    slide.Shapes.AddPicture(fileName, MsoTriState.msoFalse, MsoTriState.msoTrue, -1, -1);
                }
                finally
                {
                    File.Delete(fileName);
                }
            }
            else if (Clipboard.ContainsText())
            {
                PresentationFile.AddTextBox(slide, ClipboardContent.Text());
            }
            else
            {
                throw new COMException("The clipboard is empty.");
            }
        }
    }

    /// <summary>
    /// What is selected in a window: text, else shapes, else the slide shown.
    /// </summary>
    public class SelectionClass : Selection
    {
        private readonly DocumentWindowClass _window;

        internal SelectionClass(DocumentWindowClass window)
        {
            _window = window;
        }

        public ShapeRange ShapeRange
        {
            get
            {
                if (_window.SelectedText != null)
                {
                    return new ShapeRangeClass(new[] { _window.SelectedText.Frame.Shape });
                }
                return _window.SelectedShapes.Count > 0 ? new ShapeRangeClass(_window.SelectedShapes.ToList()) : throw new COMException("No shapes are selected.");
            }
        }

        public SlideRange SlideRange => _window.CurrentSlide != null ? new SlideRangeClass(new PageClass[] { _window.CurrentSlide }) : throw new COMException("No slide is selected.");

        public TextRange TextRange => _window.SelectedText ?? throw new COMException("No text is selected.");

        /// <summary>
        /// Whenever a slide is shown and nothing on it is selected, this stub reports
        /// ppSelectionSlides. PowerPoint gives ppSelectionSlides only when slides are selected in
        /// the thumbnail pane or slide sorter, and gives ppSelectionNone when the slide pane is
        /// active with nothing selected.
        /// </summary>
        public PpSelectionType Type => _window.SelectedText != null ? PpSelectionType.ppSelectionText
            : _window.SelectedShapes.Count > 0 ? PpSelectionType.ppSelectionShapes
            : _window.CurrentSlide != null ? PpSelectionType.ppSelectionSlides
            : PpSelectionType.ppSelectionNone;
    }

    public class ShapeRangeClass : CollectionClass<ShapeClass>, ShapeRange
    {
        internal ShapeRangeClass(IList<ShapeClass> shapes)
            : base(() => shapes)
        {
        }
    }

    #endregion
}
