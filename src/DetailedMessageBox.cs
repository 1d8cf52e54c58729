/*
 * Builds a modal message box from a message, a caption, a standard button set and an icon, plus
 * one extra details button. Both Show overloads construct the form, which lays out the icon, the
 * measured message and a right-to-left button row, then run it with ShowDialog and dispose of it.
 * What the details button does depends on the overload: the first stores an action that the click
 * runs, the second fills a hidden read-only text box that the click toggles.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// A message box with one more button, which either runs a details action or shows and hides
    /// a details text below the message. Show returns the button pressed, as MessageBox.Show does.
    /// </summary>
    public class DetailedMessageBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by the first Show overload, after the constructor has run; while null, the
        /// details button toggles the details text instead.
        /// </summary>
        private Action _detailsAction;

        private DetailedMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string detailsButtonText)
        {
            // Set before InitializeComponent so the child controls inherit this font and the
            // Font-based autoscaling is measured against it.
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            Text = caption;
            labelMessage.Text = message;
            // The message wraps at the label's maximum width and the label takes its height.
            labelMessage.Size = TextRenderer.MeasureText(message, labelMessage.Font, new Size(labelMessage.MaximumSize.Width, int.MaxValue), TextFormatFlags.WordBreak);
            // Error, Warning and Information share their enum values with Hand, Exclamation and
            // Asterisk, so they get icons too; None gives null and an empty picture box.
            pictureBoxIcon.Image = GetIcon(icon)?.ToBitmap();
            buttonDetails.Text = detailsButtonText;

            // The panel fills from the right, so the buttons are added last first and the details
            // button ends up leftmost.
            var resultButtons = GetResults(buttons).Select(result => new Button
            {
                AutoSize = true,
                DialogResult = result,
                MinimumSize = buttonDetails.MinimumSize,
                Text = OfficeAddinTranslator.HasTranslation("System.Button" + result) ? OfficeAddinTranslator.GetTranslation("System.Button" + result) : result.ToString()
            }).ToArray();
            // For YesNoCancel the array Yes, No, Cancel is reversed, so the row reads Details,
            // Yes, No, Cancel from left to right; each caption comes from a key such as
            // System.ButtonCancel, or the enum name Cancel when there is no translation.
            panelButtons.Controls.AddRange(Enumerable.Reverse(resultButtons).ToArray());
            panelButtons.Controls.Add(buttonDetails);
            // Enter gives OK, Yes, Abort or Retry, whichever leads the set.
            AcceptButton = resultButtons.First();
            // Escape gives the last button: Cancel where there is one, OK in a box with OK alone.
            CancelButton = resultButtons.Last();

            // A 420-wide label at x 56 ends at 476, so the client area is at least 488 wide; the
            // details box is still hidden here and adds no height.
            ClientSize = new Size(
                Math.Max(labelMessage.Right, panelButtons.PreferredSize.Width) + 12,
                Math.Max(labelMessage.Bottom, pictureBoxIcon.Bottom) + 12 + panelButtons.Height);
        }

        public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string detailsButtonText, Action detailsAction)
        {
            // The initializer stores the action after the constructor and before the dialog opens.
            using (var form = new DetailedMessageBox(message, caption, buttons, icon, detailsButtonText) { _detailsAction = detailsAction })
            {
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Details comes before icon in this overload's parameters, unlike the other one.
        /// </summary>
        public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, string details, MessageBoxIcon icon, string detailsButtonText)
        {
            using (var form = new DetailedMessageBox(message, caption, buttons, icon, detailsButtonText))
            {
                // The text stays hidden until the details button is first pressed.
                form.textBoxDetails.Text = details;
                return form.ShowDialog();
            }
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return SystemIcons.Hand;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                case MessageBoxIcon.Exclamation:
                    return SystemIcons.Exclamation;
                case MessageBoxIcon.Asterisk:
                    return SystemIcons.Asterisk;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The array order is the on-screen order from left to right; plain OK and any unlisted
        /// value both fall to the single OK button.
        /// </summary>
        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// Runs the details action when there is one; otherwise the details text is shown or
        /// hidden, and the box grows or shrinks by its height.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            if (_detailsAction != null)
            {
                _detailsAction();
                return;
            }

            textBoxDetails.Visible = !textBoxDetails.Visible;
            // With the 160-pixel details box, showing it adds 160 to the height and hiding it
            // takes the same 160 back.
            Height += textBoxDetails.Visible ? textBoxDetails.Height : -textBoxDetails.Height;
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.TextBox textBoxDetails;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button buttonDetails;

        private void InitializeComponent()
        {
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.textBoxDetails = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonDetails = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(56, 12);
            this.labelMessage.MaximumSize = new System.Drawing.Size(420, 0);
            this.labelMessage.MinimumSize = new System.Drawing.Size(0, 32);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.TabIndex = 0;
            // 
            // textBoxDetails
            // 
            this.textBoxDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.Name = "textBoxDetails";
            this.textBoxDetails.ReadOnly = true;
            this.textBoxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxDetails.Size = new System.Drawing.Size(480, 160);
            this.textBoxDetails.TabIndex = 2;
            this.textBoxDetails.Visible = false;
            this.textBoxDetails.WordWrap = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(8);
            this.panelButtons.Size = new System.Drawing.Size(480, 48);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonDetails
            // 
            this.buttonDetails.AutoSize = true;
            this.buttonDetails.MinimumSize = new System.Drawing.Size(84, 26);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // DetailedMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 100);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.textBoxDetails);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetailedMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
