namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetEmailConfigurationResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReferenceResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryBindingResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombinedInvokeResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteDownloadResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionPreparePrintResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionCancelResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionClientCommandsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteUIActionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExecuteDialogResponseResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClientSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CertifyRequestResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CredentialsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LoginCredentialsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProviderCredentialsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetMailConfigurationResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileInformationList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BinaryFileResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebServiceDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ServerInformationResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityListSharesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityFindIdentitiesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityProviderDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityProvidersResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityIdentityDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecurityFindProviderIdentitiesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueMapperDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputProviderDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DialogDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScriptDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RunScriptResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateFileFormatsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateFormatCatagoriesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TemplateGetResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkflowDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SMLDocumentDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutputProviderPaperSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryDatasourceValueResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ServiceReferenceResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourcesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceViewResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceAllFieldsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceSchemaResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataConnectorDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TestDataConnectorResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatasourceGetRecordPermissionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DataTypesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryObjectResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExportObjectResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExportObjectsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CopyCutPasteObjectsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectResourceDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCulturedResourcesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectSearchExecuteResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryBindingDescriptionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartCreateResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmartPartEditResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TranslationsCultureSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectApplicationMembersResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectDescriptionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectDescription))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectCultureSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InternetDomainDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProjectSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmailSignatureSettingsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmailSignaturePropertiesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmailSignaturesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmailImagesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrintersResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrinterObjectDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PageMastersResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperTypesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PaperSettingResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SmlStatisticsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariablesTemplatesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableTemplateItemResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariablesTemplateAsXmlResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DynamicToolbarDefinitionDetailsResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SettingsSectionResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileInformation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryPropertiesResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuthenticationResult))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public partial class InvokeResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool isSuccessField;
        
        private ErrorDescription[] errorsField;
        
        private StatisticDescription[] statisticsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool IsSuccess {
            get {
                return this.isSuccessField;
            }
            set {
                this.isSuccessField = value;
                this.RaisePropertyChanged("IsSuccess");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public ErrorDescription[] Errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
                this.RaisePropertyChanged("Errors");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        public StatisticDescription[] Statistics {
            get {
                return this.statisticsField;
            }
            set {
                this.statisticsField = value;
                this.RaisePropertyChanged("Statistics");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
