/*
 * Runs a configured Office macro as a toolbar action. LoadSettings reads the macro name and up to
 * five optional string arguments from XML settings. Execute forwards them with the pressed state
 * to the add-in's default dispatcher. Failures are rewrapped as toolbar exceptions that carry the
 * macro name.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Attributes;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Enums;
using galvato.MicrosoftOfficeAddin.DynamicToolbar.Exceptions;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    [SupportedHosts(Word = true, Excel = true, PowerPoint = true)]
    public class RunMacroAction : ConfigurableAction
    {
        public RunMacroAction(string id)
            : base(id)
        {
        }

        public string MacroName { get; set; }
        /// <summary>
        /// Type.Missing is the marker for an omitted COM argument, so a parameter never loaded is
        /// skipped rather than passed as null.
        /// </summary>
        public object Param1 { get; set; } = Type.Missing;

        public object Param2 { get; set; } = Type.Missing;

        public object Param3 { get; set; } = Type.Missing;

        public object Param4 { get; set; } = Type.Missing;

        public object Param5 { get; set; } = Type.Missing;

        protected override ActionCacheLevel DefaultCacheLevel => ActionCacheLevel.Document;

        public override bool Execute(bool pressed)
        {
            // The specific catches come before the catch-all, so a wrong argument count or an
            // unknown macro gets its own event id. Any other failure is wrapped with the original
            // as its inner exception.
            try
            {
                return ExecuteMacro(pressed);
            }
            catch (TargetParameterCountException)
            {
                throw new DynamicToolbarExecuteActionException(
                    OfficeAddinEventId.DynamicToolbarErrorRunMacroMissingParameters, MacroName);
            }
            catch (COMException e) when (e.Message.IndexOf("DISP_E_MEMBERNOTFOUND",
                StringComparison.OrdinalIgnoreCase) > 0)
            {
                throw new DynamicToolbarExecuteActionException(OfficeAddinEventId.DynamicToolbarErrorRunMacroNotFound,
                    MacroName);
            }
            catch (Exception e)
            {
                throw new DynamicToolbarExecuteActionException(OfficeAddinEventId.DynamicToolbarExceptionRunMacro,
                    new[] { MacroName }, e);
            }
        }

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            MacroName = settings.GetStringSetting("name");
            Param1 = GetParamValue(settings, "param1");
            Param2 = GetParamValue(settings, "param2");
            Param3 = GetParamValue(settings, "param3");
            Param4 = GetParamValue(settings, "param4");
            Param5 = GetParamValue(settings, "param5");
        }

        private bool ExecuteMacro(bool pressed)
        {
            var result = OfficeAddin.Instance.DefaultDispatcher.RunMacro(MacroName,
                pressed,
                Param1,
                Param2,
                Param3,
                Param4,
                Param5);
            // A bool returned by the macro is passed back as is; any other result, including null,
            // counts as true. For example, a macro returning "done" yields true.
            return result is bool value ? value : true;
        }

        private object GetParamValue(XmlSettingsReader settings, string name)
        {
            // An absent key yields Type.Missing rather than an empty string, so with param2 unset
            // and param3 set, param3 still arrives third. Present values are always passed as
            // strings.
            return settings.HasSetting(name) ? settings.GetStringSetting(name) : Type.Missing;
        }
    }
}
