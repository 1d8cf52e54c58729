// Stand-in for the Add-in Express framework (AddinExpress.MSO): PowerPoint's application events.
using System;
using System.ComponentModel;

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
