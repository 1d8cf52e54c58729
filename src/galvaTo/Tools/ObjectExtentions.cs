/*
 * Extension guards that throw ArgumentNullException for a null argument; the string version also
 * throws ArgumentException for an empty string.
 */
using System;

namespace galvato.Tools
{
    public static class ObjectExtentions
    {
        public static void ThrowIfNull(this object obj, string paramName)
        {
            if (obj == null)
                throw new ArgumentNullException(paramName);
        }

        public static void ThrowIfNullOrEmpty(this string s, string paramName)
        {
            if (s == null)
                throw new ArgumentNullException(paramName);

            // Only an empty string reaches this check.
            if (string.IsNullOrEmpty(s))
                throw new ArgumentException(paramName);
        }
    }
}
