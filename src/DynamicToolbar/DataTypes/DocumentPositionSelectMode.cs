/*
 * Selection modes for a document position: All is 0, Start is 1 and End is 2.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.DataTypes
{
    public enum DocumentPositionSelectMode
    {
        All,
        Start,
        End
    }
}
