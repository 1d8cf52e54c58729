/*
 * Combinable requirement flags; the bit values let, for example, ActiveDocument |
 * EditableSelection equal 5.
 */
using System;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    [Flags]
    public enum ActionRequirement
    {
        None = 0,
        ActiveDocument = 1,
        TaskPaneHost = 2,
        EditableSelection = 4,
        EditableSystemSelection = 8
    }
}
