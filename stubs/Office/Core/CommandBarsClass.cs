// Stand-in for Office's shared library (Microsoft.Office.Core): the host's built-in commands (idMso).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Runs the commands its host registered; every ExecuteMso is recorded in the host's list.
    /// A command nobody registered is neither visible nor enabled, and running it fails as in Office.
    /// </summary>
    public class CommandBarsClass : CommandBars
    {
        private readonly IList<string> _recorded;
        private readonly Dictionary<string, Action> _commands = new Dictionary<string, Action>();
        private readonly Dictionary<string, Func<bool>> _enabled = new Dictionary<string, Func<bool>>();

        public CommandBarsClass(IList<string> recorded)
        {
            _recorded = recorded;
        }

        public event CommandBarsEvents_OnUpdateEventHandler OnUpdate;

        /// <summary>
        /// The commands whose toggle is down (GetPressedMso).
        /// </summary>
        public HashSet<string> Pressed { get; } = new HashSet<string>();

        /// <summary>
        /// Makes a command known to the host: what it does and, optionally, when it is enabled.
        /// </summary>
        public void Register(string idMso, Action execute, Func<bool> enabled = null)
        {
            _commands[idMso] = execute;
            _enabled[idMso] = enabled ?? (() => true);
        }

        public void ExecuteMso(string idMso)
        {
            _recorded.Add("ExecuteMso " + idMso);
            if (!GetEnabledMso(idMso))
            {
                throw new COMException("The command " + idMso + " is not available.");
            }
            _commands[idMso]();
        }

        public bool GetEnabledMso(string idMso)
        {
            return _enabled.TryGetValue(idMso, out var enabled) && enabled();
        }

        public bool GetPressedMso(string idMso)
        {
            return Pressed.Contains(idMso);
        }

        public bool GetVisibleMso(string idMso)
        {
            return _commands.ContainsKey(idMso);
        }

        public string GetLabelMso(string idMso)
        {
            return idMso;
        }

        /// <summary>
        /// Raises OnUpdate; the host calls it whenever its documents, windows or selection changed.
        /// </summary>
        public void RaiseUpdate()
        {
            OnUpdate?.Invoke();
        }
    }
}
