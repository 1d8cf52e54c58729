using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using System.Text;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    /// <summary>Opens a browser that shows the specified document.</summary>
    [ExecuteOnly]
    public class WebBrowserAction : ConfigurableHostAction
    {
        /// <summary>Initializes a new instance of the WebBrowserAction class.</summary>
        public WebBrowserAction(string id)
            : base(id)
        {
        }

        /// <summary>Gets or sets a value indicating whether a browser can be resized.</summary>
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the caption of the browser, shows as title of the dialogs window.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets the browser-dialog height.</summary>
        public int Height { get; set; }

        /// <summary>Gets or sets the browser-dialog minimum height.</summary>
        public int MinHeight { get; set; }

        /// <summary>Gets or sets the browser-dialog minimum width.</summary>
        public int MinWidth { get; set; }

        /// <summary>Gets or sets the name of the browser’s window.</summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets content-type application/x-www-form-urlencoded POST data to be sent in the request.
        /// </summary>
        public string PostData { get; set; }

        /// <summary>Gets or sets the URL to be loaded.</summary>
        public string Url { get; set; }

        /// <summary>Gets or sets the browser-dialog width.</summary>
        public int Width { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <summary>Get the URL and prepare it for the browser.</summary>
        /// <returns>A prepared URL.</returns>
        public virtual string GetPreparedUrl()
        {
            // Returns the configured URL unchanged; subclasses override this to rewrite it before
            // the dialog opens.
            return this.Url;
        }

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // The options are rebuilt on every run from the current property values, so settings
            // reloaded since the last click take effect.
            ShowDialogOptions options = new ShowDialogOptions(this.GetPreparedUrl())
            {
                AllowResize = this.AllowResize,
                Caption = this.Caption,
                Height = this.Height,
                Name = this.Name,
                MinHeight = this.MinHeight,
                MinWidth = this.MinWidth,
                PostData = string.IsNullOrWhiteSpace(this.PostData) ? (byte[])null : Encoding.UTF8.GetBytes(this.PostData),
                Width = this.Width
            };
            // The dialog result is ignored, so this action reports success whenever the dialog was
            // shown.
            OfficeAddin.Instance.PresentationLayer.ShowDialog(options);
            return true;
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.None;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // Numeric and boolean settings fall back to the current value when absent, so defaults
            // set before loading survive a missing attribute.
            this.AllowResize = settings.GetBoolSetting("allowresize", this.AllowResize);
            this.Caption = settings.GetLocalizedSetting("caption");
            this.Height = settings.GetIntSetting("height", this.Height);
            this.MinHeight = settings.GetIntSetting("minheight", this.MinHeight);
            this.MinWidth = settings.GetIntSetting("minwidth", this.MinWidth);
            // A missing name becomes an empty string rather than null.
            this.Name = settings.GetStringSetting("name", string.Empty);
            this.PostData = settings.GetLocalizedSetting("postdata");
            // Caption, post data and URL are localized, so the dialog can load a different address
            // per culture.
            this.Url = settings.GetLocalizedSetting("url");
            this.Width = settings.GetIntSetting("width", this.Width);
        }
    }
}
