using System;
using System.Threading;

namespace galvato
{
    public static class RetryableAction
    {
        /// <summary>
        /// Runs the action until it returns true, retrying at most retryCount times after the first
        /// run with the delay in between; returns the last result.
        /// </summary>
        public static bool RunUntilTrue(Func<bool> action, int retryCount, int delayInMilliseconds)
        {
            for (var attempt = 0; ; attempt++)
            {
                if (action())
                {
                    return true;
                }

                if (attempt >= retryCount)
                {
                    return false;
                }

                Thread.Sleep(delayInMilliseconds);
            }
        }
    }
}
