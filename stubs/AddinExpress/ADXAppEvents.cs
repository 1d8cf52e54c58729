// Stand-in for the Add-in Express framework (AddinExpress.MSO): what the host-event components share.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXHostObject_EventHandler(object sender, object hostObj);

    public delegate void ADXHostObjects_EventHandler(object sender, object hostObj, object hostObj2);

    /// <summary>
    /// A host event about one host object (document, selection, ...) that the add-in may cancel.
    /// </summary>
    public class ADXHostObjectEventArgs : ADXCancelEventArgs
    {
        public ADXHostObjectEventArgs(object hostObject, bool cancel)
        {
            HostObject = hostObject;
            Cancel = cancel;
        }

        public object HostObject { get; }
    }

    /// <summary>
    /// A host event the add-in may cancel about a protected-view window.
    /// </summary>
    public class ADXProtectedViewWindowEventArgs : ADXCancelEventArgs
    {
        public ADXProtectedViewWindowEventArgs(object protectedViewWindow, bool cancel)
        {
            ProtectedViewWindow = protectedViewWindow;
            Cancel = cancel;
        }

        public object ProtectedViewWindow { get; }
    }

    /// <summary>
    /// Base of the components raising the events of the host application the current module is
    /// connected to.
    /// </summary>
    public abstract class ADXAppEvents : Component
    {
        protected ADXAppEvents(IContainer container)
        {
            container?.Add(this);
        }

        protected object HostApplication => ADXAddinModule.CurrentInstance?.HostApplication;

        // The Raise methods raise an event of this component for the host, through the module's
        // error handling; those with event arguments return whether the add-in cancelled.

        protected void Raise(EventHandler handler)
        {
            ADXAddinModule.Run(() => handler?.Invoke(this, EventArgs.Empty));
        }

        protected void Raise(ADXHostObject_EventHandler handler, object hostObj)
        {
            ADXAddinModule.Run(() => handler?.Invoke(this, hostObj));
        }

        protected void Raise(ADXHostObjects_EventHandler handler, object hostObj, object hostObj2)
        {
            ADXAddinModule.Run(() => handler?.Invoke(this, hostObj, hostObj2));
        }

        protected bool Raise<TEventArgs>(EventHandler<TEventArgs> handler, TEventArgs e)
            where TEventArgs : ADXCancelEventArgs
        {
            ADXAddinModule.Run(() => handler?.Invoke(this, e));
            return e.Cancel;
        }
    }
}
