namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartCreateRequest : RunRequestBase
    {

        private byte[] documentField;

        private string nameField;

        private string libraryPathField;

        private FileFormat documentFileFormatField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary", Order = 0)]
        public byte[] Document
        {
            get
            {
                return this.documentField;
            }
            set
            {
                this.documentField = value;
                this.RaisePropertyChanged("Document");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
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

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string LibraryPath
        {
            get
            {
                return this.libraryPathField;
            }
            set
            {
                this.libraryPathField = value;
                this.RaisePropertyChanged("LibraryPath");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public FileFormat DocumentFileFormat
        {
            get
            {
                return this.documentFileFormatField;
            }
            set
            {
                this.documentFileFormatField = value;
                this.RaisePropertyChanged("DocumentFileFormat");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartCreateResult : InvokeResult
    {

        private string pathField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
                this.RaisePropertyChanged("Path");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartEditRequest : RequestBase
    {

        private FormatCategory formatCategoryField;

        private string cultureField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public FormatCategory FormatCategory
        {
            get
            {
                return this.formatCategoryField;
            }
            set
            {
                this.formatCategoryField = value;
                this.RaisePropertyChanged("FormatCategory");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Culture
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartEditResult : InvokeResult
    {

        private FileInformation fileInformationField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public FileInformation FileInformation
        {
            get
            {
                return this.fileInformationField;
            }
            set
            {
                this.fileInformationField = value;
                this.RaisePropertyChanged("FileInformation");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartSaveRequest : RequestBase
    {

        private byte[] fileDataField;

        private FileFormat fileFormatField;

        private string cultureField;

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
        public FileFormat FileFormat
        {
            get
            {
                return this.fileFormatField;
            }
            set
            {
                this.fileFormatField = value;
                this.RaisePropertyChanged("FileFormat");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string Culture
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class SmartPartDeleteRequest : RequestBase
    {

        private FormatCategory formatCategoryField;

        private string cultureField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public FormatCategory FormatCategory
        {
            get
            {
                return this.formatCategoryField;
            }
            set
            {
                this.formatCategoryField = value;
                this.RaisePropertyChanged("FormatCategory");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Culture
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
    }
}
