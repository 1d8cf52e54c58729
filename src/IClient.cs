using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// A transport to the DocumentBuilder server: SOAP (SoapClient) or the beta REST client
    /// (RestClient). ServiceLayer creates a new one for every call.
    /// </summary>
    public interface IClient
    {
        InvokeResult Authenticate(CredentialsBase request);

        InvokeResult Delete(AuthenticationToken authenticationToken, Reference reference);

        InvokeResult Execute(AuthenticationToken authenticationToken, Reference reference, RequestBase request);

        bool LongTermTokenLogin(string longTermToken, ServiceLayer serviceLayer, OfficeAddin officeAddin);

        InvokeResult Rename(AuthenticationToken authenticationToken, Reference reference, string newName);

        InvokeResult Run(AuthenticationToken authenticationToken, RunRequestBase request);
    }
}
