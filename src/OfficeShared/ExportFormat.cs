namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// The file format a document is exported in; every host exports Pdf and PdfA, Word also Office,
    /// PowerPoint Docx and Excel Xlsx.
    /// </summary>
    public enum ExportFormat
    {
        Pdf,
        PdfA,
        Office,
        Docx,
        Xlsx
    }
}
