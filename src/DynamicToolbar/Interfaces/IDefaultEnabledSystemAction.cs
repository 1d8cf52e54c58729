/*
 * Exposes a read-only default enabled system action as a SystemActionType value.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultEnabledSystemAction
    {
        SystemActionType DefaultEnabledSystemAction { get; }
    }
}
