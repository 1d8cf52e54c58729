/*
 * Reads a fact about the active document, its file name or its file path, chosen by name from a
 * case-insensitive table.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceDocumentInfo : ValueSource
    {
        /// <summary>
        /// Ready-made source for the active document's file name.
        /// </summary>
        public static ValueSource FileName { get; } = new ValueSourceDocumentInfo("filename");

        /// <summary>
        /// Keys match case-insensitively, so "FileName" works. Any other name makes TryGetValue
        /// fail.
        /// </summary>
        private static readonly Dictionary<string, Func<IDocumentBasedDispatcher, string>> _map = new Dictionary<string, Func<IDocumentBasedDispatcher, string>>(StringComparer.OrdinalIgnoreCase)
        {
            ["filename"] = x => x.GetActiveDocumentFileName(),
            ["filepath"] = x => x.GetActiveDocumentFilePath()
        };

        private readonly string _infoName;

        public ValueSourceDocumentInfo(string infoName)
        {
            _infoName = infoName;
        }

        public static ValueSourceDocumentInfo Create(string parameters)
        {
            return new ValueSourceDocumentInfo(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            value = null;

            // Both the dispatcher cast and the name lookup must succeed. Once they do, the result
            // is true even if the looked-up value is null.
            var document = OfficeAddin.Instance.DefaultDispatcher as IDocumentBasedDispatcher;

            Func<IDocumentBasedDispatcher, string> func;

            if (document != null && _map.TryGetValue(_infoName, out func))
            {
                value = func(document);
                return true;
            }

            return false;
        }

    }
}
