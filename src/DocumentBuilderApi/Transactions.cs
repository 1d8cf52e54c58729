namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class Reference : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string idField;

        private string detailIdField;

        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string DetailId
        {
            get
            {
                return this.detailIdField;
            }
            set
            {
                this.detailIdField = value;
                this.RaisePropertyChanged("DetailId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class StatisticDescription : object, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ExecuteTransactionRequest : RequestBase
    {

        private string actionField;

        private string parameterField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
                this.RaisePropertyChanged("Action");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
                this.RaisePropertyChanged("Parameter");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContinueTransactionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HandleDialogEventTransactionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CertifyCommand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClientSettingsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DynamicToolbarDefinitionDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetEmailConfigurationRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMailConfigurationCommand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartCreateRequest))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public abstract partial class RunRequestBase : object, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ContinueTransactionRequest : RunRequestBase
    {

        private System.Guid transactionIdField;

        private string dataField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public System.Guid TransactionId
        {
            get
            {
                return this.transactionIdField;
            }
            set
            {
                this.transactionIdField = value;
                this.RaisePropertyChanged("TransactionId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
                this.RaisePropertyChanged("Data");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class HandleDialogEventTransactionRequest : RunRequestBase
    {

        private System.Guid transactionIdField;

        private string eventBodyField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public System.Guid TransactionId
        {
            get
            {
                return this.transactionIdField;
            }
            set
            {
                this.transactionIdField = value;
                this.RaisePropertyChanged("TransactionId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string EventBody
        {
            get
            {
                return this.eventBodyField;
            }
            set
            {
                this.eventBodyField = value;
                this.RaisePropertyChanged("EventBody");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteDownloadResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionPreparePrintResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionCancelResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionClientCommandsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteUIActionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteDialogResponseResult))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionExecuteResult : InvokeResult
    {

        private System.Guid transactionIdField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public System.Guid TransactionId
        {
            get
            {
                return this.transactionIdField;
            }
            set
            {
                this.transactionIdField = value;
                this.RaisePropertyChanged("TransactionId");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionExecuteUIActionResult : TransactionExecuteResult
    {

        private UIActionType actionField;

        private string parameterField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public UIActionType Action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
                this.RaisePropertyChanged("Action");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
                this.RaisePropertyChanged("Parameter");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionClientCommandsResult : TransactionExecuteResult
    {

        private ClientCommands commandsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ClientCommands Commands
        {
            get
            {
                return this.commandsField;
            }
            set
            {
                this.commandsField = value;
                this.RaisePropertyChanged("Commands");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionExecuteDownloadResult : TransactionExecuteResult
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionExecuteDialogResponseResult : TransactionExecuteResult
    {

        private string responseScriptField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ResponseScript
        {
            get
            {
                return this.responseScriptField;
            }
            set
            {
                this.responseScriptField = value;
                this.RaisePropertyChanged("ResponseScript");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionPreparePrintResult : TransactionExecuteResult
    {

        private PrintExecute printActionField;

        private ClientCommands commandsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public PrintExecute PrintAction
        {
            get
            {
                return this.printActionField;
            }
            set
            {
                this.printActionField = value;
                this.RaisePropertyChanged("PrintAction");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ClientCommands Commands
        {
            get
            {
                return this.commandsField;
            }
            set
            {
                this.commandsField = value;
                this.RaisePropertyChanged("Commands");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class TransactionCancelResult : TransactionExecuteResult
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ClientCommands : object, System.ComponentModel.INotifyPropertyChanged
    {

        private ClientCommand[] commandsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public ClientCommand[] Commands
        {
            get
            {
                return this.commandsField;
            }
            set
            {
                this.commandsField = value;
                this.RaisePropertyChanged("Commands");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ClientCommand : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string nameField;

        private object[] argumentsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 1)]
        public object[] Arguments
        {
            get
            {
                return this.argumentsField;
            }
            set
            {
                this.argumentsField = value;
                this.RaisePropertyChanged("Arguments");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class FileInformation : InvokeResult
    {

        private byte[] fileDataField;

        private string hashField;

        private string extensionField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary", Order = 0)]
        public byte[] FileData
        {
            get
            {
                return this.fileDataField;
            }
            set
            {
                this.fileDataField = value;
                this.RaisePropertyChanged("FileData");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Hash
        {
            get
            {
                return this.hashField;
            }
            set
            {
                this.hashField = value;
                this.RaisePropertyChanged("Hash");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string Extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
                this.RaisePropertyChanged("Extension");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class FileInformationList : InvokeResult
    {

        private FileInformation[] filesField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public FileInformation[] Files
        {
            get
            {
                return this.filesField;
            }
            set
            {
                this.filesField = value;
                this.RaisePropertyChanged("Files");
            }
        }
    }
}
