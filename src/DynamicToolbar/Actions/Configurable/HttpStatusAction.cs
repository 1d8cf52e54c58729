/*
 * Fetches a status string for a configured path through an HTTP status API client taken from the
 * add-in's service provider, then shows it in a message box. The async call is waited on
 * synchronously, so the toolbar command blocks until the response arrives.
 */
using galvato.MicrosoftOfficeAddin.ApiClients.ThirdParty.HttpStatus;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

using Microsoft.Extensions.DependencyInjection;

using System.Threading.Tasks;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable
{
    [ExecuteOnly]
    public class HttpStatusAction : ConfigurableAction
    {
        #region Constructors

        public HttpStatusAction(string id)
            : base(id)
        {
        }

        #endregion Constructors

        #region Properties

        public string Path { get; set; }

        protected override ActionCacheLevel DefaultCacheLevel
        {
            get { return ActionCacheLevel.None; }
        }

        #endregion Properties

        #region Methods

        public override bool Execute(bool pressed)
        {
            // GetRequiredService throws if no IHttpStatusApiClient is registered, rather than
            // returning null.
            var apiClient = OfficeAddin.ServiceProvider.GetRequiredService<IHttpStatusApiClient>();

            // Task.Run starts the async call on a thread-pool thread, so its continuations do not
            // need the calling thread that GetResult then blocks.
            Task<string> task = Task.Run(() => apiClient.GetStatusAsync(Path));
            string result = task.GetAwaiter()
                           .GetResult();

            // Always returns true once a result has been shown.
            MessageBox.Show(result.ToString(), "galvato", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            return true;
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // With no "path" setting, Path is null and is passed to the client as null.
            Path = settings.GetStringSetting("path", null);
        }

        #endregion Methods
    }
}
