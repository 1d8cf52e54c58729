// Stand-in for the Add-in Express framework (AddinExpress.MSO): ribbon controls, commands, built-in controls and keyboard shortcuts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    /// <summary>
    /// The Office ribbons a control can be placed on.
    /// </summary>
    public enum ADXRibbons
    {
        msrAccessDatabase,
        msrExcelWorkbook,
        msrInfoPathDesigner,
        msrInfoPathEditor,
        msrInfoPathPrintPreview,
        msrOMSMMSCompose,
        msrOMSMMSRead,
        msrOMSSMSCompose,
        msrOMSSMSRead,
        msrOutlookAppointment,
        msrOutlookContact,
        msrOutlookDistributionList,
        msrOutlookExplorer,
        msrOutlookJournal,
        msrOutlookMailCompose,
        msrOutlookMailRead,
        msrOutlookMeetingRequestRead,
        msrOutlookMeetingRequestSend,
        msrOutlookPostCompose,
        msrOutlookPostRead,
        msrOutlookReport,
        msrOutlookResend,
        msrOutlookResponseCompose,
        msrOutlookResponseCounterPropose,
        msrOutlookResponseRead,
        msrOutlookRSS,
        msrOutlookSharingCompose,
        msrOutlookSharingRead,
        msrOutlookTask,
        msrPowerPointPresentation,
        msrProjectProject,
        msrPublisherPublication,
        msrVisioDrawing,
        msrWordDocument
    }

    public enum ADXRibbonXControlSize
    {
        Regular,
        Large
    }

    public enum ADXRibbonXItemSize
    {
        Normal,
        Large
    }

    public enum ADXRibbonXBoxStyle
    {
        Horizontal,
        Vertical
    }

    public enum ADXRibbonCommandTarget
    {
        Button,
        ToggleButton
    }

    public delegate void ADXRibbonAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXRibbonCommandAction_EventHandler(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e);

    public delegate void ADXKeyboardShortcutAction_EventHandler(object sender);

    /// <summary>
    /// The control the host passes to a ribbon callback.
    /// </summary>
    public interface IRibbonControl
    {
        string Id { get; }
    }

    /// <summary>
    /// The loaded ribbon, handed to OnRibbonLoaded.
    /// </summary>
    public interface IRibbonUI
    {
    }

    public interface IADXRibbonComponent
    {
        List<ADXRibbonCustomControl> Controls { get; }
        object Glyph { get; set; }
        string Id { get; set; }
        string IdMso { get; set; }
        string ImageMso { get; set; }
        string InsertAfterId { get; set; }
        string InsertAfterIdMso { get; set; }
        string InsertBeforeId { get; set; }
        string InsertBeforeIdMso { get; set; }
        ADXRibbons Ribbons { get; set; }
        bool Visible { get; set; }
    }

    /// <summary>
    /// Base of the ribbon controls: a component of the module's container holding its child
    /// controls. The host shows a control as it stands when the ribbon loads and again when the
    /// control is invalidated.
    /// </summary>
    public class ADXRibbonCustomControl : Component, IADXRibbonComponent, IRibbonControl
    {
        public ADXRibbonCustomControl(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Raised by Invalidate: the host shows the control again.
        /// </summary>
        public event EventHandler Invalidated;

        public List<ADXRibbonCustomControl> Controls { get; } = new List<ADXRibbonCustomControl>();
        public object Glyph { get; set; }
        public string Id { get; set; }
        public string IdMso { get; set; }
        public string ImageMso { get; set; }
        public string InsertAfterId { get; set; }
        public string InsertAfterIdMso { get; set; }
        public string InsertBeforeId { get; set; }
        public string InsertBeforeIdMso { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public bool Visible { get; set; } = true;

        public void Invalidate()
        {
            Invalidated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ADXRibbonTab : ADXRibbonCustomControl
    {
        public ADXRibbonTab(IContainer container) : base(container)
        {
        }

        public string Caption { get; set; }
        public string Context { get; set; }
        public string KeyTip { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonCustomControl
    {
        public ADXRibbonGroup(IContainer container) : base(container)
        {
        }

        public bool AutoScale { get; set; }
        public string Caption { get; set; }
        public bool CenterVertically { get; set; }
    }

    public class ADXRibbonBox : ADXRibbonCustomControl
    {
        public ADXRibbonBox(IContainer container) : base(container)
        {
        }

        public ADXRibbonXBoxStyle BoxStyle { get; set; }
    }

    public class ADXRibbonButtonGroup : ADXRibbonCustomControl
    {
        public ADXRibbonButtonGroup(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonSeparator : ADXRibbonCustomControl
    {
        public ADXRibbonSeparator(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonMenuSeparator : ADXRibbonCustomControl
    {
        public ADXRibbonMenuSeparator(IContainer container) : base(container)
        {
        }

        public string Caption { get; set; }
    }

    public class ADXRibbonButton : ADXRibbonCustomControl
    {
        public ADXRibbonButton(IContainer container) : base(container)
        {
        }

        public event ADXRibbonAction_EventHandler OnClick;

        public string Caption { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public string KeyTip { get; set; }
        public bool Pressed { get; set; }
        public string ScreenTip { get; set; }
        public bool ShowCaption { get; set; } = true;
        public ADXRibbonXControlSize Size { get; set; }
        public string SuperTip { get; set; }
        public bool ToggleButton { get; set; }

        /// <summary>
        /// The user clicks the button: a toggle button changes its pressed state and passes the
        /// new one, a plain button passes false.
        /// </summary>
        public void Click()
        {
            if (ToggleButton)
            {
                Pressed = !Pressed;
            }

            ADXAddinModule.Run(() => OnClick?.Invoke(this, this, ToggleButton && Pressed));
        }
    }

    public class ADXRibbonMenu : ADXRibbonCustomControl
    {
        public ADXRibbonMenu(IContainer container) : base(container)
        {
        }

        public string Caption { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public ADXRibbonXItemSize ItemSize { get; set; }
        public string KeyTip { get; set; }
        public string ScreenTip { get; set; }
        public bool ShowCaption { get; set; } = true;
        public ADXRibbonXControlSize Size { get; set; }
        public string SuperTip { get; set; }
        public string Title { get; set; }
    }

    public class ADXRibbonDialogBoxLauncher : ADXRibbonCustomControl
    {
        public ADXRibbonDialogBoxLauncher(IContainer container) : base(container)
        {
        }

        public event ADXRibbonAction_EventHandler OnAction;

        public bool Enabled { get; set; } = true;
        public string KeyTip { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }

        public void Click()
        {
            ADXAddinModule.Run(() => OnAction?.Invoke(this, this, false));
        }
    }

    /// <summary>
    /// Takes over the host's built-in control IdMso.
    /// </summary>
    public class ADXRibbonCommand : Component, IRibbonControl
    {
        public ADXRibbonCommand(IContainer container)
        {
            container?.Add(this);
        }

        public event ADXRibbonCommandAction_EventHandler OnAction;

        public ADXRibbonCommandTarget ActionTarget { get; set; }
        public bool Enabled { get; set; } = true;
        public string Id { get; set; }
        public string IdMso { get; set; }

        /// <summary>
        /// The user uses the built-in control; returns whether the add-in cancelled the host's own
        /// action.
        /// </summary>
        public bool Click(bool pressed)
        {
            var e = new ADXCancelEventArgs();
            ADXAddinModule.Run(() => OnAction?.Invoke(this, this, pressed, e));
            return e.Cancel;
        }
    }

    /// <summary>
    /// A built-in command bar control of the host (by its number); the host shows no command bars.
    /// </summary>
    public class ADXBuiltInControl : Component
    {
        public ADXBuiltInControl(IContainer container)
        {
            container?.Add(this);
        }

        public event ADXEvents_EventHandler ActionEx;

        public string ControlTag { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// The user uses the host's command.
        /// </summary>
        public void Click()
        {
            ADXAddinModule.Run(() => ActionEx?.Invoke(this, EventArgs.Empty));
        }
    }

    public class ADXKeyboardShortcut : Component
    {
        public ADXKeyboardShortcut(IContainer container)
        {
            container?.Add(this);
        }

        public event ADXKeyboardShortcutAction_EventHandler Action;

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// E.g. "Ctrl+Shift+D".
        /// </summary>
        public string ShortcutText { get; set; }

        internal bool Matches(Keys keyData)
        {
            try
            {
                return keyData == (Keys)new KeysConverter().ConvertFromInvariantString(ShortcutText);
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal void Press()
        {
            ADXAddinModule.Run(() => Action?.Invoke(this));
        }
    }
}
