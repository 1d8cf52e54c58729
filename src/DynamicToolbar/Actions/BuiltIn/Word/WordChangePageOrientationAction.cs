/*
 * Registers the configurable Word page-orientation action as the system action
 * System.Word.ChangePageOrientation. It inherits all of its behaviour and adds only the action
 * type.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.BuiltIn.Word
{
    /// <summary>
    /// The base name is written with its Configurable.Word namespace because this class has the
    /// same simple name.
    /// </summary>
    public class WordChangePageOrientationAction : Configurable.Word.WordChangePageOrientationAction, ISystemAction
    {
        public WordChangePageOrientationAction()
            : base("System.Word.ChangePageOrientation")
        {
        }

        public SystemActionType ActionType
        {
            get
            {
                return SystemActionType.WordChangePageOrientation;
            }
        }
    }
}
