/*
 * Opens a configured, possibly localized, URL with the system's default handler. Only absolute
 * http, https and mailto URIs are accepted; anything else throws an invalid-parameter error that
 * names "url".
 */
using System;
using System.Diagnostics;

using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Exceptions;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    [ExecuteOnly]
    public class OpenUrlAction : ConfigurableAction
    {
        public OpenUrlAction(string id) : base(id)
        {
        }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        public string Url { get; set; }

        public override bool Execute(bool pressed)
        {
            if (Uri.TryCreate(Url, UriKind.Absolute, out Uri url))
            {
                // An absolute URI with another scheme, such as file:, also falls through to the
                // exception.
                if (url.Scheme == Uri.UriSchemeHttp ||
                    url.Scheme == Uri.UriSchemeHttps ||
                    url.Scheme == Uri.UriSchemeMailto)
                {
                    // AbsoluteUri passes the normalized form of the URI to the shell.
                    Process.Start(url.AbsoluteUri);
                    return true;
                }
            }

            throw new DynamicToolbarExecuteActionException(OfficeAddinEventId.DynamicToolbarErrorInvalidParameter, "url");
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            Url = settings.GetLocalizedSetting("url", null);
        }
    }
}
