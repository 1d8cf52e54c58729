/*
 * Event data holding one message string, set only by the constructor.
 */
using System;

namespace galvato
{
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
