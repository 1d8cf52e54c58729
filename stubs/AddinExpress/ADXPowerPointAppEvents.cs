// Stand-in for the Add-in Express framework (AddinExpress.MSO): PowerPoint's application events.
using System;
using System.ComponentModel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace AddinExpress.MSO
{
    public class ADXPowerPointPresentationBeforeCloseEventArgs : ADXCancelEventArgs
    {
        public ADXPowerPointPresentationBeforeCloseEventArgs(object presentation, bool cancel)
        {
            Presentation = presentation;
            Cancel = cancel;
        }

        public object Presentation { get; }
    }

    public class ADXPowerPointProtectedViewWindowBeforeCloseEventArgs : ADXProtectedViewWindowEventArgs
    {
        public ADXPowerPointProtectedViewWindowBeforeCloseEventArgs(object protectedViewWindow, object closeReason, bool cancel) : base(protectedViewWindow, cancel)
        {
            ProtectedViewCloseReason = closeReason;
        }

        public object ProtectedViewCloseReason { get; }
    }

    /// <summary>
    /// Raises the events of the PowerPoint application the current module is connected to.
    /// </summary>
    public class ADXPowerPointAppEvents : ADXAppEvents
    {
        public ADXPowerPointAppEvents(IContainer container) : base(container)
        {
            if (HostApplication is PowerPoint.Application application)
            {
                application.AfterNewPresentation += presentation => Raise(AfterNewPresentation, presentation);
                application.AfterPresentationOpen += presentation => Raise(AfterPresentationOpen, presentation);
                application.ColorSchemeChanged += slides => Raise(ColorSchemeChanged, slides);
                application.CommandBars.OnUpdate += () => Raise(CommandBarsUpdate);
                application.NewPresentation += presentation => Raise(NewPresentation, presentation);
                application.PresentationBeforeClose += (PowerPoint.Presentation presentation, ref bool cancel) =>
                    cancel = Raise(PresentationBeforeClose, new ADXPowerPointPresentationBeforeCloseEventArgs(presentation, cancel));
                application.PresentationBeforeSave += (PowerPoint.Presentation presentation, ref bool cancel) =>
                    cancel = Raise(PresentationBeforeSave, new ADXHostObjectEventArgs(presentation, cancel));
                application.PresentationClose += presentation => Raise(PresentationClose, presentation);
                application.PresentationCloseFinal += presentation => Raise(PresentationCloseFinal, presentation);
                application.PresentationNewSlide += slide => Raise(PresentationNewSlide, slide);
                application.PresentationOpen += presentation => Raise(PresentationOpen, presentation);
                application.PresentationPrint += presentation => Raise(PresentationPrint, presentation);
                application.PresentationSave += presentation => Raise(PresentationSave, presentation);
                application.PresentationSync += (presentation, syncEventType) => Raise(PresentationSync, presentation, syncEventType);
                application.ProtectedViewWindowActivate += window => Raise(ProtectedViewWindowActivate, window);
                application.ProtectedViewWindowBeforeClose += (PowerPoint.ProtectedViewWindow window, PowerPoint.PpProtectedViewCloseReason reason, ref bool cancel) =>
                    cancel = Raise(ProtectedViewWindowBeforeClose, new ADXPowerPointProtectedViewWindowBeforeCloseEventArgs(window, reason, cancel));
                application.ProtectedViewWindowBeforeEdit += (PowerPoint.ProtectedViewWindow window, ref bool cancel) =>
                    cancel = Raise(ProtectedViewWindowBeforeEdit, new ADXProtectedViewWindowEventArgs(window, cancel));
                application.ProtectedViewWindowDeactivate += window => Raise(ProtectedViewWindowDeactivate, window);
                application.ProtectedViewWindowOpen += window => Raise(ProtectedViewWindowOpen, window);
                application.SlideSelectionChanged += slides => Raise(SlideSelectionChanged, slides);
                application.SlideShowBegin += window => Raise(SlideShowBegin, window);
                application.SlideShowEnd += presentation => Raise(SlideShowEnd, presentation);
                application.SlideShowNextBuild += window => Raise(SlideShowNextBuild, window);
                application.SlideShowNextClick += (window, effect) => Raise(SlideShowNextClick, window, effect);
                application.SlideShowNextSlide += window => Raise(SlideShowNextSlide, window);
                application.SlideShowOnNext += window => Raise(SlideShowOnNext, window);
                application.SlideShowOnPrevious += window => Raise(SlideShowOnPrevious, window);
                application.WindowActivate += (presentation, window) => Raise(WindowActivate, presentation, window);
                application.WindowBeforeDoubleClick += (PowerPoint.Selection selection, ref bool cancel) =>
                    cancel = Raise(WindowBeforeDoubleClick, new ADXHostObjectEventArgs(selection, cancel));
                application.WindowBeforeRightClick += (PowerPoint.Selection selection, ref bool cancel) =>
                    cancel = Raise(WindowBeforeRightClick, new ADXHostObjectEventArgs(selection, cancel));
                application.WindowDeactivate += (presentation, window) => Raise(WindowDeactivate, presentation, window);
                application.WindowSelectionChange += selection => Raise(WindowSelectionChange, selection);
            }
        }

        public event ADXHostObject_EventHandler AfterNewPresentation;
        public event ADXHostObject_EventHandler AfterPresentationOpen;
        public event ADXHostObject_EventHandler ColorSchemeChanged;
        public event EventHandler CommandBarsUpdate;
        public event ADXHostObject_EventHandler NewPresentation;
        public event EventHandler<ADXPowerPointPresentationBeforeCloseEventArgs> PresentationBeforeClose;
        public event EventHandler<ADXHostObjectEventArgs> PresentationBeforeSave;
        public event ADXHostObject_EventHandler PresentationClose;
        public event ADXHostObject_EventHandler PresentationCloseFinal;
        public event ADXHostObject_EventHandler PresentationNewSlide;
        public event ADXHostObject_EventHandler PresentationOpen;
        public event ADXHostObject_EventHandler PresentationPrint;
        public event ADXHostObject_EventHandler PresentationSave;
        public event ADXHostObjects_EventHandler PresentationSync;
        public event ADXHostObject_EventHandler ProtectedViewWindowActivate;
        public event EventHandler<ADXPowerPointProtectedViewWindowBeforeCloseEventArgs> ProtectedViewWindowBeforeClose;
        public event EventHandler<ADXProtectedViewWindowEventArgs> ProtectedViewWindowBeforeEdit;
        public event ADXHostObject_EventHandler ProtectedViewWindowDeactivate;
        public event ADXHostObject_EventHandler ProtectedViewWindowOpen;
        public event ADXHostObject_EventHandler SlideSelectionChanged;
        public event ADXHostObject_EventHandler SlideShowBegin;
        public event ADXHostObject_EventHandler SlideShowEnd;
        public event ADXHostObject_EventHandler SlideShowNextBuild;
        public event ADXHostObjects_EventHandler SlideShowNextClick;
        public event ADXHostObject_EventHandler SlideShowNextSlide;
        public event ADXHostObject_EventHandler SlideShowOnNext;
        public event ADXHostObject_EventHandler SlideShowOnPrevious;
        public event ADXHostObjects_EventHandler WindowActivate;
        public event EventHandler<ADXHostObjectEventArgs> WindowBeforeDoubleClick;
        public event EventHandler<ADXHostObjectEventArgs> WindowBeforeRightClick;
        public event ADXHostObjects_EventHandler WindowDeactivate;
        public event ADXHostObject_EventHandler WindowSelectionChange;
    }
}
