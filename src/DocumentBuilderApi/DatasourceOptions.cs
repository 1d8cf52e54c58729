namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    [System.FlagsAttribute()]
    public enum DatasourceOptions {
        
        /// <remarks/>
        PersistSelection = 1,
        
        /// <remarks/>
        ViewSelection = 2,
        
        /// <remarks/>
        EditSelection = 4,
        
        /// <remarks/>
        ViewDataStore = 8,
        
        /// <remarks/>
        EditDataStore = 16,
    }
}
