/*
 * Controls whether an action class takes part in reflection discovery. ActionDiscoveryClient skips
 * a class marked false and treats a class without this attribute as enabled.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AutoDiscoveryAttribute : Attribute
    {
        public AutoDiscoveryAttribute(bool enabled = true)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }
}
