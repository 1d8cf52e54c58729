/*
 * Logs each HTTP request once before handing it to the inner handler and again afterwards: with
 * the status code and elapsed time on success, or with the exception on failure. The response or
 * exception reaches the caller unchanged.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace galvato.MicrosoftOfficeAddin.Logging
{
    /// <summary>
    /// Logs each request an HTTP client sends and the response (or the failure) it gets back.
    /// </summary>
    public class LoggingHttpMessageHandler : DelegatingHandler
    {
        private readonly ILogger _logger;

        public LoggingHttpMessageHandler(ILogger logger)
        {
            _logger = logger;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            _logger.Information("HTTP {Method} {Uri}", request.Method, request.RequestUri);
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // The cast logs the status as a number, e.g. 404 rather than NotFound.
                _logger.Information("HTTP {Method} {Uri} responded {StatusCode} in {Elapsed:0.0} ms", request.Method, request.RequestUri, (int)response.StatusCode, stopwatch.Elapsed.TotalMilliseconds);
                return response;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "HTTP {Method} {Uri} failed after {Elapsed:0.0} ms", request.Method, request.RequestUri, stopwatch.Elapsed.TotalMilliseconds);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
