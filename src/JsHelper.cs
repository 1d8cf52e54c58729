/*
 * Copies a script-side array into a typed .NET array through late-bound reads. It reads the length
 * property first, then each element by using its index as a property name, and passes each element
 * through the converter.
 */
using System;
using System.Reflection;

namespace galvato.MicrosoftOfficeAddin
{
    public static class JsHelper
    {
        public static T[] ConvertArray<T>(object jsArray, Func<object, T> converter)
        {
            try
            {
                Type type = jsArray.GetType();

                int arrayLength = (int)type.InvokeMember("length", BindingFlags.GetProperty, null, jsArray, new object[] { });
                T[] convertedArray = new T[arrayLength];

                for (int i = 0; i < arrayLength; i++)
                {
                    convertedArray[i] = converter(type.InvokeMember(i.ToString(), BindingFlags.GetProperty, null, jsArray, new object[] { }));
                }

                return convertedArray;
            }
            catch
            {
                // Any failure, including a null array or a throwing converter, returns an empty
                // array rather than a partial one.
                return new T[] { };
            }
        }
    }
}
