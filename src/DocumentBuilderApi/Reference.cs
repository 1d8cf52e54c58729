namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum MultilingualFieldBehaviour {
        
        NonMultilingual,
        
        Multilingual,
        
        MultilingualWithFallBack,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum OfflineType {
        
        None,
        
        MsAccess,
        
        SqlCe,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum PrintExecute {
        
        Cancel,
        
        BuiltIn,
        
        Custom,
        
        Standard,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum ReplicationIdentifier {
        
        None,
        
        Keyfield,
        
        ReplicationId,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum RequiredOption {
        
        None,
        
        Required,
        
        StagedRequired,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum SchemaResult {
        
        SchemaOnly,
        
        SchemaAndData,
        
        DataOnly,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum SearchOption {
        
        None,
        
        Partial,
        
        Equal,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    [System.FlagsAttribute()]
    public enum ServerMode {
        
        ApplicationServer = 1,
        
        MasterServer = 2,
        
        ReplicationServer = 4,
        
        OfflineServer = 8,
        
        UpdateServer = 16,
        
        Standalone = 32,
        
        MultiInstance = 64,
        
        Hosted = 128,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum UIActionType {
        
        MessageBox,
        
        ConfirmBox,
        
        Dialog,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum ValueMapperDirection {
        
        Both,
        
        Import,
        
        Export,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    [System.FlagsAttribute()]
    public enum VariableNames {
        
        None = 1,
        
        Id = 2,
        
        Dialog = 4,
        
        Document = 8,
        
        DefaultFormat = 16,
        
        ParseFormat = 32,
        
        Caption = 64,
        
        Repeatable = 128,
        
        Description = 256,
        
        DefaultValue = 512,
        
        FinalValue = 1024,
        
        FinalOnlyEmpty = 2048,
        
        Required = 4096,
        
        DialogControl = 8192,
        
        DialogLinkedControls = 16384,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum VariableTemplateKind {
        
        Unknown,
        
        Value,
        
        Collection,
        
        Reference,
        
        ValueLink,
        
        CollectionLink,
        
        InheritedValue,
        
        InheritedCollection,
        
        DataCollection,
        
        DataCollectionLink,
        
        InheritedDataCollection,
        
        DataCollectionValue,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum VariableTemplateState {
        
        None,
        
        Inherited,
        
        Error,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum IdentityType {
        
        Unknown,
        
        User,
        
        Group,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum IdentityState {
        
        Unknown,
        
        Provider,
        
        Synced,
        
        InActive,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum FileFormat {
        
        Default,
        
        Rtf,
        
        Doc,
        
        Dot,
        
        Docx,
        
        dotm,
        
        dotx,
        
        docm,
        
        Bmp,
        
        Gif,
        
        Jpg,
        
        Tif,
        
        Txt,
        
        html,
        
        mhtml,
        
        pdf,
        
        odt,
        
        ott,
        
        pot,
        
        pps,
        
        ppt,
        
        ppz,
        
        ppa,
        
        pptx,
        
        pptm,
        
        ppsx,
        
        ppsm,
        
        ppam,
        
        potx,
        
        potm,
        
        xls,
        
        xlt,
        
        xlsx,
        
        xltm,
        
        xltx,
        
        xlsm,
        
        Png,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum FormatCategory {
        
        Unspecified,
        
        Default,
        
        Word,
        
        Word2007,
        
        PowerPoint,
        
        PowerPoint2007,
        
        Odf,
        
        Rtf,
        
        Html,
        
        MHtml,
        
        PlainText,
        
        Excel,
        
        Excel2007,
    }
}
