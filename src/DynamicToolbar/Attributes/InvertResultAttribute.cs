/*
 * Marker attribute for properties that carries no data. Only its presence matters, and a property
 * may have it at most once.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class InvertResultAttribute : Attribute
    {
        public InvertResultAttribute()
        {
        }
    }
}
