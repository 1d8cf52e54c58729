/*
 * Immutable registration of one system event: its Id, an optional Target filter, the action text
 * to run, and whether HandleEvent calls made while that action runs are processed.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    public class DynamicToolbarSystemEventData
    {
        public DynamicToolbarSystemEventData(string id, string target, string executeAction, bool raiseChildEvents)
        {
            ExecuteAction = executeAction;
            Id = id;
            RaiseChildEvents = raiseChildEvents;
            Target = target;
        }

        public string ExecuteAction { get; private set; }

        public string Id { get; private set; }

        public bool RaiseChildEvents { get; private set; }

        public string Target { get; private set; }
    }
}
