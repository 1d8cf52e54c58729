using System;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Builds a URL from a base, path parts and query parameters; each Add returns the builder so
    /// the calls chain.
    /// </summary>
    public interface IFluentUrlBuilder
    {
        IFluentUrlBuilder AddPath(string path);

        IFluentUrlBuilder AddPathWithCondition(bool condition, string path);

        IFluentUrlBuilder AddQueryParam(string name);

        IFluentUrlBuilder AddQueryParam(string name, object value);

        IFluentUrlBuilder AddQueryParamWithCondition(bool condition, string name, object value);

        Uri BuildUri();

        string BuildUrl();
    }
}
