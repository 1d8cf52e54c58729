// Stand-in for the DocumentBuilder server: its transactions, turning an Execute request into the steps and client commands the add-in runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using galvato.DocumentBuilder;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// A transaction is a queue of results the add-in gets one by one, answering each through
    /// Continue: the template's steps in Server.xml (confirm, message, dialog, download), then the
    /// client commands, whose answer is the list of template hashes the add-in still needs.
    /// Open transactions are remembered by id.
    /// </summary>
    internal class Transactions
    {
        private const string SignaturesPath = @"\System\MailSettings\Signatures\";

        private static readonly string[] DefaultDocumentPaths = { @"\DefaultDocument", @"\DefaultWorkbook", @"\DefaultPresentation" };

        private readonly DataFolder _data;
        private readonly ConcurrentDictionary<Guid, Transaction> _open = new ConcurrentDictionary<Guid, Transaction>();

        public Transactions(DataFolder data)
        {
            _data = data;
        }

        /// <summary>
        /// Runs an action on a server object: no action or "GenerateDocument" makes a new document
        /// from a template, "Print" gives the template's print settings, any other action (the
        /// modify commands) sets the variables again. The request's parameters (a JSON object, and
        /// the variables of the document info it may carry as FileInformationString) become the
        /// document's variables and meta information.
        /// </summary>
        public InvokeResult Execute(string path, string action, string parameter)
        {
            if (DefaultDocumentPaths.Contains(path, StringComparer.OrdinalIgnoreCase))
            {
                return Start(CommandsResult(Command("New")));
            }

            if (path.StartsWith(SignaturesPath, StringComparison.OrdinalIgnoreCase))
            {
                return GetSignature(path.Substring(SignaturesPath.Length));
            }

            ServerObject template;
            if (!_data.Objects.TryGetValue(path, out template) || template.Template == null)
            {
                return DeveloperService.Failure(DeveloperService.ErrorCodeFailed, $"There is no template '{path}'.");
            }

            if (action == "Print")
            {
                return Start(GetPrintSettings(template));
            }

            var steps = new List<TransactionExecuteResult>();
            var commands = new List<ClientCommand>();
            var file = template.GetFile(template.GetData(null), false);
            if (string.IsNullOrEmpty(action) || action == "GenerateDocument")
            {
                steps.AddRange(template.Template.Elements().Select(CreateStep));
                commands.Add(Command("NewDocument", file));
                commands.Add(Command("WriteMetaInformation", "eDbsPath", path));
            }

            var variables = ReadParameters(parameter);
            var setVariable = template.Extension.StartsWith("do", StringComparison.OrdinalIgnoreCase) ? "SetVariableValue"
                : template.Extension.StartsWith("xl", StringComparison.OrdinalIgnoreCase) ? "SetCustomDocumentProperty"
                : "SetTag";
            commands.AddRange(variables.Select(variable => Command(setVariable, variable.Key, variable.Value)));
            commands.Add(Command("WriteMetaInformation", "eDbsDocumentInfo", WriteDocumentInfo(path, file.Hash, variables)));

            steps.Add(CommandsResult(commands.ToArray()));
            return Start(steps.ToArray());
        }

        public InvokeResult Continue(Guid transactionId, string data)
        {
            Transaction transaction;
            if (!_open.TryGetValue(transactionId, out transaction))
            {
                return DeveloperService.Failure(DeveloperService.ErrorCodeFailed, $"There is no open transaction {transactionId}.");
            }

            lock (transaction)
            {
                var uiAction = transaction.Last as TransactionExecuteUIActionResult;
                if (uiAction != null && uiAction.Action == UIActionType.ConfirmBox && data == "false")
                {
                    Close(transaction);
                    return new TransactionCancelResult { IsSuccess = true, TransactionId = transactionId };
                }

                if (transaction.Last is TransactionClientCommandsResult)
                {
                    Close(transaction);
                    var hashes = JsonConvert.DeserializeObject<string[]>(string.IsNullOrEmpty(data) ? "[]" : data);
                    return new FileInformationList { IsSuccess = true, Files = hashes.Select(_data.FindFile).Where(file => file != null).ToArray() };
                }

                return Next(transaction);
            }
        }

        /// <summary>
        /// An event of a transaction's remote dialog; the dialog pages are not served, so the
        /// answer is an empty change script.
        /// </summary>
        public InvokeResult HandleDialogEvent(Guid transactionId)
        {
            return _open.ContainsKey(transactionId)
                ? new TransactionExecuteDialogResponseResult { IsSuccess = true, TransactionId = transactionId, ResponseScript = "<changescript/>" }
                : DeveloperService.Failure(DeveloperService.ErrorCodeFailed, $"There is no open transaction {transactionId}.");
        }

        private static ClientCommand Command(string name, params object[] arguments)
        {
            return new ClientCommand { Name = name, Arguments = arguments };
        }

        private static TransactionClientCommandsResult CommandsResult(params ClientCommand[] commands)
        {
            return new TransactionClientCommandsResult { IsSuccess = true, Commands = new ClientCommands { Commands = commands } };
        }

        private static TransactionExecuteResult CreateStep(XElement step)
        {
            switch (step.Name.LocalName)
            {
                case "confirm":
                    return new TransactionExecuteUIActionResult { IsSuccess = true, Action = UIActionType.ConfirmBox, Parameter = step.Value };
                case "message":
                    return new TransactionExecuteUIActionResult { IsSuccess = true, Action = UIActionType.MessageBox, Parameter = step.Value };
                case "dialog":
                    return new TransactionExecuteUIActionResult { IsSuccess = true, Action = UIActionType.Dialog, Parameter = Guid.NewGuid().ToString() };
                case "download":
                    return new TransactionExecuteDownloadResult { IsSuccess = true };
            }

            throw new InvalidDataException($"Server.xml: unknown template step <{step.Name}>.");
        }

        /// <summary>
        /// The template's paper trays, set before the add-in prints; without them the host prints
        /// as usual.
        /// </summary>
        private static TransactionPreparePrintResult GetPrintSettings(ServerObject template)
        {
            var firstPageTray = (int?)template.Template.Attribute("firstpagetray");
            var otherPagesTray = (int?)template.Template.Attribute("otherpagestray") ?? firstPageTray;
            return new TransactionPreparePrintResult
            {
                IsSuccess = true,
                PrintAction = firstPageTray == null ? PrintExecute.Standard : PrintExecute.Custom,
                Commands = new ClientCommands { Commands = firstPageTray == null ? new ClientCommand[0] : new[] { Command("SetPaperSettings", firstPageTray.Value, otherPagesTray.Value) } }
            };
        }

        private InvokeResult GetSignature(string name)
        {
            var signature = _data.ReadSignatures().FirstOrDefault(file => string.Equals(Path.GetFileNameWithoutExtension(file.Filename), name, StringComparison.OrdinalIgnoreCase));
            if (signature == null)
            {
                return DeveloperService.Failure(DeveloperService.ErrorCodeFailed, $"There is no signature '{name}'.");
            }

            return new FileInformation { IsSuccess = true, FileData = signature.Data, Hash = DataFolder.Sha1Hex(signature.Data), Extension = Path.GetExtension(signature.Filename).TrimStart('.') };
        }

        private static Dictionary<string, string> ReadParameters(string parameter)
        {
            var variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            JObject parameters;
            try
            {
                parameters = string.IsNullOrWhiteSpace(parameter) ? null : JObject.Parse(parameter);
            }
            catch (JsonException)
            {
                parameters = null;
            }

            if (parameters == null)
            {
                return variables;
            }

            var documentInfo = (string)parameters["FileInformationString"];
            if (!string.IsNullOrEmpty(documentInfo))
            {
                var stored = XDocument.Parse(documentInfo).Root?.Element("content")?.Element("document")?.Element("variables");
                foreach (var variable in stored?.Elements().Where(e => !e.HasElements) ?? Enumerable.Empty<XElement>())
                {
                    variables[XmlConvert.DecodeName(variable.Name.LocalName)] = variable.Value;
                }
            }

            foreach (var property in parameters.Properties().Where(p => p.Value is JValue && p.Name != "FileInformationString"))
            {
                variables[property.Name] = property.Value.ToString();
            }

            return variables;
        }

        private string WriteDocumentInfo(string path, string hash, Dictionary<string, string> variables)
        {
            var documentInfo = new DocumentInfo(variables)
            {
                ProjectName = _data.ProjectName,
                DocumentId = Guid.NewGuid().ToString(),
                Culture = _data.Culture,
                Path = path,
                Id = hash
            };

            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                documentInfo.WriteXml(writer);
            }
            return text.ToString();
        }

        private InvokeResult Start(params TransactionExecuteResult[] steps)
        {
            var transaction = new Transaction { Id = Guid.NewGuid(), Steps = new Queue<TransactionExecuteResult>(steps) };
            foreach (var step in steps)
            {
                step.TransactionId = transaction.Id;
            }

            _open[transaction.Id] = transaction;
            lock (transaction)
            {
                return Next(transaction);
            }
        }

        /// <summary>
        /// The next step. The transaction stays open while its last step still waits for an
        /// answer.
        /// </summary>
        private InvokeResult Next(Transaction transaction)
        {
            if (transaction.Steps.Count == 0)
            {
                Close(transaction);
                return DeveloperService.Success();
            }

            transaction.Last = transaction.Steps.Dequeue();
            if (transaction.Steps.Count == 0 && !(transaction.Last is TransactionExecuteUIActionResult || transaction.Last is TransactionClientCommandsResult || transaction.Last is TransactionExecuteDownloadResult))
            {
                Close(transaction);
            }
            return transaction.Last;
        }

        private void Close(Transaction transaction)
        {
            Transaction removed;
            _open.TryRemove(transaction.Id, out removed);
        }

        private class Transaction
        {
            public Guid Id { get; set; }

            public Queue<TransactionExecuteResult> Steps { get; set; }

            public TransactionExecuteResult Last { get; set; }
        }

        /// <summary>
        /// The document info the add-in keeps in the document ("eDbsDocumentInfo"), with the
        /// variables under documentinfo/content/document/variables, and no variables element
        /// when there are none.
        /// </summary>
        private class DocumentInfo : ClientDocumentInfo
        {
            private readonly Dictionary<string, string> _variables;

            public DocumentInfo(Dictionary<string, string> variables)
            {
                _variables = variables;
            }

            protected override void WriteVariables(XmlWriter xmlWriter, object obj)
            {
                if (_variables.Count == 0)
                {
                    return;
                }
                xmlWriter.WriteStartElement("variables");
                foreach (var variable in _variables)
                {
                    xmlWriter.WriteElementString(XmlConvert.EncodeLocalName(variable.Key), variable.Value);
                }
                xmlWriter.WriteEndElement();
            }
        }
    }
}
