/*
 * Marker attribute for action classes that carries no data. Only its presence matters, and a class
 * may have it at most once.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExecuteOnlyAttribute : Attribute
    {
        public ExecuteOnlyAttribute()
        {
        }
    }
}
