/*
 * Shows the add-in's offline templates as tiles in a dialog that ends with OK when a template is
 * activated or Execute is clicked, and with Cancel on Escape. The constructor builds the controls,
 * keeps the add-in, then sets translated texts and fills the list; callers read SelectedTemplate
 * afterwards.
 */
using galvato.MicrosoftOfficeAddin.themed_listview;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.Offline
{
    public partial class OfflineTemplatesForm : Form
    {
        private OfficeAddin _officeAddin;

        public OfflineTemplatesForm(OfficeAddin officeAddin)
        {
            // Set before InitializeComponent so font-based autoscaling of the designer layout uses
            // the message box font.
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            _officeAddin = officeAddin;

            SetupForm();
        }

        /// <summary>
        /// Null when nothing is selected; MultiSelect is off, so at most one item can be selected.
        /// </summary>
        public OfficeAddinOfflineTemplate SelectedTemplate =>
            (listViewTemplates.SelectedItems.Count == 1
                ? listViewTemplates.SelectedItems[0].Tag as OfficeAddinOfflineTemplate
                : null);

        private void LoadTemplates()
        {
            listViewTemplates.BeginUpdate();
            listViewTemplates.Clear();

            try
            {
                listViewTemplates.LargeImageList = _officeAddin.OfflineHandler.LargeImageList;

                // Each item's Tag holds its template, which SelectedTemplate returns.
                listViewTemplates.Items.AddRange(_officeAddin.OfflineHandler.GetTemplates()
                    .Select(f => new ListViewItem(f.DisplayName, f.ImageKey) { Tag = f })
                    .ToArray());
            }
            finally
            {
                listViewTemplates.EndUpdate();
            }

            // Preselecting the first item lets Execute return a template without a click.
            if (listViewTemplates.Items.Count > 0)
            {
                listViewTemplates.Items[0].Selected = true;
            }

            // With an empty list the label shows and Execute is disabled, so OK cannot be chosen.
            labelNoItems.Visible = (listViewTemplates.Items.Count == 0);

            toolStripButtonExecute.Enabled = (listViewTemplates.Items.Count > 0);
        }

        private void SetupForm()
        {
            Icon = Properties.Resources.galvato;

            Text = string.Format("{0} - {1}", _officeAddin.DynamicToolbar.LocalProjectName, "galvato");

            toolStripButtonExecute.Text = OfficeAddinTranslator.GetTranslation("OfflineTemplates.LabelExecute");

            labelNoItems.Text = OfficeAddinTranslator.GetTranslation("OfflineTemplates.LabelNoItems");

            toolStripStatusLabelOffline.Text = OfficeAddinTranslator.GetTranslation("OfflineTemplates.LabelStatusOffline");

            LoadTemplates();

            // KeyPreview is on, so Escape reaches the form even while the list has focus.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                }
            };

            listViewTemplates.ItemActivate += (s, e) =>
            {
                DialogResult = DialogResult.OK;
            };

            toolStripButtonExecute.Click += (s, e) =>
            {
                DialogResult = DialogResult.OK;
            };
        }
    }
}
