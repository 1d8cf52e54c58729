/*
 * Internal attribute that tags a field with a string identifier, read back through Id. A field may
 * have it at most once.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class SystemEventAttribute : Attribute
    {
        public SystemEventAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
