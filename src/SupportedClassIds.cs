/*
 * Flag set in which All equals Plain | Interaction, value 3.
 */
using System;

namespace galvato.MicrosoftOfficeAddin
{
    [Flags]
    public enum SupportedClassIds
    {
        All = (Plain | Interaction),
        Plain = 1,
        Interaction = 2,
    }
}
