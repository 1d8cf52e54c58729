/*
 * Assembles a URL from a base, path segments and query parameters gathered through chained calls.
 * AddPath moves any embedded query string into the parameter dictionary and keeps the cleaned
 * path. BuildUrl then joins the base, the segments and the parameters, escaping parameters that
 * have a value. Parameter names are case-insensitive, so a later value for the same name replaces
 * the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace galvato.MicrosoftOfficeAddin
{
    [DebuggerDisplay("{BuildUrl()}")]
    public sealed class FluentUrlBuilder : IFluentUrlBuilder
    {
        #region Fields

        /// <summary>
        /// Segments in call order, joined with '/' when the URL is built.
        /// </summary>
        private readonly List<string> _pathParts = new List<string>();
        /// <summary>
        /// Values are kept unescaped; BuildUrl escapes them again on output.
        /// </summary>
        private readonly Dictionary<string, object> _queryParams = new Dictionary<string, object>(
            StringComparer.OrdinalIgnoreCase);

        private string _baseUrl = string.Empty;

        #endregion Fields

        #region Constructors

        public FluentUrlBuilder()
            : this(null)
        {
        }
        public FluentUrlBuilder(string baseUrl)
        {
            // Trailing slashes are dropped so BuildUrl can insert exactly one '/' before the path:
            // "root/" becomes "root", and a null or blank base becomes empty.
            _baseUrl = !string.IsNullOrWhiteSpace(baseUrl) ? baseUrl
                .TrimEnd('/') : string.Empty;
        }

        #endregion Constructors

        #region Methods

        public IFluentUrlBuilder AddPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return this;
            }
            // Only the first '?' splits. For example, "/a/b?x=1&y" yields parameter x="1",
            // parameter y with no value, and segment "a/b".
            if (path.Contains("?"))
            {
                string[] parts = path.Split(new[] { '?' }, 2);
                foreach (string queryPart in parts[1].Split(new[] { '&' }))
                {
                    if (queryPart.Contains("="))
                    {
                        // The split limit of two keeps any later '=' in the value, so "k=a=b"
                        // stores "a=b".
                        string[] pair = queryPart.Split(new[] { '=' }, 2);
                        AddQueryParam(pair[0], pair[1]);
                    }
                    else
                    {
                        AddQueryParam(queryPart);
                    }
                }
                _pathParts.Add(CleanPath(parts[0]));
            }
            else
            {
                _pathParts.Add(CleanPath(path));
            }

            return this;
        }

        public IFluentUrlBuilder AddPathWithCondition(bool condition, string path)
        {
            if (condition)
            {
                AddPath(path);
            }
            return this;
        }

        public IFluentUrlBuilder AddQueryParam(string name)
        {
            return AddQueryParam(name, null);
        }

        public IFluentUrlBuilder AddQueryParam(string name, object value)
        {
            // Values are unescaped here and escaped again in BuildUrl, which avoids double
            // encoding: "a%20b" is stored as "a b" and written back as "a%20b". A null value is
            // kept as null, so the name is written bare.
            _queryParams[name] = value == null ? null : Uri.UnescapeDataString(value.ToString());
            return this;
        }

        public IFluentUrlBuilder AddQueryParamWithCondition(bool condition, string name, object value)
        {
            if (condition)
            {
                AddQueryParam(name, value);
            }
            return this;
        }

        public Uri BuildUri()
        {
            return new Uri(BuildUrl());
        }

        public string BuildUrl()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(_baseUrl);

            string path = string.Join("/", _pathParts);
            if (!string.IsNullOrWhiteSpace(path))
            {
                sb.AppendFormat("/{0}", path);
            }

            bool isFirstQueryParam = true;
            foreach (var kvp in _queryParams)
            {
                sb.Append(isFirstQueryParam ? "?" : "&");
                isFirstQueryParam = false;

                if (kvp.Value == null)
                {
                    // A name without a value is appended as stored, without escaping.
                    sb.Append(kvp.Key);
                }
                else
                {
                    sb.AppendFormat("{0}={1}",
                        Uri.EscapeDataString(kvp.Key),
                        Uri.EscapeDataString(kvp.Value.ToString()));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unlike the constructor, this stores the value as given, with no slash trimming.
        /// </summary>
        public IFluentUrlBuilder SetBaseUrl(string name)
        {
            _baseUrl = name;
            return this;
        }

        private string CleanPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            // Outer slashes are trimmed so joining with '/' gives single separators, and escape
            // sequences are decoded.
            return Uri.UnescapeDataString(path.Trim('/'));
        }

        #endregion Methods
    }
}
