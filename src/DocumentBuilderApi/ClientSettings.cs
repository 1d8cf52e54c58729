namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ClientSettingsRequest : RunRequestBase
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ClientSettingsResult : InvokeResult
    {

        private ClientSettingsDescription descriptionField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ClientSettingsDescription Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("Description");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class ClientSettingsDescription : object, System.ComponentModel.INotifyPropertyChanged
    {

        private bool sidePanelAllowedField;

        private bool shareRecordsAllowedField;

        private bool selectEmailRecordsAllowedField;

        private ClientSettingsUserDescription userField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public bool SidePanelAllowed
        {
            get
            {
                return this.sidePanelAllowedField;
            }
            set
            {
                this.sidePanelAllowedField = value;
                this.RaisePropertyChanged("SidePanelAllowed");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public bool ShareRecordsAllowed
        {
            get
            {
                return this.shareRecordsAllowedField;
            }
            set
            {
                this.shareRecordsAllowedField = value;
                this.RaisePropertyChanged("ShareRecordsAllowed");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public bool SelectEmailRecordsAllowed
        {
            get
            {
                return this.selectEmailRecordsAllowedField;
            }
            set
            {
                this.selectEmailRecordsAllowedField = value;
                this.RaisePropertyChanged("SelectEmailRecordsAllowed");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public ClientSettingsUserDescription User
        {
            get
            {
                return this.userField;
            }
            set
            {
                this.userField = value;
                this.RaisePropertyChanged("User");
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
    public partial class ClientSettingsUserDescription : object, System.ComponentModel.INotifyPropertyChanged
    {

        private bool sidePanelEnabledField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public bool SidePanelEnabled
        {
            get
            {
                return this.sidePanelEnabledField;
            }
            set
            {
                this.sidePanelEnabledField = value;
                this.RaisePropertyChanged("SidePanelEnabled");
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
    public partial class DynamicToolbarDefinitionDetailsRequest : RunRequestBase
    {

        private string hashField;

        private int majorVersionField;

        private int minorVersionField;

        private bool officeClientField;

        private string projectNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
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

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public int MajorVersion
        {
            get
            {
                return this.majorVersionField;
            }
            set
            {
                this.majorVersionField = value;
                this.RaisePropertyChanged("MajorVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public int MinorVersion
        {
            get
            {
                return this.minorVersionField;
            }
            set
            {
                this.minorVersionField = value;
                this.RaisePropertyChanged("MinorVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool OfficeClient
        {
            get
            {
                return this.officeClientField;
            }
            set
            {
                this.officeClientField = value;
                this.RaisePropertyChanged("OfficeClient");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ProjectName
        {
            get
            {
                return this.projectNameField;
            }
            set
            {
                this.projectNameField = value;
                this.RaisePropertyChanged("ProjectName");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class DynamicToolbarDefinitionDetailsResult : InvokeResult
    {

        private DynamicToolbarDefinitionDetails detailsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public DynamicToolbarDefinitionDetails Details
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
    public partial class DynamicToolbarDefinitionDetails : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string projectNameField;

        private int majorVersionField;

        private int minorVersionField;

        private string hashField;

        private string definitionField;

        private bool hasDefinitionField;

        private string userDialogLanguageField;

        private galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities.DynamicToolbarFile[] filesField;

        private galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities.DynamicToolbarFile[] imagesField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string ProjectName
        {
            get
            {
                return this.projectNameField;
            }
            set
            {
                this.projectNameField = value;
                this.RaisePropertyChanged("ProjectName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public int MajorVersion
        {
            get
            {
                return this.majorVersionField;
            }
            set
            {
                this.majorVersionField = value;
                this.RaisePropertyChanged("MajorVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public int MinorVersion
        {
            get
            {
                return this.minorVersionField;
            }
            set
            {
                this.minorVersionField = value;
                this.RaisePropertyChanged("MinorVersion");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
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

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string Definition
        {
            get
            {
                return this.definitionField;
            }
            set
            {
                this.definitionField = value;
                this.RaisePropertyChanged("Definition");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public bool HasDefinition
        {
            get
            {
                return this.hasDefinitionField;
            }
            set
            {
                this.hasDefinitionField = value;
                this.RaisePropertyChanged("HasDefinition");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public string UserDialogLanguage
        {
            get
            {
                return this.userDialogLanguageField;
            }
            set
            {
                this.userDialogLanguageField = value;
                this.RaisePropertyChanged("UserDialogLanguage");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities.DynamicToolbarFile[] Files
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

        [System.Xml.Serialization.XmlArrayAttribute(Order = 8)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public galvato.MicrosoftOfficeAddin.DynamicToolbar.Entities.DynamicToolbarFile[] Images
        {
            get
            {
                return this.imagesField;
            }
            set
            {
                this.imagesField = value;
                this.RaisePropertyChanged("Images");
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
