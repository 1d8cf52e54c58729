/*
 * Attaches an extra name to an action class. Because AllowMultiple is true, several of these can
 * be stacked on one class.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ActionAliasAttribute : Attribute
    {
        public ActionAliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }
}
