namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// A file of a cache repository: its path in the repository and the hash of its data.
    /// </summary>
    public interface ICacheFile
    {
        string Filename { get; }

        string Hash { get; }
    }
}
