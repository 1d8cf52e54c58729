namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// The kinds of content the library inserts; the name is the target of the library's system
    /// events.
    /// </summary>
    public enum OMLibraryContentType
    {
        Images,
        Icons,
        Charts,
        Shapes,
        Slides,
        Layouts,
        Attachments
    }
}
