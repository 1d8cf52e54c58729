/*
 * Exposes a read-only default image as a string.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultImage
    {
        string DefaultImage { get; }
    }
}
