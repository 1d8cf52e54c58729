/*
 * Signature for handlers of web browser navigation error events.
 */
namespace galvato.MicrosoftOfficeAddin
{
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
