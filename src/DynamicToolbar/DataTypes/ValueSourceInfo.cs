/*
 * Returns a fact about the environment by name: the machine name or the current user name.
 */
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.OfficeShared.Records;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public class ValueSourceInfo : ValueSource
    {
        /// <summary>
        /// Keys match case-insensitively, so "USERNAME" works. The value is read each time the
        /// source is evaluated, not when it is created.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> _map = new Dictionary<string, Func<string>>(StringComparer.OrdinalIgnoreCase)
        {
            ["machineName"] = () => Environment.MachineName,
            ["userName"] = () => Environment.UserName
        };

        private readonly string _infoName;

        public ValueSourceInfo(string infoName)
        {
            _infoName = infoName;
        }

        public static ValueSourceInfo Create(string parameters)
        {
            return new ValueSourceInfo(parameters);
        }

        public override bool TryGetValue(out string value)
        {
            value = null;

            Func<string> func;

            // An unknown name gives false and a null value, for example "info:domain".
            if (_map.TryGetValue(_infoName, out func))
            {
                value = func();
                return true;
            }

            return false;
        }
    }
}
