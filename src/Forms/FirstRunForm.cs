using System.Drawing;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin.Forms
{
    /// <summary>
    /// Greets the user on the add-in's first start in the host and tells what happens after OK:
    /// the connection to the server and, once the update is done, a restart of the host.
    /// </summary>
    public partial class FirstRunForm : Form
    {
        public FirstRunForm(string hostName)
        {
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            Icon = Properties.Resources.galvato;
            Text = OfficeAddinTranslator.MessageBoxCaption;
            labelHeading.Text = OfficeAddinTranslator.GetTranslation("FirstRun.LabelHeading");
            labelText.Text = OfficeAddinTranslator.GetTranslation("FirstRun.LabelText", hostName);
            buttonOK.Text = OfficeAddinTranslator.GetTranslation("System.ButtonOK");
            buttonCancel.Text = OfficeAddinTranslator.GetTranslation("System.ButtonCancel");
        }
    }
}
