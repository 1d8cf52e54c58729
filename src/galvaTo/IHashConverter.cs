/*
 * Converts hash bytes to and from text, used by FileResourceVerifier.
 */
namespace galvato
{
    public interface IHashConverter
    {
        #region Methods

        byte[] GetBytes(string text);

        string GetString(byte[] bytes);

        #endregion Methods
    }
}
