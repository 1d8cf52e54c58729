using galvato;

namespace galvaTo
{
    /// <summary>
    /// Formats hash bytes as the lower-case hex text HexHashConverter writes.
    /// </summary>
    public static class HexConverter
    {
        public static string Format(byte[] bytes)
        {
            return new HexHashConverter().GetString(bytes);
        }
    }
}
