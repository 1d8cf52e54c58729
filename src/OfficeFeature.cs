namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Office feature type
    /// </summary>
    public enum OfficeFeature
    {
        /// <summary>
        /// Open XML support
        /// </summary>
        OfficeOpenXml,
        /// <summary>
        /// Open XML add-in support
        /// </summary>
        OfficeOpenXmlAddins,
    }
}
