/*
 * Exception signalling a lost connection, optionally wrapping the underlying exception that caused
 * it.
 */
using System;
namespace galvato.MicrosoftOfficeAddin
{
    public class ConnectionLostException : Exception
    {
        public ConnectionLostException()
        {
        }

        public ConnectionLostException(Exception innerException) : base("ConnectionLostException", innerException)
        {
        }
    }
}
