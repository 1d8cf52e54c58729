/*
 * Extension methods that look up a custom attribute of type T on the field that declares an enum
 * value, finding that field by the value's name.
 */
using System;
using System.Reflection;

namespace galvato.MicrosoftOfficeAddin
{
    internal static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum item) where T : Attribute
        {
            T value;

            // Yields null when the field carries no attribute of type T.
            return item.TryGetAttribute(out value) ? value : default(T);
        }

        public static bool TryGetAttribute<T>(this Enum item, out T attribute) where T : Attribute
        {
            var field = item.GetType().GetField(item.ToString());

            attribute = (Attribute.GetCustomAttribute(field, typeof(T)) as T);

            return attribute != null;
        }
    }
}
