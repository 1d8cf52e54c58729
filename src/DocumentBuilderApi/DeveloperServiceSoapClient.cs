namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeveloperServiceSoapClient : System.ServiceModel.ClientBase<DeveloperServiceSoap>, DeveloperServiceSoap
    {

        public DeveloperServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public AuthenticationResult Login(string user, string password)
        {
            return base.Channel.Login(user, password);
        }

        public void Logout(AuthenticationToken authenticationToken)
        {
            base.Channel.Logout(authenticationToken);
        }

        public Reference GetObject(AuthenticationToken authenticationToken, Reference parent, string id)
        {
            return base.Channel.GetObject(authenticationToken, parent, id);
        }

        public InvokeResult Execute(AuthenticationToken authenticationToken, Reference reference, RequestBase request)
        {
            return base.Channel.Execute(authenticationToken, reference, request);
        }

        public ExecuteContentResponse ExecuteContent(ExecuteContentRequest request)
        {
            return base.Channel.ExecuteContent(request);
        }

        public InvokeResult Run(AuthenticationToken authenticationToken, RunRequestBase request)
        {
            return base.Channel.Run(authenticationToken, request);
        }

        public InvokeResult KeepAlive(AuthenticationToken authenticationToken)
        {
            return base.Channel.KeepAlive(authenticationToken);
        }

        public InvokeResult Delete(AuthenticationToken authenticationToken, Reference reference)
        {
            return base.Channel.Delete(authenticationToken, reference);
        }

        public InvokeResult Rename(AuthenticationToken authenticationToken, Reference reference, string newName)
        {
            return base.Channel.Rename(authenticationToken, reference, newName);
        }

        public InvokeResult Move(AuthenticationToken authenticationToken, Reference reference, Reference referenceTo)
        {
            return base.Channel.Move(authenticationToken, reference, referenceTo);
        }

        public InvokeResult Authenticate(CredentialsBase credentials)
        {
            return base.Channel.Authenticate(credentials);
        }
    }
}
