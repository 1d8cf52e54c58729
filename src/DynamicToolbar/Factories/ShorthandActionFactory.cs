/*
 * Builds actions from a shorthand type name and one parameter string: a message box, a macro run,
 * a Word symbol insertion, a Word style, or a query or command for a built-in Office control.
 * FormatActionId builds a generated id from the same inputs.
 */
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Interfaces;
using System;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Factories
{
    public class ShorthandActionFactory
    {
        /// <summary>
        /// The type is matched after ToLower, which uses the current culture. An unknown type
        /// returns null, and a null type throws NullReferenceException.
        /// </summary>
        public IAction CreateAction(string id, string type, string parameter, ActionType actionType)
        {
            switch (type.ToLower())
            {
                case "messagebox":
                    return CreateMessageBoxAction(id, parameter);

                // "mso" takes its kind from actionType, while the other mso forms fix the kind
                // themselves. For example, "msogetpressed" builds a pressed query whatever
                // actionType is passed.
                case "mso":
                    return CreateAutoMsoAction(id, parameter, actionType);

                case "msogetenabled":
                    return CreateAutoMsoAction(id, parameter, ActionType.Enabled);

                // This form is spelled with an underscore, unlike the other mso forms.
                case "mso_execute":
                    return CreateAutoMsoAction(id, parameter, ActionType.Execute);

                case "msogetpressed":
                    return CreateAutoMsoAction(id, parameter, ActionType.Pressed);

                case "msogetvisible":
                    return CreateAutoMsoAction(id, parameter, ActionType.Visible);

                case "runmacro":
                    return CreateRunMacroAction(id, parameter);

                case "wordinsertsymbol":
                    return CreateWordInsertSymbolAction(id, parameter);

                case "wordstyle":
                    return CreateWordStyleAction(id, parameter);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps only the letters and digits of the parameter. For example, type "mso", parameter
        /// "Bold-1" and Execute give "Generated.mso.Bold1$Execute".
        /// </summary>
        public string FormatActionId(string type, string parameter, ActionType actionType)
        {
            string ext = new string(parameter.Where(c => char.IsLetterOrDigit(c)).ToArray());

            return $"Generated.{type}.{ext}${actionType}";
        }

        /// <summary>
        /// The caption is fixed, and the whole parameter becomes the message text.
        /// </summary>
        private static IAction CreateMessageBoxAction(string id, string parameter)
        {
            return new MessageBoxAction(id)
            {
                Caption = "galvato",

                Text = parameter
            };
        }

        /// <summary>
        /// The whole parameter is used as the macro name.
        /// </summary>
        private static IAction CreateRunMacroAction(string id, string parameter)
        {
            return new RunMacroAction(id)
            {
                MacroName = parameter
            };
        }

        private static IAction CreateWordInsertSymbolAction(string id, string parameter)
        {
            return new WordInsertSymbolAction(id)
            {
                Value = parameter
            };
        }

        private static IAction CreateWordStyleAction(string id, string parameter)
        {
            return new WordStyleAction(id)
            {
                StyleName = parameter
            };
        }
        /// <summary>
        /// For "mso" with an actionType outside the four handled kinds, this throws
        /// ArgumentOutOfRangeException instead of returning null as an unknown type does.
        /// </summary>
        private IAction CreateAutoMsoAction(string id, string idMso, ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.Enabled:
                    return new MsoGetEnabledAction(id)
                    {
                        Name = idMso
                    };

                case ActionType.Execute:
                    return new MsoExecuteAction(id)
                    {
                        Name = idMso
                    };

                case ActionType.Pressed:
                    return new MsoGetPressedAction(id)
                    {
                        Name = idMso
                    };

                case ActionType.Visible:
                    return new MsoGetVisibleAction(id)
                    {
                        Name = idMso
                    };

                default:
                    throw new ArgumentOutOfRangeException("actionType");
            }
        }
    }
}
