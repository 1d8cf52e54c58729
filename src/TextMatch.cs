/*
 * Lists the matching modes a text comparison can select.
 */
namespace galvato.MicrosoftOfficeAddin
{
    public enum TextMatch
    {
        Exact,
        Partial,
        StartsWith,
        EndsWith,
        Regex,
        Empty,
        NotEmpty
    }
}
