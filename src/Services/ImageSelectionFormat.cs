namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Format of a processed image: the source's own, or JPEG or PNG.
    /// </summary>
    public enum ImageSelectionFormat
    {
        SameAsSource,
        Jpeg,
        Png
    }
}
