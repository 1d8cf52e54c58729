/*
 * Sends the active document to a destination service and branches to configured follow-up actions
 * depending on the reply. DoExecute resolves the file name, builds a request from the document
 * encoded as Base64 and its variables converted from XML to JSON, and blocks until the client call
 * completes. The reply text or error text is published as a message placeholder before the success
 * or failure action runs, so message templates used by those actions can show it. LoadSettings
 * must have filled Format, Name and the action names before execution, because the request and
 * branches read them directly.
 */
using galvato.MicrosoftOfficeAddin.ApiClients.Destination;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.Exceptions;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeWord;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Destinations
{
    /// <summary>Executes an action that sends the current document to the destination engine.</summary>
    [ExecuteOnly]
    [SupportedHosts(Excel = true, PowerPoint = true, Word = true)]
    public class DestinationSendAction : ConfigurableHostAction
    {
        /// <summary>
        /// Placeholder keys shared with the message template formatter; each run clears both before
        /// setting at most one of them.
        /// </summary>
        private const string MessagePlaceholderApiResponse = "DestinationSend.ApiResponse";
        private const string MessagePlaceholderErrorMessage = "DestinationSend.ErrorMessage";
        
        /// <summary>Gets or sets the name of the document to be sent.</summary>
        public ValueSource FileName { get; set; } = ValueSourceDocumentInfo.FileName;

        /// <summary>Initializes a new instance of the DestinationSendAction class.</summary>
        public DestinationSendAction(string id)
            : base(id)
        {
        }
        
        /// <summary>Gets or sets the document format type.</summary>
        public ExportFormat Format { get; set; }

        /// <summary>Gets or sets name of the destination or owner model to send the document to.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the action to execute when the call failed.</summary>
        public string OnFailureAction { get; set; }

        /// <summary>Gets or sets the action to execute when the call succeed.</summary>
        public string OnSuccessAction { get; set; }

        /// <summary>Gets or sets the name of value mapper.</summary>
        public string ValueMapper { get; set; }

        /// <inheritdoc/>
        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.None;

        /// <inheritdoc/>
        protected override bool DoExecute(bool pressed)
        {
            // Clearing both keys first stops a template from showing a reply or error left over
            // from an earlier run.
            OfficeAddin.Instance.DynamicToolbar.MessageTemplateFormatter.RemovePlaceholder(MessagePlaceholderApiResponse);
            OfficeAddin.Instance.DynamicToolbar.MessageTemplateFormatter.RemovePlaceholder(MessagePlaceholderErrorMessage);
            // An unresolved file name ends the action with false before any request is built or
            // sent.
            if (!this.FileName.TryGetValue(out string fileName))
                return false;
            // Resolved from the service provider on every run rather than held in a field.
            IDestinationApiClient apiClient = OfficeAddin.ServiceProvider.GetRequiredService<IDestinationApiClient>();
            DestinationSendRequest request = new DestinationSendRequest
            {
                Document = this.GetDocumentAsBase64(),
                FileName = fileName,
                Name = this.Name,
                ValueMapper = this.ValueMapper,
                Variables = GetDocumentVariables()
            };
            // Only ApiException is caught here; any other exception from the call or the follow-up
            // actions propagates to the caller.
            try
            {
                // The async call runs on the thread pool and the calling thread waits for its
                // result, so the action stays synchronous toward the toolbar.
                DestinationSendResponse response = Task.Run(() => apiClient.SendAsync(request, default(CancellationToken))).GetAwaiter().GetResult();
                if (response.Success)
                {
                    // On success the reply is exposed as text and the success action is executed
                    // with pressed set to true.
                    OfficeAddin.Instance.DynamicToolbar.MessageTemplateFormatter.SetPlaceholder(MessagePlaceholderApiResponse, response.ApiResponse.ToString());
                    OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(this.OnSuccessAction, true);
                    return true;
                }
                // A reply that reports failure exposes its error message and runs the failure
                // action, then falls through to return false.
                OfficeAddin.Instance.DynamicToolbar.MessageTemplateFormatter.SetPlaceholder(MessagePlaceholderErrorMessage, response.ErrorMessage);
                OfficeAddin.Instance.DynamicToolbar.ExecuteActionValue(this.OnFailureAction, true);
            }
            catch (ApiException ex)
            {
                // After the helper handles the exception, neither follow-up action runs and the
                // method returns false.
                OfficeAddinEventHelper.HandleApiException(ex);
            }
            return false;
        }

        /// <inheritdoc/>
        protected override ActionRequirement GetRequirements()
        {
            return ActionRequirement.ActiveDocument;
        }

        /// <inheritdoc/>
        protected override void LoadSettings(XmlSettingsReader settings)
        {
            // The file name keeps its document-info default when the setting is absent.
            this.FileName = settings.GetValueSourceSetting("filename", this.FileName);
            this.Format = settings.GetEnumSetting("format", this.Format);
            this.Name = settings.GetStringSetting("name");
            this.ValueMapper = settings.GetStringSetting("valuemapper");
            // Both follow-up actions are read as execute-type action references.
            this.OnSuccessAction = settings.GetActionSetting("onsuccessaction", ActionType.Execute, true);
            this.OnFailureAction = settings.GetActionSetting("onfailureaction", ActionType.Execute, true);
        }

        /// <summary>
        /// Returns null when the default dispatcher is not document based, so the request is then
        /// sent without document content.
        /// </summary>
        private string GetDocumentAsBase64()
        {
            if (this.OfficeAddin.DefaultDispatcher is IDocumentBasedDispatcher dispatcher)
                return dispatcher.GetActiveDocumentAsBase64(this.Format);
            return null;
        }

        /// <summary>
        /// Returns null when the host state does not mark the document as one carrying this
        /// document info, so no variables are sent.
        /// </summary>
        private JObject GetDocumentVariables()
        {
            if (!this.OfficeAddin.DynamicToolbar.HostStateInfo.IsEdbsDocument)
                return null;
            return GetVariablesAsJObject(this.OfficeAddin.DynamicToolbar.HostStateInfo.DocumentInfo);
        }

        /// <summary>
        /// Walks root, content, document, variables; a missing element at any level yields null.
        /// Because the root object is omitted during serialization, the variables element name
        /// disappears, so variables containing a child a with text 1 become the object {"a":"1"}.
        /// </summary>
        private JObject GetVariablesAsJObject(string documentInfoAsXml)
        {
            XElement variables = XDocument.Parse(documentInfoAsXml).Root?.Element("content")?.Element("document")?.Element("variables");
            if (variables != null)
                return JObject.Parse(JsonConvert.SerializeXNode(variables, Formatting.None, true));
            return null;
        }
    }
}
