using System;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    /// <summary>
    /// The borders of table cells a command sets; several can be combined.
    /// </summary>
    [Flags]
    public enum CellBorder
    {
        Top = 1,
        Left = 2,
        Bottom = 4,
        Right = 8,
        Horizontal = 16,
        Vertical = 32,
        DiagonalDown = 64,
        DiagonalUp = 128
    }
}
