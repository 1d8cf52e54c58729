/*
 * Carries a single text message as event data for handlers.
 */
using System;

namespace galvato.MicrosoftOfficeAddin
{
    class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message)
        {
            Message = message;
        }
        /// <summary>
        /// Only derived classes can reassign it after construction.
        /// </summary>
        public string Message { get; protected set; }
    }
}
