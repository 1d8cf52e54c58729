namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum DatasourceType {
        
        /// <remarks/>
        Table,
        
        /// <remarks/>
        Query,
    }
}
