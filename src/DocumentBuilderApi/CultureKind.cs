namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    [System.FlagsAttribute()]
    public enum CultureKind {
        
        /// <remarks/>
        Dialog = 1,
        
        /// <remarks/>
        Document = 2,
        
        /// <remarks/>
        Datasource = 4,
        
        /// <remarks/>
        All = 8,
        
        /// <remarks/>
        SupportCultures = 16,
    }
}
