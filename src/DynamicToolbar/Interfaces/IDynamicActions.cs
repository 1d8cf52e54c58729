/*
 * Internal contract: CreateDynamicActions returns an IEnumerable of IAction instances.
 */
using System.Collections.Generic;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    internal interface IDynamicActions
    {
        IEnumerable<IAction> CreateDynamicActions();
    }
}
