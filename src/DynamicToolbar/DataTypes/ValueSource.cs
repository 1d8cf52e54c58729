/*
 * Turns configuration strings into value providers and evaluates them to text. Input of the form
 * "prefix:parameter" picks a source by its prefix: bookmark, constant, document property, document
 * info, document variable, environment info or host variable. Text without a colon is a constant.
 * TryEvaluate parses and reads in one call, and each source's TryGetValue returns false when the
 * host or document cannot supply a value.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public abstract class ValueSource
    {
        /// <summary>
        /// Shared instance returned for null or whitespace input.
        /// </summary>
        public static ValueSource Empty { get; } = new ValueSourceConstant(string.Empty);

        public abstract bool TryGetValue(out string value);

        /// <summary>
        /// Returns false both when parsing fails and when the source cannot produce a value. If
        /// parsing fails, value is null.
        /// </summary>
        public static bool TryEvaluate(string input, out string value)
        {
            ValueSource valueSource;

            if (ValueSource.Factory.TryCreate(input, out valueSource))
            {
                return valueSource.TryGetValue(out value);
            }
            else
            {
                value = null;

                return false;
            }
        }

        public static class Factory
        {
            public static ValueSource Create(string input)
            {
                ValueSource value;

                if (TryCreate(input, out value))
                {
                    return value;
                }

                throw new ArgumentException($"Could not create value source based on provided input '{input}'.", "input");
            }

            public static bool TryCreate(string input, out ValueSource value)
            {
                // Blank input is not an error; it gives the shared Empty source and true.
                if (string.IsNullOrWhiteSpace(input))
                {
                    value = ValueSource.Empty;
                    return true;
                }
                else if (!input.Contains(":"))
                {
                    value = ValueSourceConstant.Create(input);
                    return true;
                }

                // Only the first colon splits, so "c:a:b" gets the parameter "a:b". The parameter
                // is trimmed, but the name is not.
                string[] arr = input.Split(new[] { ':' }, 2);

                string name = arr[0];
                string parameters = arr.Length == 2 ? arr[1].Trim() : string.Empty;

                Func<string, ValueSource> constructor;

                // An unknown prefix falls back to a constant built from the parameter alone. For
                // example, "x:hello" evaluates to "hello" and the prefix is dropped.
                value = _map.TryGetValue(name, out constructor) ? constructor(parameters) : ValueSourceConstant.Create(parameters);

                return value != null;
            }

            /// <summary>
            /// Keys match case-insensitively, so "DP" and "documentproperty" both reach the
            /// document property source.
            /// </summary>
            private static readonly Dictionary<string, Func<string, ValueSource>> _map = new Dictionary<string, Func<string, ValueSource>>(StringComparer.OrdinalIgnoreCase)
            {
                ["b"] = ValueSourceWordBookmark.Create,
                ["bookmark"] = ValueSourceWordBookmark.Create,

                ["c"] = ValueSourceConstant.Create,
                ["const"] = ValueSourceConstant.Create,
                ["constant"] = ValueSourceConstant.Create,

                ["dp"] = ValueSourceDocumentProperty.Create,
                ["documentProperty"] = ValueSourceDocumentProperty.Create,

                ["di"] = ValueSourceDocumentInfo.Create,
                ["documentInfo"] = ValueSourceDocumentInfo.Create,

                ["dv"] = ValueSourceWordDocumentVariable.Create,
                ["documentVariable"] = ValueSourceWordDocumentVariable.Create,

                ["i"] = ValueSourceInfo.Create,
                ["info"] = ValueSourceInfo.Create,

                ["v"] = ValueSourceVariable.Create,
                ["variable"] = ValueSourceVariable.Create,
            };
        }
    }


}
