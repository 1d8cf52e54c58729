/*
 * Creates an instance of every discovered system action type through its parameterless
 * constructor, lazily, as the sequence is enumerated.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System;
using System.Collections.Generic;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Factories
{
    public class SystemActionFactory
    {
        private readonly ActionDiscoveryClient _actionDiscoveryClient;

        public SystemActionFactory(ActionDiscoveryClient actionDiscoveryClient)
        {
            _actionDiscoveryClient = actionDiscoveryClient;
        }

        public IEnumerable<IAction> CreateSystemActions()
        {
            // Each enumeration of the result creates new instances.
            foreach (Type type in _actionDiscoveryClient.GetSystemActionTypes())
            {
                IAction item = null;

                // If a constructor fails, the failure goes to the add-in's exception handler and
                // the loop continues. The item yielded for that type is null, so callers must skip
                // nulls.
                try
                {
                    item = Activator.CreateInstance(type) as IAction;
                }
                catch (Exception ex)
                {
                    OfficeAddinEventHelper.HandleException(OfficeAddinEventId.DynamicToolbarExceptionCreatingSystemAction, ex, type.Name);
                }

                yield return item;
            }

            yield break;
        }
    }
}
