/*
 * Declares a readable and writable image name for types that carry one.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IImage
    {
        string Image { get; set; }
    }
}
