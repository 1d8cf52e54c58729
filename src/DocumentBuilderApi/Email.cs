namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.galvato.net/v2/email")]
    public partial class GetEmailConfigurationRequest : RunRequestBase
    {

        private EmailSignatureFile[] existingFilesField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public EmailSignatureFile[] ExistingFiles
        {
            get
            {
                return this.existingFilesField;
            }
            set
            {
                this.existingFilesField = value;
                this.RaisePropertyChanged("ExistingFiles");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.galvato.net/v2/email")]
    public partial class GetEmailConfigurationResult : InvokeResult
    {

        private EmailSignatureFile[] signatureFilesField;

        private EmailSignatureFile[] deletedSignatureFilesField;

        private string newMailSignatureField;

        private string replySignatureField;

        private EmailTheme themeField;

        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public EmailSignatureFile[] SignatureFiles
        {
            get
            {
                return this.signatureFilesField;
            }
            set
            {
                this.signatureFilesField = value;
                this.RaisePropertyChanged("SignatureFiles");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public EmailSignatureFile[] DeletedSignatureFiles
        {
            get
            {
                return this.deletedSignatureFilesField;
            }
            set
            {
                this.deletedSignatureFilesField = value;
                this.RaisePropertyChanged("DeletedSignatureFiles");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string NewMailSignature
        {
            get
            {
                return this.newMailSignatureField;
            }
            set
            {
                this.newMailSignatureField = value;
                this.RaisePropertyChanged("NewMailSignature");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string ReplySignature
        {
            get
            {
                return this.replySignatureField;
            }
            set
            {
                this.replySignatureField = value;
                this.RaisePropertyChanged("ReplySignature");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public EmailTheme Theme
        {
            get
            {
                return this.themeField;
            }
            set
            {
                this.themeField = value;
                this.RaisePropertyChanged("Theme");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.galvato.net/v2/email")]
    public partial class EmailSignatureFile : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string filenameField;

        private string hashField;

        private byte[] dataField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Filename
        {
            get
            {
                return this.filenameField;
            }
            set
            {
                this.filenameField = value;
                this.RaisePropertyChanged("Filename");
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

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary", Order = 2)]
        public byte[] Data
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
    public partial class GetMailConfigurationCommand : RunRequestBase
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class GetMailConfigurationResult : InvokeResult
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public partial class OutlookFont : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string nameField;

        private float sizeField;

        private bool boldField;

        private bool italicField;

        private bool underlineField;

        private bool strikeoutField;

        private bool autoColorField;

        private System.Drawing.Color colorField;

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
        public float Size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
                this.RaisePropertyChanged("Size");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public bool Bold
        {
            get
            {
                return this.boldField;
            }
            set
            {
                this.boldField = value;
                this.RaisePropertyChanged("Bold");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool Italic
        {
            get
            {
                return this.italicField;
            }
            set
            {
                this.italicField = value;
                this.RaisePropertyChanged("Italic");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public bool Underline
        {
            get
            {
                return this.underlineField;
            }
            set
            {
                this.underlineField = value;
                this.RaisePropertyChanged("Underline");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public bool Strikeout
        {
            get
            {
                return this.strikeoutField;
            }
            set
            {
                this.strikeoutField = value;
                this.RaisePropertyChanged("Strikeout");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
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

        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public System.Drawing.Color Color
        {
            get
            {
                return this.colorField;
            }
            set
            {
                this.colorField = value;
                this.RaisePropertyChanged("Color");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://galvato.nl/DocumentBuilder/")]
    public enum ComposeMessageFormat
    {
        PlainText,

        Html,

        Rtf,
    }
}
