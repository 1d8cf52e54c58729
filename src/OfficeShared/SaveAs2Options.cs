using System;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// Options a SaveAs2 command sets explicitly.
    /// </summary>
    [Flags]
    public enum SaveAs2Options
    {
        EmbedTrueTypeFonts = 1
    }
}
