using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.Forms
{
    /// <summary>
    /// Picks one of the given action ids, narrowed by a filter text, with the pressed value to run
    /// it with and whether to show its result.
    /// </summary>
    public partial class ExecuteActionForm : Form
    {
        private readonly string[] _actionIds;

        public ExecuteActionForm(IEnumerable<string> actionIds)
        {
            InitializeComponent();

            _actionIds = actionIds.ToArray();
            ShowActions();
        }

        /// <summary>
        /// The selected id; null when none is. Setting an id the list does not show selects
        /// nothing.
        /// </summary>
        public string ActionId
        {
            get { return listBoxActions.SelectedItem as string; }
            set { listBoxActions.SelectedItem = value; }
        }

        /// <summary>
        /// Only ids containing this text are listed, ignoring case.
        /// </summary>
        public string ActionFilter
        {
            get { return textBoxFilter.Text; }
            set { textBoxFilter.Text = value ?? string.Empty; }
        }

        public bool ActionPressed
        {
            get { return checkBoxPressed.Checked; }
            set { checkBoxPressed.Checked = value; }
        }

        public bool ShowActionResult
        {
            get { return checkBoxShowResult.Checked; }
            set { checkBoxShowResult.Checked = value; }
        }

        /// <summary>
        /// Lists the ids matching the filter; the selection stays when its id still matches.
        /// </summary>
        private void ShowActions()
        {
            var actionId = ActionId;
            listBoxActions.BeginUpdate();
            listBoxActions.Items.Clear();
            listBoxActions.Items.AddRange(_actionIds.Where(id => id.IndexOf(ActionFilter, StringComparison.OrdinalIgnoreCase) >= 0).ToArray<object>());
            ActionId = actionId;
            listBoxActions.EndUpdate();
            buttonOK.Enabled = ActionId != null;
        }

        private void textBoxFilter_TextChanged(object sender, EventArgs e)
        {
            ShowActions();
        }

        private void listBoxActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonOK.Enabled = ActionId != null;
        }

        private void listBoxActions_DoubleClick(object sender, EventArgs e)
        {
            if (ActionId != null)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
