/*
 * Runs an action at most once per interval: a call after the interval (or the first call ever)
 * runs it at once, while a call within the interval can arm a one-shot timer instead. The timer
 * callback and TryExecute share one lock and _lastUpdate, so they never run the action
 * concurrently.
 */
using System;
using System.Threading;

namespace galvato
{
    public class ActionRateLimiter
    {
        #region Fields

        private readonly Action _action;
        private readonly TimeSpan _disablePeriodicSignaling = TimeSpan.FromMilliseconds(-1);
        private readonly TimeSpan _interval;
        private readonly object _lockObject = new object();
        private readonly bool _setTimerWhenRateLimited;
        private readonly Timer _timer;
        private DateTime _lastUpdate = DateTime.MinValue;

        #endregion Fields

        #region Constructors

        public ActionRateLimiter(
            TimeSpan interval, bool setTimerWhenRateLimited, Action action)
        {
            _action = action;
            _interval = interval;
            _setTimerWhenRateLimited = setTimerWhenRateLimited;
            _timer = new Timer(t =>
            {
                lock (_lockObject)
                {
                    _action();
                    _lastUpdate = DateTime.UtcNow;
                }
            });
        }

        #endregion Constructors

        #region Methods

        public void TryExecute()
        {
            lock (_lockObject)
            {
                // The comparison is strictly greater, so a call exactly one interval later is
                // still rate limited.
                if (_lastUpdate == DateTime.MinValue ||
                    (DateTime.UtcNow - _lastUpdate) > _interval)
                {
                    _action();
                    _timer.Change(-1, -1);
                    _lastUpdate = DateTime.UtcNow;
                    return;
                }

                // Each limited call re-arms the timer for a full interval. With a 1s interval,
                // calls at 0s, 0.3s and 0.6s run the action at 0s and then once near 1.6s.
                if (_setTimerWhenRateLimited)
                {
                    _timer.Change(_interval, _disablePeriodicSignaling);
                }
            }
        }

        #endregion Methods
    }
}
