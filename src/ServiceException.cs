/*
 * Exception carrying a failed service InvokeResult, so callers can inspect the result and its
 * error descriptions.
 */
using System;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;

namespace galvato.MicrosoftOfficeAddin
{
    public class ServiceException : Exception
    {
        public InvokeResult Result { get; private set; }

        public ServiceException(InvokeResult result)
        {
            Result = result;
        }

        /// <summary>
        /// Reads through to the stored result's errors.
        /// </summary>
        public ErrorDescription[] Errors
        {
            get {return Result.Errors;}
        }        
    }
}
