namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum DatasourceDataType {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        String,
        
        /// <remarks/>
        Integer,
        
        /// <remarks/>
        Decimal,
        
        /// <remarks/>
        DateTime,
        
        /// <remarks/>
        Guid,
        
        /// <remarks/>
        Text,
        
        /// <remarks/>
        Binary,
        
        /// <remarks/>
        Currency,
        
        /// <remarks/>
        Datasource,
        
        /// <remarks/>
        Collection,
        
        /// <remarks/>
        Boolean,
    }
}
