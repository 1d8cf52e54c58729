/*
 * An IClient that calls an HTTP API under a fixed path on the configured default server. Invoke
 * builds the URL with a fresh random _rnd value and downloads it through WebBrowser2, using GET
 * when there is no body and PUT when there is one. InvokeXml adds encoding=xml and hands the reply
 * text to CustomDataContractDeserializer. The IClient members pack request fields into query
 * parameters and cast the results to specific result types, and Run chooses a handler by request
 * type. DeserializeObject maps a dictionary parsed from JSON onto a typed object through
 * reflection.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
public class RestClient : IClient
    {
        public RestClient()
        {
        }

        /// <summary>
        /// Creates tip through its parameterless constructor and fills it from dictItem. If tip
        /// implements IDictionary, each entry is added under its key. Otherwise each key must name
        /// a public property exactly (GetProperty is case-sensitive), and keys without a matching
        /// property are skipped. Class values other than string go through JavaScriptSerializer,
        /// with recursion as the fallback. Guids, enums and other scalars are converted separately,
        /// and any scalar that fails to convert is ignored.
        /// </summary>
        private object DeserializeObject(Dictionary<string, object> dictItem, Type tip)
        {
            object returnItem = Activator.CreateInstance(tip);
            var IsDictionary = tip.GetInterface("IDictionary") != null;
            PropertyInfo pi = null;

            foreach (var key in dictItem.Keys)
            {
                // The value is serialized back to JSON text so that JavaScriptSerializer can
                // deserialize it into the target member type.
                string jsonItem = new JavaScriptSerializer().Serialize(dictItem[key]);

                Type childType = null;
                if (IsDictionary)
                {
                    // The value type comes from the second generic argument; for
                    // Dictionary<string, int>, index 1 gives int.
                    childType = tip.GetGenericArguments()[1];
                }
                else
                {
                    try
                    {
                        // A missing property throws and is caught, so the key is skipped before
                        // the stale pi from an earlier key could be used.
                        pi = tip.GetProperty(key);

                        if (pi == null)
                        {
                            throw new ArgumentNullException(key);
                        }
                    }
                    catch (Exception e)
                    {
                        continue;
                    }

                    childType = pi.PropertyType;
                }

                // String is a class but is excluded here, so it takes the scalar conversion path
                // below.
                if (childType.IsClass && childType.FullName != typeof(string).FullName)
                {
                    object o = null;

                    try { o = new JavaScriptSerializer().Deserialize(jsonItem, childType); }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("error for class:" + key + e.Message);

                        // If the serializer fails, a JSON array arrives as object[] or ArrayList.
                        // Any other value is treated as a nested object dictionary and
                        // deserialized recursively.
                        IList lst = dictItem[key] as object[];

                        if (lst == null)
                            lst = dictItem[key] as ArrayList;


                        if (lst == null)
                        {
                            o = DeserializeObject(dictItem[key] as Dictionary<string, object>, childType);
                        }
                        else
                        {
                            // The target must have a parameterless constructor, a first generic
                            // argument and an Add method. For List<Item> the element type is Item,
                            // and each element dictionary is deserialized recursively and then
                            // added.
                            o = Activator.CreateInstance(childType);
                            var listType = childType.GetGenericArguments()[0];


                            foreach (object li in lst)
                            {
                                ((dynamic)o).Add((dynamic)DeserializeObject(li as Dictionary<string, object>, listType));
                            }
                        }
                    }


                    if (IsDictionary)
                    {
                        ((IDictionary)returnItem).Add(key, Convert.ChangeType(o, childType));
                    }
                    else
                    {
                        pi.SetValue(returnItem, Convert.ChangeType(o, childType), null);
                    }
                }
                else
                {
                    // A conversion failure in this block is caught and ignored, so that member
                    // keeps whatever value the constructor gave it.
                    try
                    {
                        if (IsDictionary)
                        {
                            ((IDictionary)returnItem).Add(key, Convert.ChangeType(dictItem[key], childType));
                        }
                        else
                        if (pi.PropertyType == typeof(Guid))
                        {
                            // A Guid arrives as a string and is parsed. An enum is built from its
                            // raw numeric value, so 2 gives the member whose value is 2.
                            pi.SetValue(returnItem, Guid.Parse(dictItem[key] as string), null);
                        }
                        else
                            if (pi.PropertyType.IsEnum)
                        {
                            pi.SetValue(returnItem, Enum.ToObject(pi.PropertyType, dictItem[key]), null);
                        }
                        else
                        {
                            // Convert.ChangeType widens or narrows numbers; an int 5 going into a
                            // long property becomes 5L.
                            pi.SetValue(returnItem, Convert.ChangeType(dictItem[key], childType), null);
                        }

                    }
                    catch (Exception e)
                    {

                    }
                }
            }

            return returnItem;
        }

        /// <summary>
        /// Convert NameValueCollection to URL string (query string)
        /// </summary>
        /// <param name="nvc"></param>
        /// <returns></returns>
        private string ToQueryString(NameValueCollection nvc)
        {
            // A key with several values yields one pair per value. For a=1, a=2 and b="x y", the
            // result is a=1&a=2&b=x+y, because UrlEncode turns a space into a plus sign.
            var array = (from key in nvc.AllKeys
                         from value in nvc.GetValues(key)
                         select string.Format(
                             "{0}={1}",
                             HttpUtility.UrlEncode(key),
                             HttpUtility.UrlEncode(value))).ToArray();
            return string.Join("&", array);
        }

        private string Invoke(string method, NameValueCollection collection = null, string post = null)
        {
            if (collection == null)
            {
                collection = new NameValueCollection();
            }
            // This writes into the caller's collection, so a passed-in collection keeps the added
            // _rnd afterwards, and any earlier _rnd is overwritten.
            collection["_rnd"] = new Random().Next().ToString();
            // The Path set here replaces any path that the server setting contains; only its
            // scheme, host and port survive.
            string url = new UriBuilder(OfficeAddinSettings.SettingDefaultServer)
            {
                Path = $"/DocumentBuilder/Api/1.0/Json/{method}",
                Query = ToQueryString(collection)
            }.ToString();
            // Any non-null post, even an empty string, selects PUT.
            return WebBrowser2.Download(url, post == null ? HttpMethod.Get : HttpMethod.Put, post);
        }

        private object InvokeXml(string method, NameValueCollection collection = null, string post = null)
        {
            if (collection == null)
            {
                collection = new NameValueCollection();
            }
            collection["encoding"] = "xml";
            string xmlString = Invoke(method, collection, post);
            // An empty or null reply gives null without calling the deserializer.
            if (String.IsNullOrEmpty(xmlString))
            {
                return null;
            }
            return CustomDataContractDeserializer.DeserializeObject(xmlString);
        }

        private DocumentBuilderApi.InvokeResult InvokeTransaction(string method, NameValueCollection collection = null, string post = null)
        {
            // Only a reply that deserializes to an InvokeResult gets IsSuccess set; any other type
            // becomes null through the as cast.
            DocumentBuilderApi.InvokeResult res = InvokeXml(method, collection, post) as DocumentBuilderApi.InvokeResult;
            if (res != null)
            {
                res.IsSuccess = true;
            }
            return res;
        }
        #region IClient Members
        public DocumentBuilderApi.InvokeResult Continue(Guid transactionId, string data)
        {
            NameValueCollection coll = new NameValueCollection();
            // The "N" format writes the Guid as 32 hex digits without hyphens.
            coll["transactionId"] = transactionId.ToString("N");
            return InvokeTransaction("ContinueTransaction", coll, data);
        }

        public DocumentBuilderApi.InvokeResult Execute(DocumentBuilderApi.AuthenticationToken authenticationToken, DocumentBuilderApi.Reference reference, DocumentBuilderApi.RequestBase request)
        {
            // Only ExecuteTransactionRequest is handled: reference.Id becomes path, Action becomes
            // method, and Parameter is sent as the PUT body.
            if (request is DocumentBuilderApi.ExecuteTransactionRequest)
            {
                DocumentBuilderApi.ExecuteTransactionRequest executeObjectRequest = request as DocumentBuilderApi.ExecuteTransactionRequest;
                NameValueCollection coll = new NameValueCollection();
                coll["path"] = reference.Id;
                coll["method"] = executeObjectRequest.Action;
                return InvokeTransaction("ExecuteObject", coll, executeObjectRequest.Parameter);

            }
            throw new SystemException(String.Format("Execute of request '{0}'is not supported.", request.ToString()));
        }

        public DocumentBuilderApi.InvokeResult Rename(DocumentBuilderApi.AuthenticationToken authenticationToken, DocumentBuilderApi.Reference reference, string newName)
        {
            NameValueCollection coll = new NameValueCollection();
            coll["id"] = reference.Id;
            coll["detailid"] = reference.DetailId;
            coll["name"] = reference.Name;
            coll["newname"] = newName;
            // This goes through InvokeXml directly, so IsSuccess is not set on the result as it is
            // in InvokeTransaction.
            return InvokeXml("Rename", coll) as DocumentBuilderApi.InvokeResult;
        }

        public DocumentBuilderApi.InvokeResult Delete(DocumentBuilderApi.AuthenticationToken authenticationToken, DocumentBuilderApi.Reference reference)
        {
            NameValueCollection coll = new NameValueCollection();
            coll["id"] = reference.Id;
            coll["detailid"] = reference.DetailId;
            coll["name"] = reference.Name;
            return null;
        }

        private DocumentBuilderApi.ClientSettingsResult ClientSettingsRequest()
        {
            return InvokeXml("Client/ClientSettings") as DocumentBuilderApi.ClientSettingsResult;
        }
        private DocumentBuilderApi.DynamicToolbarDefinitionDetailsResult DynamicToolbarDefinitionDetails(DocumentBuilderApi.DynamicToolbarDefinitionDetailsRequest request)
        {
            NameValueCollection coll = new NameValueCollection();
            coll["hash"] = request.Hash;
            coll["majorVersion"] = request.MajorVersion.ToString();
            coll["minorVersion"] = request.MinorVersion.ToString();
            coll["projectName"] = request.ProjectName;
            return InvokeXml("Client/DynamicToolbar", coll) as DocumentBuilderApi.DynamicToolbarDefinitionDetailsResult;
        }


        private DocumentBuilderApi.TransactionExecuteDialogResponseResult HandleDialogEventTransaction(DocumentBuilderApi.HandleDialogEventTransactionRequest request)
        {
            NameValueCollection coll = new NameValueCollection();
            // The event body is passed as the post, so this request goes out as a PUT.
            coll["transactionId"] = request.TransactionId.ToString();
            return InvokeXml("HandleDialogEvent", coll, request.EventBody) as DocumentBuilderApi.TransactionExecuteDialogResponseResult;
        }

        private DocumentBuilderApi.InvokeResult ContinueTransaction(DocumentBuilderApi.ContinueTransactionRequest request)
        {
            return Continue(request.TransactionId, request.Data);
        }

        private DocumentBuilderApi.GetEmailConfigurationResult GetEmailConfigurationRequest(DocumentBuilderApi.GetEmailConfigurationRequest request)
        {
            NameValueCollection coll = new NameValueCollection();
            // Files are numbered from 1. With two files the query gets name1, hash1, name2, hash2
            // and count=2; with none or null, only count=0 is sent.
            int index = 0;
            if (request.ExistingFiles != null && request.ExistingFiles.Count() > 0)
            {
                foreach (var file in request.ExistingFiles)
                {
                    ++index;
                    coll["name" + index.ToString()] = file.Filename;
                    coll["hash" + index.ToString()] = file.Hash;
                }
            }
            coll["count"] = index.ToString();
            return InvokeXml("Client/EmailConfiguration", coll) as DocumentBuilderApi.GetEmailConfigurationResult;
        }

        /// <summary>
        /// Each handler's result is returned as an InvokeResult. A request type not listed here
        /// throws SystemException.
        /// </summary>
        public DocumentBuilderApi.InvokeResult Run(DocumentBuilderApi.AuthenticationToken authenticationToken, DocumentBuilderApi.RunRequestBase request)
        {
            if (request is DocumentBuilderApi.ClientSettingsRequest)
            {
                return ClientSettingsRequest();
            }
            else if (request is DocumentBuilderApi.DynamicToolbarDefinitionDetailsRequest)
            {
                return DynamicToolbarDefinitionDetails(request as DocumentBuilderApi.DynamicToolbarDefinitionDetailsRequest);
            }
            else if (request is DocumentBuilderApi.HandleDialogEventTransactionRequest)
            {
                return HandleDialogEventTransaction(request as DocumentBuilderApi.HandleDialogEventTransactionRequest);
            }
            else if (request is DocumentBuilderApi.ContinueTransactionRequest)
            {
                return ContinueTransaction(request as DocumentBuilderApi.ContinueTransactionRequest);
            }
            else if (request is DocumentBuilderApi.GetEmailConfigurationRequest)
            {
                return GetEmailConfigurationRequest(request as DocumentBuilderApi.GetEmailConfigurationRequest);
            }

            throw new SystemException(String.Format("Run of request '{0}'is not supported.", request.ToString()));
        }

        /// <summary>
        /// application is always sent. The fields that are added depend on which credentials
        /// subtype the request is; any other subtype returns null without contacting the server.
        /// </summary>
        public DocumentBuilderApi.InvokeResult Authenticate(DocumentBuilderApi.CredentialsBase request)
        {
            NameValueCollection coll = new NameValueCollection();
            coll["application"] = request.Application.ToString();
            if (request is DocumentBuilderApi.CertifyRequest)
            {
                coll["id"] = (request as DocumentBuilderApi.CertifyRequest).Id;
                coll["username"] = (request as DocumentBuilderApi.CertifyRequest).Username;
            }
            else if (request is DocumentBuilderApi.LoginCredentials)
            {
                coll["username"] = (request as DocumentBuilderApi.LoginCredentials).UserName;
                coll["password"] = (request as DocumentBuilderApi.LoginCredentials).Password;
                // bool.ToString sends "True" or "False".
                coll["isencrypted"] = (request as DocumentBuilderApi.LoginCredentials).IsEncrypted.ToString();
            }
            else if (request is DocumentBuilderApi.CredentialsAdviseRequest)
            {
                coll["subscription"] = (request as DocumentBuilderApi.CredentialsAdviseRequest).Subscription;
            }
            else
            {
                return null;
            }
            return InvokeXml("Authenticate", coll) as DocumentBuilderApi.InvokeResult;
        }
        
        /// <summary>
        /// The token and the add-in are not used here. This returns true only if
        /// GetUserClientSettings on the service layer completes without throwing.
        /// </summary>
        public bool LongTermTokenLogin(string longTermToken, ServiceLayer serviceLayer, OfficeAddin officeAddin)
        {
            try
            {
                serviceLayer.GetUserClientSettings();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
    }
}
