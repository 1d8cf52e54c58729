namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Outcome of a service call; OK is 0, so callers may compare the result with 0.
    /// </summary>
    public enum ServiceActionResult
    {
        OK = 0,
        Cancel,
        SourceFileNotFound,
        SourceFileInvalid,
        SaveError
    }
}
