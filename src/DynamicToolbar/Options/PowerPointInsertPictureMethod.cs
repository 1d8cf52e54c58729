namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Options
{
    /// <summary>
    /// How PowerPoint inserts a library picture: on the slide, or Smart, into a fitting placeholder.
    /// </summary>
    public enum PowerPointInsertPictureMethod
    {
        Default,
        Smart
    }
}
