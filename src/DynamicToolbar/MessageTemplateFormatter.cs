/*
 * Fills {name} placeholders in a template with values stored through SetPlaceholder. A value can
 * optionally pass through a pipe-separated chain of transformations written after a colon, e.g.
 * {payload:jsonpath=$.user.name|uppercase}. Placeholder names match case-insensitively, and a
 * placeholder with no stored value stays in the text as written.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class MessageTemplateFormatter
    {
        /// <summary>
        /// Group 1 is the name up to a colon or closing brace, and group 2 is the optional text
        /// after the colon; a placeholder always ends at the first '}'.
        /// </summary>
        private static readonly Regex _placeholderRegex = new Regex(@"\{([^}:]+)(?::([^}]+))?\}", RegexOptions.Compiled);

        private readonly Dictionary<string, string> _placeholders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string FormatMessage(string messageTemplate)
        {
            // Escape sequences are turned into characters before placeholders are matched, so an
            // escaped brace can form part of a placeholder.
            messageTemplate = Regex.Unescape(messageTemplate);

            return _placeholderRegex.Replace(messageTemplate, match =>
            {
                var key = match.Groups[1].Value;
                var transformations = match.Groups[2].Value;

                if (!_placeholders.TryGetValue(key, out var value))
                {
                    return match.Value;
                }

                if (string.IsNullOrWhiteSpace(transformations))
                {
                    return value;
                }

                // Transformations apply left to right, each to the previous result; empty segments
                // from "||" are dropped, and unrecognised ones pass the value through unchanged.
                var commands = transformations.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                var transformedValue = value;

                foreach (var command in commands)
                {
                    transformedValue = ApplyTransformation(transformedValue, command);
                }

                return transformedValue;
            });
        }

        public bool RemovePlaceholder(string placeholderName) => _placeholders.Remove(placeholderName);

        public void SetPlaceholder(string placeholderName, string value)
        {
            _placeholders[placeholderName] = value;
        }

        /// <summary>
        /// Any parse or path error, or a path that selects nothing, returns the input unchanged; a
        /// selected string comes back without quotes, and an object or array comes back as indented
        /// JSON text.
        /// </summary>
        private string ApplyJsonPath(string rawJson, string jsonPath)
        {
            try
            {
                var token = JToken.Parse(rawJson);

                var selected = token.SelectToken(jsonPath);

                return selected?.ToString() ?? rawJson;
            }
            catch
            {
                return rawJson;
            }
        }

        private string ApplyLowercase(string input) => input.ToLowerInvariant();

        /// <summary>
        /// Only "jsonpath=", "uppercase" and "lowercase" are recognised, case-insensitively; the
        /// text after "jsonpath=" is used as the path exactly as written.
        /// </summary>
        private string ApplyTransformation(string currentValue, string transformation)
        {
            if (transformation.StartsWith("jsonpath=", StringComparison.OrdinalIgnoreCase))
            {
                var path = transformation.Substring("jsonpath=".Length);

                return ApplyJsonPath(currentValue, path);
            }

            if (transformation.Equals("uppercase", StringComparison.OrdinalIgnoreCase))
            {
                return ApplyUppercase(currentValue);
            }

            if (transformation.Equals("lowercase", StringComparison.OrdinalIgnoreCase))
            {
                return ApplyLowercase(currentValue);
            }

            return currentValue;
        }

        private string ApplyUppercase(string input) => input.ToUpperInvariant();
    }
}
