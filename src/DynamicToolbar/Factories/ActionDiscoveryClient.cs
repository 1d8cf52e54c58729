/*
 * Finds action classes in the executing assembly by reflection once, at construction. It offers
 * two filtered views: system actions, built with no arguments, and configurable actions, built
 * from a string id. A type that fits both views is reported only as a system action. Both
 * factories take a client and read its cached list.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using galvato.MicrosoftOfficeAddin.Extensions;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Factories
{
    public class ActionDiscoveryClient
    {
        private readonly List<Type> _actionTypes = new List<Type>();

        public ActionDiscoveryClient()
        {
            Initialize();
        }

        /// <summary>
        /// A configurable type needs IConfigurableAction and a public constructor taking one
        /// string. Except removes any type that is also a system action.
        /// </summary>
        public IEnumerable<Type> GetConfigurableActionTypes()
        {
            var actionType = typeof(IConfigurableAction);
            var constructorType = new[] { typeof(string) };

            return _actionTypes
                .Where(t => actionType.IsAssignableFrom(t) && t.GetConstructor(constructorType) != null)
                .Except(GetSystemActionTypes());
        }

        /// <summary>
        /// A system type needs ISystemAction and a public parameterless constructor.
        /// </summary>
        public IEnumerable<Type> GetSystemActionTypes()
        {
            var actionType = typeof(ISystemAction);

            return _actionTypes
                .Where(t => actionType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
        }

        private IEnumerable<Type> GetActionTypes()
        {
            var baseInterfaceType = typeof(IAction);

            return Assembly.GetExecutingAssembly().GetLoadableTypes()
                .Where(t =>
                {
                    // Keeps concrete classes that implement IAction. A missing AutoDiscovery
                    // attribute counts as enabled, and a missing SupportedHosts attribute counts
                    // as supporting every host.
                    if (t.IsClass && !t.IsAbstract && baseInterfaceType.IsAssignableFrom(t))
                    {
                        var autoDiscoveryAttribute = t.GetCustomAttribute<AutoDiscoveryAttribute>();

                        if (autoDiscoveryAttribute?.Enabled ?? true)
                        {
                            var supportedHostsAttribute = t.GetCustomAttribute<SupportedHostsAttribute>();

                            return supportedHostsAttribute?.IsSupported() ?? true;
                        }
                    }

                    return false;
                });
        }

        private void Initialize()
        {
            // The reflection query runs here once. Later calls to the Get methods filter this
            // stored list.
            _actionTypes.Clear();
            _actionTypes.AddRange(GetActionTypes());
        }

    }
}
