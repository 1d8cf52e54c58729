/*
 * Base for actions that query or run built-in Office controls, identified by their Mso name,
 * through the host's CommandBars object. Execute gets CommandBars from the default dispatcher of
 * the static OfficeAddin.Instance and hands it to the subclass. A missing CommandBars object or
 * any exception makes Execute return false.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Office
{
    using galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Base;
    using Microsoft.Office.Core;

    public abstract class MsoAction : ConfigurableAction
    {
        protected MsoAction(string id) : base(id) { }

        public string Name { get; set; }

        public override bool Execute(bool pressed)
        {
            try
            {
                var commandBars = OfficeAddin.Instance.DefaultDispatcher.GetCommandBars();
                if (commandBars != null)
                {
                    return ExecuteMsoAction(commandBars);
                }
            }
            catch
            {
                // Ignore error, the command is treated as unavailable
            }

            return false;
        }

        /// <summary>
        /// Returns the result of the subclass's CommandBars call. Any exception it throws is
        /// swallowed by Execute and becomes false.
        /// </summary>
        protected abstract bool ExecuteMsoAction(CommandBars commandBars);

        protected override void LoadSettings(XmlSettingsReader settings)
        {
            this.Name = settings.GetStringSetting("name", null);
        }
    }
}
