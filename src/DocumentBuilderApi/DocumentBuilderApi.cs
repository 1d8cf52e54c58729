namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ErrorDescription : object, System.ComponentModel.INotifyPropertyChanged
    {

        private int errorCodeField;

        private string messageField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public int ErrorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                this.errorCodeField = value;
                this.RaisePropertyChanged("ErrorCode");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.galvato.net/v2/email")]
    public partial class EmailTheme : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string nameField;

        private string fontNameField;

        private float fontSizeField;

        private bool autoColorField;

        private int fontColorField;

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

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string FontName
        {
            get
            {
                return this.fontNameField;
            }
            set
            {
                this.fontNameField = value;
                this.RaisePropertyChanged("FontName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public float FontSize
        {
            get
            {
                return this.fontSizeField;
            }
            set
            {
                this.fontSizeField = value;
                this.RaisePropertyChanged("FontSize");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool AutoColor
        {
            get
            {
                return this.autoColorField;
            }
            set
            {
                this.autoColorField = value;
                this.RaisePropertyChanged("AutoColor");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public int FontColor
        {
            get
            {
                return this.fontColorField;
            }
            set
            {
                this.fontColorField = value;
                this.RaisePropertyChanged("FontColor");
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
    public partial class AuthenticationToken : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string sessionTokenField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string SessionToken
        {
            get
            {
                return this.sessionTokenField;
            }
            set
            {
                this.sessionTokenField = value;
                this.RaisePropertyChanged("SessionToken");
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryDatasourceValueRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombinedRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreateObjectRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BindingObjectCreateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExecuteTransactionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetCultureRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BinaryFileRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveBinaryFileRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebServiceDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebServiceDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityShareRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityUnshareRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecuritySetSharesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityListSharesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityProviderDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityProviderUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityProviderDeleteRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityIdentityDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityIdentityUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityIdentityDeleteRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityIdentitySynchronizeRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueMapperDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueMapperDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputProviderDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveOutputProviderDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DialogDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveDialogDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScriptDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveScriptDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RunScriptRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateFileFormatsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateFormatCatagoriesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateAddRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateGetRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateRemoveRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkflowDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveWorkflowDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SMLDocumentDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SaveSMLDocumentDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputProviderPaperSettingsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputProviderPaperSettingsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceAllFieldsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceSchemaRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataConnectorDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TestDataConnectorRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataConnectorDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryObjectRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExportObjectRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateObjectDescriptionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CopyCutPasteObjectsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectResourceDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddCulturedResourceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetCulturedResourceCulturesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetCulturedResourceProfilesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCulturedResourcesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectSearchRootRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectSearchExecuteRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BindingDescriptionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryBindingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryBindingDetailRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BindingObjectUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartEditRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartSaveRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartDeleteRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TranslationsDatabindingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TranslationsCultureSettingsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TranslationsAddCultureRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TranslationsRemoveCultureRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InternetDomainDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InternetDomainDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrintersRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterFamilyRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectDeleteRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectDetailsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectDetailsUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PageMastersRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PageMastersUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperTypesRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperTypesUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperSettingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperSettingUpdateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableTemplateItemRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariablesTemplateAsXmlRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateVariableTemplateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResetVariableTemplateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UpdateLinksVariableTemplateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SettingsSectionRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SettingsSectionOpenKeyRequest))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public abstract partial class RequestBase : object, System.ComponentModel.INotifyPropertyChanged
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
    public partial class QueryDatasourceValueRequest : RequestBase
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class DatasourceDetailsUpdateRequest : RequestBase
    {

        private DatasourceDetails detailsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public DatasourceDetails Details
        {
            get
            {
                return this.detailsField;
            }
            set
            {
                this.detailsField = value;
                this.RaisePropertyChanged("Details");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class DatasourceDetails : object, System.ComponentModel.INotifyPropertyChanged
    {

        private DatasourceFieldsDetails fieldsField;

        private DatasourceQueryDetails queryField;

        private DatasourceTableDetails tableField;

        private DatasourceReplicationDetails replicationField;

        private DatasourceCultureDetails cultureField;

        private DatasourceUIDetails uiField;

        private DatasourceViewsDetails viewsField;

        private DatasourceConnectorDetails connectorField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public DatasourceFieldsDetails Fields
        {
            get
            {
                return this.fieldsField;
            }
            set
            {
                this.fieldsField = value;
                this.RaisePropertyChanged("Fields");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public DatasourceQueryDetails Query
        {
            get
            {
                return this.queryField;
            }
            set
            {
                this.queryField = value;
                this.RaisePropertyChanged("Query");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public DatasourceTableDetails Table
        {
            get
            {
                return this.tableField;
            }
            set
            {
                this.tableField = value;
                this.RaisePropertyChanged("Table");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public DatasourceReplicationDetails Replication
        {
            get
            {
                return this.replicationField;
            }
            set
            {
                this.replicationField = value;
                this.RaisePropertyChanged("Replication");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public DatasourceCultureDetails Culture
        {
            get
            {
                return this.cultureField;
            }
            set
            {
                this.cultureField = value;
                this.RaisePropertyChanged("Culture");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public DatasourceUIDetails UI
        {
            get
            {
                return this.uiField;
            }
            set
            {
                this.uiField = value;
                this.RaisePropertyChanged("UI");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public DatasourceViewsDetails Views
        {
            get
            {
                return this.viewsField;
            }
            set
            {
                this.viewsField = value;
                this.RaisePropertyChanged("Views");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public DatasourceConnectorDetails Connector
        {
            get
            {
                return this.connectorField;
            }
            set
            {
                this.connectorField = value;
                this.RaisePropertyChanged("Connector");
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
    public partial class DatasourceFieldsDetails : object, System.ComponentModel.INotifyPropertyChanged
    {

        private FieldInfo[] fieldsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public FieldInfo[] Fields
        {
            get
            {
                return this.fieldsField;
            }
            set
            {
                this.fieldsField = value;
                this.RaisePropertyChanged("Fields");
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
}
