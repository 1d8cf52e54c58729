using System;
using System.Diagnostics;
using System.Linq;
using Serilog;

namespace galvato.MicrosoftOfficeAddin.Logging
{
    /// <summary>
    /// Times an operation from its creation: Complete logs its end with the elapsed time (and an
    /// optional result); disposing it without Complete logs it as abandoned.
    /// </summary>
    public class TimedOperation : IDisposable
    {
        #region Fields

        private readonly object[] _args;
        private readonly ILogger _logger;
        private readonly string _messageTemplate;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private bool _isFinished;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// With logStart the start of the operation is logged as well.
        /// </summary>
        public TimedOperation(ILogger logger, string messageTemplate, bool logStart, params object[] args)
        {
            _logger = logger;
            _messageTemplate = messageTemplate;
            _args = args ?? Array.Empty<object>();

            if (logStart)
            {
                _logger.Information(_messageTemplate + " started", _args);
            }
        }

        #endregion Constructors

        #region Methods

        public void Complete()
        {
            Finish(" completed in {Elapsed:0.0} ms");
        }

        /// <summary>
        /// E.g. Complete("resulted in {Result}", result) adds the result to the line.
        /// </summary>
        public void Complete(string resultTemplate, object result)
        {
            Finish(" completed in {Elapsed:0.0} ms " + resultTemplate, result);
        }

        public void Dispose()
        {
            Finish(" abandoned after {Elapsed:0.0} ms");
        }

        private void Finish(string template, params object[] extraArgs)
        {
            // Only the first of Complete and Dispose is logged.
            if (_isFinished)
            {
                return;
            }

            _isFinished = true;
            _stopwatch.Stop();

            object[] args = _args.Concat(new object[] { _stopwatch.Elapsed.TotalMilliseconds }).Concat(extraArgs).ToArray();
            _logger.Information(_messageTemplate + template, args);
        }

        #endregion Methods
    }
}
