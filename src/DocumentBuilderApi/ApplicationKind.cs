namespace galvato.MicrosoftOfficeAddin.DocumentBuilderApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galvato.nl/DocumentBuilder/")]
    public enum ApplicationKind {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Server,
        
        /// <remarks/>
        ManagementStudio,
        
        /// <remarks/>
        WebService,
        
        /// <remarks/>
        Office,
        
        /// <remarks/>
        Word,
        
        /// <remarks/>
        Word2000,
        
        /// <remarks/>
        Word2002,
        
        /// <remarks/>
        Word2003,
        
        /// <remarks/>
        Word2007,
        
        /// <remarks/>
        Word2010,
        
        /// <remarks/>
        Word2013,
        
        /// <remarks/>
        Word2016,
        
        /// <remarks/>
        PowerPoint,
        
        /// <remarks/>
        PowerPoint2000,
        
        /// <remarks/>
        PowerPoint2002,
        
        /// <remarks/>
        PowerPoint2003,
        
        /// <remarks/>
        PowerPoint2007,
        
        /// <remarks/>
        PowerPoint2010,
        
        /// <remarks/>
        PowerPoint2013,
        
        /// <remarks/>
        PowerPoint2016,
        
        /// <remarks/>
        Outlook,
        
        /// <remarks/>
        Outlook2000,
        
        /// <remarks/>
        Outlook2002,
        
        /// <remarks/>
        Outlook2003,
        
        /// <remarks/>
        Outlook2007,
        
        /// <remarks/>
        Outlook2010,
        
        /// <remarks/>
        Outlook2013,
        
        /// <remarks/>
        Outlook2016,
        
        /// <remarks/>
        Excel,
        
        /// <remarks/>
        Excel2003,
        
        /// <remarks/>
        Excel2007,
        
        /// <remarks/>
        Excel2010,
        
        /// <remarks/>
        Excel2013,
        
        /// <remarks/>
        Excel2016,
        
        /// <remarks/>
        OpenOffice,
        
        /// <remarks/>
        Writer,
        
        /// <remarks/>
        Writer3,
        
        /// <remarks/>
        Impress,
        
        /// <remarks/>
        Impress3,
        
        /// <remarks/>
        Web,
        
        /// <remarks/>
        SharePoint,
        
        /// <remarks/>
        SharePoint2007,
        
        /// <remarks/>
        SharePoint2010,
        
        /// <remarks/>
        Crm,
        
        /// <remarks/>
        Crm2007,
        
        /// <remarks/>
        Crm2010,
        
        /// <remarks/>
        IE7,
        
        /// <remarks/>
        IE8,
        
        /// <remarks/>
        IE9,
        
        /// <remarks/>
        IE10,
    }
}
