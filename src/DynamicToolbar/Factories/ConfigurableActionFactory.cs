/*
 * Maps short aliases to configurable action types and creates configured instances from settings.
 */
using AddinExpress.MSO;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using galvato.MicrosoftOfficeAddin.Extensions;
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Factories
{
    public class ConfigurableActionFactory
    {
        private readonly ActionDiscoveryClient _actionDiscoveryClient;
        /// <summary>
        /// Keys match case-insensitively, so "MessageBox" and "messagebox" find the same type.
        /// </summary>
        private readonly Dictionary<string, Type> _actionMap = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public ConfigurableActionFactory(ActionDiscoveryClient actionDiscoveryClient)
        {
            _actionDiscoveryClient = actionDiscoveryClient;

            BuildActionMap();
        }

        /// <summary>
        /// An unknown alias returns null. A known alias is built through its one-string constructor
        /// with id, and then Configure reads the settings.
        /// </summary>
        public IAction CreateAction(string id, string alias, XmlSettingsReader settings)
        {
            if (_actionMap.ContainsKey(alias))
            {
                Type type = _actionMap[alias];

                var instance = Activator.CreateInstance(type, id) as IConfigurableAction;

                instance.Configure(settings);

                return instance;
            }

            return null;
        }

        private void BuildActionMap()
        {
            foreach (Type type in _actionDiscoveryClient.GetConfigurableActionTypes())
            {
                // The alias is the class name without a trailing "Action", so a class named
                // XyzAction is stored as "Xyz". The suffix check is case-sensitive.
                string alias = type.Name;

                if (alias.EndsWith("Action"))
                {
                    alias = alias.Substring(0, alias.Length - "Action".Length);
                }

                // Assigning through the indexer means a later type with the same alias replaces
                // the earlier one instead of throwing.
                _actionMap[alias] = type;
            }
        }
    }
}
