using System;

namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// The name by which AddinModule.GetService finds the service class; a class may carry
    /// several names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class OfficeAddinServiceAttribute : Attribute
    {
        public OfficeAddinServiceAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
