// Stand-in for the DocumentBuilder server: its SOAP 1.1 endpoint, reading and writing the envelopes with XmlSerializer over the add-in's own contract.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;

namespace Server
{
    /// <summary>
    /// Calls the operations of the add-in's contract interface <see cref="DeveloperServiceSoap"/>
    /// on an implementation of it. Messages are document/literal wrapped, as the add-in's client
    /// sends them: the body holds an element named after the operation with one element per
    /// parameter, and the answer an element "(operation)Response" holding "(operation)Result".
    /// </summary>
    internal class SoapEndpoint
    {
        private const string EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly DeveloperServiceSoap _service;
        private readonly Dictionary<string, Operation> _operations = new Dictionary<string, Operation>();

        public SoapEndpoint(DeveloperServiceSoap service)
        {
            _service = service;

            var contractNamespace = typeof(DeveloperServiceSoap).GetCustomAttribute<ServiceContractAttribute>().Namespace;
            var importer = new XmlReflectionImporter(contractNamespace);
            var methods = typeof(DeveloperServiceSoap).GetMethods().Where(method => method.ReturnType != typeof(void)).ToArray();
            foreach (var knownType in methods.SelectMany(method => method.GetCustomAttributes<ServiceKnownTypeAttribute>()).Select(a => a.Type).Distinct())
            {
                importer.IncludeType(knownType.IsArray ? knownType.GetElementType() : knownType);
            }

            foreach (var method in methods)
            {
                var parameters = method.GetParameters().Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType }).ToArray();
                var result = new XmlReflectionMember { MemberName = method.Name + "Result", MemberType = method.ReturnType };
                _operations[method.Name] = new Operation
                {
                    Method = method,
                    Request = XmlSerializer.FromMappings(new XmlMapping[] { importer.ImportMembersMapping(method.Name, contractNamespace, parameters, true) })[0],
                    Response = XmlSerializer.FromMappings(new XmlMapping[] { importer.ImportMembersMapping(method.Name + "Response", contractNamespace, new[] { result }, true) })[0]
                };
            }
        }

        /// <summary>
        /// Answers one request envelope. An unknown operation, or one that throws, is answered
        /// with a SOAP fault.
        /// </summary>
        public string Handle(Stream requestBody, out bool fault)
        {
            fault = false;
            string faultMessage;
            using (var reader = XmlReader.Create(requestBody, new XmlReaderSettings { IgnoreWhitespace = true }))
            {
                reader.ReadToFollowing("Body", EnvelopeNamespace);
                reader.Read();
                reader.MoveToContent();

                Operation operation;
                if (_operations.TryGetValue(reader.LocalName, out operation))
                {
                    try
                    {
                        var arguments = (object[])operation.Request.Deserialize(reader);
                        var result = operation.Method.Invoke(_service, arguments);
                        return Write(writer => operation.Response.Serialize(writer, new[] { result }));
                    }
                    catch (TargetInvocationException ex)
                    {
                        faultMessage = ex.InnerException.Message;
                    }
                }
                else
                {
                    faultMessage = $"The operation '{reader.LocalName}' is not served.";
                }
            }

            fault = true;
            return Write(writer =>
            {
                writer.WriteStartElement("s", "Fault", EnvelopeNamespace);
                writer.WriteElementString("faultcode", "s:Server");
                writer.WriteElementString("faultstring", faultMessage);
                writer.WriteEndElement();
            });
        }

        private static string Write(Action<XmlWriter> writeBody)
        {
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("s", "Envelope", EnvelopeNamespace);
                writer.WriteStartElement("s", "Body", EnvelopeNamespace);
                writeBody(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private class Operation
        {
            public MethodInfo Method { get; set; }

            public XmlSerializer Request { get; set; }

            public XmlSerializer Response { get; set; }
        }
    }
}
