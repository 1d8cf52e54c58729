/*
 * Exposes a read-only default pressed system action as a SystemActionType value.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces
{
    public interface IDefaultPressedSystemAction
    {
        SystemActionType DefaultPressedSystemAction { get; }
    }
}
