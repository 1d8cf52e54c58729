using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Compares a text with a configured value the way a TextMatch names.
    /// </summary>
    public static class TextMatcher
    {
        /// <summary>
        /// Empty and NotEmpty test only the text; the other modes never match a null text. Regex
        /// reads the value as a pattern, the others compare with the comparison given.
        /// </summary>
        public static bool IsMatch(string text, string value, TextMatch textMatch, StringComparison comparison, RegexOptions regexOptions)
        {
            switch (textMatch)
            {
                case TextMatch.Empty:
                    return string.IsNullOrEmpty(text);
                case TextMatch.NotEmpty:
                    return !string.IsNullOrEmpty(text);
            }

            if (text == null || value == null)
            {
                return false;
            }

            switch (textMatch)
            {
                case TextMatch.Exact:
                    return string.Equals(text, value, comparison);
                case TextMatch.Partial:
                    return text.IndexOf(value, comparison) >= 0;
                case TextMatch.StartsWith:
                    return text.StartsWith(value, comparison);
                case TextMatch.EndsWith:
                    return text.EndsWith(value, comparison);
                case TextMatch.Regex:
                    return Regex.IsMatch(text, value, regexOptions);
            }

            return false;
        }

        /// <summary>
        /// The items whose selected text matches the value, ignoring case.
        /// </summary>
        public static IEnumerable<T> WhereTextMatches<T>(this IEnumerable<T> items, Func<T, string> selector, string value, TextMatch textMatch)
        {
            return items.Where(item => IsMatch(selector(item), value, textMatch, StringComparison.OrdinalIgnoreCase, RegexOptions.IgnoreCase));
        }
    }
}
